using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 僵尸与Boss的基类：血量、状态、寻路、受击、攻击主角/目标、死亡
/// </summary>
public abstract class ZombieAbs : MonoBehaviour
{
	public const int STATE_IDLE = 0;
	public const int STATE_MOVE = 1;
	public const int STATE_ATTACK = 2;
	public const int STATE_ATTACKED = 3;

	public enum State
	{
		Idle = STATE_IDLE,
		Walk = STATE_MOVE,
		Attack = STATE_ATTACK,
		Attacked = STATE_ATTACKED,
	}

	// the camera's push when a zombie's blow reaches the hero
	public static Vector3 attackForce = new Vector3(-300f, 0f, 0f);
	// step of the die blend, so that a body falls by one of a few clips
	public static float attackedApprox = 0.5f;

	public Animator anim;
	public NavMeshAgent agent;
	public Transform target;
	public string typeName;
	public int dangerLevel = 1;

	public float hp = 100f;
	public int state = STATE_IDLE;
	public float timer;
	public bool isDead;
	public bool isMirror;

	public float currentSpeed;
	public float desireSpeed = 1.5f;
	public float acc = 2f;

	public float attackDmg = 10f;
	public float attackInterval = 2f;
	public float startAttackInterval = 0.5f;
	public float attackDistance = 3f;
	public float slowdownDistance = 4f;
	public float repathDistance = 1.5f;
	public float lastAttackTime;

	public float attackedSeed = 0.8f;
	public float attackedSeedMax = 0.8f;
	public float minAttackedInterval = 2f;
	public float lastAttackedTime;

	public bool isSlowDownThreatened;
	public float walkSoundTimer;
	public float walkSoundInterval = 2f;

	public bool isHeadExist = true;
	// mask that hides the head once it is blown off
	public Texture headTexture;
	public Renderer[] zombieRenderers;
	public Collider[] zombieColliders;
	public Collider zombieHeadCollider;
	public Collider zombieBodyCollider;
	public Renderer zombieBodyRenderer;

	public Action<ZombieAbs> zombieDieDelegate;

	public float multiImageTime;
	public bool isRage;

	void OnEnable()
	{
		if (anim == null)
		{
			anim = GetComponentInChildren<Animator>();
		}
		if (agent == null)
		{
			agent = GetComponent<NavMeshAgent>();
		}
		if (zombieColliders == null || zombieColliders.Length == 0)
		{
			zombieColliders = GetComponentsInChildren<Collider>();
		}
		if (zombieRenderers == null || zombieRenderers.Length == 0)
		{
			zombieRenderers = GetComponentsInChildren<Renderer>();
		}
		for (int i = 0; i < zombieColliders.Length; i++)
		{
			string tag = zombieColliders[i].tag;
			if (zombieHeadCollider == null && tag.EndsWith("Head"))
			{
				zombieHeadCollider = zombieColliders[i];
			}
			if (zombieBodyCollider == null && tag.EndsWith("Body"))
			{
				zombieBodyCollider = zombieColliders[i];
			}
		}
		for (int i = 0; i < zombieRenderers.Length && zombieBodyRenderer == null; i++)
		{
			if (zombieRenderers[i].tag.Equals("EnemyBody"))
			{
				zombieBodyRenderer = zombieRenderers[i];
			}
		}
	}

	/// <summary>
	/// 死亡处理；子类在此之后处理各自的状态
	/// </summary>
	public virtual void Update()
	{
		multiImageTime = Mathf.Max(0f, multiImageTime - Time.deltaTime);
		if (isDead)
		{
			return;
		}
		if (hp <= 0f)
		{
			isDead = true;
			currentSpeed = 0f;
			if (agent != null && agent.enabled)
			{
				agent.Stop();
			}
			PlayDieAnim();
			StartCoroutine(BodyFade());
			if (zombieDieDelegate != null)
			{
				zombieDieDelegate(this);
			}
			return;
		}
		if (agent != null && agent.enabled)
		{
			agent.speed = currentSpeed;
		}
	}

	protected Transform GetTarget()
	{
		if (target == null)
		{
			ZombieTarget zt = ZombieTarget.Get(transform.position);
			target = zt != null ? zt.transform : HeroController.INSTANCE.transform;
		}
		return target;
	}

	protected virtual void ProcessIdle()
	{
		if (agent == null || !agent.enabled)
		{
			return;
		}
		agent.SetDestination(GetTarget().position);
		agent.Resume();
		state = STATE_MOVE;
		ZombieAudioManager.Play("Zombie/wander" + TypeSuffix(typeName), ZombieAudioType.WALK);
	}

	protected virtual void ProcessMove()
	{
		if (agent == null || !agent.enabled)
		{
			return;
		}
		Transform tar = GetTarget();
		if (Vector3.Distance(tar.position, agent.destination) > repathDistance)
		{
			agent.SetDestination(tar.position);
		}
		float distance = Vector3.Distance(tar.position, transform.position);
		if (distance <= attackDistance)
		{
			agent.Stop();
			timer = attackInterval - startAttackInterval;
			currentSpeed = 0f;
			anim.SetFloat("Speed", 0f);
			state = STATE_ATTACK;
		}
		else if (distance <= slowdownDistance)
		{
			if (!isSlowDownThreatened)
			{
				isSlowDownThreatened = true;
				ZombieAudioManager.Play("Zombie/born" + TypeSuffix(typeName), ZombieAudioType.APPROACH);
			}
			currentSpeed -= (currentSpeed - 1f) * 3f * Time.deltaTime;
			anim.SetFloat("Speed", currentSpeed);
		}
		else
		{
			currentSpeed += acc * Time.deltaTime;
			currentSpeed = Mathf.Min(currentSpeed, desireSpeed);
			anim.SetFloat("Speed", currentSpeed);
		}
		walkSoundTimer += Time.deltaTime;
		if (walkSoundTimer >= walkSoundInterval)
		{
			walkSoundTimer = 0f;
			walkSoundInterval = UnityEngine.Random.Range(0.5f, 3f);
			ZombieAudioManager.Play("Zombie/wander" + TypeSuffix(typeName), ZombieAudioType.WALK);
		}
	}

	protected virtual void ProcessAttack()
	{
		timer += Time.deltaTime;
		Transform tar = GetTarget();
		if (agent != null && agent.enabled && Vector3.Distance(tar.position, agent.destination) > repathDistance)
		{
			anim.SetBool("Attack", false);
			state = STATE_IDLE;
		}
		Vector3 dir = tar.position - transform.position;
		dir.y = 0f;
		if (dir != Vector3.zero)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime);
		}
		if (timer >= attackInterval)
		{
			timer = 0f;
			anim.SetFloat("AttackBlend", UnityEngine.Random.Range(0.05f, 0.95f));
			anim.SetBool("Attack", true);
		}
	}

	// the hit reaction is over: find the way to the target again
	protected virtual void ProcessAttacked()
	{
		timer += Time.deltaTime;
		if (timer >= minAttackedInterval / 2f)
		{
			timer = 0f;
			state = STATE_IDLE;
		}
	}

	/// <summary>
	/// 被子弹击中. attackedBlend: 部位(头(0,1) 身体(0,0) 手(±1,1) 脚(±1,-1) 特殊(2,0)); attackedForce: 受力方向
	/// </summary>
	public virtual void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
	{
		hp -= dmg;
		if (isDead || HeroController.INSTANCE.isLoaded)
		{
			SetMultiImage(0.1f);
			return;
		}
		if (isMirror)
		{
			attackedBlend.x = -attackedBlend.x;
			attackedForce.x = -attackedForce.x;
		}
		attackedForce.y += UnityEngine.Random.Range(-0.35f, 0.35f);
		anim.SetFloat("AttackedBlendX", attackedBlend.x);
		anim.SetFloat("AttackedBlendY", attackedBlend.y);
		anim.SetFloat("DieBlendX", attackedForce.x);
		anim.SetFloat("DieBlendY", CommonTools.Approximate(attackedForce.y, attackedApprox));
		if (currentSpeed > desireSpeed / 2f)
		{
			currentSpeed = Mathf.Max(0.15f, currentSpeed / 1.1f);
			anim.SetFloat("Speed", currentSpeed);
		}
		float multiImage = 0.1f;
		if (attackedBlend.y >= attackedSeedMax && Mathf.Abs(attackedBlend.x) < 0.2f)
		{
			attackedSeed -= 0.5f;
			if (hp <= 0f)
			{
				multiImage = 0.5f;
				BoomHead(basePower);
			}
		}
		SetMultiImage(multiImage);
		if (UnityEngine.Random.Range(0f, 1f) > attackedSeed && Time.time - lastAttackedTime > minAttackedInterval)
		{
			lastAttackedTime = Time.time;
			attackedSeed = attackedSeedMax;
			anim.CrossFade("ATTACKED", 0.05f);
			ZombieAudioManager.Play("Zombie/attacked" + TypeSuffix(typeName), ZombieAudioType.HIT);
		}
		else
		{
			attackedSeed -= 0.2f;
		}
		StgZombieBornDealer.WakeUpAllZombies();
	}

	public virtual void PlayDieAnim()
	{
		anim.CrossFade(isHeadExist ? "DIE_BODY" : "DIE_NOHEAD", 0.15f);
		anim.speed = UnityEngine.Random.Range(attackedSeedMax, 1f);
		ZombieAudioManager.Play("Zombie/die" + TypeSuffix(typeName), ZombieAudioType.HIT);
	}

	/// <summary>
	/// 攻击动画的事件：打到主角或僵尸的目标
	/// </summary>
	public virtual void AnimationRightAttack(float angle)
	{
		if (Time.time - lastAttackTime < 0.5f)
		{
			return;
		}
		lastAttackTime = Time.time;
		anim.SetBool("Attack", false);
		if (target == null || target == HeroController.INSTANCE.transform)
		{
			GameCameraController.INSTANCE.ApplyForce(attackForce);
			HeroController.INSTANCE.Hit(attackDmg, isMirror);
			ShowAttackBlood(1, isMirror, angle);
		}
		else
		{
			ZombieTarget zt = ZombieTarget.Get(transform.position);
			if (zt != null)
			{
				zt.Hit(attackDmg);
			}
		}
		ZombieAudioManager.Play("Zombie/attack" + TypeSuffix(typeName), ZombieAudioType.ATTACK);
	}

	/// <summary>
	/// 屏幕上的抓痕. dir: -1左 0中 1右
	/// </summary>
	public virtual void ShowAttackBlood(int dir, bool isMirror, float angle)
	{
		if (isMirror)
		{
			dir = -dir;
			angle = -angle;
		}
		ZombieAttackBlood.Show("Effect/ZombieAttack", new Vector3(dir * 150f, 0f, 0f), dir, angle);
	}

	protected virtual void BoomHead(float basePower)
	{
		if (headTexture == null || !isHeadExist)
		{
			return;
		}
		isHeadExist = false;
		for (int i = 0; i < zombieRenderers.Length; i++)
		{
			if (zombieRenderers[i].tag.Equals("EnemyBody") && zombieRenderers[i].material.shader.name.StartsWith("jly/jly-Character"))
			{
				Material material = new Material(Shader.Find("jly/jly-Character-Mask"));
				material.CopyPropertiesFromMaterial(zombieRenderers[i].material);
				material.SetTexture("_Mask", headTexture);
				zombieRenderers[i].material = material;
			}
		}
		for (int i = 0; i < zombieColliders.Length; i++)
		{
			if (zombieColliders[i].gameObject.tag.EndsWith("Head"))
			{
				zombieColliders[i].enabled = false;
				Transform blood = Instantiate(PrefabResources.Get("Effect/Blood/BloodSplatLarge")) as Transform;
				blood.position = zombieColliders[i].bounds.center;
				blood.localScale = Vector3.one * Mathf.Clamp(basePower, 1f, 2f);
				float dis = Vector3.Distance(blood.position, GameCameraController.INSTANCE.sceneCamera.transform.position);
				ZombieAttackedBlood.Show("Effect/ZombieAttacked", dis);
			}
		}
		AudioManager.INSTANCE.Play("Effect/boomhead");
	}

	// the ghost images of a hit body last this long (drawing only)
	public void SetMultiImage(float time)
	{
		multiImageTime = Mathf.Max(multiImageTime, time);
	}

	/// <summary>
	/// 尸体停留后沉入地下并销毁
	/// </summary>
	protected IEnumerator BodyFade()
	{
		yield return new WaitForSeconds(3f);
		if (agent != null)
		{
			agent.enabled = false;
		}
		for (int i = 0; i < zombieColliders.Length; i++)
		{
			zombieColliders[i].enabled = false;
		}
		float sunk = 0f;
		while (sunk < 2f)
		{
			float step = Time.deltaTime;
			sunk += step;
			transform.position -= new Vector3(0f, step, 0f);
			yield return null;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// 声音文件的后缀，由僵尸类型决定
	/// </summary>
	public static string TypeSuffix(string typeName)
	{
		ZombieTypeItem item = ZombieTypeManager.Get(typeName);
		return item != null && item.sound != null ? item.sound : "_ms";
	}

	/// <summary>
	/// 被Boss或警报激怒：加速冲向目标
	/// </summary>
	public void CallToRage()
	{
		if (isDead || isRage)
		{
			return;
		}
		isRage = true;
		desireSpeed *= 2f;
		acc *= 2f;
	}

	public void ResetPath()
	{
		if (agent != null && agent.enabled && target != null)
		{
			agent.SetDestination(target.position);
		}
	}

	public void AttackToWalk()
	{
		if (state == STATE_ATTACK)
		{
			anim.SetBool("Attack", false);
			state = STATE_IDLE;
		}
	}
}
