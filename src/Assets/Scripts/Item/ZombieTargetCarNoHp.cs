/*
 * Registers itself as a target on Start and ignores every hit.
 */
using UnityEngine;

public class ZombieTargetCarNoHp : ZombieTarget
{
    void Start()
    {
        targets.Add(this);
    }

    public override void Hit(float dmg)
    {

    }
}
