/*
 * A state machine that Update runs each frame: EQUIP, IDLE, FIRE, RELOAD, AIM and UNEQUIP, with
 * timings derived in Reset from the animation clip lengths. Input handlers such as FireDown,
 * AimClick, ReloadClick and ChangeClick only set flags or switch state, and the Process methods
 * act on those flags. Fire raycasts from the camera, spawns a bullet prefab chosen by aim and time
 * scale, and applies recoil to the camera and the crosshair or scope. Weapon moves go through
 * TweenTo, whose position tweener calls back by method name (AimEnd, GetUpEnd, PutDownEnd,
 * ReleaseRunEnd) when it finishes.
 */
using UnityEngine;

/// <summary>
/// 狙击枪武器类
/// </summary>
public class GameWeaponSniper : GameWeapon
{
	
	private const float lightTime = 0.1f; // 枪口闪光时长
	
	/// <summary>
	/// 武器状态
	/// </summary>
	private enum State {
		IDLE, // 空闲
		FIRE, // 开火
		RELOAD, // 装填
		UNEQUIP, // 卸载
		EQUIP, // 装载
		AIM // 瞄准镜
	}

	private State state; // 武器当前状态
	/// <summary>
	/// While this is above zero, Update keeps lightProj active.
	/// </summary>
	private float lightTimer; // 计时枪口闪光
	// tween
	private TweenPosition posTweener; // Tweener Position
	private TweenRotation rotTweener; // Tweener Rotation
	private TweenFOV fovTweener;

	// animation play
	private float fireSpeed = 1; 
	private float fireTime;
	private float reloadSpeed = 1;
	private float reloadTime;
	private float equipSpeed = 1.2f;
	private float equipTime;
	private float unequipSpeed = 1.2f;
	private float unequipTime;

	// fire interval
	private float lastFireTime;
	private float fireIntervalBase = 0.1f;
	private float fireInterval
	{
		get
		{
			// In slow motion the interval is divided by CommonTools.SlowTimeScale, so the gap
			// between shots changes in slowed time.
			if (Time.timeScale < 1)
			{
				return fireIntervalBase / CommonTools.SlowTimeScale;
			}
			return fireIntervalBase;
		}
		set
		{
			fireIntervalBase = value;
		}
	}

	private bool isIgnoreTimeScale = true; // 是否使用不受时间缩放影响的时间
	private float deltaTime; // 时间增量
	private int hitSceneTimes;

	public GameWeaponSniper()
	{
	}

	public override void Reset()
	{
		base.Reset();
		
		// setup parameters
		timer = 0;
		isAimed = false;
		isFiring = false;
		// Example: a 1 s SHOOT clip with baseFrate 2 gives fireSpeed 0.5. The clip then plays at
		// 0.75, and both fireTime and the fire interval become 2 s.
		fireSpeed = anim["SHOOT"].length / baseFrate;
		// This is 2·asin(sin 22.5° / zoom) in degrees. A zoom of 1 keeps 45°, and a zoom of 2
		// gives about 22.06°.
		aimFov = Mathf.Asin(Mathf.Sin(Mathf.PI / 8) / baseZoomRate) * 360 / Mathf.PI; // fov for hero's camera when player is aiming
		reloadSpeed = anim["RELOAD"].length / baseReloadTime;
		if (fireSpeed < 1)
		{
			anim["SHOOT"].speed = Mathf.Max(fireSpeed, 0.75f);
		}
		fireTime = anim["SHOOT"].length / fireSpeed;
		fireInterval = anim["SHOOT"].length / fireSpeed;
		reloadTime = anim["RELOAD"].length / reloadSpeed;
		unequipTime = anim["UNEQUIP"].length / unequipSpeed;
		equipTime = anim["EQUIP"].length / equipSpeed;
		
		// load resources
		transform.localPosition = normalPos;
		transform.localEulerAngles = normalRot;
		posTweener = GetComponent<TweenPosition>();
		if (posTweener == null)
		{
			posTweener = gameObject.AddComponent<TweenPosition>();
		}
		// Both tweeners run in real time, so weapon moves keep their speed in slow motion. Reset
		// leaves them disabled until TweenTo plays them.
		posTweener.ignoreTimeScale = true;
		posTweener.method = UITweener.Method.EaseInOut;
		posTweener.from = normalPos;
		posTweener.ResetFactor();
		posTweener.enabled = false;
		rotTweener = GetComponent<TweenRotation>();
		if (rotTweener == null)
		{
			rotTweener = gameObject.AddComponent<TweenRotation>();
		}
		rotTweener.ignoreTimeScale = true;
		rotTweener.method = UITweener.Method.EaseInOut;
		rotTweener.from = normalRot;
		rotTweener.ResetFactor();
		rotTweener.enabled = false;
		// The main camera must already carry a TweenFOV. Unlike the weapon tweeners, none is added
		// here.
		fovTweener = GameCameraController.INSTANCE.mainCameraTrans.GetComponent<TweenFOV>();
		fovTweener.ignoreTimeScale = true;

		// equip
		Equip();
	}

	public override void FireDown()
	{
		// isFiring is set even when firing is blocked, so ProcessIdle, ProcessReload and
		// ProcessEquip can start firing later while the button is still held.
		isFiring = true;

		if (!canFire)
		{
			return;
		}

		if (currentBullet > 0)
		{
			state = State.FIRE;
		}
		else
		{
			AudioManager.INSTANCE.Play("Gun/block");
		}
	}

	public override void FireUp()
	{
		isFiring = false;

		// Releasing the trigger returns to AIM when scoped, so the scope view keeps playing.
		if (state == State.FIRE)
		{
			if (isAimed)
			{
				state = State.AIM;
			}
			else
			{
				state = State.IDLE;
			}
		}
	}

	public override void ReloadClick()
	{
		if (!canReload)
		{
			return;
		}
		
		// currentBullet counts the clip as well, so reloading is refused when nothing is held
		// beyond the clip or when the clip is already full.
		if (currentBullet - currentClipBullet <= 0 || currentClipBullet >= clipCapacity)
		{
			return;
		}
		Reload();
	}
	
	public override void ChangeClick()
	{
		if (!canChange)
		{
			return;
		}
		Change();
	}

	public override void AimClick()
	{
		if (!canChangeAim)
		{
			return;
		}
		
		isAimed = !isAimed;
		
		if (isAimed)
		{
			Aim();
		}
		else
		{
			ReleaseAim();
		}
	}

	public override void SetRun()
	{
		// end actions
		if (state == State.RELOAD)
		{
			ReloadEnd();
		}
		if (isAimed)
		{
			ReleaseAim();
		}
		aimPoint.Hide();

		// remove states
		isFiring = false;
		isAimed = false;
		isRunning = true;
		state = State.IDLE;

		// 这里实际上就的应该由WeaponController控制了- -
		GameMenu.INSTANCE.gameController.canControl = false;
		// Player control stays off until ReleaseRunEnd, which is reached only through the tween
		// started in ReleaseRun.
		if (HeroController.INSTANCE.weaponController.isWeaponAvailable)
		{
			TweenTo(runPos, runRot, 45f, RunTweenerTime, string.Empty);
		}
	}

	public override void ReleaseRun()
	{
		isAimed = false;
		state = State.IDLE;
		isRunning = false;
		if (HeroController.INSTANCE.weaponController.isWeaponAvailable)
		{
			// The position tweener calls ReleaseRunEnd when it finishes, which shows the crosshair
			// and hands control back.
			TweenTo(normalPos, normalRot, 45f, RunTweenerTime, "ReleaseRunEnd");
		}
	}

	public void ReleaseRunEnd()
	{
		aimPoint.Show();
		GameMenu.INSTANCE.gameController.canControl = true;	
	}

	public override void PutDown(bool isInjection)
	{
		// end actions
		if (isAimed)
		{
			ReleaseAim();
		}
		// A reload is finished early only when lowering for an injection. Otherwise the RELOAD
		// state is still replaced by IDLE below.
		if (state == State.RELOAD && isInjection)
		{
			ReloadEnd();
		}
		aimPoint.Hide();

		// remove states
		isFiring = false;
		isAimed = false;
		state = State.IDLE;

		// 这里实际上就的应该由WeaponController控制了- -
		GameMenu.INSTANCE.gameController.canControl = false;
		// Only the injection path names PutDownEnd, so only that path triggers the injection once
		// the weapon is down.
		if (isInjection)
		{
			TweenTo(downPos, downRot, 45f, 0.3f, "PutDownEnd");
		}
		else
		{
			TweenTo(downPos, downRot, 45f, 0.3f, string.Empty);
		}
	}

	public override void GetUp()
	{
		// remove states
		isAimed = false;
		state = State.IDLE;

		// When running, the weapon returns to its run pose with no callback, so control stays off
		// until the run ends.
		if (!isRunning)
		{
			TweenTo(normalPos, normalRot, 45f, 0.9f, "GetUpEnd");
		}
		else
		{
			TweenTo(runPos, runRot, 45f, 0.6f, string.Empty);
		}
	}

	public void PutDownEnd() // message
	{
		HeroController.INSTANCE.weaponController.injection.Inject();
	}
	
	public void GetUpEnd() // message
	{
		aimPoint.Show();
		GameMenu.INSTANCE.gameController.canControl = true;
	}

	public override void Stop()
	{
		anim.Stop();
		this.enabled = false;
	}

	private void Update()
	{
		// 获取时间，这里有些乱.. 受时间缩放影响的，凡是通过动画计算时间的，使用Time.realtimeSinceStartup；通过Time.deltaTime计算的不偏移
		if (isIgnoreTimeScale)
		{
			deltaTime = this.UpdateRealTimeDelta();
		}
		else
		{
			deltaTime = Time.deltaTime;
		}
		// update light
		lightTimer -= deltaTime;
		lightTimer = Mathf.Max(0, lightTimer);
		if (lightTimer > 0)
		{
			lightProj.SetActive(true);
		}
		else
		{
			lightProj.SetActive(false);
		}

		// update state
		switch (state)
		{
			case State.IDLE: ProcessIdle(); break;
			case State.FIRE: ProcessFire(); break;
			case State.RELOAD: ProcessReload(); break;
			case State.AIM: ProcessAim(); break;
			case State.UNEQUIP: ProcessUnequip(); break;
			case State.EQUIP: ProcessEquip(); break;
		}
	}
	
	private void ProcessIdle()
	{
		// IDLE is crossfaded only after fireTime has passed since the last shot, so the SHOOT
		// animation is not cut short.
		if (Time.realtimeSinceStartup - lastFireTime >= fireTime)
		{
			anim.CrossFade("IDLE");
		}

		if (isFiring)
		{
			state = State.FIRE;
		}
	}

	private void ProcessFire()
	{
		// canFire checks both the fire interval and the state. Shots are taken one per interval
		// for as long as the trigger stays held.
		if (canFire)
		{
			if (GameWeaponController.isAmmoBoxOn)
			{
				// With the ammo box item on, shots take no ammo.
				Fire();
			}
			else
			{
				if (currentClipBullet > 0)
				{
					currentBullet--;
					currentClipBullet--;
					Fire();
				}
				else
				{
					// An empty clip with reserve ammo switches to reloading. With no ammo at all,
					// firing stops.
					if (currentBullet > 0)
					{
						Reload();
					}
					else
					{
						isFiring = false;
						state = State.IDLE;
					}
				}
			}
		}
		else
		{
			// when the bullet clip is empty and reload time has passed its interval, we'll auto-reload it.
			if (Time.realtimeSinceStartup - lastFireTime >= fireInterval / 10 && currentClipBullet <= 0)
			{
				if (currentBullet > 0)
				{
					Reload();
				}
				else
				{
					isFiring = false;
					if (!isAimed)
					{
						state = State.IDLE;
					}
				}
			}
		}
	}

	private void ProcessReload()
	{
		timer += deltaTime;

		// From 90% of reloadTime, canChangeAim also allows scoping again.
		if (timer >= reloadTime * 0.9f)
		{
			ReloadEnd();
		}

		if (timer >= reloadTime)
		{
			ReloadEnd();
			if (isFiring)
			{
				state = State.FIRE;
				// A reload ends scoped mode, so holding the trigger resumes as hip fire.
				isAimed = false;
			}
			else
			{
				state = State.IDLE;
			}
		}
		else
		{
			if (Time.timeScale <= 0)
			{
				anim["RELOAD"].speed = 0;			
			}
			else
			{
				// Animation speed is divided by the time scale to offset slow motion. At timeScale
				// 0.5 the reload plays at twice reloadSpeed. A time scale of zero freezes it
				// instead of dividing by zero.
				anim["RELOAD"].speed = reloadSpeed * (1 / Time.timeScale);
			}
			anim.Play("RELOAD");
		}
	}

	private void ProcessUnequip()
	{
		timer += deltaTime;
		if (timer >= unequipTime)
		{
			UnequipEnd();
		}
		else
		{
			if (Time.timeScale <= 0)
			{
				anim["UNEQUIP"].speed = 0;			
			}
			else
			{
				anim["UNEQUIP"].speed = unequipSpeed * (1 / Time.timeScale);
			}
			anim.Play("UNEQUIP");
		}
	}

	private void ProcessEquip()
	{
		timer += deltaTime;

		if (timer >= equipTime)
		{
			// If aiming was requested during equip, the scope opens as soon as equipping
			// completes.
			if (isAimed)
			{
				Aim();
			}
			else if (isFiring)
			{
				state = State.FIRE;
			}
			else
			{
				state = State.IDLE;
			}
		}
		else
		{
			if (Time.timeScale <= 0)
			{
				anim["EQUIP"].speed = 0;			
			}
			else
			{
				anim["EQUIP"].speed = equipSpeed * (1 / Time.timeScale);
				// The crosshair appears halfway through the equip animation, not at its end.
				if (anim["EQUIP"].normalizedTime >= 0.5f)
				{
					aimPoint.Show();
				}
			}
		}
	}

	private void ProcessAim()
	{
		// AIM only holds the aim animation. Shots still come from FIRE via FireDown or the held
		// trigger.
		anim.Play("AIM");
	}

	private void Fire()
	{
		lightTimer = GameWeaponSniper.lightTime;
		GameMenu.INSTANCE.lightProj.Show(GameWeaponSniper.lightTime);

		timer = 0;
		if (isIgnoreTimeScale)
		{
			// lastFireTime uses the same clock that canFire compares it against.
			lastFireTime = Time.realtimeSinceStartup;
		}
		else
		{
			lastFireTime = Time.time;
		}

		// When scoped, SHOOT is not rewound, so the aimed pose is not snapped back to the clip
		// start.
		if (!isAimed)
		{
			anim["SHOOT"].normalizedTime = 0;
		}
		anim.Play("SHOOT");
		anim.Sample(); // manually sample the animation state, NOTE. since we the animator seems not to play the weapon animation when update time scale to 0 
	
		Vector3 normal = GameCameraController.INSTANCE.mainCameraTrans.forward;
		Vector3 right = GameCameraController.INSTANCE.mainCameraTrans.right;
		Vector3 up = GameCameraController.INSTANCE.mainCameraTrans.up;

		// camera swing force in XZ axis. when in aiming state, precision is much higher.
		float factor = 0.025f;
		if (isAimed)
		{
			factor = 0;
		}
		float upOffset = UnityEngine.Random.Range(-1.0f, 1.0f) * factor;
		float rightOffset = UnityEngine.Random.Range(-1.0f, 1.0f) * factor;
		
		Vector3 dir = normal + upOffset * right + rightOffset * up;
		Ray ray = new Ray(GameCameraController.INSTANCE.mainCameraTrans.position, dir);
		RaycastHit hit;
		
		GunBulletBase bullet = null;
		Transform fromPoint = null;
		
		// The ray reaches up to 1000 units and ignores the 2DUI layer.
		if (Physics.Raycast(ray, out hit, 1000, ~(1 << LayerMask.NameToLayer("2DUI"))))
		{
			GameObject obj = hit.collider.gameObject;
			string tag = obj.tag.ToLower();

			if (tag.StartsWith("enemy"))
			{
				// This is a finishing shot for the last zombie of the final event. It applies when
				// the estimated damage would kill it, with head hits ×2 and the double-damage item
				// ×3.
				if (StgZombieBornDealer.IsLastZombieEvent() && StgZombieBornDealer.WaveZombieRemain() <= 1)
				{
					if (StgZombieBornDealer.zombies.Count <= 1)
					{
						Transform root = obj.transform.root;
						ZombieAbs script = root.GetComponent<ZombieAbs>();
						
						// Example: baseDmg 50 on a head with double damage gives 300 for this
						// check. The spawned bullet itself gets baseDmg, tripled only by the item.
						float dmg = baseDmg;
						if (tag.EndsWith("head"))
						{
							dmg *= 2;
						}
						if (GameWeaponController.isDoubleDmgOn)
						{
							dmg *= 3;
						}
						if (script.hp <= dmg && script.hp > 0)
						{
							if (scope != null)
							{
								scope.Hide();
							}
							if (aimPoint != null)
							{
								aimPoint.Hide();
							}
							SetVisible(true); // 显示枪
							posTweener.from = normalPos;
							rotTweener.from = normalRot;
							fovTweener.from = 45f;
							posTweener.ResetFactor();
							rotTweener.ResetFactor();
							fovTweener.ResetFactor();
							posTweener.enabled = false;
							rotTweener.enabled = false;
							fovTweener.enabled = false;

							fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/SniperBulletAdvanced")) as Transform;
							fromPoint.position = muzzleFlash.transform.position;
							SniperBulletBase sbullet = fromPoint.GetComponent<SniperBulletBase>();
							sbullet.baseDmg = baseDmg;
							sbullet.basePower= basePower;
							sbullet.SetTarget(hit);
							if (GameWeaponController.isDoubleDmgOn)
							{
								sbullet.baseDmg *= 3;
							}
							if (muzzleFlash != null)
							{
								muzzleFlash.SetFire();
							}
							AudioManager.INSTANCE.Play("Gun/" + weaponName + "_Shoot", Vector3.zero, 1, 0.35f, false, true);
							// Returning here skips the normal bullet, recoil, the regular shoot
							// sound and the reload check below.
							return;
						}
					}
				}
			}
			else if (tag.StartsWith("scene"))
			{
				hitSceneTimes++;
				// When the count reaches 5 it drops to −3, so after the first sound each further
				// one needs 8 more scene hits.
				if (hitSceneTimes >= 5)
				{
					hitSceneTimes -= 8;
					AudioManager.INSTANCE.Play("Hero/shit");
				}
			}
			
			// Scoped shots spawn from the scene camera rather than the muzzle. Below full time
			// scale they use the injection bullet prefab.
			if (isAimed)
			{
				if (Time.timeScale >= 1)
				{
					fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
					fromPoint.position = GameCameraController.INSTANCE.sceneCamera.transform.position;
				}
				else
				{
					fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/SniperBulletInjection")) as Transform;
					Transform camtf = GameCameraController.INSTANCE.sceneCamera.transform;
					fromPoint.position = camtf.position + camtf.forward * 1f - camtf.up * lightTime;
				}
			}
			else
			{
				fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
				fromPoint.position = muzzleFlash.transform.position;
			}
			
			bullet = fromPoint.gameObject.GetComponent<GunBulletBase>();
			bullet.baseDmg = baseDmg;
			bullet.basePower= basePower;
			bullet.SetTarget(hit);
		}
		else
		{
			if (isAimed)
			{
				if (Time.timeScale >= 1)
				{
					fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
					Transform camtf = GameCameraController.INSTANCE.sceneCamera.transform;
					fromPoint.position = camtf.position + camtf.forward * 1f - camtf.up * lightTime;
				}
				else
				{
					fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/SniperBulletInjection")) as Transform;
					fromPoint.position = GameCameraController.INSTANCE.sceneCamera.transform.position;
				}
			}
			else
			{
				fromPoint = GameObject.Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
				fromPoint.position = muzzleFlash.transform.position;
			}
			bullet = fromPoint.gameObject.GetComponent<GunBulletBase>();
			// A miss aims the bullet 500 units along the camera's forward axis, measured from the
			// muzzle.
			bullet.SetTarget(normal * 500 + muzzleFlash.transform.position);
		}
		// double damage item
		if (GameWeaponController.isDoubleDmgOn)
		{
			bullet.baseDmg *= 3;
		}
		// camera reaction force
		if (isAimed)
		{
			GameCameraController.INSTANCE.ApplyFire(fireForceAimed);
			if (scope != null)
			{
				scope.Shoot(fireForceAimed);
			}
		}
		else
		{
			GameCameraController.INSTANCE.ApplyFire(fireForce);
			aimPoint.Shoot(fireForce);
		}
		// flash show
		if (muzzleFlash != null)
		{
			muzzleFlash.SetFire();
		}
		// play sound effect when shooting
		if (Time.timeScale < 0.5f)
		{
			AudioManager.INSTANCE.PlayIgnoreTimeScale("Gun/Special/shoot_slowmotion");
		}
		else
		{
			AudioManager.INSTANCE.Play("Gun/" + weaponName + "_Shoot");
		}
		// reload check
		if (currentClipBullet <= 0 && currentBullet > 0)
		{
			Reload();
		}
	}

	private void Reload()
	{
		// The reload sound is stretched to roughly fit reloadTime. A 2 s clip against a 3 s reload
		// gives a rate of sqrt(0.667) ≈ 0.82.
		AudioClip realClip = ClipManager.GetClip("Gun/" + weaponName + "_Reload");
		float reloadRate = 1;
		if (realClip != null)
		{
			reloadRate = Mathf.Sqrt(realClip.length / reloadTime);
		}
		AudioManager.INSTANCE.Play("Gun/" + weaponName + "_Reload", Vector3.zero, 1, reloadRate, false, true);
		AudioManager.INSTANCE.PlayIgnoreTimeScale("Gun/" + weaponName + "_Reload");
		// Reloading always drops the scope, and ReleaseAim also sets the state to IDLE, so RELOAD
		// is set only after it.
		ReleaseAim();
		timer = 0;
		isFiring = false;
		state = State.RELOAD;
	}

	private void Change()
	{
		ReleaseAim();
		aimPoint.Hide();
		isAimed = false;
		isFiring = false;
		timer = 0;
		// Swapping runs the UNEQUIP timer, and UnequipEnd then hands over through
		// unequipEndDelegate.
		state = State.UNEQUIP;
	}

	private void UnequipEnd()
	{
		if (unequipEndDelegate != null)
		{
			// The weapon is deactivated only when a delegate is set.
			unequipEndDelegate();
			gameObject.SetActive(false);
		}
	}

	private void Equip()
	{
		anim.Play("EQUIP");
		state = State.EQUIP;
	}

	private void Aim()
	{
		if (!canChangeAim)
		{
			return;
		}
		aimPoint.Hide();
		// On the first scope use with no scope assigned, ScopeNormal is spawned under the game
		// controller and reused after that.
		if (scope == null)
		{
			TweenTo(aimPos, aimRot, 0.3f, "AimEnd");
			Transform copy = GameObject.Instantiate(PrefabResources.Get("UI/ScopeNormal")) as Transform;
			copy.parent = GameMenu.INSTANCE.gameController.transform;
			copy.localPosition = Vector3.zero;
			copy.localEulerAngles = Vector3.zero;
			copy.localScale = Vector3.one;
			scope = copy.gameObject.GetComponent<GameScopeAbs>();
		}
		else
		{
			TweenTo(aimPos, aimRot, 0.3f, "AimEnd");
			// A preassigned scope is reparented and given its maximum zoom only once, tracked by
			// scopeInitialized.
			if (!scopeInitialized)
			{
				Transform copy = scope.transform;
				copy.parent = GameMenu.INSTANCE.gameController.transform;
				copy.localPosition = Vector3.zero;
				copy.localEulerAngles = Vector3.zero;
				copy.localScale = Vector3.one;
				(scope as GameScopeImageSniper).SetMaxZoom(baseZoomRate);
				scopeInitialized = true;
			}
		}
		// AimEnd runs after the 0.3 s tween to hide the gun model behind the scope.
		scope.Show();
		state = State.AIM;
	}

	public void ReleaseAim()
	{
		if (!canChangeAim)
		{
			return;
		}

		// Resets the FOV straight to 45° with no tween, shows the crosshair and forces the state
		// to IDLE.
		isAimed = false;
		aimPoint.Show();
		fovTweener.camera.fieldOfView = 45f;
		
		TweenTo(normalPos, normalRot, 0.45f, string.Empty);
		state = State.IDLE;
		
		if (scope != null)
		{
			scope.Hide();
			SetVisible(true);
		}
	}

	public void AimEnd()
	{
		(scope as GameScopeImageSniper).ResetRegulator();
		SetVisible(false);
	}

	/// <summary>
	/// 以易变、不依赖动画的方式移动
	/// </summary>
	private void TweenTo(Vector3 position, Vector3 angles, float fov, float time, string message)
	{
		// Each tween starts from the current pose, so a tween can be interrupted and replaced
		// smoothly.
		posTweener.from = transform.localPosition;
		posTweener.to = position;
		posTweener.duration = time;

		rotTweener.from = transform.localEulerAngles;
		rotTweener.to = angles;
		rotTweener.duration = time;

		fovTweener.from = GameCameraController.INSTANCE.sceneCamera.fieldOfView;
		fovTweener.to = fov;
		fovTweener.duration = time;
		fovTweener.style = UITweener.Style.Once;
		fovTweener.method = UITweener.Method.EaseInOut;
		
		posTweener.ResetFactor();
		posTweener.ResetStart();
		rotTweener.ResetFactor();
		rotTweener.ResetStart();
		fovTweener.ResetFactor();
		fovTweener.ResetStart();
		
		// Only the position tweener carries the callback, so each TweenTo triggers its message at
		// most once.
		posTweener.eventReceiver = gameObject;
		posTweener.callWhenFinished = message;
		rotTweener.callWhenFinished = string.Empty;
		fovTweener.callWhenFinished = string.Empty;
		posTweener.Play(true);
		rotTweener.Play(true);
		// The FOV tween is skipped when the camera is already at the target FOV.
		if (fovTweener.from != fovTweener.to)
		{
			fovTweener.Play(true);
		}
	}

	// No FOV
	private void TweenTo(Vector3 position, Vector3 angles, float time, string message)
	{
		// Moves only the weapon pose and leaves the camera FOV unchanged.
		posTweener.from = transform.localPosition;
		posTweener.to = position;
		posTweener.duration = time;
		
		rotTweener.from = transform.localEulerAngles;
		rotTweener.to = angles;
		rotTweener.duration = time;

		posTweener.ResetFactor();
		posTweener.ResetStart();
		rotTweener.ResetFactor();
		rotTweener.ResetStart();
		
		posTweener.eventReceiver = gameObject;
		posTweener.callWhenFinished = message;
		rotTweener.callWhenFinished = string.Empty;
		posTweener.Play(true);
		rotTweener.Play(true);
	}
	
	#region utility var

	private bool canFire
	{
		get 
		{
			float timeTmp = isIgnoreTimeScale ? Time.realtimeSinceStartup : Time.time;
			float deltaTime = timeTmp - lastFireTime;
			// Firing needs a full fireInterval since the last shot and a state other than RELOAD,
			// EQUIP or UNEQUIP.
			return deltaTime >= fireInterval && state != State.RELOAD && state != State.EQUIP && state != State.UNEQUIP;
		}
	}

	private bool canChangeAim
	{
		get
		{
			// && binds tighter than ||: aim changes are allowed outside RELOAD, EQUIP and UNEQUIP,
			// or during a reload once 90% of reloadTime has passed.
			return state != State.RELOAD && state != State.EQUIP && state != State.UNEQUIP || state == State.RELOAD && timer >= reloadTime * 0.9f;
		}
	}

	private bool canChange
	{
		get
		{
			return state != State.EQUIP && state != State.UNEQUIP;
		}
	}

	private bool canReload
	{
		get
		{
			return state != State.EQUIP && state != State.UNEQUIP && state != State.RELOAD;
		}
	}
	#endregion
}
