/*
 * Fast nurse variant of ZombieWalkerSlow: picks a mirrored or plain nurse controller and a move
 * speed of 4 to 5, and while moving also turns toward the agent's desired velocity.
 */
using UnityEngine;

public class ZombieNurseFast : ZombieWalkerSlow {
	public override void SetProp() {
		isMirror = Random.Range(0, 1f) > 0.5f;
		int t = (int)Random.Range(1, 1);
		anim.runtimeAnimatorController = LocomotionResources.Get("CommonNurse" + t + (isMirror ? "Mirror" : string.Empty));
		state = STATE_IDLE;
		desireSpeed = Random.Range(4, 5f);
		anim.SetFloat("MoveType", Random.Range(0f, 1f));
		acc = Random.Range(2f, 3f);
	}
	protected override void ProcessMove() {
		base.ProcessMove();
		// Skipped for zero velocity, where LookRotation has no direction to face.
		if (agent.desiredVelocity != Vector3.zero) {
			Quaternion desireR = Quaternion.LookRotation(agent.desiredVelocity);
			transform.rotation = Quaternion.Slerp(transform.rotation, desireR, Time.deltaTime * 2f);
		}
	}
}
