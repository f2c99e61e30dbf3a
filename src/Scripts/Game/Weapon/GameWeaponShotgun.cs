/*
 * Runs a first-person shotgun as a per-frame state machine over idle, fire, reload, equip, unequip
 * and aim, playing animation clips and tweening the weapon transform and camera field of view.
 * Reset derives clip speeds and phase durations from the base fire rate and reload time, then
 * starts equipping. Update picks a frame delta (real time by default), runs the muzzle light
 * countdown and dispatches to one Process method per state. Input overrides mostly set flags and
 * the state, which the Process methods act on in later frames. Each shot casts ten spread rays
 * from the camera and spawns one bullet per ray. Finish callbacks such as GetUpEnd and AimEnd
 * arrive by name from the position tweener.
 */
using UnityEngine;

public class GameWeaponShotgun : GameWeapon
{
	private float fireIntervalBase = 0.1f;
	const float lightTime = 0.15f;
	
	enum State
	{
		IDLE,
		FIRE,
		RELOAD,
		UNEQUIP,
		EQUIP,
		AIM,
	}

	/// <summary>
	/// Under slow motion the base interval is divided by CommonTools.SlowTimeScale; canFire
	/// compares it against real time by default. If SlowTimeScale were 0.5, a base of 0.5 s would
	/// become 1 s. The setter writes only the base.
	/// </summary>
	private float fireInterval
	{
		get
		{
			if( Time.timeScale < 1f )
			{
				return fireIntervalBase / CommonTools.SlowTimeScale;
			}
			else
			{
				return fireIntervalBase;	
			}
		}
		set
		{
			fireIntervalBase = value;	
		}
	}

	/// <summary>
	/// Current phase; Update calls the matching Process method every frame.
	/// </summary>
	private State state;
	/// <summary>
	/// Seconds left of the muzzle light after a shot; lightProj stays active while it is above
	/// zero.
	/// </summary>
	private float lightTimer;
	
	private TweenPosition posTweener;
	private TweenRotation rotTweener;

	private TweenFOV fovTweener;

  /// <summary>
  /// One shoot clip's duration at fireSpeed; ProcessIdle waits this long after the last shot before
  /// crossfading to IDLE.
  /// </summary>
  private float fireTime;
	/// <summary>
	/// Time inside the current reload loop step, and after the end clip starts, time inside the end
	/// clip.
	/// </summary>
	private float reloadTimer;
	/// <summary>
	/// Switches ProcessReload from loading shells to waiting out the end clip.
	/// </summary>
	private bool isReloadEnd;

	private float reloadStartTime;
	private float reloadLoopTime;
	private float reloadEndTime;

	private float equipTime;
	private float unequipTime;

	/// <summary>
	/// Speeds are clip length divided by the wanted duration, and durations are length divided by
	/// speed, so 1.25 makes equip take 80% of its clip length.
	/// </summary>
	private float fireSpeed = 1.0f;
	private float reloadSpeed = 1.0f;
	private float equipSpeed = 1.25f;
	private float unequipSpeed = 1.25f;
	
	/// <summary>
	/// Stamped with realtimeSinceStartup when isIgnoreTimeScale is set, otherwise with Time.time.
	/// </summary>
	private float lastFireTime;

	private float deltaTime;

	/// <summary>
	/// When set, frame deltas come from UpdateRealTimeDelta and shot times from real time, so the
	/// weapon keeps normal pace during slow motion.
	/// </summary>
	private bool isIgnoreTimeScale = true;
	
	void OnEnable()
	{
		canBeAimed = false;
	}
	
	public override void Reset()
	{
		base.Reset();

    timer = 0;
		isAimed = false;
		isFiring = false;

		// Example: a 0.5 s shoot clip with baseFrate 1 gives fireSpeed 0.5; the clip then plays at
		// the clamped 0.6, while fireTime and fireInterval use the unclamped 0.5 and become 1 s.
		fireSpeed = anim["SHOOT"].length / baseFrate;
    // Zoomed FOV keeps the sine of the 22.5° half-angle divided by the zoom rate; at zoom 2, sin
    // 22.5° = 0.383, halved to 0.191, asin gives 11.03°, doubled to about 22.06°.
    aimFov = Mathf.Asin( Mathf.Sin(22.5f*Mathf.Deg2Rad)/baseZoomRate ) * 2f * Mathf.Rad2Deg;
		// One shell loads per baseReloadTime seconds; the start and end clips are scaled by the
		// same factor.
		reloadSpeed = anim["RELOAD_LOOP"].length/baseReloadTime;

		if( fireSpeed < 1 )
		{
			anim["SHOOT"].speed = Mathf.Max( fireSpeed, 0.6f );
		}
		fireTime = anim["SHOOT"].length / fireSpeed;

		fireInterval = anim["SHOOT"].length/fireSpeed;
		reloadStartTime = anim["RELOAD_START"].length/reloadSpeed;
		reloadLoopTime = anim["RELOAD_LOOP"].length/reloadSpeed;
		reloadEndTime = anim["RELOAD_END"].length/reloadSpeed;
		unequipTime = anim["UNEQUIP"].length/unequipSpeed;
		equipTime = anim["EQUIP"].length/equipSpeed;
		
		transform.localPosition = normalPos;
		transform.localEulerAngles = normalRot;

		// Existing tweeners are reused, else added; both start from the rest pose and stay
		// disabled until TweenTo plays them.
		posTweener = GetComponent<TweenPosition>();
		if( posTweener == null )
		{
			posTweener = gameObject.AddComponent<TweenPosition>();
		}
		
		posTweener.ignoreTimeScale = true;
		posTweener.method = UITweener.Method.EaseInOut;
		posTweener.from = normalPos;
		posTweener.ResetFactor();
		posTweener.enabled = false;
		
		rotTweener = GetComponent<TweenRotation>();
		if( rotTweener == null )
		{
			rotTweener = gameObject.AddComponent<TweenRotation>();
		}
		
		rotTweener.ignoreTimeScale = true;
		rotTweener.method = UITweener.Method.EaseInOut;
		rotTweener.from = normalRot;
		rotTweener.ResetFactor();
		rotTweener.enabled = false;
		
		// The main camera is expected to carry a TweenFOV, since it is used directly.
		fovTweener = GameCameraController.INSTANCE.mainCameraTrans.GetComponent<TweenFOV>();
		fovTweener.ignoreTimeScale = true;
		
		// Reset ends by drawing the weapon, so every reset passes through the EQUIP state.
		Equip();
	}
		
	public override void FireDown()
	{
		isFiring = true;

		// canFire already needs shells in the clip and the interval elapsed; the block sound plays
		// only if currentBullet is zero despite that.
		if( canFire )
		{
			if( currentBullet > 0 )
			{
				state = State.FIRE;
			}
			else
			{
				AudioManager.INSTANCE.Play("Gun/block");
			}
		}
	}
	
	public override void FireUp()
	{
		isFiring = false;

		// Only FIRE is left here; a reload or equip in progress continues.
		if( state == State.FIRE )
		{	
			if( isAimed )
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
		if( canReload )
		{
			// Both counters drop per shot, so currentBullet is the total including the clip and
			// the difference is the reserve; skip when the reserve is empty or the clip is full.
			if(currentBullet - currentClipBullet <= 0 || currentClipBullet >= clipCapacity)
				return;
			Reload();
		}
	}
	
	public override void ChangeClick()
	{
		if( canChange )
		{
			Change();
		}
  }
	
	public override void AimClick()
	{
  }
	
	public override void SetRun()
	{
		aimPoint.Hide();
		
		if( isAimed )
		{
			ReleaseAim();
		}
		
		isFiring = false;
		isAimed = false;
		isRunning = true;

		state = State.IDLE;

		// Control stays off until ReleaseRunEnd or GetUpEnd restores it.
		GameMenu.INSTANCE.gameController.canControl = false;
		if( HeroController.INSTANCE.weaponController.isWeaponAvailable )
		{
			// The run pose starts after a 0.3 s delay and lasts 0.55 s, with FOV 45.
			TweenTo( runPos, runRot, 45, 0.55f, 0.3f, string.Empty );
		}
	}
	
	public override void ReleaseRun()
	{
		isAimed = false;
		state = State.IDLE;
		isRunning = false;
		
		if( HeroController.INSTANCE.weaponController.isWeaponAvailable )
		{
			TweenTo( normalPos, normalRot, 45, RunTweenerTime, "ReleaseRunEnd" );
		}
	}
	
	public void ReleaseRunEnd()
	{
		aimPoint.Show();
		GameMenu.INSTANCE.gameController.canControl = true;
  }
	
	public override void PutDown( bool isInjection )
	{
		aimPoint.Hide();
    
    if( isAimed )
    {
      ReleaseAim();
    }
		
		isFiring = false;
		isAimed = false;
		state = State.IDLE;
		
		GameMenu.INSTANCE.gameController.canControl = false;
		// With an injection, PutDownEnd triggers it once the lowering tween finishes.
		if( isInjection )
		{
			TweenTo( downPos, downRot, 45, 0.3f, "PutDownEnd" );
		}
		else
		{
			TweenTo( downPos, downRot, 45, 0.3f, string.Empty );
		}
	}
	
	public override void GetUp()
	{
		isAimed = false;
		state = State.IDLE;

		// While still running, the weapon returns to the run pose and control is not restored.
		if( ! isRunning )
		{
			TweenTo( normalPos, normalRot, 45, 0.9f, "GetUpEnd" );
		}
		else
		{
			TweenTo( runPos, runRot, 45, 0.6f, string.Empty );
		}
	}
	
	public void PutDownEnd()
	{
		HeroController.INSTANCE.weaponController.injection.Inject();
  }
	
	public void GetUpEnd()
	{
		aimPoint.Show();
		GameMenu.INSTANCE.gameController.canControl = true;
  }
	
	void Update()
	{
		// When both game and real-time scales are zero, FIRE drops to IDLE and the frame is
		// skipped.
		if (Time.timeScale <= 0f && RealTimeScale.timeScale <= 0f)
		{
			if( state == State.FIRE )
			{
				state = State.IDLE;
			}
			return;
		}
		
		if( isIgnoreTimeScale )
		{
			deltaTime = UpdateRealTimeDelta();
			
		}
		else
		{
			deltaTime = Time.deltaTime;
		}

		lightTimer -= deltaTime;
		lightTimer = Mathf.Max( 0f, lightTimer );
		
		if( lightTimer > 0f )
		{
			lightProj.SetActive( true );
		}
		else
		{
			lightProj.SetActive( false );
		}
		switch( state )
		{
		case State.IDLE:
			ProcessIdle();
			break;
		case State.FIRE:
			ProcessFire();
			break;
		case State.RELOAD:
      ProcessReload();
      break;
		case State.UNEQUIP:
			ProcessUnequip();
			break;
		case State.EQUIP:
			ProcessEquip();
			break;
		case State.AIM:
			ProcessAim();
			break;
		}
	}
	
	void ProcessIdle()
	{		
		// Waiting a full shoot clip keeps the shot animation from being cut off; a held trigger
		// re-enters FIRE.
		if( Time.realtimeSinceStartup - lastFireTime >= fireTime )
		{
			anim.CrossFade( "IDLE" );
		}
    if(isFiring)
		{
			state = State.FIRE;
		}
	}
	
	void ProcessFire()
	{
		if( canFire )
		{
			// With the ammo box on, shots consume no shells.
			if( GameWeaponController.isAmmoBoxOn )
			{
				Fire();
			}
			else
			{
				if( currentClipBullet > 0 )
				{
					currentBullet --;
					currentClipBullet --;
					Fire();
				}
				else if( currentBullet > 0 )
				{
					Reload();
				}
				else
				{
					isFiring = false;
					if( ! isAimed )
					{
						state = State.IDLE;
					}
				}
			}
		}
		else
		{
			// canFire is also false with an empty clip; here a reload starts half an interval
			// after the last shot, e.g. 0.5 s when the interval is 1 s.
			if( Time.realtimeSinceStartup - lastFireTime >= fireInterval / 2f 
			   && currentClipBullet <= 0 )
			{
				if( currentBullet > 0 )
				{
					Reload();
				}
				else
				{
					isFiring = false;
					if( ! isAimed )
					{
						state = State.IDLE;
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds a shell first, then returns false to stop loading when the clip reaches the total or
	/// capacity; capacity 8, clip 7: the clip becomes 8 and false ends the loop.
	/// </summary>
	bool ReloadOneBullet()
	{
		currentClipBullet ++;
		if( currentClipBullet >= currentBullet )
		{
			return false;
		}
		if( currentClipBullet >= clipCapacity )
		{
			return false;
		}
		return true;
	}

	void ProcessReload()
	{
		timer += deltaTime;
		
		// deltaTime is real time, so dividing by the time scale cancels slow motion for the clips;
		// a paused game freezes them.
		float speed = reloadSpeed * (1f/Time.timeScale);
    if(Time.timeScale <= 0f )
      speed = 0f;

		// Phases: start clip until reloadStartTime, then loop steps, then the end clip.
		if( timer <= reloadStartTime )
		{
			anim["RELOAD_START"].speed = speed;
			anim.Play( "RELOAD_START" );
    }
		else if( ! isReloadEnd )
		{
			// The reload sound plays at the start of each loop step, when reloadTimer is zero.
			if( reloadTimer <= 0f )
			{
				AudioManager.INSTANCE.PlayIgnoreTimeScale("Gun/" + weaponName +"_Reload", 0.35f);
			}

			reloadTimer += deltaTime;

			// Each finished loop step loads one shell and restarts the step timer, which also
			// times the end clip.
			if(reloadTimer >= reloadLoopTime)
			{
				reloadTimer = 0f;
				if( ! ReloadOneBullet() )
				{
					anim. Play( "RELOAD_END" );
					anim["RELOAD_END"].speed = speed;
					isReloadEnd = true;
				}
				else
				{
					anim. Play( "RELOAD_LOOP" );
					anim["RELOAD_LOOP"].speed = speed;
				}
        
			}
			else
			{
				anim. Play( "RELOAD_LOOP" );
				anim["RELOAD_LOOP"].speed = speed;
			}
    }
		else
		{
			reloadTimer += deltaTime;
			if(reloadTimer >= reloadEndTime)
			{
				// A held trigger goes straight back to firing after the reload.
				if( isFiring )
				{
					state = State.FIRE;
				}
				else
				{
					state = State.IDLE;
				}
			}
		}
	}
	
	void ProcessUnequip()
	{
		timer += deltaTime;
		
		if( timer >= unequipTime )
		{
			// Runs every frame once time is up, since the state is not changed here.
			UnequipEnd();
		}
		else
		{
			if(Time.timeScale <= 0f )
			{
				anim["UNEQUIP"].speed = 0f;
			}
			else
			{
				anim["UNEQUIP"].speed = unequipSpeed * (1f/Time.timeScale);
			}
      
			anim.Play( "UNEQUIP" );
		}
	}
	
	void ProcessEquip()
	{
		timer += deltaTime;
		
		// After the equip time the weapon resumes aiming, firing or idling, in that priority.
		if( timer >= equipTime )
		{
			if( isAimed )
			{
				Aim();
			}
			else if( isFiring )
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
			if(Time.timeScale <= 0f )
			{
				anim["EQUIP"].speed = 0;
			}
			else
			{
				anim["EQUIP"].speed = equipSpeed * (1f/Time.timeScale);
				// The crosshair appears once the equip clip is half played.
				if(anim["EQUIP"].normalizedTime >= 0.5)
				{
					aimPoint.Show();
				}
			}
    }
  }
  void ProcessAim()
  {
    anim.Play("AIM");
  }
	
	void Fire()
	{
		// Restarts the muzzle light countdown read by Update.
		lightTimer = lightTime;
		GameMenu.INSTANCE.lightProj.Show(0.2f);
    timer = 0;

		if( isIgnoreTimeScale )
		{
			lastFireTime = Time.realtimeSinceStartup;
		}
		else
		{
			lastFireTime = Time.time;
		}
		
		// Aimed shots start the shoot clip at 80%; Sample applies that pose at once.
		if( ! isAimed )
		{
			anim["SHOOT"].normalizedTime = 0;
		}
		else
		{
			anim["SHOOT"].normalizedTime = 0.8f;
		}
		anim.Play( "SHOOT" );
		anim.Sample();
    
    Vector3 forward = GameCameraController.INSTANCE.mainCameraTrans.forward;
    Vector3 right = GameCameraController.INSTANCE.mainCameraTrans.right;
    Vector3 up = GameCameraController.INSTANCE.mainCameraTrans.up;
    
    // Ten pellets; each offset in [-1,1] is squared with its sign kept and scaled by range,
    // crowding pellets near the centre: 0.5 becomes 0.025. The first pellet's offset is divided by
    // ten first, so 0.5 becomes 0.00025.
    int bulletCount = 10;
    float range = 0.1f;
    float length = 60;
    for(int i =0; i<bulletCount; ++i)
    {
      Transform bullet;
      if( specialBulletTrans != null )
      {
        bullet = Instantiate(specialBulletTrans) as Transform;
      }
      else
      {
        bullet = Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormalShotgun")) as Transform;
      }
      
      float x = Random.Range(-1f, 1f);
      float y = Random.Range(-1f, 1f);
      if(i==0)
      {
        x /= 10;
        y /= 10;
      }
      x *= Mathf.Abs(x)* range;
      y *= Mathf.Abs(y)* range;

      Vector3 dir = forward + x * right + y * up;
      Ray ray = new Ray(GameCameraController.INSTANCE.mainCameraTrans.position, dir);
      RaycastHit hitInfo;
      GunBulletBase bulletDamage = null;
      
      // Rays reach 60 units and skip the 2DUI layer; hit pellets get half baseDmg and the hit
      // info, missed ones fly toward a point 60 units along the ray from the muzzle.
      if(Physics.Raycast(ray, out hitInfo, length, ~(1<<LayerMask.NameToLayer("2DUI"))))
      {
				bullet.position = muzzleFlash.transform.position;
				
				bulletDamage = bullet.gameObject.GetComponent<GunBulletBase>();
				bulletDamage.baseDmg = baseDmg /2f;
		    bulletDamage.basePower = basePower;			
		    bulletDamage.SetTarget( hitInfo );
      }
      else
      {
        bullet.position = muzzleFlash.transform.position;
        
        bulletDamage = bullet.gameObject.GetComponent<GunBulletBase>();
        bulletDamage.SetTarget(dir * length + muzzleFlash.transform.position);
      }
      // The double-damage flag multiplies the pellet's baseDmg by 3.
      if(GameWeaponController.isDoubleDmgOn)
        bulletDamage.baseDmg *= 3f;
		}

		Transform fireSmoke = Instantiate( PrefabResources.Get( "Effect/FireSmoke" ) ) as Transform;
		
		fireSmoke.position = muzzleFlash.transform.position;
		fireSmoke.rotation = muzzleFlash.transform.rotation;

		// Aimed shots kick the camera and scope; hip shots rotate and shake the camera and spread
		// the crosshair.
		if( isAimed )
		{
			GameCameraController.INSTANCE.ApplyFire( fireForceAimed );
			
			if( scope != null )
			{
				scope.Shoot( fireForceAimed );
			}
		}
		else
		{
			GameCameraController.INSTANCE.fireRot.ApplyFire( fireForce / 2f );
			GameCameraController.INSTANCE.fireShake.ApplyFire( fireForce * 20);
			GameCameraController.INSTANCE.mainFireShake.ApplyFire( fireForce * 20);
			
			aimPoint.Shoot( fireForce );
		}
		
		if( muzzleFlash != null )
		{
			muzzleFlash.SetFire();
		}
		
		if( shellNode != null )
		{
			GameWeaponShell.Show( shellNode, shellSpeed) ;
		}

		// Below half time scale a slow-motion shot sound replaces the weapon's own.
		if( Time.timeScale < 0.5f )
		{
			AudioManager.INSTANCE.PlayIgnoreTimeScale("Gun/Special/shoot_slowmotion");
		}
		else
		{
			AudioManager.INSTANCE.Play("Gun/" + weaponName +"_Shoot");
		}
		
		// An aimed shot that empties the clip starts a reload at once when reserve remains.
		if( isAimed && currentClipBullet <= 0 && currentBullet > 0 )
		{
			Reload();
		}
	}
	
	void Reload()
	{
		// Resetting both timers makes ProcessReload begin at the start clip.
		ReleaseAim();
		timer = 0;
		reloadTimer = 0;
		isReloadEnd = false;
		isAimed = false;
		isFiring = false;
		state = State.RELOAD;
	}
	
	void Change()
	{
		ReleaseAim();
		aimPoint.Hide();
		isAimed = false;
		isFiring = false;
		timer = 0;
		state = State.UNEQUIP;
	}
	
	void UnequipEnd()
	{
		// Without a delegate the weapon stays active and in UNEQUIP.
		if( unequipEndDelegate != null )
		{
			unequipEndDelegate();
			gameObject.SetActive( false );
		}
	}
	
	void Equip()
	{
		anim.Play("EQUIP");
		state = State.EQUIP;
		
		if( aimPoint != null )
		{
			aimPoint.Show();
		}
	}
	
	void Aim()
	{
		// Ignored while reloading or changing weapons.
		if( canChangeAim )
		{
			aimPoint.Hide();
			
			if( scope == null )
			{	
				TweenTo( aimPos, aimRot, aimFov, 0.3f, string.Empty );
			}
			else
			{
				// With a scope, AimEnd hides the weapon when the tween finishes; ReleaseAim shows
				// it again.
				TweenTo( aimPos, aimRot, aimFov, 0.3f, "AimEnd" );
				
				// The scope is moved under the game controller with a reset transform before being
				// shown.
				if( ! scopeInitialized )
				{
					Transform pTrans = scope.transform;
					pTrans.parent = GameMenu.INSTANCE.gameController.transform;
					pTrans.localPosition = Vector3.zero;
					pTrans.localEulerAngles = Vector3.zero;
					pTrans.localScale = Vector3.one;
				}
				
				scope.Show();
			}
			
			state = State.AIM;
		}
	}
	
  public void ReleaseAim()
	{    
		if( canChangeAim )
		{
			aimPoint.Show();
			TweenTo( normalPos, normalRot, 45, 0.45f,string.Empty );
			state = State.IDLE;
      
			if( scope != null )
			{
				scope.Hide();
				SetVisible( true );
			}
		}
	}
	
	public void AimEnd()
	{
		SetVisible( false );
	}
	
	/// <summary>
	/// Tweens start from the current pose and camera FOV, so a new tween continues smoothly from
	/// wherever the last one stopped.
	/// </summary>
	void TweenTo( Vector3 position, Vector3 angles, float fov, float time, string message )
	{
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
		
		posTweener.callWhenFinished = string.Empty;
		rotTweener.callWhenFinished = string.Empty;
		fovTweener.callWhenFinished = string.Empty;
		
		posTweener.delay = 0;
		rotTweener.delay = 0;
		fovTweener.delay = 0;
		
		posTweener.Play( true );
		rotTweener.Play( true );
		fovTweener.Play( true );
		
		// Only the position tweener carries the finish message, set after Play, so the three
		// tweens share one callback.
		posTweener.eventReceiver = gameObject;
		posTweener.callWhenFinished = message;
	}
	
	/// <summary>
	/// Same as the other overload, but all three tweens wait delay seconds before moving.
	/// </summary>
	void TweenTo( Vector3 position, Vector3 angles, float fov, float time, float delay, string message )
	{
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
		
		posTweener.callWhenFinished = string.Empty;
		rotTweener.callWhenFinished = string.Empty;
		fovTweener.callWhenFinished = string.Empty;
		
		posTweener.delay = delay;
		rotTweener.delay = delay;
		fovTweener.delay = delay;
		
		posTweener.Play( true );
		rotTweener.Play( true );
		fovTweener.Play( true );
		
		posTweener.eventReceiver = gameObject;
		posTweener.callWhenFinished = message;
	}
	
	bool canFire
	{
		get
		{
			// Needs the fire interval elapsed on the clock lastFireTime uses, shells in the clip,
			// and no equip or unequip in progress.
			float time = ( isIgnoreTimeScale ? Time.realtimeSinceStartup : Time.time ) - lastFireTime;
			return time >= fireInterval 
				&& currentClipBullet > 0 
				&& state != State.EQUIP
				&& state != State.UNEQUIP;
		}
	}
	
	bool canChangeAim
	{
		get
		{
			return state != State.RELOAD 
				&& state != State.EQUIP 
				&& state != State.UNEQUIP;
		}
	}
	
	bool canChange
	{
		get
		{
			return state != State.EQUIP && state != State.UNEQUIP;
		}
	}
	
	bool canReload
	{
		get
		{
			return state != State.EQUIP
			&& state != State.UNEQUIP 
			&& state != State.RELOAD;
		}
	}
}
