/*
 * Drives a boss zombie through phases that DoctorStandNode, DoctorMoveNode and
 * DoctorMoveToHeroNode hand it through their init methods: a standing phase, a move to a point,
 * and a chase-and-attack phase that opens with a pain animation. While standing idle it counts up
 * timers and starts at most one special act at a time (summon waves, enrage every other zombie, or
 * laugh), guarded by zombieSpecialActLock. Update dispatches on the integer state each frame.
 * OnAnimatorMove turns the body and sets the agent velocity from currentSpeed, and animation
 * events apply attack damage and start the chase. Damage lands only while canBeCutHp is set and is
 * capped by the per-phase budget currentStepHpCut; emptying that budget fires
 * finishBossStandAction once so the controlling node can advance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
///boss僵尸医生，复写std ZombieAbs
/// </summary>
public class ZombieDoctorBoss : ZombieAbs, BossInterface
{
    private const string SOUND_WALK = "b4001";
    private const string SOUND_CALL = "b4002";
    private const string SOUND_LAUGH = "b4003";
    private const string SOUND_TeleControl = "b4004";
    private const string SOUND_ATTACK = "b4005";
    private const string SOUND_HURT = "b4006";
    private const string SOUND_RANGE = "b4007";
    private const string SOUND_DIE = "b4008";
    private const string SOUND_ROOT = "Zombie/zdoctorboss/";


    #region inspectorData
    /// <summary>
    /// Timer that ProcessMove resets each time it passes one second.
    /// </summary>
    private float checkTimeCount = 0f;
    /// <summary>
    /// boss头部碰撞盒
    /// </summary>
    private Transform headTransform;

    /// <summary>
    /// boss头部碰撞盒上方位置
    /// </summary>
    private Vector3 bossUpPosition;
    #endregion

    /// <summary>
    /// Node tree taken from whichever init ran last; Hit calls Finish on it at death and asks it
    /// which node type comes next.
    /// </summary>
    LogicRoot root;

    /// <summary>
    /// Stats and the boss registration are set up here, so the init methods that read hp must run
    /// after Start.
    /// </summary>
    void Start()
    {
        SetProp();
    }

    /// <summary>
    /// 小兵生成池
    /// </summary>
    /// 
    public List<StgZombieWave> waves = new List<StgZombieWave>();

    /// <summary>
    /// Spawn counters: BornSuccess raises nowCount, and CreateZombieStart zeroes it and adds to
    /// totalCount.
    /// </summary>
    public int nowCount { get; set;}

    public int killCount { get; set; }

    public int totalCount { get; set; }

    /// <summary>
    /// Upper bound on any single hit's damage before the step budget is applied.
    /// </summary>
    float maxDmg = 170; 

    /// <summary>
    /// 获取boss血条上头部的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 BossUpPosition()
    {
        // The head bone is looked up once by name and cached for later calls.
        if (headTransform == null)
        {
            headTransform = MeshBakerUtil.GetGameObject(gameObject, "Bip001 Head").transform;
        }
        bossUpPosition = headTransform.position;
        // Lifts the point by twice the boss's Y scale, e.g. a scale of 1.5 places it 3 units above
        // the head bone.
        bossUpPosition.y += transform.localScale.y * 2;
        return bossUpPosition;
    }

    /// <summary>
    /// 获取boss血量
    /// </summary>
    /// <returns></returns>
    public float BossHpPercent()
    {
        // totalHp is captured in SetProp, so this is the remaining share of the hp the boss
        // started with, clamped to 0..1.
        return Mathf.Clamp01(hp / totalHp);
    }
    /// <summary>
    /// boss站立表演
    /// </summary>
    public void BossStopInit(DoctorStandNode parent)
    {
        // Copies the stand-phase timing from the node and enters idle, so ProcessIdle starts
        // running next frame.
        root = parent.root;
        root = parent.root;
        //进入boss表演
        ChangeState(STATE_IDLE);
        startCallInterval = parent.startCallInterval;
        callInterval = parent.callInterval;
        startTelecontrolInterval = parent.startTelecontrolInterval;
        telecontrolInterval = parent.telecontrolInterval;
        startLaughInterval = parent.startLaughInterval;
        laughInterval = parent.laughInterval;
        callDuration = parent.callDuration;
        telecontrolDuration = parent.telecontrolDuration;
        laughDuration = parent.laughDuration;
        // The stand phase may remove only this fraction of the hp the boss has now; Hit lowers the
        // budget and never exceeds it.
        currentStepHpCut = hp * parent.HpCutPercent;

        // Counters start at interval minus start interval so the first act comes after the start
        // delay, e.g. callInterval 12 and startCallInterval 1 start at 11 and pass 12 after about
        // one second.
        checkCallCount = callInterval - startCallInterval;
        checkLaughtCount = laughInterval - startLaughInterval;
        checkTelecontrolCount = telecontrolInterval - startTelecontrolInterval;
        canBeCutHp = true;
        waves = parent.waves;
        // A fresh pool list for this phase; CreateZombieStart fills it when a summon ends.
        copyedPool = new List<ZombieBornPoolCopyed>();
    }

    /// <summary>
    /// Multicast callbacks; RegistHpCut adds to them and ClearHpCutEvent drops every subscriber at
    /// once.
    /// </summary>
    Action<float> cutHpAmount, cutHpPercent;

    public void RegistHpCut(Action<float> hpAmount, Action<float> hpPercent)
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
    /// 总血量
    /// </summary>
    float totalHp;

    //moveto
    Vector3 moveTarget;
    /// <summary>
    /// Run by ProcessMove once the boss is within slowdownDistance of moveTarget; MoveTo and
    /// AnimatorEventPainEnd each replace it.
    /// </summary>
    Action moveEndAction;

    public void BossMoveInit(DoctorMoveNode parent)
    {
        root = parent.root;
        // The boss takes no damage while in the move phase.
        canBeCutHp = false;
    }

    public Vector3 BossPosition()
    {
        return transform.position;
    }

    public virtual void SetProp()
    {
        // Registers with the HP bar and as the static boss instance before anything reads them.
        dangerLevel = 1000;
        BossHpUI.INSTANCE.SetBoss(transform);
        // Far in the past, so the first landed hit always plays a hit reaction.
        lastHurtTime = -100f;

        LogicRoot.bossInstance = this;

        // Reference for BossHpPercent; later hp changes do not update it.
        totalHp = hp;

        zombieSpecialActLock = false;

        // acc is the per-second speed gain used by ProcessMove and the per-second loss in
        // ProcessAttack.
        desireSpeed = 4.4f;
        acc = UnityEngine.Random.Range(2f, 3f);

        // Defaults that BossStopInit overwrites from its node.
        startCallInterval = 1;
        startTelecontrolInterval = 3;
        startLaughInterval = 3;

        callInterval = 12;
        telecontrolInterval = 14f;
        laughInterval = 15f;

        anim.speed = UnityEngine.Random.Range(0.9f, 1.1f);

        slowdownDistance = 6f;
        
        // Walks every child transform to find the right-hand bone, which ShowAttackBlood uses as
        // the origin of the blood effect.
        Transform[] children = GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name.Equals("Bip001 R Hand"))
            {
                rightHandTrans = children[i];
            }
        }

        // Starts in the holding state, where the boss only slows down and turns toward the hero
        // until a node gives it work.
        ChangeState(STATE_NULL);

        GetComponent<ShadowProjector>().ShadowSize = 7;//医生影子
    }

    // 站立表演相关META
    #region

    public float startCallInterval, callInterval;

    public float startTelecontrolInterval, telecontrolInterval;

    public float startLaughInterval, laughInterval;

    public float callDuration, telecontrolDuration, laughDuration;

    bool zombieSpecialActLock = false; // 召唤，遥控与大笑的事件锁
    /// <summary>
    /// Idle timers per act; ProcessIdle advances them and an act sets its own to zero once it
    /// starts.
    /// </summary>
    float checkCallCount = 0, checkTelecontrolCount = 0, checkLaughtCount = 0;

    /// <summary>
    /// Runs each frame in STATE_IDLE, turning toward the hero on the ground plane and slowing to a
    /// stop.
    /// </summary>
    public void ProcessIdle()
    {
        Vector3 dest = HeroController.INSTANCE.transform.position - transform.position;
        dest.y = 0;
        rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(dest), 0.05f);

        currentSpeed = Mathf.Max(0, currentSpeed - 10 * Time.deltaTime);
        anim.SetFloat("Speed", currentSpeed);

        // Timers only advance while no act is running, so time spent inside an act does not count
        // toward the next one.
        if (zombieSpecialActLock == false)
        {
            checkCallCount += Time.deltaTime;
            checkTelecontrolCount += Time.deltaTime;
            checkLaughtCount += Time.deltaTime;

            //先判定一次生成小兵
            if (checkCallCount > callInterval)
            {
                // The else-if chain gives summon priority over telecontrol and telecontrol over
                // laugh, and starts at most one act per frame; a timer resets only when its act
                // actually starts.
                if (PlayCall())
                {
                    checkCallCount = 0;
                }
            }
            //再判定一次遥控僵尸
            else if (checkTelecontrolCount > telecontrolInterval)
            {
                if (PlayTeleControl())
                {
                    checkTelecontrolCount = 0;
                }
            }
            //最后判定笑声狂暴
            else if (checkLaughtCount > laughInterval)
            {
                if (PlayLaugh())
                {
                    checkLaughtCount = 0;
                }
            }
            // Checked again because an act started this frame sets the lock; the stand phase
            // finishes only between acts, and only once, since the callback is cleared after use.
            if (zombieSpecialActLock == false)
            {
                if (currentStepHpCut <= 0 && (finishBossStandAction != null))
                {
                    finishBossStandAction();
                    finishBossStandAction = null;
                }
            }
        }
    }
    #endregion
	//------------------------------------------

    /// <summary>
    /// 是否要扣血
    /// </summary>
    public bool canBeCutHp = false;

    /// <summary>
    /// 步骤血量
    /// </summary>
    public float currentStepHpCut = 0;

    /// <summary>
    /// Set by the controlling node; invoked from ProcessIdle or Hit when the step budget reaches
    /// zero, then cleared.
    /// </summary>
    public System.Action finishBossStandAction = null;

    /// <summary>
    /// check this boss have no more zombie to create
    /// </summary>
    public bool isCreateZombieActive = false;

    /// <summary>
    /// Number of pools CreateZombieStart built; UpdateCreateZombie iterates this many.
    /// </summary>
    int WaveCount = 0;

    public override void Update()
    {
        base.Update();
        // Once dead, the state machine, speed updates and spawning all stop for this boss.
        if (hp <= 0)
        {
            return;
        }
        switch (state)
        {
            // Holding: speed falls by 10 per second to zero while the body keeps turning toward
            // the hero.
            case STATE_NULL:
                currentSpeed -= 10 * Time.deltaTime;
                currentSpeed = Mathf.Max(currentSpeed, 0);
                Vector3 dest = HeroController.INSTANCE.transform.position - transform.position;
                dest.y = 0;
                rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(dest), 0.05f);
                break;
            case STATE_IDLE:
                ProcessIdle();
                break;
            case STATE_MOVETO_POINT:
                // timer is shared by every state; each act and attack resets it when it starts.
                timer += Time.deltaTime;
                ProcessMove();
                break;
            // Slows by 3 per second here, and ProcessAttack subtracts acc per second on top.
            case STATE_ATTACK:
                timer += Time.deltaTime;
                currentSpeed -= 3 * Time.deltaTime;
                currentSpeed = Mathf.Max(currentSpeed, 0);
                ProcessAttack();
                break;
            case STATE_MOVETO_HERO:
                timer += Time.deltaTime;
                // Speeds up by 2 per second up to 6, then ProcessMove adds acc and caps at
                // desireSpeed.
                currentSpeed += 2 * Time.deltaTime;
                currentSpeed = Mathf.Clamp(currentSpeed, 0, 6.0f);
                ProcessMove();
                break;
            case STATE_CALL:
                timer += Time.deltaTime;
                // When the summon animation has run callDuration seconds, spawning starts and the
                // boss returns to idle.
                if (timer > callDuration)
                {
                    timer = 0;
                    anim.CrossFade("callEnd", 0.3f);
                    CreateZombieStart();

                    OnActionEnd();
                }
                break;
            case STATE_TELECONTROL:
                timer += Time.deltaTime;
                if (timer > telecontrolDuration)
                {

                    timer = 0;
                    anim.CrossFade("telecontrolEnd", 0.3f);

                    if ((teleControlAudio != null))
                    {
                        teleControlAudio.Stop(0.5f, 1f);
                    }

                    // Enrages every tracked zombie except the boss itself.
                    foreach (ZombieAbs ps in StgZombieBornDealer.zombies)
                    {
                        if (!ps.Equals(this))
                        {
                            ps.CallToRage();
                        }
                    }

                    OnActionEnd();
                }
                break;
            case STATE_LAUGH:
                timer += Time.deltaTime;
                if (timer > laughDuration)
                {
                    timer = 0;
                    anim.CrossFade("laughEnd", 0.3f);
                    if ((laughAudio != null))
                    {
                        laughAudio.Stop(0.5f, 1f);
                    }


                    OnActionEnd();
                }
                break;
        }

        // Pushes the speed each frame, including in states that leave speed alone such as the pain
        // state, which has no case here.
        anim.SetFloat("Speed", currentSpeed);

        // Spawning advances in every state, so waves keep appearing after the boss leaves idle.
        UpdateCreateZombie();

    }

    /// <summary>
    /// Common exit from every special act: clears animator flags, returns to idle and releases the
    /// lock.
    /// </summary>
    private void OnActionEnd()
    {
        ClearBools();
        ChangeState(STATE_IDLE);
        zombieSpecialActLock = false;
        // Takes one second from each timer, clamped at zero, so another act cannot start on the
        // very next frame.
        checkCallCount = Mathf.Max(0, checkCallCount - 1);
        checkLaughtCount = Mathf.Max(0, checkLaughtCount - 1);
        checkTelecontrolCount = Mathf.Max(0, checkTelecontrolCount - 1);
    }



    private void ClearBools()
    {
        anim.SetBool("TeleControl", false);
        anim.SetBool("Call", false);
        anim.SetBool("Attack", false);
    }

    /// <summary>
    /// Only records the state; any animation or audio for it must be started by the caller.
    /// </summary>
    public void ChangeState(int newState)
    {
        state = newState;
    }



    #region State   怪物状态

    /// <summary>
    /// Custom states numbered apart from the base class states (STATE_IDLE, STATE_ATTACK) that this
    /// code also uses.
    /// </summary>
    private const int STATE_NULL = 99;
    private const int STATE_MOVETO_POINT = 100;
    private const int STATE_MOVETO_HERO_PAIN = 1011;
    private const int STATE_MOVETO_HERO = 101;
    private const int STATE_DIE = 105;
    private const int STATE_CALL = 106;
    private const int STATE_TELECONTROL = 107;
    private const int STATE_LAUGH = 108;
    
    #endregion

    /// <summary>
    /// Facing that Update and the movement code change smoothly and OnAnimatorMove writes to the
    /// transform.
    /// </summary>
    Quaternion rotation;
    float turnTime;
    float hurtTime;
    /// <summary>
    /// Looping audio helpers made on first use and reused; OnDisable destroys their GameObjects.
    /// </summary>
    LoopAudioAssist teleControlAudio;
    LoopAudioAssist laughAudio;
    AudioSource callAudio;
    /// <summary>
    /// Time of the last hit reaction; Hit plays another only after two seconds.
    /// </summary>
    float lastHurtTime;

    /// <summary>
    /// Movement comes from currentSpeed along the facing, not from animation root motion, so the
    /// agent velocity is overwritten each animator update.
    /// </summary>
    void OnAnimatorMove()
    {
        switch (state)
        {
            case STATE_MOVETO_POINT:
            case STATE_MOVETO_HERO:
                //目标方向
                Vector3 desiredDir = agent.desiredVelocity;
                desiredDir.y = 0;
                // A desired velocity this short gives no reliable direction, so the facing is
                // kept.
                if (desiredDir.sqrMagnitude > 0.01f)
                {
                    rotation = AbsTween.SLerp(rotation, Quaternion.LookRotation(desiredDir), 0.05f, false);
                }
                break;
            case STATE_ATTACK:
                //目标方向
                desiredDir = HeroController.INSTANCE.transform.position - transform.position;
                desiredDir.y = 0;
                if (desiredDir.sqrMagnitude > 0.01f)
                {
                    // Turns toward the hero at a lower rate while attacking than while moving.
                    rotation = AbsTween.SLerp(rotation, Quaternion.LookRotation(desiredDir), 0.01f, false);
                }
                break;
            case STATE_NULL:

                break;
        }
        agent.velocity = transform.forward * currentSpeed;
        transform.rotation = rotation;
    }



    Transform rightHandTrans;
    /// <summary>
    /// Shows the attack blood effect at the right hand's screen position, converted to UI units.
    /// </summary>
    public override void ShowAttackBlood(int dir, bool isMirror,float angle)
    {
        if (rightHandTrans == null)
        {
            return;
        }
        Vector3 pos = rightHandTrans.position;
        // Subtracting 0.5 puts the viewport origin at the screen center, so x and y run from -0.5
        // to 0.5.
        Vector3 screenPos = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(pos) - new Vector3(0.5f, 0.5f, 0f);
        //把屏幕UI的尺寸变化考虑进去
        UIRoot uiroot = GameMenu.INSTANCE.GetComponent<UIRoot>();
        // Scales pixels to UI units, e.g. a 1920x1080 screen with activeHeight 720 gives 1280x720,
        // and a viewport offset of 0.25 in x becomes 320.
        float multiplyer = uiroot.activeHeight / (float)Screen.height;
        float width = Screen.width * multiplyer;
        float height = Screen.height * multiplyer;

        Vector3 uiPos = new Vector3(width * screenPos.x, height * screenPos.y, screenPos.z);
        ZombieAttackBlood.Show("Effect/ZombieAttack", uiPos, dir,angle);
    }

    /// <summary>
    /// Moves to a fixed point; on arrival the boss holds, then the caller's endAction runs.
    /// </summary>
    public void MoveTo(Vector3 position, Action endAction)
    {
        ChangeState(STATE_MOVETO_POINT);
        moveTarget = position;
        agent.SetDestination(moveTarget);
        // The hold state is set before the caller's action so that action can change it again.
        moveEndAction = () => {
            ChangeState(STATE_NULL);
        };
        moveEndAction += endAction;
        // The boss takes no damage while walking to the point.
        canBeCutHp = false;
    }

    //moveAttack

    int attackCount = 0;

    /// <summary>
    /// Copies attack timing, damage and the number of hero hits the chase phase lasts.
    /// </summary>
    public void MoveToHeroInit(DoctorMoveToHeroNode moveHeroNode)
    {
        root = moveHeroNode.root;
        startAttackInterval = moveHeroNode.startAttackInterval;
        attackInterval = moveHeroNode.attackInterval;
        attackDmg = moveHeroNode.dmg;
        attackCount = moveHeroNode.attackCount;
    }

    Action moveAttackAction;

    /// <summary>
    /// Opens the chase: plays pain and stops all act audio; the chase itself begins when the pain
    /// animation raises AnimatorEventPainEnd.
    /// </summary>
    public void MoveToHero(Action attackEndAct)
    {
        ClearBools();
        canBeCutHp = false;
        // No case in Update handles this state, so the boss stays in place until the animation
        // event.
        ChangeState(STATE_MOVETO_HERO_PAIN);
        anim.CrossFade("pain", 0.3f);

        if ((laughAudio != null))
        {
            laughAudio.ForceStop();
        }

        if ((teleControlAudio != null))
        {
            teleControlAudio.ForceStop();
        }

        if ((callAudio != null) && callAudio.isPlaying)
        {
            callAudio.Stop();
        }

        

        AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_RANGE, Vector3.zero, false);

        // Runs when the last attack of this phase lands, in AnimatorEventAttackEnd.
        moveAttackAction = attackEndAct;
    }

    /// <summary>
    /// Advances speed and checks for arrival; used by both move states.
    /// </summary>
    protected override void ProcessMove()
    {
        if (agent == null || !agent.enabled)
        {
            return;
        }
        // While hurtTime runs down the boss does not gain speed.
        if (hurtTime > 0)
        {
            hurtTime -= Time.deltaTime;
        }
        else
        {
            currentSpeed += acc * Time.deltaTime;
        }

        currentSpeed = Mathf.Min(currentSpeed, desireSpeed);

        // Asks the agent for a new path only when its destination has drifted more than
        // repathDistance from moveTarget.
        if (Vector3.Distance(moveTarget, agent.destination) > repathDistance)
        {
            agent.SetDestination(moveTarget);
        }

        float dis = Vector3.Distance(moveTarget, transform.position);
        // Arrival means coming within slowdownDistance, 6 units by default, not reaching the exact
        // point.
        if (dis < slowdownDistance)
        {
            ChangeState(STATE_NULL);
            // The hold state set just above can be replaced by the callback, as the chase callback
            // does with STATE_ATTACK.
            moveEndAction();
        }

        walkSoundTimer += Time.deltaTime;
        {
            checkTimeCount += Time.deltaTime;
            if (checkTimeCount > 1)
            {
                checkTimeCount = 0;

                Vector3 targetPos = moveTarget;
                Vector3 pos = transform.position;
                Vector3 forward = transform.forward;

                Vector3 directionToTarget = (targetPos - pos);
                directionToTarget.y = 0f;
                directionToTarget.Normalize();
            }
        }
        if (walkSoundTimer >= walkSoundInterval)
        {
            walkSoundTimer = 0;
            // Each walk sound sets a random gap of 0.5 to 3 seconds before the next one.
            walkSoundInterval = UnityEngine.Random.Range(0.5f, 3f);
            // The integer Range excludes its upper bound, so this picks variant 1, 2 or 3.
            ZombieAudioManager.Play("Zombie/wander_" + UnityEngine.Random.Range(1, 4), ZombieAudioType.WALK);
        }

        anim.SetFloat("Speed", currentSpeed);
    }

    /// <summary>
    /// 转向追踪
    /// </summary>
    private void ProcessTurnHero()
    {
        // Slows by acc per second and turns toward the hero, writing the facing to the transform
        // directly instead of waiting for OnAnimatorMove.
        currentSpeed -= acc * Time.deltaTime;
        currentSpeed = Mathf.Max(currentSpeed, 0);
        Vector3 desiredDir = HeroController.INSTANCE.transform.position - transform.position;
        desiredDir.y = 0;
        if (desiredDir.sqrMagnitude > 0.01f)
        {
            Quaternion q = Quaternion.LookRotation(desiredDir);
            rotation = AbsTween.SLerp(rotation, q, 0.03f, false);
            transform.rotation = rotation;
        }
        anim.SetFloat("Speed", currentSpeed);
    }

    /// <summary>
    /// Destroys the looping audio objects this boss created.
    /// </summary>
    void OnDisable()
    {
        if ((teleControlAudio != null))
        {
            GameObject.Destroy(teleControlAudio.gameObject);
        }

        if ((laughAudio != null))
        {
            GameObject.Destroy(laughAudio.gameObject);
        }
    }

    /// <summary>
    /// 播出遥控声音
    /// </summary>
    public bool PlayTeleControl()
    {
        // Returns false while another act holds the lock, so ProcessIdle keeps its timer running
        // and retries.
        if (zombieSpecialActLock == false)
        {
            timer = 0;
            zombieSpecialActLock = true;   //进行中
            anim.SetBool("TeleControl", true);
            ChangeState(STATE_TELECONTROL);

            // The looping source is created on the first telecontrol and replayed after that.
            if ((teleControlAudio == null))
            {
                AudioSource teleControlA = AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_TeleControl, Vector3.zero, true);
                teleControlAudio = teleControlA.gameObject.AddComponent<LoopAudioAssist>();
            }
            teleControlAudio.Play();

            return true;
        }
        return false;
    }

    /// <summary>
    /// 召唤音效
    /// </summary>
    public bool PlayCall()
    {
        // Starts a summon act; spawning happens only when Update sees callDuration pass.
        if (zombieSpecialActLock == false)
        {
            timer = 0;
            zombieSpecialActLock = true;   //进行中
            anim.SetBool("Call", true);
            ChangeState(STATE_CALL);

            // A one-shot source kept so MoveToHero can stop it if the chase interrupts the summon.
            callAudio = AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_CALL, Vector3.zero, false);

            return true;
        }
        return false;
    }

    /// <summary>
    /// 大笑持续音效
    /// </summary>
    public bool PlayLaugh()
    {
        // Starts a laugh act with a looping sound that Update stops after laughDuration.
        if (zombieSpecialActLock == false)
        {
            timer = 0;
            zombieSpecialActLock = true;   //进行中
            anim.CrossFade("laughStart", 0.3f);

            if ((laughAudio == null))
            {
                AudioSource laugh = AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_LAUGH, Vector3.zero, true);
                laughAudio = laugh.gameObject.AddComponent<LoopAudioAssist>();                
            }
            laughAudio.Play();

            ChangeState(STATE_LAUGH);

            return true;
        }
        return false;
    }


    /// <summary>
    /// Runs each frame in STATE_ATTACK; starts one attack animation every attackInterval seconds,
    /// and the damage lands later in AnimatorEventAttackEnd.
    /// </summary>
    void ProcessAttack()
    {
        currentSpeed -= acc * Time.deltaTime;
        currentSpeed = Mathf.Max(currentSpeed, 0);

        if (timer > attackInterval)
        {
            timer = 0;
            anim.SetBool("Attack", true);
            anim.CrossFade("attack", 0.2f);
            AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_ATTACK, Vector3.zero, false);
        }
    }

    /// <param name="dmg"></param>
    /// <param name="attackedBlend"></param>
    /// <param name="attackedForce"></param>
    /// <param name="basePower"></param>
    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
    {
        // Hits on a dead boss are ignored before any cap or budget applies.
        if (hp <= 0)
        {
            return;
        }
        if (dmg > maxDmg)
        {
            dmg = maxDmg;
        }
        // Outside damage phases hits do nothing at all, with no reaction or slowdown.
        if (canBeCutHp == false)
        {
            return;
        }
        if (currentStepHpCut <= 0)
        {
            return;
        }

        // Limits damage to what is left of the step budget, e.g. budget 100 and a hit of 170 take
        // 100 and leave the budget at 0.
        float newCuttedHp = Mathf.Max(0, currentStepHpCut - dmg);
        dmg = currentStepHpCut - newCuttedHp;
        currentStepHpCut = newCuttedHp;

        hp -= dmg;

        // Death: hides the HP bar, plays death, ends the node tree through root.Finish() and stops
        // the looping audio.
        if (hp <= 0)
        {
            if (BossHpUI._INSTANCE != null)
            {
                BossHpUI._INSTANCE.Dismiss();
            }
            currentSpeed = 0;
            AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_DIE, Vector3.zero, false);
            anim.CrossFade("dead", 0.2f);
            ChangeState(STATE_DIE);
            root.Finish();

            if ((laughAudio != null))
            {
                laughAudio.ForceStop();
            }

            if ((teleControlAudio != null))
            {
                teleControlAudio.ForceStop();
            }
        }

        //召唤完多少血才进入视野追击

        if ((currentStepHpCut <= 0) && (root.IsNextType(typeof(DoctorMoveToHeroNode))) && (finishBossStandAction != null))
        {
            finishBossStandAction();
            finishBossStandAction = null;
        }

        // Hit reaction plays only when alive, outside a special act, and at least two seconds
        // after the last one.
        if ((hp > 0) && zombieSpecialActLock == false && (Time.time - lastHurtTime > 2))
        {
            //播放随机受击
            anim.CrossFade("hit" + (UnityEngine.Random.Range(0, 1f) > 0.5f ? "1" : "2"), 0.2f);
            //播放铠甲受击声音
            AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_HURT, Vector3.zero, false);
            currentSpeed = 0;
            lastHurtTime = Time.time;
        }

        // isDead comes from the base class; either branch calls SetMultiImage, with 0.1 in both.
        if (isDead)
        {

            SetMultiImage(0.1f);
        }
        else
        {
            if (isMirror)
            {
                attackedBlend.x = -attackedBlend.x;
                attackedForce.x = -attackedForce.x;
            }

            // Above half of desireSpeed, each hit cuts speed by a factor of 1.1 with a floor of
            // 0.15, e.g. 4.0 becomes about 3.64.
            if (currentSpeed > desireSpeed / 2.0f)
            {
                currentSpeed /= 1.1f;
                currentSpeed = Mathf.Max(0.15f, currentSpeed);
                anim.SetFloat("Speed", currentSpeed);


            }
            float moveBackSpeed = 0.1f;
            SetMultiImage(moveBackSpeed);
        }
    }

    /// <summary>
    /// Death presentation: gold burst in the UI, death animation at a random speed, and the death
    /// sound.
    /// </summary>
    public override void PlayDieAnim()
    {
        GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, 50, new Vector3(0, 75f, 0));
        anim.CrossFade("dead", 0.15f);
        anim.speed = UnityEngine.Random.Range(attackedSeedMax, 1f);
        ZombieAudioManager.Play("Zombie/die" + ZombieAbs.TypeSuffix(typeName), ZombieAudioType.HIT);
    }

    #region 动作时间点
    /// <summary>
    /// Animation event at the end of an attack swing; damage and shake land here, not when the
    /// swing starts.
    /// </summary>
    void AnimatorEventAttackEnd()
    {
        anim.SetBool("Attack", false);

        // Only the sideways part of attackForce is kept, scaled by 1.2, for the camera shake.
        Vector3 force = attackForce;
        force.y = 0;
        force.z = 0;
        force *= 1.2f;

        // With no target, or the hero as target, the hero is hit; any other target is resolved
        // from the boss position by ZombieTarget.Get.
        if ((target == null) || target == HeroController.INSTANCE.transform)
        {
            GameCameraController.INSTANCE.ApplyForce(force);
            HeroController.INSTANCE.Hit(attackDmg, isMirror);
            ShowAttackBlood(0, false, UnityEngine.Random.Range(25, 35));
            // Each hero hit counts down the attacks left; at zero the boss holds and the chase
            // callback runs once.
            attackCount--;
            if (attackCount <= 0)
            {
                ChangeState(STATE_NULL);
                if (moveAttackAction != null)
                {
                    moveAttackAction();
                    moveAttackAction = null;
                }
            }
        }
        else
        {
            ZombieTarget zombieTarget = ZombieTarget.Get(transform.position);
            if (zombieTarget != null)
            {
                zombieTarget.Hit(attackDmg);
            }
        }
    }

    void AnimatorEventBossWalkSound()
    {
        AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_WALK, Vector3.zero, 0.5f, 1f, false, false);
    }

    /// <summary>
    /// Animation event at the end of pain; starts the dash toward the hero.
    /// </summary>
    void AnimatorEventPainEnd()
    {
        //快速冲撞
        moveTarget = HeroController.INSTANCE.transform.position;
        canBeCutHp = true;
        // The chase may take all remaining hp, so no budget stops damage in this phase.
        currentStepHpCut = hp;
        agent.SetDestination(moveTarget);
        // Arrival switches to attacking; the target is the hero position at this moment and does
        // not follow the hero afterwards.
        moveEndAction = () => {
            ChangeState(STATE_ATTACK);
        };
        ChangeState(STATE_MOVETO_HERO);
    }
    #endregion
    //------------------------------
    #region EVENT
    List<ZombieBornPoolCopyed> copyedPool = new List<ZombieBornPoolCopyed>();

    /// <summary>
    /// Builds one copied pool per configured wave and turns spawning on.
    /// </summary>
    public void CreateZombieStart()
    {
        isCreateZombieActive = true;

        copyedPool.Clear();
        // Saved so UpdateCreateZombie loops over the pools built here even if waves is replaced
        // later.
        WaveCount = waves.Count;
        for (int i = 0; i < WaveCount; i++)
        {
            ZombieBornPoolCopyed copyed = new ZombieBornPoolCopyed(waves[i], 1);
            // totalCount is added to on every summon and not reset here, so it sums across all
            // summons.
            totalCount += copyed.count;
            copyedPool.Add(copyed);
        }

        // Only nowCount restarts per summon.
        nowCount = 0;
    }

    /// <summary>
    /// Spawn callback passed to each pool's Update.
    /// </summary>
    void BornSuccess()
    {
        nowCount++;
    }

    bool check;
    /// <summary>
    /// Updates pools in order each frame; a pool is reached only after every earlier pool has
    /// spawned its full count.
    /// </summary>
    private void UpdateCreateZombie()
    {
        if (isCreateZombieActive)
        {
            // Stays true only if every pool is full, so with no waves spawning turns off on the
            // first frame.
            check = true;
            for (int i = 0; i < WaveCount; i++)
            {
                ZombieBornPoolCopyed copyed = copyedPool[i];
                // Hands each pool the callbacks for a zombie dying and a zombie being born.
                copyed.Update(HandleZombieDie, BornSuccess);
                if (copyed.nowCount < copyed.count)
                {
                    check = false;
                    break;
                }
            }

            if (check)
            {
                // All pools are full, so this summon needs no more updates.
                isCreateZombieActive = false;
            }
        }
    }
    #endregion
    /// <summary>
    /// Drops a dead spawned zombie from the shared list that the telecontrol act enrages.
    /// </summary>
    public void HandleZombieDie(ZombieAbs abs)
    {
        StgZombieBornDealer.zombies.Remove(abs);
    }

}
