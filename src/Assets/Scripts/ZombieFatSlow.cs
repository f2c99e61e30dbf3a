/*
 * Sets up a slow fat zombie with a randomly mirrored CommonFat1 controller, a desired speed of 1
 * to 2 and the inherited movement unchanged.
 */
using System;
using UnityEngine;

// 肥胖大叔

public class ZombieFatSlow : ZombieWalkerSlow
{
    public override void SetProp()
    {
        isMirror = UnityEngine.Random.Range(0f, 1f) > 0.5f;
        int type = UnityEngine.Random.Range(1, 1);
        anim.runtimeAnimatorController = LocomotionResources.Get("CommonFat" + type + (isMirror ? "Mirror" : string.Empty));
        state = STATE_IDLE;
        desireSpeed = UnityEngine.Random.Range(1f, 2f);
        anim.SetFloat("MoveType", UnityEngine.Random.Range(0f, 1f));
        acc = UnityEngine.Random.Range(2f, 3f);
    }
}
