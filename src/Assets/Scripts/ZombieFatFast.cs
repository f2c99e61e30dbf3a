/*
 * Sets up a fast fat zombie with a randomly mirrored CommonFat1 controller and a desired speed of
 * 4 to 5. While it moves, its body turns smoothly toward the agent's desired velocity.
 */
using System;
using UnityEngine;

public class ZombieFatFast : ZombieWalkerSlow
{
    public override void SetProp()
    {
        isMirror = UnityEngine.Random.Range(0f, 1f) > 0.5f;
        int type = UnityEngine.Random.Range(1, 1);
        anim.runtimeAnimatorController = LocomotionResources.Get("CommonFat" + type + (isMirror ? "Mirror" : string.Empty));
        state = STATE_IDLE;
        desireSpeed = UnityEngine.Random.Range(4f, 5f);
        anim.SetFloat("MoveType", UnityEngine.Random.Range(0f, 1f));
        acc = UnityEngine.Random.Range(2f, 3f);
    }

    protected override void ProcessMove()
    {
        base.ProcessMove();
        // Skipping a zero velocity avoids calling LookRotation on a zero vector.
        if (agent.desiredVelocity != Vector3.zero)
        {
            Quaternion q = Quaternion.LookRotation(agent.desiredVelocity);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, q, Time.deltaTime * 2);
        }        
    }
}
