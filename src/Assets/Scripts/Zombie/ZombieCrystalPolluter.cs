/*
 * An enemy zombie that closes on the hero, or on an assigned target, spits projectiles from range,
 * and turns into a faster melee attacker once a separate part-damage pool is used up. Update sends
 * each frame to a Process method chosen by state, and OnAnimatorMove moves the body along its
 * forward axis while the agent only steers. Animation events raise the projectile, apply frenzy
 * damage and end the frenzy transformation. Hit handles damage, hurt reactions, the one-time
 * frenzy switch and death, so state changes come from Update, Hit and animation events together.
 */
using UnityEngine;

public class ZombieCrystalPolluter : ZombieAbs {
	/// <summary>
	/// Custom states that Update dispatches on alongside the inherited STATE_IDLE and STATE_MOVE.
	/// </summary>
	const int STATE_LITTLE_ATTACK = 100;
	const int STATE_FRENZY = 101;
	const int STATE_FRENZY_WALK = 102;
	const int STATE_FRENZY_ATTACK = 103;
	const int STATE_DIE = 104;

	/// <summary>
	/// Time since the last range check; ProcessMove and ProcessFrenzyWalk share it and reset it at
	/// each check.
	/// </summary>
	private float checkTimeCount = 0;
	private float startSpitDistance = 0;
	/// <summary>
	/// A second damage pool set to a quarter of hp in SetProp (hp 400 gives 100); only hits whose
	/// attackedBlend.x is 2 drain it, and reaching zero starts frenzy.
	/// </summary>
	private float meatHp;
	private bool isFrenzyd = false;
	private Transform rightHandTrans;
	private Transform mouthTrans;
	/// <summary>
	/// Cleared while the frenzy transformation plays, so Hit ignores all damage until
	/// AnimatorSeeFrenzy sets it again.
	/// </summary>
	private bool canbeHit;

	void Start () {
		SetProp ();
	}

	/// <summary>
	/// Resets state and randomizes speed, acceleration and spit range for each zombie; hp must
	/// already be set because meatHp is derived from it.
	/// </summary>
	public virtual void SetProp () {
		canbeHit = true;
		dangerLevel = 10;
		meatHp = hp * 0.25f;
		state = 0;
		desireSpeed = UnityEngine.Random.Range (minAttackedInterval, 1.6f);
		acc = UnityEngine.Random.Range (2f, 3f);
		anim.speed = UnityEngine.Random.Range (0.9f, 1.1f);
		startSpitDistance = UnityEngine.Random.RandomRange (28f, 30f);
		isFrenzyd = false;
		slowdownDistance = 6;

		// Finds the hand and head bones by name; the hand places the attack-blood UI effect and
		// the head is where spit projectiles start.
		Transform[] trans = GetComponentsInChildren<Transform> ();
		for (int i = 0; i < trans.Length; ++i) {
			if (trans[i].name.Equals("Bip001 R Hand")) {
				rightHandTrans = trans[i];
			}
			if(trans[i].name.Equals("Bip001 Head")){
				mouthTrans = trans[i];
			}
		}

		// Turns to face the hero on the horizontal plane only, because the target height is
		// flattened to this zombie's own.
		Vector3 targetPos = HeroController.INSTANCE.transform.position;
		targetPos.y = transform.position.y;
		transform.LookAt(targetPos);
	}

	public override void Update () {
		base.Update ();
		if(hp <= 0){//死亡
			return;
		}
		// STATE_FRENZY and STATE_DIE do no per-frame work, since their animations and events drive
		// them; every other state's method runs here before Speed goes to the animator.
		switch (state) {
		case STATE_IDLE:
			ProcessIdle();
			break;
		case STATE_MOVE:
			ProcessMove();
			break;
		case STATE_LITTLE_ATTACK:
			ProcessLittleAttack();
			break;
		case STATE_FRENZY:
			break;
		case STATE_FRENZY_WALK:
			ProcessFrenzyWalk();
			break;
		case STATE_FRENZY_ATTACK:
			ProcessFrenzyAttack();
			break;
		case STATE_DIE:
			break;
		}
		anim.SetFloat ("Speed", currentSpeed);
	}

	//根据动画改变速度
	private void OnAnimatorMove () {
		// Only the two walking states move the body; movement stops for minAttackedInterval after
		// each hit that played a hurt reaction.
		if (state == STATE_FRENZY_WALK || state == STATE_MOVE) {
			if(Time.time - minAttackedInterval >= lastAttackedTime){
				float factor = 1f;
				if(state == STATE_FRENZY_WALK){
					// Frenzy walking moves 1.75 times the current speed, so a speed of 2 moves 3.5
					// units a second.
					factor = 1.75f;
				}
				Vector3 pos = transform.position;
				if(currentSpeed > 0){
					pos += transform.forward * currentSpeed * factor * Time.deltaTime;
				}
				transform.position = pos;
			
				// Turns gradually toward the agent's desired velocity, which keeps the zombie
				// following the navmesh path while this method moves it.
				if (agent.desiredVelocity != Vector3.zero) {
					Quaternion rotation = Quaternion.LookRotation (agent.desiredVelocity);
					transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2f);
				}
			}
		}
	}

	public override void ShowAttackBlood(int dir, bool isMirror, float angle){
		if (rightHandTrans == null) {
			return;
		}
		Vector3 pos = rightHandTrans.position;
		// Shifts the viewport point so the screen centre is the origin, which puts x and y in the
		// range -0.5 to 0.5.
		Vector3 viewportPos = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint (pos) - new Vector3 (0.5f, 0.5f, 0);
		UIRoot uiRoot = GameMenu.INSTANCE.GetComponent<UIRoot> ();
		// Scales screen pixels into UIRoot pixels: with a 1920x1080 screen and activeHeight 720,
		// factor is 0.667 and a hand at viewport (0.75, 0.5) lands at (320, 0).
		float factor = (float)uiRoot.activeHeight / Screen.height;
		float widthPix = Screen.width * factor;
		float heightPix = Screen.height * factor;
		Vector3 pixPos = new Vector3 (widthPix * viewportPos.x, heightPix * viewportPos.y, viewportPos.z);
		ZombieAttackBlood.Show ("Effect/ZombieAttack", pixPos, dir, angle);
	}

	protected override void ProcessIdle(){
		// Moves on at once; it is also where ProcessLittleAttack returns when the target gets
		// away.
		state = STATE_MOVE;
		ZombieAudioManager.Play ("Zombie/zpolluter/wander", ZombieAudioType.WALK);
	}

	protected override void ProcessMove(){
		if (agent == null || !agent.enabled) {
			return ;
		}
		Transform tempTarget = target;
		if(tempTarget == null){
			tempTarget = HeroController.INSTANCE.transform;
		}
		// Repaths only when the target has moved more than repathDistance from the current
		// destination, not every frame.
		if (Vector3.Distance (tempTarget.position, agent.destination) > repathDistance) {
			agent.SetDestination (tempTarget.position);
		}

		currentSpeed += Time.deltaTime * acc;
		currentSpeed = Mathf.Min (currentSpeed, desireSpeed);

		walkSoundTimer += Time.deltaTime;
		//吐液
		checkTimeCount += Time.deltaTime;
		// Spit check once a second: the target must be within startSpitDistance and the zombie
		// must face it.
		if (checkTimeCount > 1) {
			checkTimeCount = 0;
			Vector3 targetPos = tempTarget.position;
			Vector3 pos = transform.position;
			Vector3 forwardDir = transform.forward;
			Vector3 targetDir = targetPos - pos;
			targetDir.y = 0;
			targetDir.Normalize();
			// A dot product above 0.75 means the target is within about 41 degrees of the facing
			// direction.
			float dis = Vector3.Dot (forwardDir, targetDir);
			if (Vector3.Distance(targetPos, pos) <= startSpitDistance && dis > 0.75f) {
				targetPos.y += minAttackedInterval;
				pos.y += minAttackedInterval;
				RaycastHit hit;
				Vector3 dir = targetPos - pos;
				// Spits only if no Scene-layer collider lies between the two raised points.
				if(!Physics.Raycast(pos, dir, out hit, dir.magnitude, 1 << LayerMask.NameToLayer("Scene"))){
					// Resetting timer makes the first spit wait a full attackInterval.
					timer = 0;
					state = STATE_LITTLE_ATTACK;
				}
			}
		}

		if (walkSoundTimer >= walkSoundInterval) {
			walkSoundTimer = 0;
			walkSoundInterval = UnityEngine.Random.Range(0.5f, 3f);
			ZombieAudioManager.Play ("Zombie/zpolluter/wander", ZombieAudioType.WALK);
		}
	}

	//吐小液
	public void ProcessLittleAttack(){
		if (target == null) {
			target = HeroController.INSTANCE.transform;
		}
		// If the target gets more than repathDistance from the agent destination, it stops
		// spitting and goes back through idle to walking.
		if(Vector3.Distance(target.position, agent.destination) > repathDistance){
			anim.SetBool("Attack", false);
			state = STATE_IDLE;
		}

		currentSpeed -= Time.deltaTime * acc;
		currentSpeed = Mathf.Max(0f, currentSpeed);

		timer += Time.deltaTime;

		//切换目标，强制转身
		Vector3 vec = target.position - transform.position;
		vec.y = 0;
		Quaternion rotation = Quaternion.LookRotation (vec);
		// timer is the slerp fraction, so the turn toward the target completes once timer reaches
		// 1.
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, timer);

		if (timer >= attackInterval) {
			timer = 0;
			// Attack is cleared again by the animation event AnimatorSeeAttackSpit when the
			// projectile is launched.
			anim.SetBool ("Attack", true);
			ZombieAudioManager.Play ("Zombie/zpolluter/spit", ZombieAudioType.ATTACK);
		}
	}

	//触发污染吐液态狂暴模式
	public void ProcessFrenzyWalk(){
		if(agent == null || !agent.enabled){
			return ;
		}
		Transform tempTarget = target;
		if(tempTarget == null){
			tempTarget = HeroController.INSTANCE.transform;
		}
		if (Vector3.Distance (tempTarget.position, agent.destination) > repathDistance) {
			agent.SetDestination (tempTarget.position);
		}
		
		currentSpeed += Time.deltaTime * acc;
		// The cap is repathDistance times desireSpeed; with 2 and 1.2 that is 2.4, moved at 4.2
		// units a second after the 1.75 factor.
		currentSpeed = Mathf.Min (currentSpeed, repathDistance * desireSpeed);
		anim.SetFloat ("Speed", currentSpeed);

		walkSoundTimer += Time.deltaTime;
		
		checkTimeCount += Time.deltaTime;
		// Checks three times more often than the spit check; closer than slowdownDistance switches
		// to melee.
		if (checkTimeCount > 0.3f) {
			checkTimeCount = 0;
			float dis = Vector3.Distance(tempTarget.position, transform.position);
			if(dis < slowdownDistance){
				state = STATE_FRENZY_ATTACK;
				ZombieAudioManager.Play ("Zombie/zpolluter/born", ZombieAudioType.APPROACH);
			}
		}
		anim.SetFloat ("Speed", currentSpeed);

		if (walkSoundTimer >= walkSoundInterval) {
			walkSoundTimer = 0;
			walkSoundInterval = UnityEngine.Random.Range(0.5f, 3f);
			ZombieAudioManager.Play ("Zombie/zpolluter/wander", ZombieAudioType.WALK);
		}
	}

	//触发污染吐液态狂暴模式
	public void ProcessFrenzyAttack(){
		if (target == null) {
			target = HeroController.INSTANCE.transform;
		}
		if(Vector3.Distance(target.position, agent.destination) > repathDistance){
			anim.SetBool("Attack", false);
			state = STATE_FRENZY_WALK;
		}
		
		if (currentSpeed > 0) {
			// Brakes eight times faster than it accelerates, so it stops quickly before the blow.
			currentSpeed -= 8f * acc * Time.deltaTime;
		}
		currentSpeed = Mathf.Max(0f, currentSpeed);
		
		timer += Time.deltaTime;
		if (timer >= attackInterval) {
			timer = 0;
			anim.SetBool ("Attack", true);
		}
	}

	public void AnimatorSeeFrenzyAttack(){
		// Ignores repeated events within half a second of the last blow.
		if (Time.time - lastAttackTime < 0.5f) {
			return;
		}
		lastAttackTime = Time.time;

		// 动画播放注入伤害
		anim.SetBool("Attack", false);
		
		// Only the horizontal x part of attackForce shakes the camera, raised by a fifth.
		Vector3 forceTemp = attackForce;
		forceTemp.y = 0;
		forceTemp.z = 0;
		forceTemp *= 1.2f; 
		
		// The hero takes damage when there is no target or the target is the hero; otherwise the
		// ZombieTarget returned for this position takes it.
		if (target == null || target == HeroController.INSTANCE.transform) {
			GameCameraController.INSTANCE.ApplyForce (forceTemp);
			HeroController.INSTANCE.Hit (attackDmg, isMirror);
			ShowAttackBlood (0, false, UnityEngine.Random.Range (25, 35));
		} else {
			ZombieTarget zt = ZombieTarget.Get(transform.position);
			if(zt != null){
				zt.Hit(attackDmg);
			}
		}
		ZombieAudioManager.Play ("Zombie/zpolluter/attack", ZombieAudioType.ATTACK);
	}

	//播放进入无视范围状态
	public void AnimatorSeeFrenzy(){
		// End of the frenzy transformation: damage is accepted again and the faster chase starts.
		canbeHit = true;
		state = STATE_FRENZY_WALK;
	}


	public void AnimatorSeeAttackSpit(){
		// Uses the same half-second guard on lastAttackTime, which AnimatorSeeFrenzyAttack sets.
		if (Time.time - lastAttackTime < 0.5f) {
			return;
		}

		// 动画播放注入伤害
		anim.SetBool("Attack", false);

		Transform tempTarget = target;
		if(tempTarget == null){
			tempTarget = HeroController.INSTANCE.transform;
		}

		Vector3 startPos = mouthTrans.position;
		// Aims 3.3 units above the target, then pulls the end point one unit back toward the
		// mouth: from (0,2,0) to a target at (0,0,10), the end is about (0,3.17,9.01).
		Vector3 targetPos = tempTarget.position + new Vector3 (0, 3.3f, 0);
		Vector3 rayPos = targetPos - startPos;
		targetPos = targetPos - rayPos.normalized;

		Transform spitTrans = Instantiate (PrefabResources.Get ("Add/ZombieSpitBall")) as Transform;
		// The projectile starts at the mouth with zero local offset and rotation before Throw is
		// called.
		spitTrans.parent = mouthTrans;

		spitTrans.localPosition = Vector3.zero;
		spitTrans.localEulerAngles = Vector3.zero;
		spitTrans.gameObject.SetActive (true);
		GameItemZombieSpit zombieSpit = spitTrans.GetComponent<GameItemZombieSpit> ();
		zombieSpit.Throw (tempTarget.gameObject, startPos, targetPos, -7, 20);
	}

	public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower){
		if (!canbeHit) {
			return;
		}

		// hp always drops; the part pool drops only for hits whose attackedBlend.x is 2.
		hp -= dmg;
		if ((int)attackedBlend.x == 2) {
			meatHp -= dmg;
		}

		if(isDead){
			SetMultiImage(0.1f);
			return ;
		}

		if(isMirror){
			attackedBlend.x = -attackedBlend.x;
			attackedForce.x = -attackedForce.x;
		}

		// A fast walker loses about a tenth of its speed per hit, never below 0.15.
		if (currentSpeed > desireSpeed / 2f) {
			currentSpeed /= 1.1f;
			currentSpeed = Mathf.Max(0.15f, currentSpeed);
			anim.SetFloat ("Speed", currentSpeed);
		}

		float len = 0.1f;
		SetMultiImage (len);

		// Each hit with no hurt reaction lowers attackedSeed by 0.2, making the next one more
		// likely; a reaction restores it to attackedSeedMax.
		if (UnityEngine.Random.Range (0f, 1f) > attackedSeed && Time.time - lastAttackedTime > minAttackedInterval) {
			if(isFrenzyd){
				anim.CrossFade("frenzy_hurt", 0.05f);
			}else{
				anim.CrossFade("hurt", 0.05f);
			}
			lastAttackedTime = Time.time;
			attackedSeed = attackedSeedMax;
			
			currentSpeed = 0;
			ZombieAudioManager.Play ("Zombie/zpolluter/attacked", ZombieAudioType.HIT);
		}else{
			attackedSeed -= 0.2f;
		}

		StgZombieBornDealer.WakeUpAllZombies ();
		// isFrenzyd makes this branch run once, and canbeHit stays false until the frenzy
		// animation's event.
		if(meatHp <= 0 && !isFrenzyd){//炸头，狂暴模式
			canbeHit = false;
			BoomMeat();
			state = STATE_FRENZY;
			anim.SetBool("Frenzy", true);
			anim.CrossFade("frenzy", 0.5f);
			anim.SetBool("Attack", false);

			AudioManager.INSTANCE.Play("Zombie/zpolluter/frenzy");
			AudioManager.INSTANCE.PlayDelay ("Zombie/zpolluter/frenzy", 1f, Vector3.zero, 1f, attackedSeedMax, false);
			isFrenzyd = true;
		}

		// Update already skips all states once hp is zero or less; this also stops movement.
		if (hp <= 0) {//死亡
			state = STATE_DIE;
			currentSpeed = 0;
		}
	}

	/// <summary>
	/// Runs once because it clears isHeadExist: body renderers using the character shader get a
	/// masked copy with headTexture, and each collider tagged ending in Special is turned off with
	/// a pus effect at its centre.
	/// </summary>
	protected virtual void BoomMeat(){
		//改变头部模型
		if (headTexture == null || !isHeadExist) {
			return ;
		}
		isHeadExist = false;
		for(int i = 0; i < zombieRenderers.Length; ++i){
			if(zombieRenderers[i].tag.Equals("EnemyBody") && zombieRenderers[i].material.shader.name.StartsWith("jly/jly-Character")){
				Material material = new Material(Shader.Find("jly/jly-Character-Mask"));
				material.CopyPropertiesFromMaterial(zombieRenderers[i].material);
				material.SetTexture("_Mask", headTexture);
				zombieRenderers[i].material = material;
			}
		}

		//取消触发
		for(int i = 0; i < zombieColliders.Length; ++i){
			if(zombieColliders[i].gameObject.tag.EndsWith("Special")){
				zombieColliders[i].enabled = false;
				Transform tempTran = Instantiate(PrefabResources.Get("Effect/Blood/PusSplatLarge")) as Transform;
				Vector3 pos = zombieColliders[i].bounds.center;
				tempTran.position = pos;
				float dis = Vector3.Distance(pos, GameCameraController.INSTANCE.sceneCamera.transform.position);
				// The screen blood effects get the distance from the camera to the collider
				// centre.
				ZombieAttackedBlood.Show("Effect/ZombieAttacked", dis);
				ZombieAttackedBlood.Show("Effect/ZombieAttacked2", dis);
			}
		}

		AudioManager.INSTANCE.Play ("Effect/boomhead");
	}

	public override void PlayDieAnim () {
		GameMenuKillSpecialEffect.Show("polluter");
		GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, 15, new Vector3(0f, 120f, 0f));
		// The death clip depends on whether frenzy was reached, and playback speed is random
		// between attackedSeedMax and 1.
		if(isFrenzyd){
			anim.CrossFade("frenzy_die", 0.15f);
		}else{
			anim.CrossFade("death", 0.15f);
		}
		anim.speed = UnityEngine.Random.Range (attackedSeedMax, 1f);
		ZombieAudioManager.Play ("Zombie/zpolluter/die", ZombieAudioType.HIT);
	}
}
