/*
 * A pistol guard that targets zombies and has a wounded phase. Show reads its stats from the
 * comma-separated behaviour string. Update runs a state machine with normal idle and shoot states
 * and hurt, hurt-idle and hurt-shoot states until HP reaches zero. The first hit that brings HP to
 * half or below puts the guard into a 3 s hurt pause, after which it fires more slowly with
 * different animations and no facing check. In tutorial mode HP cannot fall below 1. LateUpdate
 * keeps the floating HP marker facing the camera and shows the remaining percentage.
 */
using System;
using UnityEngine;


public class ZombieTargetPersonPistol : ZombieTarget
{
	/// <summary>
	/// Spread in Fire grows linearly with distance divided by this value.
	/// </summary>
	private const float baseAccDist = 50;

	private const float attackedSeedMax = .7f;
	private const float minAttackedInterval = 3;

	/// <summary>
	/// Length of the hurt pause in STATE_HURT before the guard can look for targets again.
	/// </summary>
	private const float hurtDuration = 3;
	
	private const float hitRecoverTime = .8f;
	/// <summary>
	/// Pause after a stagger while hurt, longer than the 0.8 s used in the normal shoot state.
	/// </summary>
	private const float hitRecoverTimeHurted = 2f;
	
	public const int STATE_IDLE = 0;
	public const int STATE_SHOOT = 1;
	public const int STATE_HURT = 2;
	public const int STATE_HURT_IDLE = 3;
	public const int STATE_HURT_SHOOT = 4;

	public Transform muzzleTrans;
	public MuzzleFlash muzzleFlash;
	public TweenMatMainColor colorTweener;

	public Transform hpMarkTrans;
	public UILabel hpMarkLabel;
	public UISprite hpMarkFillSprite;
	
	private float hp = 200;
	private float maxHp = 200;
	private float hurtHp = 100;
	private float shootDmg = 5;
	private float shootInterval = 1.5f;
	/// <summary>
	/// Used only in the hurt shoot state; Show does not set it, so the first hurt shot waits the
	/// default 1.5 s before a value is drawn from the hurt range.
	/// </summary>
	private float hurtShootInterval = 1.5f;
	private float minShootInterval = .8f;
	private float maxShootInterval = 1.2f;
	private float minHurtShootInterval = 1.25f;
	private float maxHurtShootInterval = 1.25f+.75f;
	/// <summary>
	/// Fire scales spread by Max(100 - accuracy, 0) / 100, so -100 doubles it and 100 or more
	/// removes it.
	/// </summary>
	private float accuracy = -100;
	private float attackedSeed = .5f;

	private Animator anim;
	private float lastAttackedTime = 0;

	private bool isDead = false;
	/// <summary>
	/// Set once by Hit when HP first reaches hurtHp; it is never cleared and it selects the hurt
	/// animations and aim height.
	/// </summary>
	private bool isHurt = false;

	/// <summary>
	/// Holds one of the five STATE_ values; timer is reset on every transition.
	/// </summary>
	[HideInInspector] public int state = 0;
	private float timer = 0;

	private ZombieAbs targetZombie;

	/// <summary>
	/// Fields are parsed as HP, damage, shots per second and accuracy. For example, "200,5,1,0"
	/// gives an interval of 1 s with a random range of 0.8 to 1.2 s and a hurt range of 1.3 to 2.0
	/// s.
	/// </summary>
	public override void Show()
	{
		if (endDelegate != null)
			endDelegate();
	
		var paras = behaviour.Split(new char[] { ',' });
		// A missing or unparsable field throws into the empty catch, so earlier fields keep their
		// new values and later ones keep their defaults.
		try
		{
			this.maxHp = float.Parse(paras[0]);
			this.hp = this.maxHp;
			this.hurtHp = this.maxHp / 2;
			this.shootDmg = float.Parse(paras[1]);
			this.shootInterval = 1f / float.Parse(paras[2]);
			this.minShootInterval = this.shootInterval - .2f;
			this.maxShootInterval = this.shootInterval + .2f;
			this.minHurtShootInterval = this.minShootInterval + .5f;
			this.maxHurtShootInterval = this.maxShootInterval + .8f;
			this.accuracy = float.Parse(paras[3]);
		}
		catch (Exception)
		{
		}
	}

	public override string GetInfo()
	{
		return "血量，伤害，射速，精准度 （默认：血量200，伤害5，射速0.666，精准度－100）";
	}

	private void Start()
	{
		SetProp();
	}

	protected virtual void SetProp()
	{
		anim = GetComponent<Animator>();
		ZombieTarget.targets.Add(this);
	}

	protected virtual void Update()
	{
		if (isDead || HeroController.INSTANCE.isLoaded ) return;
		
		// Death is detected here rather than in Hit; in tutorial mode Hit keeps HP at 1 or above,
		// so this branch cannot run.
		if (hp <= 0)
		{
			PlayDieAnim();
			isDead = true;
			return;
		}

		switch (state)
		{
			case STATE_IDLE:
				ProcessIdle();
				break;
			case STATE_SHOOT:
				ProcessShoot();
				break;
			case STATE_HURT:
				ProcessHurt();
				break;
			case STATE_HURT_IDLE:
				ProcessHurtIdle();
				break;
			case STATE_HURT_SHOOT:
				ProcessHurtShoot();
				break;
		}
	}

	protected virtual void ProcessIdle()
	{
		targetZombie = DetectZombie();
		if (targetZombie != null)
		{
			state = STATE_SHOOT;
			timer = 0;
			// The ShootReady animator flag is raised on acquiring a target and lowered in
			// ProcessShoot when the target is lost.
			anim.SetBool("ShootReady", true);
		}
	}

	protected virtual void ProcessShoot()
	{
		// lastAttackedTime changes only on a stagger in Hit, so a stagger pauses normal fire for
		// 0.8 s.
		if (Time.time - lastAttackedTime < hitRecoverTime)	//受到攻击时暂停射击一会
			return;

		timer += Time.deltaTime;
		
		if (targetZombie == null || targetZombie.hp <= 0)
		{
			state = STATE_IDLE;
			timer = 0;
			anim.SetBool("ShootReady", false);
		}
		else
		{
			var forward = transform.forward;
			var toTarget = targetZombie.transform.position - transform.position;
			toTarget.y = 0;
			toTarget.Normalize();

			var rot = Quaternion.LookRotation(toTarget);
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 1.25f);
			if (timer >= shootInterval)
			{
				// The dot product of the pre-rotation forward and the flattened direction must
				// exceed 0.8, about 37 degrees; otherwise the timer restarts and the guard waits a
				// full interval again.
				if (Vector3.Dot(forward, toTarget) > .8f)
				{
					shootInterval = UnityEngine.Random.Range(minShootInterval, maxShootInterval);
					Fire();	
				}
				else
				{
					timer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Counts 3 s and then moves to hurt idle, which looks for a target before moving to hurt
	/// shoot.
	/// </summary>
	protected virtual void ProcessHurt()
	{
		timer += Time.deltaTime;
		if (timer >= hurtDuration)
		{
			timer = 0;
			state = STATE_HURT_IDLE;
		}
	}

	protected virtual void ProcessHurtIdle()
	{
		targetZombie = DetectZombie();
		if (targetZombie != null)
		{
			state = STATE_HURT_SHOOT;
			timer = 0;
		}
	}

	protected virtual void ProcessHurtShoot()
	{
		if (Time.time - lastAttackedTime < hitRecoverTimeHurted) //受到攻击时暂停射击一会
			return;

		timer += Time.deltaTime;
		
		if (targetZombie == null || targetZombie.hp <= 0)
		{
			state = STATE_HURT_IDLE;
			timer = 0;
		}
		else
		{
			// Unlike the normal shoot state, this state does not normalise toTarget and has no
			// facing check. The guard turns more slowly and fires each time the timer passes the
			// interval, even while still turning.
			var toTarget = targetZombie.transform.position - transform.position;
			toTarget.y = 0;

			var rot = Quaternion.LookRotation(toTarget);
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * .75f);

			if (timer >= hurtShootInterval)
			{
				hurtShootInterval = UnityEngine.Random.Range(minHurtShootInterval, maxHurtShootInterval);
				Fire();	
			}
		}
	}

	/// <summary>
	/// Only called from the shoot states after they check that targetZombie is non-null and alive.
	/// </summary>
	protected virtual void Fire()
	{
		timer = 0;

		if (isHurt)
			anim.Play("HURT_SHOOT");
		else
			anim.Play("SHOOT");
		
		AudioManager.INSTANCE.Play("Gun/fire_pistol", .85f);

		var dis = Vector3.Distance(targetZombie.transform.position, muzzleTrans.position);

		var offsetRate = dis / baseAccDist;

		// 瞄准点上飘一点
		var point = targetZombie.transform.position;
		// && binds tighter than ||, so the low aim height covers dogs, jumpers and non-standing
		// crawlers. Other targets get 1 to 2 units when hurt and 2 to 3 otherwise.
		if (targetZombie is ZombieDogWeak || targetZombie is ZombieJumper
		    || targetZombie is ZombieCrawl && !(targetZombie as ZombieCrawl).isStand)
			point += new Vector3(0, UnityEngine.Random.Range(.5f, 2f), 0);
		else if (isHurt)
			point += new Vector3(0, UnityEngine.Random.Range(1f, 2f), 0);
		else
			point += new Vector3(0, UnityEngine.Random.Range(2f, 3f), 0);
		
		// 随机值
		var rand = Mathf.Max(100 - accuracy, 0) / 100 * new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * offsetRate;

		// The offset is a random point in a cube whose half-size is the accuracy factor times
		// distance/50.
		point += rand;
		
		var animeDir = (point - muzzleTrans.position).normalized;

		var ray = new Ray(muzzleTrans.position, animeDir);
		RaycastHit hit;
		GunBulletBase bullet = null;

		// The raycast ignores only the 2DUI layer; only the hit branch sets damage and a random
		// power of 1 to 2 on the bullet.
		if (Physics.Raycast(ray, out hit, 1000, ~(1 << LayerMask.NameToLayer("2DUI"))))
		{
			var trans = Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
			trans.position = muzzleTrans.position;
			bullet = trans.gameObject.GetComponent<GunBulletBase>();
			bullet.baseDmg = shootDmg;
			bullet.basePower = UnityEngine.Random.Range(1f, 2f);
			bullet.SetTarget(hit);
		}
		else
		{
			// When the ray hits nothing, the bullet flies to a point 500 units along the aim line.
			var trans = Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormal")) as Transform;
			trans.position = muzzleTrans.position;
			bullet = trans.gameObject.GetComponent<GunBulletBase>();
			bullet.SetTarget(animeDir * 500 + muzzleTrans.position);
		}
		
		if (muzzleFlash != null) muzzleFlash.SetFire();
	}

	/// <summary>
	/// HP drops first, even when dead or paused; the tutorial clamp to 1 also happens before that
	/// early return.
	/// </summary>
	public override void Hit(float dmg)
	{
		hp -= dmg;

		if (Constants.isTutorial)
		{
			hp = Mathf.Max(1, hp);
		}

		if (isDead || HeroController.INSTANCE.isLoaded ) return;
		
		// A stagger needs a random value above attackedSeed and 3 s since the last one. After a
		// stagger the seed resets to 0.7, and each hit that does not stagger lowers it by 0.2, so
		// staggers grow likelier.
		if (UnityEngine.Random.Range(0f, 1f) > attackedSeed &&
		    Time.time - lastAttackedTime >= 3)
		{
			lastAttackedTime = Time.time;
			attackedSeed = attackedSeedMax;
			if (isHurt)
				anim.CrossFade("HURT_ATTACKED", 0.01f);
			else
				anim.CrossFade("ATTACKED", 0.01f);
		}
		else
		{
			attackedSeed -= .2f;
		}

		// The hurt switch fires only once. It overrides whatever state the guard is in, so the 3 s
		// hurt pause also cancels any shooting.
		if (!isHurt && hp <= hurtHp)
		{
			isHurt = true;
			anim.CrossFade("ATTACKED", 0.05f);
			
			anim.SetBool("IsHurt", true);		
			state = STATE_HURT;
			timer = 0;
		}

		if (isHurt && colorTweener != null)
		{
			colorTweener.enabled = true;
			// The tint deepens with lost HP; at 100 of 200 HP it sits halfway between white and
			// the light red.
			colorTweener.to = Color.Lerp(Color.white, new Color(1f, .4f, .4f), 1f - hp / maxHp);
			hpMarkFillSprite.color = Color.red;
			hpMarkLabel.color = Color.red;
		}

		var tween = hpMarkLabel.GetComponent<TweenScale>();
		if (tween != null)
		{
			tween.isPingPongLoop = false;
			tween.ResetFactor();
			tween.ResetStart();
			tween.Play(true);
		}

		// The target is re-picked on every hit; the state is left unchanged, so hurt idle or idle
		// still finds it on its next frame.
		targetZombie = DetectZombie();
	}
	
	/// <summary>
	/// Returns the nearest zombie whose point 3 units above its origin has a clear line from the
	/// muzzle through the Scene layer. Raycasts are only made for zombies nearer than the current
	/// best, and the result is null if none qualify.
	/// </summary>
	protected virtual ZombieAbs DetectZombie()
	{
		var muzzlePos = muzzleTrans.position;
		var dis = float.MaxValue;
		ZombieAbs target = null;
		var zs = StgZombieBornDealer.zombies;
		for (int i = 0; i < zs.Count; ++i)
		{
			var pos = zs[i].transform.position + new Vector3(0, 3, 0);
			var dis2 = Vector3.Distance(pos, muzzlePos);
			if (dis2 < dis)
			{
				var ray = new Ray(muzzlePos, pos - muzzlePos);
				RaycastHit hit;
				if (!Physics.Raycast(ray, out hit, dis2, 1 << LayerMask.NameToLayer("Scene")))	// 排除障碍物的情况
				{
					dis = dis2;
					target = zs[i];
				}
			}
		}

		return target;
	}

	protected virtual void PlayDieAnim()
	{
		anim.CrossFade("DIE", .15f);
		anim.speed = UnityEngine.Random.Range(.85f, 1f);

		HeroController.INSTANCE.MissionFailed();
	}
	
	private void LateUpdate()
	{
		if (hpMarkTrans != null)
		{
			hpMarkTrans.up = Vector3.up;

			var camPos = GameCameraController.INSTANCE.mainCameraTrans.position;
			var camFov = GameCameraController.INSTANCE.sceneCamera.fieldOfView;
			var dis = Vector3.Distance(camPos, hpMarkTrans.position);

			camPos.y = hpMarkTrans.position.y;
			hpMarkTrans.LookAt(camPos);

			// The size grows with camera distance and is reduced for a field of view below 58
			// degrees. Raising it to the 0.9 power then softens growth; at 100 units with a wide
			// view it is about 0.085.
			var scale = 0.00065f * dis;
			if (camFov < 58)
				scale *= Mathf.Pow(Mathf.Sin(Mathf.Deg2Rad * camFov * 0.5f) * 2, 0.85f);

			scale = Mathf.Pow(scale, 0.9f);

			hpMarkTrans.localScale = new Vector3(scale, scale, scale);
		}

		if (hpMarkLabel != null)
		{
			// Ratio is clamped at 0 and rounded up, so in tutorial mode, where HP stays at least
			// 1, the label never reads 0%.
			var radio = hp / maxHp;
			if (radio < 0) radio = 0;
			hpMarkLabel.text = Mathf.CeilToInt(radio * 100) + "%";
			hpMarkFillSprite.fillAmount = radio;
		}
	}
}
