/*
 * Drives a boss enemy that walks and jumps along authored path nodes, stops to throw bricks at the
 * hero, and falls to the ground when killed. Callers start movement with MoveTo or MoveToAttack.
 * These build a linked chain of pooled path connections, and StartCurrentConnection then picks
 * walking or jumping for each link. Update dispatches on tstate every frame, and animation events
 * advance the jump and throw sequences and release actionLock. Hit caps incoming damage and, when
 * hp reaches zero, releases any held brick, stops audio and hands the body to CheckFall. The same
 * logicRoot supplies the connection pool and receives the end-of-move and end-of-attack
 * notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZombiePrisonBoss : ZombieAbs, BossInterface
{
    public const string SOUND_IDLE = "b2001";

    public const string SOUND_SNARL = "b2002";

    public const string SOUND_JUMP_START = "b2003";

    public const string SOUND_JUMP_END = "b2004";

    public const string SOUND_THROW = "b2005";

    public const string SOUND_WALK = "b2006";

    public const string SOUND_HIT = "2007";

    public const string SOUND_DIE = "2008";

    public const string SOUND_ROOT = "Zombie/zprisonboss/";

	private const float animationDown = 0.53f;

	private const float animationUp = 0.3f;

	private const float horizonSpeed = 60f;

	private const float NormalWalkSpeed = 15.05f;

	private const int STATE_JUMP_ROTATE_0 = 0;

	private const int STATE_JUMP_START_1 = 1;

	private const int STATEP_JUMP_AIR_2 = 2;

	private const int STATEP_JUMP_DOWN_3 = 3;

	private const int STATEP_JUMP_NULL_4 = 4;

    /// <summary>
    /// Path currently being followed; it is replaced on every MoveTo or MoveToAttack call, and its
    /// currentPathNode can seed the next path.
    /// </summary>
    public ZOMBIE_PATH.ZombiePath path;

	private float sleepTime;

	private float timeCount;

	private float snarlTimeCount;

	/// <summary>
	/// rotation and position are working copies that the movement code updates and then writes back
	/// to the transform each frame.
	/// </summary>
	private Quaternion rotation;

	private Vector3 position;

	private float jumpDownStartTime;

	/// <summary>
	/// Total air time of the current jump, recomputed by OnJumpStart for each jump connection.
	/// </summary>
	private float jumpFlyTotalTime = 3f;

	/// <summary>
	/// Extra-strong downward acceleration used in the last 35% of a jump's air time; gravity is
	/// used before that.
	/// </summary>
	private float gravityHeavy;

	private float flyTime0;

	/// <summary>
	/// flyTime0 and flyTime1 split the total air time 65/35 between gravity and gravityHeavy.
	/// </summary>
	private float flyTime1;

	private bool isJumpEnding;

	private bool isJumpStarting;

	private Vector3 tmpPosition;

	private Vector3 flySpeed;

	private float downDistance;

	private float gravity;

	public Transform boxPosition;

	public Animation boxAnimation;

	/// <summary>
	/// Number of throws left in the current attack; AnimatorEventThrowEnd decrements it and ends
	/// the attack at zero.
	/// </summary>
	private int attackCount;

	private float totalhp;

	private Vector3 bossUpPosition;

	private Transform headTransform;

	/// <summary>
	/// Upper bound on damage per hit; Hit clamps any larger value to 75.
	/// </summary>
	private float maxDmg = 75f;

	public Vector3 BossPosition()
	{
		return base.transform.position;
	}

	/// <summary>
	/// Returns a point 2 units along the boss's local up axis from the head bone. It needs
	/// headTransform, so it must only be called after Start.
	/// </summary>
	public Vector3 BossUpPosition()
	{
		this.bossUpPosition = this.headTransform.position;
		this.bossUpPosition += base.transform.up * 2f;
		return this.bossUpPosition;
	}

	/// <summary>
	/// Remaining health as a 0..1 fraction of the hp captured in Start, for example 300 of 1200
	/// gives 0.25.
	/// </summary>
	public float BossHpPercent()
	{
		return Mathf.Clamp01(this.hp / this.totalhp);
	}

	/// <summary>
	/// Registers this instance as the scene boss and caches its child transforms and animation. It
	/// records the starting hp as totalhp, which BossHpPercent divides by.
	/// </summary>
	private void Start()
	{
		this.dangerLevel = 1000;
		LogicRoot.bossInstance = this;
		this.gravityHeavy = -150f;
		this.gravity = -40f;
		this.rotation = base.transform.rotation;
		this.position = base.transform.position;
		this.attackCount = 2;
		this.boxPosition = (MeshBakerUtil.GetComponent(base.gameObject, "Box002", typeof(Transform)) as Transform);
		this.boxAnimation = MeshBakerUtil.GetComponent<Animation>(base.gameObject);
		this.headTransform = MeshBakerUtil.GetGameObject(base.gameObject, "Bip001 Head").transform;
		this.totalhp = this.hp;
		BossHpUI.INSTANCE.SetBoss(base.transform);
		base.GetComponent<ShadowProjector>().ShadowSize = 7f;
	}

	/// <summary>
	/// Decelerates by 30 units per second down to zero. Below the walk reference speed 15.05 it
	/// blends the animation by speedPercent at normal playback; above it, it plays faster instead.
	/// For example, a speed of 7.525 gives speedPercent 0.5 at speed 1.
	/// </summary>
	private void SlowDown()
	{
		this.currentSpeed -= 30f * Time.deltaTime;
		this.currentSpeed = Mathf.Max(this.currentSpeed, 0f);
		if (this.currentSpeed < 15.05f)
		{
			this.anim.SetFloat("speedPercent", this.currentSpeed / 15.05f);
			this.anim.speed = 1f;
		}
		else
		{
			this.anim.SetFloat("speedPercent", 1f);
			this.anim.speed = this.currentSpeed / 15.05f;
		}
		this.anim.SetFloat("speed", this.currentSpeed);
	}

	/// <summary>
	/// Guards InitSet so that the movement setup runs only once per instance.
	/// </summary>
	private bool isSet;

	private LogicRoot logicRoot;

	/// <summary>
	/// Set while a throw or snarl animation plays; the ATTACK timers pause and hit reactions are
	/// skipped until an animation event clears it.
	/// </summary>
	private bool actionLock;

	private GameItemBossBreak breakScript;

	private float lastIdleTime;

	private AudioSource idleAudio;

	private AudioSource throwAudio;

	private LoopAudioAssist walkAudio;

	/// <summary>
	/// One-time setup. Unity's integer Random.Range excludes its upper bound, so
	/// startAttackInterval is always 2 and attackInterval is 5, 6 or 7 seconds. The nav agent is
	/// disabled because position comes from the path curve.
	/// </summary>
	public void InitSet(LogicRoot flogicRoot)
	{
		if (!this.isSet)
		{
			this.isSet = true;
			this.logicRoot = flogicRoot;
			this.desireSpeed = 4.4f;
			this.acc = UnityEngine.Random.Range(2f, 3f);
			this.anim.speed = UnityEngine.Random.Range(0.9f, 1.1f);
			this.slowdownDistance = 6f;
			this.startAttackInterval = (float)UnityEngine.Random.Range(2, 3);
			this.attackInterval = (float)UnityEngine.Random.Range(5, 8);
			this.agent.enabled = false;
			this.ChangeState(ZombiePrisonBoss.STATE.STOP);
			base.gameObject.SetActive(true);
		}
	}

	public override void Update()
	{
		base.Update();
		// While tstate is NULL, its default before InitSet, no case matches and only base.Update
		// runs.
		switch (this.tstate)
		{
		case ZombiePrisonBoss.STATE.FALL:
			this.ProcessFall();
			break;
		case ZombiePrisonBoss.STATE.MOVE:
			this.OnWalk();
			break;
		case ZombiePrisonBoss.STATE.JUMP:
			this.SlowDown();
			this.OnJump();
			break;
		case ZombiePrisonBoss.STATE.STOP:
			// While idle, every 5 seconds there is a 50% chance of playing the idle sound.
			this.lastIdleTime += Time.deltaTime;
			this.SlowDown();
			if (this.lastIdleTime > 5f)
			{
				if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
				{
					this.idleAudio = AudioManager.INSTANCE.Play("Zombie/zprisonboss/b2001");
				}
				this.lastIdleTime = 0f;
			}
			break;
		case ZombiePrisonBoss.STATE.ATTACK:
		{
			// Eases speed down at 10 per second and turns 5% of the way toward the hero each
			// frame, on the horizontal plane only.
			this.currentSpeed -= 10f * Time.deltaTime;
			this.currentSpeed = Mathf.Max(this.currentSpeed, 0f);
			this.anim.SetFloat("speed", this.currentSpeed);
			this.anim.SetFloat("speedPercent", this.currentSpeed / 15.05f);
			Vector3 toHero = HeroController.INSTANCE.transform.position - base.transform.position;
			toHero.y = 0f;
			Quaternion lookRotation = Quaternion.LookRotation(toHero);
			this.rotation = AbsTween.SLerp(this.rotation, lookRotation, 0.05f, false);
			base.transform.rotation = this.rotation;
			if (!this.actionLock)
			{
				this.timeCount += Time.deltaTime;
				// After a throw, snarlTimeCount counts down from 5 and stops at 1. Reaching
				// exactly 1 is what triggers the snarl branch below.
				if (this.snarlTimeCount > 1f)
				{
					this.snarlTimeCount -= Time.deltaTime;
					this.snarlTimeCount = Mathf.Max(this.snarlTimeCount, 1f);
				}
				// A throw fires once timeCount passes attackInterval. It locks further actions
				// until AnimatorEventThrowEnd and restarts the snarl countdown at 5.
				if (this.timeCount > this.attackInterval)
				{
					this.actionLock = true;
					this.timeCount = 0f;
					this.anim.SetBool("throw", true);
					this.anim.CrossFade("throw", 0f);
					AudioManager.INSTANCE.PlayDelay("Zombie/zprisonboss/b2005", 0.5f, Vector3.zero, false);
					this.snarlTimeCount = 5f;
				}
				else if (this.snarlTimeCount == 1f)
				{
					if (UnityEngine.Random.Range(0f, 1f) < 1f)
					{
						this.actionLock = true;
						this.snarlTimeCount = 10000f;
						this.anim.SetBool("snarl", true);
						AudioManager.INSTANCE.Play("Zombie/zprisonboss/b2002", Vector3.zero, false);
					}
					else
					{
						this.snarlTimeCount = -1f;
					}
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Destroys the looping walk sound object created in StartCurrentConnection, so it does not
	/// outlive the boss.
	/// </summary>
	private void OnDisable()
	{
		if (this.walkAudio != null)
		{
			UnityEngine.Object.Destroy(this.walkAudio.gameObject);
		}
	}

	private Action<float> cutHpAmount;

	private Action<float> cutHpPercent;

	/// <summary>
	/// Each call adds to the existing delegates rather than replacing them, so registering the same
	/// handler twice adds it twice. ClearHpCutEvent drops all of them.
	/// </summary>
	public void RegistHpCut(Action<float> hpAmount, Action<float> hpPercent)
	{
		this.cutHpAmount = (Action<float>)Delegate.Combine(this.cutHpAmount, hpAmount);
		this.cutHpPercent = (Action<float>)Delegate.Combine(this.cutHpPercent, hpPercent);
	}

	public void ClearHpCutEvent()
	{
		this.cutHpAmount = null;
		this.cutHpPercent = null;
	}

	/// <summary>
	/// A damage of 120, for example, removes only 75 hp. Once hp is already zero or less, further
	/// hits are ignored entirely.
	/// </summary>
	public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
	{
		if (this.hp <= 0f)
		{
			return;
		}
		if (dmg > this.maxDmg)
		{
			dmg = this.maxDmg;
		}
		this.hp -= dmg;
		if (this.isDead)
		{
			this.SetMultiImage(0.1f);
			return;
		}
		if (this.isMirror)
		{
			attackedBlend.x = -attackedBlend.x;
			attackedForce.x = -attackedForce.x;
		}
		// Hits above half the desired speed shave speed by a factor of 1.1, down to no less than
		// 0.15.
		if (this.currentSpeed > this.desireSpeed / 2f)
		{
			this.currentSpeed /= 1.1f;
			this.currentSpeed = Mathf.Max(0.15f, this.currentSpeed);
			this.anim.SetFloat("Speed", this.currentSpeed);
		}
		float time = 0.1f;
		this.SetMultiImage(time);
		// A hit reaction needs a random roll above attackedSeed and enough time since the last
		// reaction. Each skipped reaction lowers attackedSeed by 0.2, which makes the next one
		// likelier. A reaction resets it to attackedSeedMax.
		if (!this.actionLock && UnityEngine.Random.Range(0f, 1f) > this.attackedSeed && Time.time - this.lastAttackedTime > this.minAttackedInterval)
		{
			// While alive, the boss never plays the hit reaction during a walk or a jump, so the
			// path motion is not interrupted.
			if (this.hp > 0f && (this.tstate == ZombiePrisonBoss.STATE.JUMP || this.tstate == ZombiePrisonBoss.STATE.MOVE))
			{
				return;
			}
			this.anim.Play("hit");
			this.lastAttackedTime = Time.time;
			this.attackedSeed = this.attackedSeedMax;
			this.currentSpeed = 0f;
			ZombieAudioManager.Play("Zombie/zprisonboss/2007", ZombieAudioType.HIT);
		}
		else
		{
			this.attackedSeed -= 0.2f;
		}
		// On death, any brick still held is detached and broken immediately, and the boss then
		// either falls or stops via CheckFall.
		if (this.hp <= 0f)
		{
			if (BossHpUI._INSTANCE != null)
			{
				BossHpUI._INSTANCE.Dismiss();
			}
			if (this.breakScript != null)
			{
				this.breakScript.transform.parent = null;
				this.breakScript.CanbeHit = true;
				this.breakScript.Hit(1f, 1f, Vector3.zero, Vector3.zero, true);
			}
			if (this.walkAudio != null)
			{
				this.walkAudio.Stop(0.5f, 1f);
			}
			if (this.idleAudio != null)
			{
				this.idleAudio.Stop();
			}
			if (this.throwAudio != null)
			{
				this.throwAudio.Stop();
			}
			this.currentSpeed = 0f;
			this.anim.Play("dead");
			AudioManager.INSTANCE.Play("Zombie/zprisonboss/2008", Vector3.zero, false);
			this.CheckFall();
		}
	}

	public override void PlayDieAnim()
	{
		GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, 50, new Vector3(0f, 75f, 0f));
		this.anim.Play("dead");
	}

	/// <summary>
	/// Casts a ray straight down on the Scene layer, from 2 units above the boss and up to 50 units
	/// long. The boss falls if the ground is more than 0.2 away or it is tilted more than about 60
	/// degrees. Fall time is free fall at 20 units per second squared, for example a 5 unit drop
	/// gives sqrt(0.5), about 0.71 s. The horizontal fall speed covers the offset in that time.
	/// </summary>
	public void CheckFall()
	{
		RaycastHit raycastHit;
		bool shouldFall = false;
		Vector3 origin = base.transform.position + base.transform.up * 2f;
		if (Physics.Raycast(origin, Vector3.down, out raycastHit, 50f, LayerMask.GetMask(new string[]
		{
			"Scene"
		})))
		{
			if (Vector3.Distance(raycastHit.point, base.transform.position) > 0.2f)
			{
				shouldFall = true;
				this.fallDestPoint = raycastHit.point;
			}
			if (!shouldFall && base.transform.up.y < 0.5)
			{
				shouldFall = true;
				this.fallDestPoint = raycastHit.point;
			}
			this.fallStartRotation = base.transform.rotation;
			Vector3 flatForward = base.transform.forward;
			flatForward.y = 0f;
			// When the boss faces straight up or down, the flattened forward is zero, so world
			// forward is used as the upright target direction.
			if (flatForward.magnitude <= 0f)
			{
				flatForward = Vector3.forward;
			}
			else
			{
				flatForward.Normalize();
			}
			this.fallEndRotation = Quaternion.LookRotation(flatForward);
			this.fallTotalTime = Mathf.Sqrt(Mathf.Abs(base.transform.position.y - this.fallDestPoint.y) * 2f / 20f);
		}
		if (shouldFall)
		{
			this.ChangeState(ZombiePrisonBoss.STATE.FALL);
		}
		else
		{
			this.ChangeState(ZombiePrisonBoss.STATE.STOP);
		}
		// Notifies the controller that this boss is finished and resets timeCount, which
		// ProcessFall then uses as its clock.
		this.logicRoot.Finish();
		this.timeCount = 0f;
		Vector3 horizontalOffset = this.fallDestPoint - base.transform.position;
		horizontalOffset.y = 0f;
		this.fallSpeed = horizontalOffset / this.fallTotalTime;
	}

	private Vector3 fallDestPoint;

	private Vector3 fallSpeed;

	private Quaternion fallStartRotation;

	private Quaternion fallEndRotation;

	private float fallTotalTime;

	private Action repathAction;

	private Action deathAction;

	private Action moveEndAction;

	private ZOMBIE_PATH.PathNode _tmdNode;

	private ZOMBIE_PATH.RunTimePathConnection utilConnection;

	private float walkPercent;

	public ZombiePrisonBoss.STATE tstate;

	public Action walkEndAction;

	private int currentJumpState;

	/// <summary>
	/// Advances the fall clock, capped at fallTotalTime, while the rotation eases toward upright.
	/// fallSpeed starts with zero vertical speed and gains 20 per second of downward speed. Height
	/// is clamped to the ground point, and the state returns to STOP when the clock runs out.
	/// </summary>
	private void ProcessFall()
	{
		this.timeCount += Time.deltaTime;
		this.timeCount = Mathf.Min(this.timeCount, this.fallTotalTime);
		float t = this.timeCount / this.fallTotalTime;
		if (this.timeCount >= this.fallTotalTime)
		{
			this.ChangeState(ZombiePrisonBoss.STATE.STOP);
		}
		this.rotation = AbsTween.SLerp(this.fallStartRotation, this.fallEndRotation, t, false);
		this.fallSpeed.y = this.fallSpeed.y - 20f * Time.deltaTime;
		this.position += this.fallSpeed * Time.deltaTime;
		this.position.y = Mathf.Max(this.position.y, this.fallDestPoint.y);
		base.transform.position = this.position;
		base.transform.rotation = this.rotation;
	}

	/// <summary>
	/// Replaces the path and builds a chain of pooled connections over it. With
	/// startFromLastPosition, an extra first link runs from the last node reached, or from the
	/// boss's current spot, to nodeList[0]. Otherwise the boss snaps to nodeList[0] facing
	/// nodeList[1]. Jump flags come from the path's connectionMap.
	/// </summary>
	public void MoveTo(LogicRoot root, ZOMBIE_PATH.ZombiePath fpath, bool startFromLastPosition)
	{
		if (this.hp <= 0f)
		{
			return;
		}
		this.InitSet(root);
		ZOMBIE_PATH.PathNode pathNode = null;
		if (this.path != null)
		{
			pathNode = this.path.currentPathNode;
		}
		this.path = fpath;
		if (startFromLastPosition && pathNode == null)
		{
			this.tmdNode.position = base.transform.position;
			this.tmdNode.normal = base.transform.up;
			pathNode = this.tmdNode;
		}
		if (startFromLastPosition)
		{
			int count = this.path.nodeList.Count;
			ZOMBIE_PATH.RunTimePathConnection firstConnection = this.logicRoot.GetConnection();
			firstConnection.from = pathNode;
			firstConnection.to = this.path.nodeList[0];
			firstConnection.isJump = false;
			firstConnection.isStopOnEnd = (this.path.nodeList[0].type != ZOMBIE_PATH.PathNodeType.MOVE);
			firstConnection.realDistance = Vector3.Distance(firstConnection.from.position, firstConnection.to.position);
			ZOMBIE_PATH.RunTimePathConnection previousConnection = null;
			previousConnection = firstConnection;
			for (int i = 0; i < count - 1; i++)
			{
				ZOMBIE_PATH.RunTimePathConnection connection = this.logicRoot.GetConnection();
				connection.from = this.path.nodeList[i];
				connection.to = this.path.nodeList[i + 1];
				connection.isJump = false;
				connection.isStopOnEnd = (connection.to.type != ZOMBIE_PATH.PathNodeType.MOVE);
				connection.realDistance = Vector3.Distance(connection.from.position, connection.to.position);
				previousConnection.next = connection;
				connection.pre = previousConnection;
				previousConnection = connection;
				ZOMBIE_PATH.RunTimePathConnection mapConnection = this.path.connectionMap[connection.from.runTimeIndex, connection.to.runTimeIndex];
				if (mapConnection != null)
				{
					connection.isJump = mapConnection.isJump;
				}
			}
			this.path.currentConnection = firstConnection;
		}
		else
		{
			this.SetStartPosition(this.path.nodeList);
			this.path.currentPathNode = this.path.nodeList[0];
			int count = this.path.nodeList.Count;
			ZOMBIE_PATH.RunTimePathConnection previousConnection = null;
			for (int j = 0; j < count - 1; j++)
			{
				ZOMBIE_PATH.RunTimePathConnection connection = this.logicRoot.GetConnection();
				if (j == 0)
				{
					this.path.currentConnection = connection;
				}
				connection.from = this.path.nodeList[j];
				connection.to = this.path.nodeList[j + 1];
				connection.isStopOnEnd = (this.path.nodeList[j + 1].type != ZOMBIE_PATH.PathNodeType.MOVE);
				connection.realDistance = Vector3.Distance(connection.from.position, connection.to.position);
				ZOMBIE_PATH.RunTimePathConnection mapConnection = this.path.connectionMap[connection.from.runTimeIndex, connection.to.runTimeIndex];
				if (mapConnection != null)
				{
					connection.isJump = mapConnection.isJump;
				}
				if (previousConnection != null)
				{
					previousConnection.next = connection;
					connection.pre = previousConnection;
				}
				previousConnection = connection;
			}
		}
		this.StartCurrentConnection();
	}

	/// <summary>
	/// Lazily created node, reused across calls, whose position and normal are overwritten with the
	/// boss's transform when no previous path node exists.
	/// </summary>
	private ZOMBIE_PATH.PathNode tmdNode
	{
		get
		{
			if (this._tmdNode == null)
			{
				this._tmdNode = new ZOMBIE_PATH.PathNode();
				this._tmdNode.subPositions.Add(Vector3.zero);
				this._tmdNode.subNormals.Add(Vector3.up);
			}
			return this._tmdNode;
		}
	}

	/// <summary>
	/// Builds the path chain the same way MoveTo does, but first loads the throw count and damage
	/// from the attack node. It also installs a one-shot walkEndAction that starts the ATTACK state
	/// when the walk ends.
	/// </summary>
	public void MoveToAttack(LogicRoot root, PrisonBossAttackNode attackNode)
	{
		if (this.hp <= 0f)
		{
			return;
		}
		this.attackCount = attackNode.attackCount;
		this.attackDmg = attackNode.dmg;
		bool startAtLastPosition = attackNode.startAtLastPosition;
		this.InitSet(root);
		ZOMBIE_PATH.PathNode pathNode = null;
		if (this.path != null)
		{
			pathNode = this.path.currentPathNode;
		}
		this.path = attackNode.path;
		if (startAtLastPosition && pathNode == null)
		{
			this.tmdNode.position = base.transform.position;
			this.tmdNode.normal = base.transform.up;
			pathNode = this.tmdNode;
		}
		if (startAtLastPosition)
		{
			int count = this.path.nodeList.Count;
			ZOMBIE_PATH.RunTimePathConnection firstConnection = this.logicRoot.GetConnection();
			firstConnection.from = pathNode;
			firstConnection.to = this.path.nodeList[0];
			firstConnection.isJump = false;
			firstConnection.isStopOnEnd = (this.path.nodeList[0].type != ZOMBIE_PATH.PathNodeType.MOVE);
			firstConnection.realDistance = Vector3.Distance(firstConnection.from.position, firstConnection.to.position);
			ZOMBIE_PATH.RunTimePathConnection previousConnection = null;
			previousConnection = firstConnection;
			for (int i = 0; i < count - 1; i++)
			{
				ZOMBIE_PATH.RunTimePathConnection connection = this.logicRoot.GetConnection();
				connection.from = this.path.nodeList[i];
				connection.to = this.path.nodeList[i + 1];
				connection.isJump = false;
				connection.isStopOnEnd = (connection.to.type != ZOMBIE_PATH.PathNodeType.MOVE);
				connection.realDistance = Vector3.Distance(connection.from.position, connection.to.position);
				previousConnection.next = connection;
				connection.pre = previousConnection;
				ZOMBIE_PATH.RunTimePathConnection mapConnection = this.path.connectionMap[connection.from.runTimeIndex, connection.to.runTimeIndex];
				if (mapConnection != null)
				{
					connection.isJump = mapConnection.isJump;
				}
				previousConnection = connection;
			}
			this.path.currentConnection = firstConnection;
		}
		else
		{
			this.SetStartPosition(this.path.nodeList);
			this.path.currentPathNode = this.path.nodeList[0];
			int count = this.path.nodeList.Count;
			ZOMBIE_PATH.RunTimePathConnection previousConnection = null;
			for (int j = 0; j < count - 1; j++)
			{
				ZOMBIE_PATH.RunTimePathConnection connection = this.logicRoot.GetConnection();
				if (j == 0)
				{
					this.path.currentConnection = connection;
				}
				connection.from = this.path.nodeList[j];
				connection.to = this.path.nodeList[j + 1];
				connection.isJump = false;
				connection.isStopOnEnd = (connection.to.type != ZOMBIE_PATH.PathNodeType.MOVE);
				connection.realDistance = Vector3.Distance(connection.from.position, connection.to.position);
				if (previousConnection != null)
				{
					previousConnection.next = connection;
					connection.pre = previousConnection;
				}
				ZOMBIE_PATH.RunTimePathConnection mapConnection = this.path.connectionMap[connection.from.runTimeIndex, connection.to.runTimeIndex];
				if (mapConnection != null)
				{
					connection.isJump = mapConnection.isJump;
				}
				previousConnection = connection;
			}
		}
		this.walkEndAction = delegate()
		{
			// Pre-loads the attack clock so the first throw comes after startAttackInterval
			// seconds. For example, attackInterval 6 and startAttackInterval 2 give timeCount 4,
			// so the throw comes 2 s later. -1 disables snarls until after that throw.
			this.timeCount = this.attackInterval - this.startAttackInterval;
			this.snarlTimeCount = -1f;
			this.ChangeState(ZombiePrisonBoss.STATE.ATTACK);
		};
		this.StartCurrentConnection();
	}

	/// <summary>
	/// Paths with fewer than two nodes leave the transform unchanged, because no facing direction
	/// can be derived.
	/// </summary>
	public void SetStartPosition(List<ZOMBIE_PATH.PathNode> allPath)
	{
		if (allPath.Count >= 2)
		{
			Vector3 forward = allPath[1].position - allPath[0].position;
			this.rotation = Quaternion.LookRotation(forward, allPath[0].normal);
			this.position = allPath[0].position;
			base.transform.position = this.position;
			base.transform.rotation = this.rotation;
		}
	}

	/// <summary>
	/// Prepares the current link with OnJumpStart or OnWalkStart, then sets the matching state. A
	/// null link ends the move. The looping walk sound is created once, then reused and restarted
	/// for each walk link.
	/// </summary>
	private void StartCurrentConnection()
	{
		if (this.path.currentConnection != null)
		{
			if (this.path.currentConnection.isJump)
			{
				this.OnJumpStart();
			}
			else
			{
				this.OnWalkStart();
			}
		}
		if (this.path.currentConnection == null)
		{
			this.HandleMoveEnd();
		}
		else if (this.path.currentConnection.isJump)
		{
			if (this.walkAudio != null)
			{
				this.walkAudio.Stop(0.5f, 1f);
			}
			this.ChangeState(ZombiePrisonBoss.STATE.JUMP);
		}
		else
		{
			this.ChangeState(ZombiePrisonBoss.STATE.MOVE);
			if (this.walkAudio == null)
			{
				AudioSource audioSource = AudioManager.INSTANCE.Play("Zombie/zprisonboss/b2006", Vector3.zero, true);
				this.walkAudio = audioSource.gameObject.AddComponent<LoopAudioAssist>();
			}
			this.walkAudio.Play();
		}
	}

	public void OnWalkStart()
	{
		if (this.path.currentConnection != null)
		{
			this.walkPercent = 0f;
			this.path.CalculateNormalAndPosition();
		}
	}

	/// <summary>
	/// Accelerates at 20 per second up to 15. Links ending at a stop node slow by 23 per second
	/// within 10 horizontal units, but not below 8. Progress per second is speed times the
	/// animator's SpeedCurve over the link length. For example, 15 × 1 / 30 gives 0.5, so the link
	/// takes 2 s. Arriving moves on to the next link or ends the move.
	/// </summary>
	public void OnWalk()
	{
		this.currentSpeed += 20f * Time.deltaTime;
		this.currentSpeed = Mathf.Min(this.currentSpeed, 15f);
		if (this.path.currentConnection != null)
		{
			float distance = this.path.DistanceToNextPointNoY(this.position);
			// normal is initialised only to satisfy the ref argument; curve.Evaluate writes the
			// surface normal into it.
			Vector3 normal = this.position;
			if (this.path.currentConnection.isStopOnEnd && distance < 10f)
			{
				this.currentSpeed -= 23f * Time.deltaTime;
				this.currentSpeed = Mathf.Max(8f, this.currentSpeed);
			}
			this.currentSpeed = Mathf.Max(this.currentSpeed, 0f);
			float percentPerSecond = this.currentSpeed * this.anim.GetFloat("SpeedCurve") / this.path.currentConnection.realDistance;
			this.walkPercent = Mathf.Clamp01(this.walkPercent + percentPerSecond * Time.deltaTime);
			this.path.curve.Evaluate(this.walkPercent, ref this.position, ref normal);
			base.transform.position = this.position;
			Vector3 toNext = this.path.currentConnection.to.position - base.transform.position;
			// Turns 2% per frame toward the next node, using the curve's surface normal as up.
			if (toNext.magnitude > 0f && this.walkPercent < 1f)
			{
				Quaternion lookRotation = Quaternion.LookRotation(toNext, normal);
				this.rotation = AbsTween.SLerp(this.rotation, lookRotation, 0.02f, false);
				base.transform.rotation = this.rotation;
			}
			this.anim.SetFloat("speed", this.currentSpeed);
			if (this.currentSpeed < 15.05f)
			{
				this.anim.SetFloat("speedPercent", this.currentSpeed / 15.05f);
				this.anim.speed = 1f;
			}
			else
			{
				this.anim.SetFloat("speedPercent", 1f);
				this.anim.speed = this.currentSpeed / 15.05f;
			}
			if (this.walkPercent >= 1f && this.hp > 0f)
			{
				this.path.currentPathNode = this.path.currentConnection.to;
				if (this.path.currentConnection.next != null)
				{
					this.path.currentConnection = this.path.currentConnection.next;
					this.StartCurrentConnection();
				}
				else
				{
					this.HandleMoveEnd();
				}
			}
		}
	}

	/// <summary>
	/// Walks back through pre links from the current one and returns every link to the logicRoot
	/// pool. Then it runs the one-shot walkEndAction if present, otherwise it fires the one-shot
	/// move-end notification and goes idle.
	/// </summary>
	private void HandleMoveEnd()
	{
		ZOMBIE_PATH.RunTimePathConnection connection = this.path.currentConnection;
		while (connection != null)
		{
			ZOMBIE_PATH.RunTimePathConnection previous = connection.pre;
			this.logicRoot.FreeConnection(connection);
			connection = previous;
		}
		if (this.walkEndAction != null)
		{
			this.walkEndAction();
			this.walkEndAction = null;
		}
		else
		{
			if (this.logicRoot.NotifyBossMoveAttackEnd != null)
			{
				this.logicRoot.NotifyBossMoveAttackEnd();
				this.logicRoot.NotifyBossMoveAttackEnd = null;
			}
			this.ChangeState(ZombiePrisonBoss.STATE.STOP);
		}
		if (this.walkAudio != null)
		{
			this.walkAudio.Stop(0.5f, 1f);
		}
	}

	public void ChangeState(ZombiePrisonBoss.STATE newState)
	{
		this.tstate = newState;
	}

	/// <summary>
	/// Jump phases are 0 turning and winding up, 1 launch, 2 airborne, 3 landed pause and 4 waiting
	/// for the next link.
	/// </summary>
	public void ChangeJumpState(int newState)
	{
		this.currentJumpState = newState;
	}

	/// <summary>
	/// Air time is the distance at horizontal speed 60, but at least the free-fall time for the
	/// height difference under gravity 40. It is clamped between minAttackedInterval and 10. For
	/// example, a 20 unit climb gives sqrt(40/40) = 1 s. The landing animation starts min(30%, 0.5
	/// s) before touchdown, at 0.7 s for a 1 s jump.
	/// </summary>
	private void OnJumpStart()
	{
		this.isJumpStarting = false;
		this.ChangeJumpState(0);
		this.timeCount = 0f;
		this.path.currentConnection.to.UpdateIndex();
		Vector3 toPosition = this.path.currentConnection.to.position;
		Vector3 fromPosition = this.path.currentConnection.from.position;
		this.jumpFlyTotalTime = Vector3.Distance(toPosition, fromPosition) / 60f;
		float dropTime = Mathf.Sqrt(2f * Mathf.Abs(toPosition.y - fromPosition.y) / -this.gravity);
		this.jumpFlyTotalTime = Mathf.Max(this.jumpFlyTotalTime, dropTime);
		this.jumpFlyTotalTime = Mathf.Clamp(this.jumpFlyTotalTime, this.minAttackedInterval, 10f);
		this.jumpDownStartTime = this.jumpFlyTotalTime - Mathf.Min(this.jumpFlyTotalTime * 0.3f, 0.5f);
		this.SetFlySpeed(this.path.currentConnection.from.position, this.path.currentConnection.to.position, this.jumpFlyTotalTime, ref this.flySpeed);
	}

	/// <summary>
	/// Horizontal velocity is offset / time. The vertical start speed cancels the drop from gravity
	/// over the first 65% of the time and gravityHeavy over the last 35%. With T = 1 and a level
	/// jump, the drop is -53.475, giving speed.y = 26.7375.
	/// </summary>
	public void SetFlySpeed(Vector3 from, Vector3 to, float totalFlyTime, ref Vector3 speed)
	{
		this.flyTime0 = totalFlyTime * 0.65f;
		this.flyTime1 = totalFlyTime * 0.35f;
		Vector3 offset = to - from;
		speed = offset / totalFlyTime;
		float drop = this.gravity * this.flyTime0 * this.flyTime0 + 2f * this.gravity * this.flyTime0 * this.flyTime1 + this.gravityHeavy * this.flyTime1 * this.flyTime1;
		speed.y = (offset.y - drop / 2f) / totalFlyTime;
	}

	public void OnJump()
	{
		switch (this.currentJumpState)
		{
		case 0:
		{
			Vector3 toTarget = this.path.currentConnection.to.position - base.transform.position;
			toTarget.y = 0f;
			Quaternion lookRotation = Quaternion.LookRotation(toTarget);
			this.rotation = AbsTween.SLerp(this.rotation, lookRotation, 0.05f, false);
			base.transform.rotation = this.rotation;
			this.timeCount += Time.deltaTime;
			this.anim.speed = 1f;
			if (this.timeCount >= 0.7f && this.hp > 0f && !this.isJumpStarting && this.hp > 0f)
			{
				this.isJumpStarting = true;
				this.anim.CrossFade("jumpstart", 0.1f);
				AudioManager.INSTANCE.Play("Zombie/zprisonboss/b2003");
				this.currentSpeed = 2f;
				this.anim.SetFloat("speed", this.currentSpeed);
			}
			if (this.timeCount > 1f)
			{
				this.ChangeJumpState(1);
				this.timeCount = 0f;
			}
			break;
		}
		case 1:
			// Launch phase: the boss flies under normal gravity until AnimatorEventJumpStart
			// switches to phase 2. timeCount keeps running into phase 2.
			this.position += this.flySpeed * Time.deltaTime;
			this.flySpeed.y = this.flySpeed.y + this.gravity * Time.deltaTime;
			base.transform.position = this.position;
			this.timeCount += Time.deltaTime;
			break;
		case 2:
			if (!this.isJumpEnding && this.timeCount >= this.jumpDownStartTime && this.hp > 0f)
			{
				this.isJumpEnding = true;
				this.anim.CrossFade("jumpend", 0.1f);
				// Scales playback so that 0.53 of the landing clip fits the remaining air time.
				// For example, 0.3 s left gives a speed of about 1.77.
				this.anim.speed = 0.53f / (this.jumpFlyTotalTime - this.jumpDownStartTime);
				AudioManager.INSTANCE.PlayDelay("Zombie/zprisonboss/b2004", 0.5f, Vector3.zero, false);
			}
			// In the last 0.02 s the boss is lerped from its last simulated position onto the
			// exact target node, which removes integration error.
			if (this.jumpFlyTotalTime - this.timeCount < 0.02f)
			{
				float t = Mathf.Clamp01(1f - (this.jumpFlyTotalTime - this.timeCount) / 0.02f);
				this.position = Vector3.Lerp(this.tmpPosition, this.path.currentConnection.to.position, t);
				base.transform.position = this.position;
			}
			else
			{
				if (this.timeCount < this.flyTime0)
				{
					this.flySpeed.y = this.flySpeed.y + this.gravity * Time.deltaTime;
				}
				else
				{
					this.flySpeed.y = this.flySpeed.y + this.gravityHeavy * Time.deltaTime;
				}
				this.position += this.flySpeed * Time.deltaTime;
				this.tmpPosition = this.position;
				base.transform.position = this.position;
			}
			if (this.timeCount >= this.jumpFlyTotalTime)
			{
				this.timeCount = 0f;
				this.ChangeJumpState(3);
			}
			this.timeCount += Time.deltaTime;
			break;
		case 3:
			// Holds 0.3 s after landing, then moves on to the next link or ends the move. Phase 4
			// keeps this from running twice.
			this.timeCount += Time.deltaTime;
			if (this.timeCount > 0.3f && this.hp > 0f)
			{
				this.ChangeJumpState(4);
				this.anim.speed = 1f;
				this.path.currentPathNode = this.path.currentConnection.to;
				if (this.path.currentConnection.next != null)
				{
					this.path.currentConnection = this.path.currentConnection.next;
					this.StartCurrentConnection();
				}
				else
				{
					this.HandleMoveEnd();
				}
			}
			break;
		case 4:
			break;
		}
	}

	/// <summary>
	/// Animation event that ends the launch phase and plays the air loop at reduced speed.
	/// </summary>
	private void AnimatorEventJumpStart()
	{
		if (this.hp > 0f)
		{
			this.ChangeJumpState(2);
			this.anim.speed = 0.3f;
			this.isJumpEnding = false;
			this.anim.CrossFade("jumpair", 0.05f);
		}
	}

	private void AnimatorEventJumpEnd()
	{
	}

	/// <summary>
	/// Plays the box's throw clip from its start, at a speed taken from attackedSeedMax.
	/// </summary>
	private void AnimatorEventThrowStart()
	{
		this.boxAnimation.enabled = true;
		this.boxAnimation["throw"].speed = this.attackedSeedMax;
		this.boxAnimation["throw"].normalizedTime = 0f;
		this.boxAnimation.Play("throw");
	}

	/// <summary>
	/// Spawns the brick held at the box transform. It cannot be hit while held, and it carries the
	/// attack damage set by MoveToAttack.
	/// </summary>
	private void AnimatorEventCreateThrowObject()
	{
		Transform brick = UnityEngine.Object.Instantiate(PrefabResources.Get("Add/BossBrick")) as Transform;
		this.breakScript = brick.GetComponent<GameItemBossBreak>();
		this.breakScript.dmgToHero = this.attackDmg;
		this.breakScript.CanbeHit = false;
		brick.transform.parent = this.boxPosition;
		brick.transform.localPosition = Vector3.zero;
		brick.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Releases the brick and throws it at the target, which defaults to the hero.
	/// </summary>
	private void AnimatorEventThrowObjectRun()
	{
		this.breakScript.transform.parent = null;
		this.breakScript.CanbeHit = true;
		if (this.target == null)
		{
			this.target = HeroController.INSTANCE.transform;
		}
		this.breakScript.ThrowTrace(this.target.gameObject, this.breakScript.transform.position, this.target.transform, Vector3.up * 3f, -20f, 40f);
	}

	/// <summary>
	/// Unlocks actions after each throw. When the last throw finishes, the boss goes idle and fires
	/// the one-shot attack-end notification.
	/// </summary>
	private void AnimatorEventThrowEnd()
	{
		this.actionLock = false;
		this.anim.SetBool("throw", false);
		this.boxAnimation.enabled = false;
		this.attackCount--;
		if (this.attackCount <= 0)
		{
			this.ChangeState(ZombiePrisonBoss.STATE.STOP);
			if (this.logicRoot.NotifyBossMoveAttackEnd != null)
			{
				this.logicRoot.NotifyBossMoveAttackEnd();
				this.logicRoot.NotifyBossMoveAttackEnd = null;
			}
		}
	}

	private void AnimatorEventSnarl()
	{
		this.actionLock = false;
		this.anim.SetBool("snarl", false);
	}

	/// <summary>
	/// NULL is the default value before InitSet. The other values are set via ChangeState and each
	/// has its own case in Update.
	/// </summary>
	public enum STATE
	{
		NULL,
		MOVE,
		STOP,
		JUMP,
		ATTACK,
		FALL
	}
}
