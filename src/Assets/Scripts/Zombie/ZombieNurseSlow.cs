/*
 * Slow nurse variant of ZombieWalkerSlow: uses the same mirrored or plain nurse controller setup,
 * with a move speed of 1 to 2.
 */
using UnityEngine;

public class ZombieNurseSlow : ZombieWalkerSlow {
	public override void SetProp() {
		isMirror = Random.Range(0, 1f) > 0.5f;
		int t = (int)Random.Range(1, 1);
		anim.runtimeAnimatorController = LocomotionResources.Get("CommonNurse" + t + (isMirror ? "Mirror" : string.Empty));
		state = STATE_IDLE;
		desireSpeed = Random.Range(1f, 2f);
		anim.SetFloat("MoveType", Random.Range(0f, 1f));
		acc = Random.Range(2f, 3f);
	}
}
