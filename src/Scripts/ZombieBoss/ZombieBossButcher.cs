/*
 * Runs a butcher boss as a per-frame state machine: logic nodes call one of the Boss*Init methods
 * to load their settings, then start an action (MoveTo, MoveToAttack, Big, FollowToThrow, Snarl)
 * and pass an end callback that fires when that action finishes. Update sends each frame to the
 * Process* handler for tState, and most handlers step through an integer sub-state. Animator
 * callbacks such as PickupBlades and AnimationNearAttackEnd move those sub-states forward. Damage
 * goes through Hit and OnHPCut, which also wear down a separate break counter; that counter can
 * cut a throw or snarl short into a one-second HURT.
 */
using UnityEngine;
using C_SCREEN_EFFECT;

public class ZombieBossButcher : ZombieAbs, BossInterface {
	private const string soundRoot = "Zombie/zbutcher/";
	//idle
	private const string SOUND_IDLE = "b1001";
	//throw
	private const string SOUND_Throw = "b1002";
	//big
	private const string SOUND_Big = "b1003";
	//snarl
	private const string SOUND_Snarl = "b1004";
	//hurt
	private const string SOUND_Hurt = "b1005";
	//die
	private const string SOUND_Die = "b1006";
	//walk
	private const string SOUND_WALK = "Zombie/zdoctorboss/b4001_1";

	/// <summary>
	/// Attack sub-states: IDLE counts toward the next swing, RUN waits for AnimationNearAttackEnd,
	/// PICK_UP waits for PickupBlades, NULL means the attack series is over.
	/// </summary>
	private const int S_ATTACK_RUN= 0;
	private const int S_ATTACK_NULL= 1;
	private const int S_ATTACK_IDLE = 2;
	private const int S_ATTACK_PICK_UP = 3;

	/// <summary>
	/// Throw sub-states; PICKUP also waits on PickupBlades, whose callback decides whether another
	/// throw follows.
	/// </summary>
	private const int S_THROW_IDLE = 0;
	private const int S_THROW_THROW = 1;
	private const int S_THROW_PICKUP = 2;

	/// <summary>
	/// Grow sub-states; only Big_1 does any work, interpolating rotation and scale.
	/// </summary>
	private const int S_BIG_NULL_0 = 0;
	private const int S_BIG_Big_1 = 1;
	private const int S_BIG_End_2 = 2;

	/// <summary>
	/// Snarl sub-states; RUN_2 is the first part of a roar, and only in RUN_CAN_HURT_3 can the
	/// break counter end the roar early.
	/// </summary>
	private const int S_SNARL_IDLE_0 =0;
	private const int S_SNARL_NULL_1 =1;
	private const int S_SNARL_RUN_2 = 2;
	private const int S_SNARL_RUN_CAN_HURT_3 =3;

	float checkTimeCount;
	/// <summary>
	/// Picks the Process* handler that Update runs each frame; DIE has no handler, so a dead boss
	/// does nothing.
	/// </summary>
	public STATE tState= STATE.NULL;

	/// <summary>
	/// Declared with new, so it hides an enum of the same name in the base class.
	/// </summary>
	public new enum STATE{
		NULL = 0,
		MOVE = 1,
		STOP = 2,
		DIE = 3,
		ATTACK = 4,
		THROW = 5,
		BIG = 6,
		HURT = 7,
		SNARL = 8,
	}
	/// <summary>
	/// Actions left in the current node: swings, throws or roars. Each finished action takes one
	/// off, and the node's end callback runs when it reaches zero.
	/// </summary>
	public int attackCount;

	public System.Action finishBossStandAction;

	private LogicRoot root;
	/// <summary>
	/// Upper bound on a single hit in Hit, so a 300 damage shot removes only 105 hp.
	/// </summary>
	float maxDmg = 105;
	public float maxSpeed;
	public float attackDuration;

	private Transform leftHandTrans;
	private Transform rightHandTrans;

	/// <summary>
	/// Blade meshes found under the hands; they stay hidden and serve as templates that
	/// Instantiate*Blade clones.
	/// </summary>
	private Transform leftBladeSampler;
	private Transform rightBladeSampler;

	private ZombieBossButcherBlade leftBlade;
	private ZombieBossButcherBlade rightBlade;
	/// <summary>
	/// Set when a blade is cloned and cleared when it is thrown; blade checks test both this flag
	/// and the reference.
	/// </summary>
	private bool isLeftBladeExist;
	private bool isRightBladeExist;

	public float bigStartScale;
	/// <summary>
	/// Grow multiplier applied to agent velocity and to the retarget, repath and stop distances in
	/// ProcessMove and OnAnimatorMove.
	/// </summary>
	public float currentScale;


	public MeshFogControl bossDust;

	/// <summary>
	/// SetProp must run first, because it records totalhp and builds the blades before anything
	/// reads them.
	/// </summary>
	void Start()
	{
		SetProp();
		position = transform.position;

		Vector3 direction = HeroController.INSTANCE.transform.position - transform.position;
		direction.y = 0;

		// A zero horizontal offset would give LookRotation no direction, so turning is skipped
		// when the boss stands right on the hero.
		if(direction.magnitude>0)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}
		rotation = transform.rotation;
	}
	#region BossInterface
	public Vector3 BossPosition()
	{
		return transform.position;
	}
	Vector3 bossUpPosition;
	Transform _headTransform;

	/// <summary>
	/// Looks up the head bone once and caches it, then raises the point by twice the vertical scale
	/// so the marker climbs as Big makes the boss larger.
	/// </summary>
	public Vector3 BossUpPosition()
	{
		if(_headTransform == null)
		{
			_headTransform = MeshBakerUtil.GetGameObject(this.gameObject,"Bip001 Head").transform;
		}
		bossUpPosition = _headTransform.position;
		bossUpPosition.y+=transform.localScale.y*2;
		return bossUpPosition;
	}
	#endregion

	float totalhp;
	/// <summary>
	/// hp is divided by the value stored in SetProp: 30 of 120 gives 0.25, and values outside 0..1
	/// are clamped.
	/// </summary>
	public float BossHpPercent()
	{
		return Mathf.Clamp01(hp/totalhp);
	}

	/// <summary>
	/// Makes this boss the one shown by the HP bar and by LogicRoot, and takes hp at this moment as
	/// the total, so hp has to be assigned before this call.
	/// </summary>
	public virtual void SetProp()
	{
		dangerLevel = 1000;
		idleTimeCount = 2;
		BossHpUI.INSTANCE.SetBoss(transform);
		currentScale = 1;
		LogicRoot.bossInstance = this;
		totalhp = hp;

		acc = Random.Range(2, 3.0f);
		anim.speed = Random.Range(0.9f, 1.1f);
		slowdownDistance = 8;
		ChangeState(STATE.NULL);

		GetComponent<ShadowProjector>().ShadowSize = 7;
		attackSubState = S_ATTACK_NULL;
		// Searches all children for the hand bones; for each hand the first MeshRenderer below it
		// becomes the hidden template, and a live blade is cloned from it right away.
		Transform[] children = GetComponentsInChildren<Transform>();
		for(int i =0;i<children.Length;i++)
		{
			if(children[i].name.Equals("R Hand"))
			{
				rightHandTrans = children[i];
				rightBladeSampler = rightHandTrans.GetComponentInChildren<MeshRenderer>().transform;
				rightBladeSampler.gameObject.SetActive(false);
				InstantiateRightBlade();
			}
			if(children[i].name.Equals("L Hand"))
			{
				leftHandTrans = children[i];
				leftBladeSampler = leftHandTrans.GetComponentInChildren<MeshRenderer>().transform;
				leftBladeSampler.gameObject.SetActive(false);
				InstantiateLeftBlade();
			}
		}
		bossDust = MeshBakerUtil.GetComponent<MeshFogControl>(gameObject);
		// Unparented so the dust effect keeps its place in the world while the boss moves or
		// grows; Big moves it back under the boss each time.
		bossDust.transform.parent = null;
	}

	private System.Action<float> cutHpAmount;
	private System.Action<float> cutHpPercent;

	Vector3 moveTarget;
	float timeCount1;
	float idleTimeCount;
	Vector3 position;
	System.Action moveEndAction;

	/// <summary>
	/// Listeners are added with +=, so several can stack; ClearHpCutEvent removes all of them
	/// together.
	/// </summary>
	public void RegistHpCut(System.Action<float> hpAmount,System.Action<float> hpPercent)
	{
		cutHpAmount += hpAmount;
		cutHpPercent += hpPercent;
	}
	public void ClearHpCutEvent()
	{
		cutHpAmount = null;
		cutHpPercent = null;
	}



	/// <summary>
	/// Reports hp actually removed after clamping at zero: hp 50 hit for 80 gives value 50, and
	/// with totalhp 500 the percent is 0.1.
	/// </summary>
	public void OnHPCut(float amount)
	{
		float previousHp = hp;
		hp-=amount;
		hp =Mathf.Max(0,hp);
		float value = previousHp-hp;
		if(cutHpAmount!=null)
		{
			cutHpAmount(value);
		}

		float percentCutValue = value/totalhp;

		if(cutHpPercent!=null)
		{
			cutHpPercent(percentCutValue);
		}
		// In percent mode the break counter uses the clamped percent; otherwise it uses the raw
		// amount passed in, which is not clamped.
		if(currentNode is ButcherFollowThrowNode)
		{
			if(isThrowBreakHpPercent)
			{
				currentThrowerHp-=percentCutValue;
			}else
			{
				currentThrowerHp-= amount;
			}
		}else
		if(currentNode is ButcherSnarlNode)
		{
			// Snarl damage counts only while the roar is running, and the counter stops at zero so
			// the check in ProcessSnarl sees exactly zero.
			if(snarlSubState == S_SNARL_RUN_2 || snarlSubState == S_SNARL_RUN_CAN_HURT_3)
			{
				if(isSnarlBreakHpPercent)
				{
					currentSnarlerHp-=percentCutValue;
				}else
				{
					currentSnarlerHp-= amount;
				}
				currentSnarlerHp = Mathf.Max(currentSnarlerHp,0);
			}

		}
	}
	public void ChangeSnarlState(int newState)
	{
		snarlSubState = newState;
	}
	/// <summary>
	/// Hides any earlier blade first, then clones the template, parents it to the hand and resets
	/// its local transform so it sits in the grip.
	/// </summary>
	void InstantiateLeftBlade()
	{
		if(leftBlade!=null)
		{
			leftBlade.gameObject.SetActive(false);
			Destroy(leftBlade);
		}
		Transform blade = Instantiate(leftBladeSampler) as Transform;
		leftBlade = blade.gameObject.AddComponent<ZombieBossButcherBlade>();
		blade.parent = leftHandTrans;
		blade.localPosition = Vector3.zero;
		blade.localRotation = Quaternion.identity;
		blade.localScale = Vector3.one;
		blade.gameObject.SetActive(true);
		isLeftBladeExist = true;
	}
	void InstantiateRightBlade()
	{
		if(rightBlade!=null)
		{
			rightBlade.gameObject.SetActive(false);
			Destroy(rightBlade);
		}
		Transform blade = Instantiate(rightBladeSampler) as Transform;
		rightBlade = blade.gameObject.AddComponent<ZombieBossButcherBlade>();
		blade.parent = rightHandTrans;
		blade.localPosition = Vector3.zero;
		blade.localRotation = Quaternion.identity;
		blade.localScale = Vector3.one;
		blade.gameObject.SetActive(true);
		isRightBladeExist = true;
	}
	/// <summary>
	/// Sends the blade along the boss's facing and forgets it, so the next throw or attack check
	/// sees a missing blade and plays PICKUP.
	/// </summary>
	public void ThrowOutLeftBlade()
	{
		if(leftBlade!=null)
		{
			leftBlade.Throw(true,2,transform.forward);
			leftBlade = null;
			isLeftBladeExist = false;
		}
	}
	public void ThrowOutRightBlade()
	{
		if(rightBlade!=null)
		{
			rightBlade.Throw(true,2,transform.forward);
			rightBlade = null;
			isRightBladeExist = false;
		}
	}
	/// <summary>
	/// Stops a snarl or throw from outside. A snarl gives back player control and stops its
	/// effects; a throw gets a break counter too large to reach zero, then the boss goes idle.
	/// </summary>
	public void ForceStop()
	{
		if(tState == STATE.SNARL)
		{
			if(faceAir!=null)
			{
				faceAir.Stop();
				faceAir = null;
			}
			EndSnarlEffect();
		}else 
		if(tState == STATE.THROW)
		{
			currentThrowerHp = 10000;
		}
		anim.CrossFade("IDLE",0.2f);
		anim.speed = 1;
		ChangeState(STATE.NULL);
	}
	public void HandleZombieDie(ZombieAbs abs)
	{
		StgZombieBornDealer.zombies.Remove(abs);
	}
	/// <summary>
	/// Base update runs first; after death nothing else runs, and that includes the Speed
	/// parameter.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if(hp<= 0)
		{
			return;
		}
		switch(tState)
		{
		case STATE.NULL:
			// While idle the boss slows down by 8 units per second. Every 10 to 17 whole seconds
			// (int Random.Range) it has a 50 percent chance to play its idle sound.
			currentSpeed-= 8*Time.deltaTime;
			currentSpeed = Mathf.Max(currentSpeed,0);
			idleTimeCount-= Time.deltaTime;
			if(idleTimeCount<0)
			{
				idleTimeCount = Random.Range(10,18);
				if(Random.Range(0.0f,1.0f)<0.5f)
				{
					ZombieAudioManager.Play(soundRoot+SOUND_IDLE,ZombieAudioType.WANDER);
				}
			}
			break;
		case STATE.STOP:
			ProcessIdle();
			break;
		case STATE.MOVE:
			timer+= Time.deltaTime;
			ProcessMove();
			break;
		case STATE.ATTACK:
			ProcessAttack();
			break;
		case STATE.THROW:
			ProcessThrow();
			break;
		case STATE.BIG:
			ProcessBig();
			break;
		case STATE.HURT:
			ProcessHurt();
			break;
		case STATE.SNARL:
			ProcessSnarl();
			break;
		}
		anim.SetFloat("Speed", currentSpeed);
	}

	public void ChangeState (STATE newState)
	{
		tState = newState;
	}
		
	/// <summary>
	/// Only in MOVE does the agent velocity come from code: scale times speed times the animator's
	/// speed factor along the path direction, turning 0.05 of the way toward the heading on each
	/// call.
	/// </summary>
	void OnAnimatorMove()
	{
		if(tState == STATE.MOVE)
		{
			Vector3 direction = agent.desiredVelocity;
			direction.Normalize();
			agent.velocity = currentScale*direction*currentSpeed*speedPercent;

			direction.y = 0;
			if(direction.sqrMagnitude>0.001f)
			{
				rotation =AbsTween.SLerp(rotation,Quaternion.LookRotation(direction),0.05f,false);
				transform.rotation = rotation;
			}
		}
	}



	/// <summary>
	/// Projects the world origin into the viewport, re-centres it, and scales it to UIRoot's active
	/// height: activeHeight 640 on a 1280 pixel screen gives a factor of 0.5.
	/// </summary>
	public override void ShowAttackBlood(int dir,bool isMirror,float angle)
	{
		Vector3 worldPos = Vector3.zero;
		Vector3 viewPort = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint( worldPos)-new Vector3(0.5f,0.5f,0);
		UIRoot uiRoot = GameMenu.INSTANCE.GetComponent<UIRoot>();
		float scale = uiRoot.activeHeight/(float)Screen.height;
		float width = Screen.width*scale;
		float height = Screen.height*scale;
		Vector3 guiPos = new Vector3(width*viewPort.x,height*viewPort.y,viewPort.z);
		
		ZombieAttackBlood.Show("Effect/ZombieAttack",guiPos,dir,angle);
	}

	/// <summary>
	/// isRunAway is set before the clamp because walkSpeed reads it, so maxSpeed ends up between 0
	/// and four times the matching walk speed.
	/// </summary>
	public void BossMoveInit(ButcherMoveNode node)
	{
		root = node.root;

		isRunAway = node.isRunAway;
		anim.SetBool("IsRunAway",isRunAway);
		maxSpeed = node.desiredSpeed;
		maxSpeed = Mathf.Clamp(maxSpeed,0,walkSpeed*4);
		currentNode = node;
	}
	/// <summary>
	/// Same setup as BossMoveInit, plus the swing count, timing and damage used by ProcessAttack
	/// and AnimationNearAttackEnd.
	/// </summary>
	public void BossAttackInit(ButcherAttackNode node)
	{
		root = node.root;

		isRunAway = node.isRunAway;
		anim.SetBool("IsRunAway",isRunAway);
		maxSpeed = node.desiredSpeed;
		maxSpeed = Mathf.Clamp(maxSpeed,0,walkSpeed*4);
		attackCount = node.attackCount;
		attackDuration = node.attackDuration;
		startAttackInterval = node.startAttackInterval;
		attackInterval = node.attackInterval;
		currentNode = node;

		attackDmg = node.damage;
	}

	public void BossBigInit(ButcherBigNode node)
	{
		root= node.root;
		bigScale = node.scale;
		currentNode = node;

	}


	/// <summary>
	/// Reuses the attack fields for roars: attackDuration holds the gap between roars, attackCount
	/// the number of roars.
	/// </summary>
	public void BossSnarlInit(ButcherSnarlNode node)
	{
		root = node.root;
		currentNode = node;
		snarlDuration = node.duration;
		startAttackInterval = node.startSnarlInterval;
		attackDuration = node.snarlInterval;
		attackCount = node.snarlCount;
		snarlDmgPerSecond = node.dmgPerSecond;

		snarlBreakHpPercent = node.snarlBreakHpPercent;
		snarlBreakHpAmount = node.snarlBreakHpAmount;
		isSnarlBreakHpPercent = node.isSnarlBreakHpPercent;
	}
	/// <summary>
	/// Loads distance limits and break settings, and starts the break counter from either the
	/// percent or the amount, whichever mode the node picks.
	/// </summary>
	public void BossFollowThrowInit(ButcherFollowThrowNode node)
	{
		root = node.root;
		isRunAway = node.isRunAway;
		desireSpeed = node.desiredSpeed ;
		startAttackInterval = node.startAttackInterval;
		attackInterval = node.attackInterval;
		attackCount = node.attackCount;
		currentNode = node;

		maxSpeed = node.desiredSpeed;
		maxSpeed = Mathf.Clamp(maxSpeed,0,4*walkSpeed);
		followThrowMinDist = node.minThrowDist;
		followThrowMaxDist = node.maxThrowDist;
		isThrowBreakHpPercent = node.isBossHpCutPercent;
		throwBreakHpAmount = node.bossHpAmount;
		throwBreakHpPercent = node.bossHpPercent;
		if(isThrowBreakHpPercent)
		{
			currentThrowerHp = throwBreakHpPercent;
		}else
		{
			currentThrowerHp = throwBreakHpAmount;
		}
	}

	public float followThrowMinDist;
	public float followThrowMaxDist;

	public bool isThrowBreakHpPercent;
	public float throwBreakHpPercent;
	public float throwBreakHpAmount;

	public float currentThrowerHp;

	/// <summary>
	/// Replaces any earlier end action; on arrival the boss goes back to NULL first and then runs
	/// endAction.
	/// </summary>
	public void MoveTo(Vector3 position,System.Action endAction)
	{
		ChangeState(STATE.MOVE);
		moveTarget = position;
		agent.SetDestination(moveTarget);
		moveEndAction= ()=>
		{
			ChangeState(STATE.NULL);
		};
		moveEndAction+= endAction;
	}
	/// <summary>
	/// On arrival the timer starts at attackInterval minus startAttackInterval, so with 3 and 1 the
	/// first swing comes after 1 second. A null endAction keeps the callback already stored, which
	/// lets ProcessAttack approach again without losing it.
	/// </summary>
	public void MoveToAttack(System.Action endAction)
	{
		ChangeState(STATE.MOVE);
		moveTarget = HeroController.INSTANCE.transform.position;
		agent.SetDestination(moveTarget);
		moveEndAction= ()=>
		{
			ChangeState(STATE.ATTACK);
			timer = attackInterval-startAttackInterval;
			attackSubState = S_ATTACK_IDLE;
		};
		if(endAction!=null)
		{
			attackEndAction = endAction;
		}
	}

	public System.Action attackEndAction;
	public System.Action bigEndAction;

	public LogicNode currentNode;

	/// <summary>
	/// Stores the starting rotation and scale for ProcessBig to blend from, pushes the BossBomb
	/// screen effect, and turns on the dust; these are undone when the grow ends or in Hit.
	/// </summary>
	public void Big(System.Action endAction)
	{
		bigEndAction = endAction;
		Vector3 direction = HeroController.INSTANCE.transform.position-transform.position;
		direction.y = 0;
		desiredRotation = Quaternion.LookRotation(direction);
		rotation = transform.rotation;
		startRotation = rotation;
		bigStartScale = currentScale;
		ChangeState(STATE.BIG);
		timer = 0;
		bigTimeCount = 0;
		ZombieAudioManager.Play(soundRoot+SOUND_Big,ZombieAudioType.ATTACK);
		ChangeBigState(S_BIG_Big_1);
		tmpScale.Set(currentScale,currentScale,currentScale);
		bigTimeCount = 0;
		bossDust.transform.position = transform.position;
		bossDust.SetRun(true);
		ScreenEffect.INSTANCE.ChangeQuality(ScreenQuality.High);
		ScreenEffect.INSTANCE.PushEffect(CEffect.BossBomb,0.1f,1);
		anim.CrossFade("snarlStart",0.2f);
	}
	System.Action followThrowAction;
	/// <summary>
	/// Casts a ray at chest height (2 units) against the Scene layer. With a clear view and the
	/// hero inside followThrowMaxDist the boss throws right away; otherwise it walks toward the
	/// hero and starts throwing on arrival.
	/// </summary>
	public void FollowToThrow(System.Action endAction,bool isSkipCheck = false)
	{
		bool isToMove = false;
		if(!isSkipCheck)
		{
			Vector3 origin = transform.position+Vector3.up*2;
			Vector3 target = HeroController.INSTANCE.transform.position+Vector3.up*2;
			RaycastHit hit;
			bool result = Physics.Raycast(origin,target-origin,out hit,(target-origin).magnitude,LayerMask.GetMask("Scene"));
			if(!result)
			{
				if(Vector3.Distance(transform.position,HeroController.INSTANCE.transform.position)<followThrowMaxDist)
				{
					ChangeState(STATE.THROW);
					timer = attackInterval-startAttackInterval;
					throwSubState = S_THROW_THROW;
				}else
				{
					isToMove = true;
				}
			}else
			{
				isToMove = true;
			}
		}else
		{
			isToMove = true;
		}
		if(isToMove)
		{
			ChangeState(STATE.MOVE);
			moveTarget = HeroController.INSTANCE.transform.position;
			agent.SetDestination(moveTarget);
			moveEndAction= ()=>
			{
				ChangeState(STATE.THROW);
				timer = attackInterval-startAttackInterval;
				throwSubState = S_THROW_THROW;
			};
		}
		// Each call, including a restart from ProcessThrow, fills the break counter again.
		if(isThrowBreakHpPercent)
		{
			currentThrowerHp = throwBreakHpPercent;
		}else
		{
			currentThrowerHp = throwBreakHpAmount;
		}

		if(endAction!=null)
		{
			followThrowAction = endAction;
		}
	}
	System.Action snarlAction;
	/// <summary>
	/// With no roars left it finishes at once and leaves tState as it is. Otherwise the count
	/// starts at attackDuration minus startAttackInterval, so the first roar comes after
	/// startAttackInterval.
	/// </summary>
	public void Snarl(System.Action endAction)
	{
		if(endAction!=null)
		{
			snarlAction = endAction;
		}
		if(attackCount<= 0)
		{
			ChangeSnarlState(S_SNARL_NULL_1);
			if(snarlAction!=null)
			{
				snarlAction();
				snarlAction = null;
			}
		}else
		{
			ChangeState(STATE.SNARL);
			ChangeSnarlState(S_SNARL_IDLE_0);
			snarlTimeCount = attackDuration-startAttackInterval;
		}
		if(isSnarlBreakHpPercent)
		{
			currentSnarlerHp = snarlBreakHpPercent;
		}else
		{
			currentSnarlerHp = snarlBreakHpAmount;
		}
	}

	/// <summary>
	/// The speed used to clamp maxSpeed and to scale animation in ProcessMove: fixed at 2.2 when
	/// running away, otherwise repathDistance.
	/// </summary>
	public float walkSpeed
	{
		get
		{
			if(isRunAway)
			{
				return 2.2f;
			}else
			{
				return repathDistance;
			}
		}
	}


	public float speedPercent
	{
		get
		{
			if(isRunAway)
			{
				return anim.GetFloat("runawayspeed");
			}else
			{
				return anim.GetFloat("movespeed");
			}
		}
	}
	/// <summary>
	/// Speeds up by 2 per second up to maxSpeed. percent = currentSpeed/walkSpeed, so 3 over 2
	/// gives an animation speed of 1.5 and a SpeedPercent of 1.
	/// </summary>
	protected override void ProcessMove()
	{
		if(agent == null || !agent.enabled)
		{
			return;
		}
		currentSpeed+= 2*Time.deltaTime;
		currentSpeed = Mathf.Min(currentSpeed,maxSpeed);

		float percent = currentSpeed/walkSpeed;

		anim.speed = Mathf.Max(percent,1);
		anim.SetFloat("SpeedPercent",Mathf.Min(percent,1));

		// When chasing for an attack or throw, the path is recomputed once the hero is more than 7
		// times the scale away from the old target.
		if(currentNode is ButcherAttackNode||
		   currentNode is ButcherFollowThrowNode)
		{
			Vector3 vector = HeroController.INSTANCE.transform.position - moveTarget;
			vector.y = 0;
			if(vector.magnitude>7*currentScale)
			{
				moveTarget = HeroController.INSTANCE.transform.position;
				agent.SetDestination(moveTarget);
			}
		}
		if(Vector3.Distance(moveTarget,agent.destination)>repathDistance*currentScale)
		{
			agent.SetDestination(moveTarget);
		}

		float distance = Vector3.Distance(moveTarget,transform.position);

		// A follow-throw stops once the boss is within followThrowMinDist and a ray, tried once a
		// second, finds a clear view. Other moves stop inside slowdownDistance times the scale.
		if(currentNode is ButcherFollowThrowNode)
		{
			if(distance<followThrowMinDist)
			{
				throwCheckCount+= Time.deltaTime;
				if(throwCheckCount>1)
				{
					throwCheckCount = 0;
					Vector3 origin = transform.position+Vector3.up*2;
					Vector3 target = HeroController.INSTANCE.transform.position+Vector3.up*2;
					RaycastHit hit;
					bool result = Physics.Raycast(origin,target-origin,out hit,(target-origin).magnitude,LayerMask.GetMask("Scene"));
					if(!result)
					{
						anim.speed = 1;
						// State goes to NULL before moveEndAction so the callback can switch to
						// ATTACK or THROW without being overwritten.
						ChangeState(STATE.NULL);
						moveEndAction();
						agent.Stop();	
					}
				}
			}
		}else
		{
			if(distance<slowdownDistance*currentScale)
			{
				anim.speed = 1;
				ChangeState(STATE.NULL);
				moveEndAction();
				agent.Stop();	
			}
		}




		checkTimeCount+= Time.deltaTime;
		
		if(checkTimeCount>1)
		{
			checkTimeCount = 0;
			Vector3 current = moveTarget;
			Vector3 currentPosition = transform.position;
			Vector3 currentForward = transform.forward;

			Vector3 dis = current-currentPosition;
			dis.y = 0;
			dis.Normalize();
		}

	}


	float attackTimeCount ;
	int attackSubState ;


	int throwSubState;
	int bigSubState;

	float bigScale;
	float bigTimeCount;

	Vector3 tmpScale;
	Quaternion desiredRotation;

	Quaternion startRotation;

	float hurtTimeCount;
	System.Action hurtEndAction;

	int snarlSubState;
	float snarlTimeCount;
	float snarlTimer;

	public float currentSnarlerHp;
	bool isSnarlBreakHpPercent;
	float snarlBreakHpAmount;
	float snarlBreakHpPercent;

	float snarlDuration;
	float snarlDmgPerSecond;

	AudioSource snarlSound;
	AudioSource bigSound;


	BossFaceAir faceAir;

	System.Action pickUPAction;
	/// <summary>
	/// Slows down each frame. In IDLE a missing blade plays PICKUP first, and PickupBlades puts the
	/// state back to IDLE.
	/// </summary>
	void ProcessAttack()
	{
		currentSpeed-= 8*Time.deltaTime;
		currentSpeed = Mathf.Max(currentSpeed,0);
		switch(attackSubState)
		{
		case S_ATTACK_NULL:
			break;
		case S_ATTACK_IDLE:
			if(!isLeftBladeExist||leftBlade==null||!isRightBladeExist||rightBlade==null)
			{
				anim.CrossFade("PICKUP",0.2f);
				attackSubState = S_ATTACK_PICK_UP;
				pickUPAction = ()=>
				{
					attackSubState = S_ATTACK_IDLE;
				};
				return;
			}
			timer+= Time.deltaTime;
			if(timer>=attackInterval)
			{
				timer = 0;
				anim.CrossFade("nearattack",0.3f);
				ZombieAudioManager.Play(soundRoot+SOUND_Throw,ZombieAudioType.ATTACK);
				attackTimeCount = 0;
				attackSubState = S_ATTACK_RUN;
			}else
			{
				// If the hero gets more than 20 units away between swings, the boss chases again,
				// keeping the stored attackEndAction.
				if(Vector3.Distance(HeroController.INSTANCE.transform.position,transform.position)>20)
				{
					MoveToAttack(null);
					return;
				}
			}
			break;
		case S_ATTACK_RUN:
			break;
		case S_ATTACK_PICK_UP:
			break;
		}
	}

	Quaternion rotation;
	float turnTime;
	public bool isRunAway;
	float throwCheckCount;

	/// <summary>
	/// Turns toward the hero every frame, whatever the sub-state.
	/// </summary>
	void ProcessThrow()
	{
		Vector3 direction = HeroController.INSTANCE.transform.position-transform.position;
		direction.y = 0;
		rotation = AbsTween.SLerp(rotation,Quaternion.LookRotation(direction),0.05f,false);
		transform.rotation = rotation;


		currentSpeed-= 2*Time.deltaTime;
		currentSpeed = Mathf.Max(currentSpeed,0);
		switch(throwSubState)
		{
		case S_THROW_IDLE:

			break;
		case S_THROW_THROW:
			if(!isLeftBladeExist||leftBlade==null||!isRightBladeExist||rightBlade==null)
			{
				throwSubState = S_THROW_PICKUP;
				return;
			}

			// Out of range or blocked sight sends the boss back to FollowToThrow, which resets the
			// break counter.
			if(Vector3.Distance(HeroController.INSTANCE.transform.position,transform.position)>followThrowMaxDist)
			{
				FollowToThrow(null);
				return;
			}
			Vector3 origin = transform.position+Vector3.up*2;
			Vector3 target = HeroController.INSTANCE.transform.position+Vector3.up*2;
			RaycastHit hit;
			bool result = Physics.Raycast(origin,target-origin,out hit,(target-origin).magnitude,LayerMask.GetMask("Scene"));
			if(result)
			{
				FollowToThrow(null);
				return;
			}

			timer+= Time.deltaTime;
			if(timer>attackInterval)
			{
				timer = 0;
				anim.CrossFade("THROW",0.2f);
				ZombieAudioManager.Play(soundRoot+SOUND_Throw,ZombieAudioType.ATTACK);
				throwSubState = S_THROW_PICKUP;
			}else
			{
				// If the counter runs out before the throw, both blades drop and the boss stays in
				// HURT for 1 second, then follows again.
				if(currentThrowerHp<=0)
				{
					if(isLeftBladeExist&&leftBlade!=null)
					{
						leftBlade.Drop();
						leftBlade = null;
					}
					if(isRightBladeExist&&rightBlade!=null)
					{
						rightBlade.Drop();
						rightBlade = null;
					}
					anim.CrossFade("ATTACKED",0.2f);
					ZombieAudioManager.Play(soundRoot+SOUND_Hurt,ZombieAudioType.HIT);
					ChangeState(STATE.HURT);
					hurtEndAction = ()=>
					{
						FollowToThrow(null);
					};
					hurtTimeCount = 1;
				}
			}
			break;

		// A second after entering, PICKUP plays. Its callback in PickupBlades refills the counter
		// and takes one off attackCount, then either ends the series or throws again.
		case S_THROW_PICKUP:
			timer+= Time.deltaTime;
			if(timer>=1)
			{
				timer = 0;
				anim.CrossFade("PICKUP",0.2f);
				pickUPAction = ()=>
				{
					if(isThrowBreakHpPercent)
					{
						currentThrowerHp = throwBreakHpPercent;
					}else
					{
						currentThrowerHp = throwBreakHpAmount;
					}
					attackCount--;
					if(attackCount<=0)
					{
						attackCount = 0;
						throwSubState = S_THROW_IDLE;
						if(followThrowAction!=null)
						{
							followThrowAction();
							followThrowAction = null;
						}
					}else
					{
						throwSubState = S_THROW_THROW;
					}
				};
			}
			break;
		}
	}

	void ChangeBigState(int newState)
	{
		bigSubState = newState;
	}

	/// <summary>
	/// The grow lasts 2 seconds with a linear blend: after 1 second, going from scale 1 to 2, the
	/// scale is 1.5. At the end the dust and screen effect stop and bigEndAction runs once.
	/// </summary>
	void ProcessBig()
	{
		bigTimeCount+= Time.deltaTime;

		switch(bigSubState)
		{
		case S_BIG_NULL_0:
			break;
		case S_BIG_Big_1:
			float bigPercent = bigTimeCount/2;
			bigPercent = Mathf.Min(bigPercent,1);
			rotation = AbsTween.SLerp(startRotation,desiredRotation,bigPercent,false) ;
			transform.rotation = rotation;
			float value = bigScale*bigPercent+(1-bigPercent)*bigStartScale;
			currentScale = value;
			tmpScale.Set(value,value,value);
			transform.localScale = tmpScale;
			if(bigPercent>=1)
			{
				ChangeBigState(S_BIG_End_2);
				bigTimeCount = 0;
				bossDust.SetRun(false);
				ScreenEffect.INSTANCE.PopEffect(CEffect.BossBomb,0.1f,1);
				if(bigEndAction!=null)
				{
					bigEndAction();
					bigEndAction = null;
				}
				anim.CrossFade("snarlEnd",0.2f);
			}
			break;
		case S_BIG_End_2:
			break;
		}
	}

	/// <summary>
	/// Goes to NULL before hurtEndAction runs, so the callback can move into the next state itself.
	/// </summary>
	void ProcessHurt()
	{
		currentSpeed-= 8*Time.deltaTime;
		currentSpeed = Mathf.Max(0,currentSpeed);
		hurtTimeCount-=Time.deltaTime;
		if(hurtTimeCount<=0)
		{
			ChangeState(STATE.NULL);
			if(hurtEndAction!=null)
			{
				hurtEndAction();
				hurtEndAction = null;
			}
		}
	}




	/// <summary>
	/// IDLE waits until snarlTimeCount passes attackDuration. The snarl sound source is made once
	/// and replayed from the start after that.
	/// </summary>
	void ProcessSnarl()
	{
		snarlTimeCount+= Time.deltaTime;
		switch(snarlSubState)
		{
		case S_SNARL_IDLE_0:
			if(snarlTimeCount>attackDuration)
			{
				ChangeSnarlState(S_SNARL_RUN_2);
				snarlTimer = 0;
				if(snarlSound==null)
				{
					snarlSound =AudioManager.INSTANCE.Play(soundRoot+SOUND_Snarl,1f);
				}else
				{
					snarlSound.time = 0;
					snarlSound.Play();
				}
				anim.CrossFade("snarlAttackStart",0.2f);
			}
			break;
		case S_SNARL_RUN_2:
			// The hero takes damage every 0.1 seconds at a tenth of the per-second rate, so 50 per
			// second gives 5 per tick.
			snarlTimer+= Time.deltaTime;
			if(snarlTimer>0.1f)
			{
				snarlTimer = 0;
				HeroController.INSTANCE.Hit(snarlDmgPerSecond*0.1f,false);
			}
			// Once the count passes 1 it is pinned at 1 and damage can break the roar.
			if(snarlTimeCount>1)
			{
				snarlTimeCount = 1;
				ChangeSnarlState(S_SNARL_RUN_CAN_HURT_3);
			}
			break;
		case S_SNARL_RUN_CAN_HURT_3:
			snarlTimer+= Time.deltaTime;
			if(snarlTimer>0.1f)
			{
				snarlTimer = 0;
				HeroController.INSTANCE.Hit(snarlDmgPerSecond*0.1f,false);
			}
			// A break stops the effects and the sound and takes one roar off. After 1 second in
			// HURT the boss either finishes or starts the next roar through Snarl(null).
			if(currentSnarlerHp<=0)
			{
				EndSnarlEffect();
				ChangeState(STATE.HURT);
				if(snarlSound!=null)
				{
					snarlSound.Stop();
				}
				attackCount--;
				anim.CrossFade("ATTACKED",0.2f);
				hurtTimeCount = 1;
				ZombieAudioManager.Play(soundRoot+SOUND_Hurt,ZombieAudioType.HIT);
				hurtEndAction = ()=>
				{
					if(attackCount<=0)
					{
						ChangeState(STATE.NULL);
						ChangeSnarlState(S_SNARL_NULL_1);
						if(snarlAction!=null)
						{
							snarlAction();
							snarlAction = null;
						}
						anim.CrossFade("IDLE",0.2f);
					}else
					{
						Snarl(null);
					}
				};
			}else
			if(snarlTimeCount+1>snarlDuration)
			{
				EndSnarlEffect();
				anim.CrossFade("snarlAttackEnd",0.2f);
				attackCount--;
				if(attackCount<=0)
				{
					ChangeSnarlState(S_SNARL_NULL_1);
					if(snarlAction!=null)
					{
						snarlAction();
						snarlAction = null;
					}
				}else
				{
					ChangeSnarlState(S_SNARL_IDLE_0);
					snarlTimeCount = 0;
				}
			}
			break;
		case S_SNARL_NULL_1:
			break;
		}
	}
	/// <summary>
	/// Undoes what AnimatorEventSnarlStart set up: face effect, camera and gun shakes, noise effect
	/// and player control. It also refills the break counter for the next roar.
	/// </summary>
	void EndSnarlEffect()
	{
		if(faceAir!=null)
		{
			faceAir.Stop();
			faceAir = null;
		}
		if(isSnarlBreakHpPercent)
		{
			currentSnarlerHp = snarlBreakHpPercent;
		}else
		{
			currentSnarlerHp = snarlBreakHpAmount;
		}
		GameMenu.INSTANCE.gameController.canControl = true;
		GameCameraController.INSTANCE.EnableMove();
		GameCameraController.INSTANCE.cameraShake.StopShake(2);
		GameMenu.INSTANCE.camShake.StopShake(2);
		GameCameraController.INSTANCE.gunShake.StopShake(2);
		ScreenEffect.INSTANCE.PopEffect(CEffect.ScreenNoise1,0.1f,1);
	}

	/// <summary>
	/// Does nothing once dead. Damage is capped and made positive before OnHPCut.
	/// </summary>
	public override void Hit(float dmg,Vector2 attackedBlend,Vector2 attackedForce,float basePower)
	{
		if(hp<=0)
		{
			return;
		}

		if(dmg>maxDmg)
		{
			dmg = maxDmg;
		}
		OnHPCut(Mathf.Abs(dmg));

		// On death, cleans up any grow or roar effects still running and closes the HP bar. It
		// then calls root.Finish, so one of the Boss*Init methods must have set root.
		if(hp<=0)
		{
			currentSpeed = 0;
			if(isLeftBladeExist&&leftBlade!=null)
			{
				leftBlade.Drop();
			}
			if(isRightBladeExist&&rightBlade!=null)
			{
				rightBlade.Drop();
			}
			if(tState == STATE.BIG)
			{
				if(bossDust!=null)
				{
					bossDust.SetRun(false);
				}
				ScreenEffect.INSTANCE.PopEffect(CEffect.BossBomb,0.1f,1);
			}else
			if(tState == STATE.SNARL)
			{
				GameCameraController.INSTANCE.cameraShake.StopShake(2);
				GameMenu.INSTANCE.camShake.StopShake(2);
				GameCameraController.INSTANCE.gunShake.StopShake(2);
				ScreenEffect.INSTANCE.PopEffect(CEffect.ScreenNoise1,0.1f,1);
			}
			if(BossHpUI._INSTANCE!=null)
			{
				BossHpUI._INSTANCE.Dismiss();
			}
			ZombieAudioManager.Play(soundRoot+SOUND_Die,ZombieAudioType.HIT);
			anim.CrossFade("DIE",0.2f);
			ChangeState(STATE.DIE);
			root.Finish();
		}
		if(isDead)
		{
			SetMultiImage(0.1f);
		}else
		{
			float offset = 0.1f;
			SetMultiImage(offset);
		}
	}

	/// <summary>
	/// Drops any held blades, shows the gold burst, and plays the death animation at a random
	/// speed.
	/// </summary>
	public override void PlayDieAnim()
	{
		if(isLeftBladeExist&&leftBlade!=null)
		{
			leftBlade.Drop();
		}
		if(isRightBladeExist&&rightBlade!=null)
		{
			rightBlade.Drop();
		}
		GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans,50,new Vector3(0,75,0));
		anim.CrossFade("DIE",0.15f);
		anim.speed = Random.Range(attackedSeedMax,1.0f);
		ZombieAudioManager.Play("Zombie/die"+TypeSuffix(typeName),ZombieAudioType.HIT);
	}

	/// <summary>
	/// Starts the shakes and the noise effect that EndSnarlEffect and Hit stop, plays a roar and a
	/// talk line, and opens a face effect that lasts snarlDuration.
	/// </summary>
	void AnimatorEventSnarlStart()
	{
		GameMenu.INSTANCE.gameController.canControl = true;
		GameCameraController.INSTANCE.cameraShake.StartShake(0.2f,0.2f,0.5f,0.05f,2);
		GameMenu.INSTANCE.camShake.StartShake(15,8,0,0.05f,2);
		GameCameraController.INSTANCE.gunShake.StartShake(0.015f,0.015f,0.01f,0.05f,2);
		AudioManager.INSTANCE.Play("Zombie/reborn_roar");
		GameMenu.INSTANCE.talkController.Talk("آه! من نمی تونم خودم کنترل کنم");
		ScreenEffect.INSTANCE.PushEffect(CEffect.ScreenNoise1,0.1f,1);
		faceAir = ScreenEffect.INSTANCE.PlayBossFaceAirEffect(snarlDuration,4f);
	}

	void AnimatorEventAttackEnd()
	{
		// Only the x part of attackForce is kept, multiplied by 1.2, before it pushes the camera.
		Vector3 force = attackForce;
			
		force.y = 0;
		force.z = 0;
		force *= 1.2f;
		if(target == null||target == HeroController.INSTANCE.transform)
		{
			GameCameraController.INSTANCE.ApplyForce(force);
			HeroController.INSTANCE.Hit(attackDmg,isMirror);
			ShowAttackBlood(0,false,Random.Range(25,35));
		}else
		{
			ZombieTarget zombieTarget = ZombieTarget.Get(transform.position);	
			if(zombieTarget!=null)
			{
				zombieTarget.Hit(attackDmg);
			}
		}
	}


	/// <summary>
	/// Rebuilds both blades, then runs the waiting pickup callback once, which moves the attack or
	/// throw sub-state on.
	/// </summary>
	public void PickupBlades()
	{
		InstantiateLeftBlade();
		InstantiateRightBlade();
		if(pickUPAction!=null)
		{
			pickUPAction();
			pickUPAction = null;
		}
	}

	/// <summary>
	/// Ends one swing: takes one off the count, returns to IDLE or finishes and runs
	/// attackEndAction once, then hits the hero with a random mirror and pushes the camera.
	/// </summary>
	public void AnimationNearAttackEnd()
	{
		attackCount--;
		if(attackCount<=0)
		{
			attackSubState = S_ATTACK_NULL;
			if(attackEndAction!=null)
			{
				attackEndAction();
				attackEndAction=null;
			}
		}else
		{
			attackSubState = S_ATTACK_IDLE;
		}
		timer = 0;
		HeroController.INSTANCE.Hit(attackDmg,Random.Range(0,1.0f)>0.5f);
		GameCameraController.INSTANCE.ApplyForce(new Vector3(-500,0,0));
	}
}
