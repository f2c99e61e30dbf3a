using UnityEngine;

public class ZombieLay : ZombieWander {
	public bool isStand = false;
	/// <summary>
	/// Time.time when standing began. Together with minAttackedInterval it gates both damage and
	/// the switch to moving.
	/// </summary>
	float standStart = 0;
	bool isZombieStand {
		get {
			// Example: with minAttackedInterval 1 and standStart 5, this stays false until
			// Time.time reaches 6.
			return isStand && Time.time - standStart >= minAttackedInterval;
		}
	}
	public override void SetProp() {
		isMirror = Random.Range(0, 1f) > 0.5f;
		isMirror = false;
		// Integer Random.Range excludes its max, so t is always 1.
		int t = (int)Random.Range(1, 2);
		anim.runtimeAnimatorController = LocomotionResources.Get("CommonLay" + t + (isMirror ? "Mirror" : string.Empty));
		state = 10;
		desireSpeed = Random.Range(1f, 2f);
		anim.SetFloat("MoveType", Random.Range(0f, 1f));
		acc = Random.Range(2f, 3f);
	}
	public override void Update() {
		base.Update();
		// Dead zombies skip all state handling after the base update.
		if (hp <= 0) {
			return;
		}
		switch (state) {
		case ZombieAbs.STATE_IDLE:
			ProcessIdle();
			break;
		case ZombieAbs.STATE_MOVE:
			ProcessMove();
			break;
		case ZombieAbs.STATE_ATTACK:
			ProcessAttack();
			break;
		case ZombieAbs.STATE_ATTACKED:
			ProcessAttacked();
			break;
		case STATE_WANDER:
			ProcessWander();
			break;
		case STATE_WANDER_ROT:
			ProcessWanderRot();
			break;
		}
	}
	/// <summary>
	/// Lying zombies stay in place in the wander state until Hit or WakeUp starts them standing.
	/// </summary>
	public override void ProcessWander() {
	}
	public override void ProcessWanderRot() {
		// Movement begins only after the stand-up delay, and turning speed is raised from the 10
		// set on standing.
		if (isZombieStand) {
			state = STATE_MOVE;
			agent.angularSpeed = 720;
		}
	}
	public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower) {
		// While lying or still rising, damage is ignored and the hit wakes every zombie instead.
		if (isZombieStand) {
			base.Hit(dmg, attackedBlend, attackedForce, basePower);
		} else {
			StgZombieBornDealer.WakeUpAllZombies();
		}
		if (state == STATE_WANDER) {
			state = STATE_WANDER_ROT;
			isStand = true;
			anim.SetBool("Stand", true);
			standStart = Time.time;
			ZombieAudioManager.Play("Zombie/born" + TypeSuffix(typeName), ZombieAudioType.APPEAR);
			agent.angularSpeed = 10;
			anim.speed = 1f;//被打中既设置为1
		}
	}
	/// <summary>
	/// Same stand-up as Hit, but with no sound, and it resets timer.
	/// </summary>
	public void WakeUp() {
		if (state == STATE_WANDER) {
			state = STATE_WANDER_ROT;
			isStand = true;
			anim.SetBool("Stand", true);
			standStart = Time.time;
			agent.angularSpeed = 10;
			timer = 0;
		}
	}
	public override void PlayDieAnim() {
		if (isHeadExist) {
			anim.CrossFade("DIE_BODY", 0.15f);
		} else {
			anim.CrossFade("DIE_NOHEAD", 0.15f);
		}
		// The death animation plays at a random speed from attackedSeedMax up to 1.
		anim.speed = Random.Range(attackedSeedMax, 1f);
		ZombieAudioManager.Play("Zombie/die" + TypeSuffix(typeName), ZombieAudioType.HIT);
	}
}
