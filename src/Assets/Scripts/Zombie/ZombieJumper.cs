/*
 * Drives a leaping zombie through a per-frame state machine. It walks toward its target (or the
 * hero), stops to turn once it is close, facing it and has a clear line, then leaps along a
 * parabolic arc that lands short of the target, and after that attacks on a fixed interval. Update
 * dispatches on state; AnimatorJumpStart starts the leap, and AnimatorRightAttack and
 * AnimatorRightAttackSmall deal damage, both rate-limited through lastAttackTime. A Time.timeScale
 * change near landing is applied once and undone when its unscaled timer runs out or on death.
 * After death the body drops under gravity to the sampled NavMesh height with a small bounce.
 */
using UnityEngine;

public class ZombieJumper : ZombieAbs {
	public const int STATE_JUMP_READY = 11;
	public const int STATE_JUMP = 12;
	private float jumpTime;
	private bool isJumped;
	/// <summary>
	/// Maximum distance at which canJump allows a leap; it also sets the leap speed, JumpDistance /
	/// 1.5 = 20 units per second.
	/// </summary>
	private const float JumpDistance = 30f;
	private float funB;
	private bool isAttackStart;
	private bool isSlowMotion;
	/// <summary>
	/// Factor multiplied into Time.timeScale when the slow-motion window opens and divided out when
	/// it ends; slowMotionTime is that window's length in unscaled seconds.
	/// </summary>
	private const float slowMotionScale = 1f;
	private const float slowMotionTime = 5f;
	private float slowMotionTimer;
	private float fallSpeed;
	private float fallY;
	private const float attackedMoveDelay = 2f;
	/// <summary>
	/// Downward acceleration for the post-death fall; its negation, funA, is the leading
	/// coefficient of the jump arc.
	/// </summary>
	private const float fallAcc = 15f;
	private Vector3 fromPos = Vector3.zero;
	private Vector3 toPos = Vector3.zero;
	private float jumpDelay = 5f;
	private float funA = -fallAcc;
	/// <summary>
	/// Found by bone name in SetProp; ShowAttackBlood places its effect at this hand and does
	/// nothing if it is missing.
	/// </summary>
	private Transform rightHandTrans;
	private void Start() {
		SetProp();
	}
	public virtual void SetProp() {
		dangerLevel = 10;
		state = 0;
		desireSpeed = Random.Range(1f, minAttackedInterval);
		acc = Random.Range(2f, 3f);
		anim.speed = Random.Range(0.9f, 1.1f);
		// Searches every child transform, so if several carry the bone name, the last one found is
		// kept.
		Transform[] ts = GetComponentsInChildren<Transform>();
		for (int t = 0; t < ts.Length; t++) {
			if (ts[t].name.Equals("Bip001 R Hand")) {
				rightHandTrans = ts[t];
			}
		}
		attackInterval = 5f;
	}
	public override void Update() {
		// Even when dead or when the hero reports isLoaded, a zombie that has jumped keeps falling
		// toward fallY each frame.
		if (isDead || HeroController.INSTANCE.isLoaded) {
			if (isJumped) {
				fallSpeed += fallAcc * Time.deltaTime;
				Vector3 newP = transform.position;
				newP.y = Mathf.Max(fallY, newP.y - fallSpeed * Time.deltaTime);
				if (newP.y <= fallY) {
					// A landing faster than 2 reverses and damps the speed into a small upward
					// bounce, so 10 becomes -1.5; a slower landing stops the fall.
					if (fallSpeed > 2) {
						fallSpeed = fallSpeed * -0.15f;
					} else {
						fallSpeed = 0;
					}
				}
				transform.position = newP;
			}
			return;
		}
		// Death is handled once, because isDead routes every later frame to the fall branch above.
		if (hp <= 0) {
			isDead = true;
			ZombieAudioManager.Play("Zombie/zjumper/die", ZombieAudioType.HIT);
			GameMenuKillSpecialEffect.Show("jumper");
			if (state == STATE_JUMP) {
				anim.CrossFade("JUMP_DIE", 0.3f);
			} else {
				anim.CrossFade("DIE", 0.3f);
			}
			GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, 15, new Vector3(0, 120, 0));
			StartCoroutine(BodyFade());
			// Restores timeScale if death interrupts the slow-motion window.
			if (isSlowMotion) {
				isSlowMotion = false;
				Time.timeScale /= slowMotionScale;
			}
			NavMeshHit hit;
			// Sets the resting height for the fall by snapping the death position to the nearest
			// NavMesh point within 100 units.
			NavMesh.SamplePosition(transform.position, out hit, 100, -1);
			fallY = hit.position.y;
			if (zombieDieDelegate != null) {
				zombieDieDelegate(this);
			}


		} else {
			if (isSlowMotion) {
				slowMotionTimer += Time.unscaledDeltaTime;
				if (slowMotionTimer >= slowMotionTime) {
					Time.timeScale /= slowMotionScale;
					isSlowMotion = false;
				}
			}
			switch (state) {
			case STATE_IDLE:
				ProcessIdle();
				break;
			case STATE_MOVE:
				ProcessMove();
				break;
			case STATE_JUMP_READY:
				ProcessJumpReady();
				break;
			case STATE_JUMP:
				ProcessJump();
				break;
			case STATE_ATTACK:
				ProcessAttack();
				break;
			}
		}
	}
	/// <summary>
	/// Idle lasts one frame: it switches to move and plays the wander sound.
	/// </summary>
	protected override void ProcessIdle() {
		state = STATE_MOVE;
		ZombieAudioManager.Play("Zombie/zjumper/wander", ZombieAudioType.WALK);
	}
	protected override void ProcessMove() {
		if (agent == null || !agent.enabled) {
			return;
		}
		Transform targetTrans = target;
		if (targetTrans == null) {
			targetTrans = HeroController.INSTANCE.transform;
			target = targetTrans;
		}
		// Re-paths only once the target has drifted more than repathDistance from the current
		// destination, not on every frame.
		if (Vector3.Distance(targetTrans.position, agent.destination) > repathDistance) {
			agent.SetDestination(targetTrans.position);
		}
		//直线距离
		float dis = Vector3.Distance(targetTrans.position, transform.position);
		// Dropping speed to zero here stops the forward motion applied in OnAnimatorMove while the
		// zombie turns.
		if (canJump()) {
			state = STATE_JUMP_READY;
			timer = 0;
			currentSpeed = 0;
			anim.SetFloat("Speed", currentSpeed);
		} else {
			// Accelerates by acc per second up to desireSpeed; with acc 2.5, going from 0 to 1
			// takes 0.4 s.
			currentSpeed += acc * Time.deltaTime;
			currentSpeed = Mathf.Min(currentSpeed, desireSpeed);
			anim.SetFloat("Speed", currentSpeed);
		}
		walkSoundTimer += Time.deltaTime;
		if (walkSoundTimer >= walkSoundInterval) {
			walkSoundTimer = 0;
			walkSoundInterval = Random.Range(0.5f, 3f);
			ZombieAudioManager.Play("Zombie/zjumper/wander", ZombieAudioType.WALK);
		}
	}
	/// <summary>
	/// Turns toward the target with a Slerp whose fraction, timer / jumpDelay, reaches 1 after 5 s.
	/// Past that it keeps setting the IsJump animator flag, and the state changes only when
	/// AnimatorJumpStart runs.
	/// </summary>
	public void ProcessJumpReady() {
		timer += Time.deltaTime;
		if (timer <= jumpDelay) {
			Vector3 dir = target.position - transform.position;
			dir.y = 0;
			Quaternion desireR = Quaternion.LookRotation(dir);
			transform.rotation = Quaternion.Slerp(transform.rotation, desireR, timer / jumpDelay);
		} else {
			anim.SetBool("IsJump", true);
		}
	}
	public void ProcessJump() {
		timer += Time.deltaTime;
		if (isSlowMotion) {
			slowMotionTimer += Time.unscaledDeltaTime;
			if (slowMotionTimer >= slowMotionTime) {
				isSlowMotion = false;
				Time.timeScale /= slowMotionScale;
			}
		}
		// Starts the landing animation 0.2 s before the arc ends; isAttackStart limits it to one
		// crossfade.
		if (timer >= jumpTime - 0.2f && !isAttackStart) {
			isAttackStart = true;
			anim.SetBool("IsJump", false);
			anim.CrossFade("JUMP_END", 0.05f);
		}
		if (timer <= jumpTime) {
			Vector3 dir = target.position - transform.position;
			dir.y = 0;
			Quaternion desireR = Quaternion.LookRotation(dir);
			transform.rotation = Quaternion.Slerp(transform.rotation, desireR, timer);
			float ratio = timer / jumpTime;
			Vector3 pos = Vector3.Lerp(fromPos, toPos, ratio);
			// Arc height with ratio r is y = from.y + funA·r·(r + funB), and funB from
			// AnimatorJumpStart makes r = 1 give toPos.y. Equal start and end heights give funB =
			// -1 and y = 15r(1 − r), peaking 3.75 above the start at r = 0.5.
			pos.y = fromPos.y + funA * ratio * (ratio + funB);
			transform.position = pos;
			// The window opens at most once per zombie, since slowMotionTimer is never reset, and
			// only within 6 horizontal units of the target.
			if (!isSlowMotion && slowMotionTimer < slowMotionTime) {
				Vector3 gap = target.position - transform.position;
				gap.y = 0;
				if (gap.magnitude <= 6f) {
					isSlowMotion = true;
					Time.timeScale *= slowMotionScale;
				}
			}
		} else {
			state = STATE_ATTACK;
			// Starts the attack timer already 5/30 s in.
			timer = 5f / 30f;
		}
	}
	protected override void ProcessAttack() {
		timer += Time.deltaTime;
		Transform targetTrans = target;
		if (targetTrans == null) {
			targetTrans = HeroController.INSTANCE.transform;
		}
		Vector3 dir = targetTrans.position - transform.position;
		dir.y = 0;
		Quaternion desireR = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.Slerp(transform.rotation, desireR, Time.deltaTime);
		// Plays ATTACK every attackInterval seconds (5 from SetProp); the damage itself comes from
		// the animator callbacks.
		if (timer >= attackInterval) {
			timer = 0;
			anim.CrossFade("ATTACK", 0.15f);
		}
	}
	/// <summary>
	/// Disables the agent so the arc drives the position. It aims 3 units above the target, snaps
	/// that point to the NavMesh and pulls it 4 units back toward the start. The duration uses the
	/// horizontal gap before that pullback at 20 units per second, so a 24-unit gap takes 1.2 s.
	/// </summary>
	public void AnimatorJumpStart() {
		ZombieAudioManager.Play("Zombie/zjumper/born", ZombieAudioType.APPEAR);
		state = STATE_JUMP;
		timer = 0;
		agent.enabled = false;
		fromPos = transform.position;
		toPos = target.position + new Vector3(0, 3.0f, 0);
		NavMeshHit hit;
		NavMesh.SamplePosition(toPos, out hit, 100, -1);
		toPos = hit.position;
		Vector3 gap = toPos - fromPos;
		gap.y = 0;
		toPos -= gap.normalized * 4f;
		jumpTime = gap.magnitude / (JumpDistance / 1.5f);
		funB = (toPos.y - fromPos.y) / funA - 1;
		isJumped = true;
	}
	public void AnimatorRightAttack() {
		// Ignores calls within 0.5 s of the last one, so repeated callbacks deal damage once.
		if (Time.time - lastAttackTime < 0.5f) {
			return;
		}
		lastAttackTime = Time.time;
		Vector3 attackForce = ZombieAbs.attackForce;
		// With no target, or the hero as target, the hero is hit with camera shake and blood;
		// otherwise the ZombieTarget found from this position takes the damage.
		if (target == null || target == HeroController.INSTANCE.transform) {
			GameCameraController.INSTANCE.ApplyForce(attackForce);
			HeroController.INSTANCE.Hit(attackDmg, false);
			ShowAttackBlood(-1, false, Random.Range(-5f, 5f));
		} else {
			ZombieTarget zt = ZombieTarget.Get(transform.position);
			if (zt != null) {
				zt.Hit(attackDmg);
			}
		}
		ZombieAudioManager.Play("Zombie/zjumper/attack", ZombieAudioType.ATTACK);
	}
	public void AnimatorRightAttackSmall() {
		if (Time.time - lastAttackTime < 0.5f) {
			return;
		}
		lastAttackTime = Time.time;
		Vector3 attackForce = ZombieAbs.attackForce;
		// Same flow as AnimatorRightAttack, at half damage.
		float attackSmall = 0.5f;
		if (target == null || target == HeroController.INSTANCE.transform) {
			GameCameraController.INSTANCE.ApplyForce(attackForce);
			HeroController.INSTANCE.Hit(attackDmg * attackSmall, false);
			ShowAttackBlood(-1, false, Random.Range(-5f, 5f));
		} else {
			ZombieTarget zt = ZombieTarget.Get(transform.position);
			if (zt != null) {
				zt.Hit(attackDmg * attackSmall);
			}
		}
		ZombieAudioManager.Play("Zombie/zjumper/attack", ZombieAudioType.ATTACK);
	}
	public override void ShowAttackBlood(int dir, bool isMirror, float angle) {
		if (rightHandTrans == null) {
			return;
		}
		Vector3 pos = rightHandTrans.position;
		// Viewport coordinates shifted so the screen centre is (0,0), with each axis in -0.5..0.5.
		Vector3 pos1 = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(pos) - new Vector3(0.5f, 0.5f, 0);
		UIRoot root = GameMenu.INSTANCE.GetComponent<UIRoot>();
		// Scales to the UI root's virtual size. With activeHeight 640 on a 1280×720 screen, the
		// ratio is about 0.889 and the panel about 1138×640, so viewport x 0.75 maps to about 284.
		float panelScaleRatio = (float)root.activeHeight / (float)Screen.height;
		float panelWidth = Screen.width * panelScaleRatio;
		float panelHeight = Screen.height * panelScaleRatio;
		Vector3 position = new Vector3(panelWidth * pos1.x, panelHeight * pos1.y, pos1.z);
		ZombieAttackBlood.Show("Effect/ZombieAttack", position, dir, angle);
	}
	private void OnAnimatorMove() {
		if (isDead) {
			return;
		}
		if (state == STATE_MOVE) {
			// Moves forward at the animator Speed in place of root motion, paused for 2 s after
			// the zombie was last attacked.
			if (Time.time - lastAttackedTime >= attackedMoveDelay) {
				Vector3 pos = transform.position;
				pos += anim.GetFloat("Speed") * Time.deltaTime * transform.forward;
				transform.position = pos;
			}
		}
	}
	/// <summary>
	/// A leap needs the target within 30 units, a facing dot of at least 0.95 (about 18 degrees)
	/// against the flattened direction, and no Scene-layer collider on the ray from the raised
	/// point at this zombie to 3.3 above the target.
	/// </summary>
	private bool canJump() {
		Transform targetTrans = target;
		if (targetTrans == null) {
			targetTrans = HeroController.INSTANCE.transform;
		}
		float dis = Vector3.Distance(targetTrans.position, transform.position);
		Vector3 gap1 = transform.forward;
		Vector3 gap2 = targetTrans.position - transform.position;
		gap2.y = 0;
		gap2.Normalize();
		float dot = Vector3.Dot(gap1, gap2);
		if (dis <= JumpDistance && dot >= 0.95f) {
			Vector3 from = transform.position + new Vector3(0, minAttackedInterval, 0);
			Vector3 to = targetTrans.position + new Vector3(0, 3.3f, 0);
			Vector3 dir = to - from;
			bool isHit = Physics.Raycast(from, dir.normalized, dir.magnitude, 1 << LayerMask.NameToLayer("Scene"));
			if (!isHit) {
				return true;
			}
		}
		return false;
	}
	public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower) {
		// Damage taken mid-leap is doubled before the base handling.
		if (state == STATE_JUMP) {
			dmg *= 2;
		}
		base.Hit(dmg, attackedBlend, attackedForce, basePower);
	}
}
