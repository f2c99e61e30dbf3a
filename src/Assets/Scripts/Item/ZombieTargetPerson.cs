/*
 * Zombie target that can hide its arrow object through ArrowFadeEnd.
 */
using UnityEngine;

public class ZombieTargetPerson : ZombieTarget
{
    public GameObject arrow;

    public void ArrowFadeEnd()
    {
        arrow.SetActive(false);
    }
}
