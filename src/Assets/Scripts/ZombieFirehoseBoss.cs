/*
 * Runs a firehose-carrying boss whose actions are started by logic nodes. Each node first calls an
 * init method that copies its counts, intervals and damage into shared fields, then an action
 * method (MoveTo, Snarl, MoveToHero or Throw) that sets a state and stores a callback. Update
 * dispatches on state each frame, and OnAnimatorMove turns the stored rotation and currentSpeed
 * into agent velocity. Animation events deal melee damage, launch the thrown firehose and fire the
 * stored callbacks once an action's count runs out. After the throw, isFireHoseThrowed switches
 * the boss to its run speed, run curve, attack2 and hit reactions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ZombieFirehoseBoss : ZombieAbs, BossInterface
{
    #region sounds
    const string SOUND_IDLE = "b1001";
    
    //投掷灭火器音效
    const string SOUND_Throw = "b1002";
    
    //冲锋中撕吼
    const string SOUND_Snarl = "b1004";
    
    //受重伤时的音效
    const string SOUND_Hurt = "b1005";
    
    //死时音效
    const string SOUND_Die = "b1006";

    const string SOUND_WALK = "Zombie/zdoctorboss/b4001";
    
    //劈砍音效
    const string SOUND_Attack = "Zombie/zdoctorboss/b4005";
    const string SOUND_ROOT = "Zombie/zbutcher/";
    #endregion

    /// <summary>
    /// Boss-only states; STATE_NULL means standing still and facing the hero until a node gives the
    /// next command.
    /// </summary>
    const int STATE_NULL = 99;//默认状态
    const int STATE_MOVETO_POINT = 100;//移动到某点状态
    const int STATE_MOVETO_HERO = 101;//移动到主角的状态
    const int STATE_SNARL = 102;//撕吼
    const int STATE_DIE = 105;
    const int STATE_THROW = 106;//投掷

    public LogicNode currentNode;
    public Transform firehose;
    private AudioSource snarlSound;
    private Transform headTransform;
    private Vector3 bossUpPosition;
    LogicRoot root;
    /// <summary>
    /// Reference speeds for before and after the throw. ProcessMove divides by them to set the
    /// animation speed, and Hit uses half of them as its slow-down threshold.
    /// </summary>
    private const float NormalSpeed = 6.96f;
    private const float RunSpeed = 16f;

    /// <summary>
    /// Snarl sub-states: 0 waits and turns, 2 roars and 1 is finished. The code uses the literal
    /// numbers.
    /// </summary>
    const int S_SNARL_IDLE_0 = 0;
    const int S_SNARL_NULL_1 = 1;
    const int S_SNARL_RUN_2 = 2;

    /// <summary>
    /// Throw sub-states: 3 does nothing after ThrowInit, 0 winds up, 1 plays the animation and 2 is
    /// thrown. These are also used as literals.
    /// </summary>
    const int S_THROW_START = 0;
    const int S_THROW_RUN = 1;
    const int S_THROW_OUT = 2;
    const int S_THROW_NULL = 3;

    private Action<float> cutHpAmount;
    private Action<float> cutHpPercent;

    float checkTimeCount;

    public float targetMoveSpeed;

    private void Start()
    {
        SetProp();
    }

    #region 函数集合
    public Vector3 BossUpPosition()
    {
        // The head bone is looked up once and cached. The returned point is two scaled units above
        // it, for example 3 units for a y scale of 1.5.
        if (headTransform == null)
        {
            headTransform = MeshBakerUtil.GetGameObject(gameObject, "Bip001 Head").transform;
        }

        bossUpPosition = headTransform.position;
        bossUpPosition.y += transform.localScale.y * 2;

        return bossUpPosition;
    }
    /// <summary>
    /// totalHp is the hp captured in SetProp, so this falls from 1 to 0 and stays at 0 after
    /// overkill.
    /// </summary>
    public float BossHpPercent() { return Mathf.Clamp01(hp / totalHp); }
    public void BossStopInit(DoctorStandNode parent)
    {
        root = parent.root;

        ChangeState(STATE_IDLE);
    }
    public void RegistHpCut(Action<float> hpAmount, Action<float> hpPercent)
    {
        // Handlers are combined, so registering the same one twice adds it twice; ClearHpCutEvent
        // drops all of them.
        cutHpAmount += hpAmount;

        cutHpPercent += hpPercent;
    }

    public void ClearHpCutEvent()
    {
        cutHpAmount = null;
        cutHpPercent = null;
    }

    public void BossMoveInit(FirehoseBossMoveNode parent)
    {
        root = parent.root;
        currentNode = parent;
        targetMoveSpeed = parent.moveSpeed;
    }

    public Vector3 BossPosition()
    {
        return transform.position;
    }
    #endregion

    float totalHp;
    public virtual void SetProp()
    {
        dangerLevel = 1000;
        BossHpUI.INSTANCE.SetBoss(transform);
        // Set far in the past so that the first hit passes the two-second hurt cooldown in Hit.
        lastHurtTime = -100;

        // Publishes this boss through LogicRoot.bossInstance and records the starting hp for
        // BossHpPercent.
        LogicRoot.bossInstance = this;
        totalHp = hp;
        acc = 7;
        anim.speed = UnityEngine.Random.Range(0.9f, 1.1f);
        slowdownDistance = 10;
        ChangeState(STATE_NULL);

        GetComponent<ShadowProjector>().ShadowSize = 7;

        firehose = MeshBakerUtil.GetGameObject(gameObject, "firehose_break").transform;

        // The integer Random.Range excludes its upper bound, so the first idle sound check comes
        // after 1 or 2 seconds.
        idleTimeCount = UnityEngine.Random.Range(1, 3);
    }

    protected override void ProcessIdle()
    {
        Vector3 to = HeroController.INSTANCE.transform.position - transform.position;
        to.y = 0;

        // Turns 5% of the remaining angle toward the hero each frame while braking at 10 units per
        // second. The rotation field reaches the transform in OnAnimatorMove.
        rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(to), .05f);

        currentSpeed -= 10 * Time.deltaTime;

        currentSpeed = Mathf.Max(0, currentSpeed);

        anim.SetFloat("Speed", currentSpeed);

        UpdateNormalSound();
    }



    float idleTimeCount;
    void UpdateNormalSound()
    {
        idleTimeCount -= Time.deltaTime;

        if (idleTimeCount < 0)
        {
            // The next check comes in 10 to 17 whole seconds, and only half of the checks play the
            // idle sound.
            idleTimeCount = UnityEngine.Random.Range(10,18);

            if (UnityEngine.Random.Range(0,1f) < 0.5f)
            {
                ZombieAudioManager.Play(SOUND_ROOT + SOUND_IDLE, ZombieAudioType.WANDER);
            }
        }
    }

    public override void Update()
    {
        base.Update();

        if (hp <= 0)
        {
            return;
        }

        // STATE_DIE has no case, but after death the hp check above returns first anyway.
        switch (state)
        {
            case STATE_NULL:
                {
                    currentSpeed -= 10 * Time.deltaTime;
                    currentSpeed = Mathf.Max(currentSpeed, 0);
                    Vector3 e = HeroController.INSTANCE.transform.position - transform.position;
                    e.y = 0;

                    rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(e), .05f);
                }
                break;

            case STATE_IDLE:
                ProcessIdle();
                break;

            case STATE_MOVETO_POINT:
                {
                    timer += Time.deltaTime;

                    ProcessMove();
                }
                break;

            // This braking adds to the acc-based braking inside ProcessAttack, and timer paces the
            // attack interval.
            case STATE_ATTACK:
                timer += Time.deltaTime;
                currentSpeed -= 3 * Time.deltaTime;
                currentSpeed = Mathf.Max(currentSpeed, 0);
                ProcessAttack();
                break;

            case STATE_MOVETO_HERO:
                timer += Time.deltaTime;
                ProcessMove();
                break;
            case STATE_SNARL:
                ProcessSnarl();
                break;
            case STATE_THROW:
                ProcessThrow();
                break;
        }

        // Speed is pushed to the animator after every state, including states that changed it this
        // frame.
        anim.SetFloat("Speed", currentSpeed);

    }

    void OnActionEnd()
    {
        ClearBools();

        ChangeState(STATE_IDLE);
    }


    void ClearBools()
    {
        anim.SetBool("TeleControl", false);
        anim.SetBool("Call", false);
        anim.SetBool("Attack", false);
    }

    public void ChangeState(int newState)
    {
        state = newState;
    }

    /// <summary>
    /// Reads an animator curve parameter that scales agent velocity in OnAnimatorMove; the run
    /// curve is used once the firehose is thrown.
    /// </summary>
    public float SpeedCurve
    {
        get
        {
            if (isFireHoseThrowed)
            {
                return anim.GetFloat("RunSpeedCurve");
            }
            else
            {
                return anim.GetFloat("WalkSpeedCurve");
            }
        }
    }

    public float needWalkSpeed
    {
        get
        {
            if (isFireHoseThrowed)
            {
                return RunSpeed;
            }
            else
            {
                return NormalSpeed;
            }
        }
    }

    /// <summary>
    /// Because this method exists, the animator's root motion is not applied automatically;
    /// movement comes only from the agent velocity set here.
    /// </summary>
    void OnAnimatorMove()
    {
        switch (state)
        {
            case STATE_MOVETO_POINT:
            case STATE_MOVETO_HERO:

                Vector3 vec = agent.desiredVelocity;
                vec.y = 0;

                // dirWeight slows the boss while it turns. Facing 90 degrees away gives a dot of
                // 0, which is raised to the floor of 0.1, so the boss moves at a tenth of its
                // speed.
                float dirWeight = 1;
                if (vec.sqrMagnitude > 0.01)
                {
                    vec.Normalize();
                    dirWeight = Vector3.Dot(transform.forward, vec);
                    dirWeight = Mathf.Max(0.1f, dirWeight);

                    rotation = AbsTween.SLerp(rotation, Quaternion.LookRotation(vec), 0.05f);
                }
                // For example, currentSpeed 6, a curve value of 1 and full alignment give a
                // velocity of 6 along the stored rotation.
                agent.velocity = rotation * Vector3.forward * currentSpeed * SpeedCurve * dirWeight;

                break;

            case STATE_ATTACK:
                vec = HeroController.INSTANCE.transform.position - transform.position;
                vec.y = 0;

                if (vec.sqrMagnitude > 0.01)
                {
                    rotation = AbsTween.SLerp(rotation, Quaternion.LookRotation(vec), 0.01f);
                }
                // During attacks the boss turns slowly toward the hero but stays in place.
                agent.velocity = Vector3.zero;
                break;
            case STATE_NULL:

                break;
        }
        // Applies the stored rotation in every state, which is how turning in idle, null and throw
        // takes effect.
        transform.rotation = rotation;
    }


    public override void ShowAttackBlood(int dir, bool isMirror, float angle)
    {
        if (rightHandTrans == null)
        {
            return;
        }

        Vector3 prefabWorldPos = rightHandTrans.position;
        // Viewport coordinates are shifted so the screen centre is 0, then scaled to UI units.
        // With activeHeight 720 on a 1920x1080 screen, uiScale is 0.667, and a viewport x of 0.75
        // maps to 0.25 × 1280 = 320.
        Vector3 bloodPos = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(prefabWorldPos) - new Vector3(0.5f, 0.5f, 0);
        UIRoot uiRoot = GameMenu.INSTANCE.GetComponent<UIRoot>();
        float uiScale = (float)uiRoot.activeHeight / Screen.height;
        float panelWidth = Screen.width * uiScale;
        float panelheight = Screen.height * uiScale;
        Vector3 vPos = new Vector3(panelWidth * bloodPos.x, panelheight * bloodPos.y, bloodPos.z);
        ZombieAttackBlood.Show("Effect/ZombieAttack", vPos, dir, angle);
    }

    public Vector3 moveTarget;
    Transform rightHandTrans;
    Action moveEndAction;
    public void MoveTo(Vector3 position, Action endAction)
    {
        ChangeState(STATE_MOVETO_POINT);

        moveTarget = position;
        agent.SetDestination(moveTarget);

        // The move ends by stopping the boss first and then running the caller's callback, which
        // may set a new state.
        moveEndAction = () =>
        {
            ChangeState(STATE_NULL);
        };

        moveEndAction += endAction;
        // Sets the arrival radius checked in ProcessMove. Clearing the two delegates keeps a
        // previous MoveToHero from redirecting this move.
        slowdownDistance = 6;
        checkMovementAct = null;
        getDestinationAct = null;
    }

    public void ForceStop()
    {

    }

    float snarlDuration;
    public float attackDuration;

    Action snarlAction;

    float snarlTimeCount;
    int snarlSubState;

    /// <summary>
    /// Must run before Snarl, because it fills the shared attackCount and the timing fields that
    /// Snarl and ProcessSnarl read.
    /// </summary>
    public void SnarlInit(FirehoseBossSnarlNode node)
    {
        root = node.root;
        currentNode = node;

        snarlDuration = node.duration;
        startAttackInterval = node.startSnarlInterval;
        attackDuration = node.snarlInterval;
        attackCount = node.snarlCount;
    }

    int attackCount;
    public void Snarl(Action end)
    {
        // A null callback keeps the one already stored.
        if (end != null)
        {
            snarlAction = end;
        }

        anim.speed = 1;

        // With no roars left, the boss does not enter STATE_SNARL and the callback fires at once.
        if (attackCount <= 0)
        {
            ChangeSnarlState(1);
            if (snarlAction != null)
            {
                snarlAction();
                snarlAction = null;
            }
        }
        else
        { 
            ChangeState(STATE_SNARL);
            ChangeSnarlState(0);
            // Starting the timer this far in makes the first roar come after startAttackInterval
            // seconds, because sub-state 0 waits until the timer passes attackDuration. For
            // example, values of 5 and 2 start the timer at 3.
            snarlTimeCount = attackDuration - startAttackInterval;
        }
    }

    void ChangeSnarlState(int newState)
    {
        snarlSubState = newState;
    }

    void ProcessSnarl()
    {
        snarlTimeCount += Time.deltaTime;

        currentSpeed -= 8 * Time.deltaTime;
        currentSpeed = Mathf.Max(currentSpeed, 0);

        switch (snarlSubState)
        {
            case 0:
                Vector3 targetVec = HeroController.INSTANCE.transform.position - transform.position;
                targetVec.y = 0;
                Quaternion run = Quaternion.LookRotation(targetVec);
                rotation = AbsTween.SLerp(rotation, run, 0.005f);
                transform.rotation = rotation;

                // The roar sound is a looping AudioSource created on the first roar and rewound on
                // later ones.
                if (snarlTimeCount > attackDuration)
                {
                    snarlTimeCount = 0;

                    ChangeSnarlState(2);
                    anim.CrossFade("snarl_start", 0.2f);
                    if (snarlSound == null)
                    {
                        snarlSound = AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Snarl, Vector3.zero, true);
                    }
                    else
                    {
                        snarlSound.time = 0;
                        snarlSound.Play();
                    }
                }
                break;
            case 2:
                Vector3 targetVec1 = HeroController.INSTANCE.transform.position - transform.position;
                targetVec1.y = 0;
                Quaternion q3 = Quaternion.LookRotation(targetVec1);
                rotation = AbsTween.SLerp(rotation, q3, 0.05f);
                transform.rotation = rotation;

                // Each roar lasts snarlDuration and uses up one attackCount. The Stop below relies
                // on sub-state 2 being reached only through the branch that creates snarlSound.
                if (snarlTimeCount > snarlDuration)
                {
                    snarlTimeCount = 0;

                    attackCount--;

                    if (attackCount <= 0)
                    {
                        ChangeSnarlState(1);
                        if (snarlAction != null)
                        {
                            snarlAction();
                            snarlAction = null;
                        }
                    }
                    else
                    {
                        // With roars left, the next one comes after a full attackDuration.
                        ChangeSnarlState(0);
                        snarlTimeCount = 0;
                    }

                    snarlSound.Stop();
                    anim.CrossFade("snarl_end", 0.2f);
                }
                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// Copies the attack settings used by MoveToHero, ProcessAttack and AnimatorEventAttackEnd;
    /// attackCount is shared with the snarl action.
    /// </summary>
    public void MoveToHeroInit(FirehoseBossAttackNode moveHeroNode)
    {
        root = moveHeroNode.root;
        
        targetMoveSpeed = moveHeroNode.MoveSpeed;

        startAttackInterval = moveHeroNode.startAttackInterval;
        attackInterval = moveHeroNode.attackInterval;
        attackDmg = moveHeroNode.dmg;
        attackCount = moveHeroNode.attackCount;

        Debug.Log("set " + targetMoveSpeed);
        
    }

    public delegate bool CheckMovement();
    public delegate Vector3 GetDestination();

    CheckMovement checkMovementAct;
    GetDestination getDestinationAct;
    Quaternion rotation;
    float turnTime;

    public void MoveToHero(Action attackEndAct, CheckMovement fcheckAction, GetDestination fgetAction)
    {
        timer = 0;

        ClearBools();

        // Targets where the hero is now. On arrival, the stored end action stops the boss and
        // switches to STATE_ATTACK.
        moveTarget = HeroController.INSTANCE.transform.position;
        agent.SetDestination(moveTarget);

        moveEndAction = () =>
        {
            currentSpeed = 0;
            anim.SetFloat("Speed", currentSpeed);
            ChangeState(STATE_ATTACK);
        };

        ChangeState(STATE_MOVETO_HERO);

        // Null arguments keep the earlier callbacks, which lets ProcessAttack restart the chase
        // without losing them.
        if (attackEndAct != null)
        {
            moveAttackAction = attackEndAct;
        }

        if (fcheckAction != null)
        {
            checkMovementAct = fcheckAction;
        }

        if (fgetAction != null)
        {
            getDestinationAct = fgetAction;
        }
    }

    float hurtTime;

    protected override void ProcessMove()
    {
        if (agent == null || !agent.enabled)
        {
            return;
        }


        UpdateNormalSound();

        // While hurtTime is positive the boss does not accelerate, and its speed never exceeds the
        // node's targetMoveSpeed.
        if (hurtTime > 0)
        {
            hurtTime -= Time.deltaTime;
        }
        else
        {
            currentSpeed += acc * Time.deltaTime;
        }

        currentSpeed = Mathf.Min(currentSpeed, targetMoveSpeed);

        // Repaths only when moveTarget has drifted more than repathDistance from the agent's
        // destination.
        if (Vector3.Distance(moveTarget, agent.destination) > repathDistance)
        {
            agent.SetDestination(moveTarget);
        }

        float dis = Vector3.Distance(moveTarget, transform.position);

        // On arrival, the state is set to STATE_NULL before moveEndAction runs, so the end action
        // can replace it.
        if (dis < slowdownDistance)
        {
            ChangeState(STATE_NULL);//for break
            anim.speed = 1;

            moveEndAction();
        }

        // With both delegates set, the destination follows whatever getDestinationAct returns
        // whenever checkMovementAct says so.
        if (checkMovementAct != null && getDestinationAct != null)
        {
            if (checkMovementAct())
            {
                moveTarget = getDestinationAct();
                agent.SetDestination(moveTarget);
            }
        }

        walkSoundTimer += Time.deltaTime;

        checkTimeCount += Time.deltaTime;
        if (checkTimeCount > 1)
        {
            checkTimeCount = 0;

            Vector3 curPos = moveTarget;
            Vector3 curPos1 = transform.position;

            Vector3 me = transform.forward;

            Vector3 toHero = curPos - curPos1;

            toHero.y = 0;

            toHero.Normalize();

        }

        if (walkSoundTimer >= walkSoundInterval)
        {
            walkSoundTimer = 0;
            walkSoundInterval = UnityEngine.Random.Range(0.5f, 3f);
        }

        // The animation plays faster only above the reference speed. A speed of 16 before the
        // throw gives 16 / 6.96 ≈ 2.3, while any speed up to the reference keeps 1.
        float dunFloat = currentSpeed / needWalkSpeed;

        anim.speed = Mathf.Clamp(dunFloat, 1, 4);

        anim.SetFloat("Speed", currentSpeed);
    }


    private void OnDisable()
    {
    }

    Action moveAttackAction;

    protected override void ProcessAttack()
    {
        currentSpeed -= acc * Time.deltaTime;

        currentSpeed = Mathf.Max(currentSpeed, 0);

        // If the hero is 10 units or more away, the boss chases again with its stored callbacks.
        if (!CanAttackHero)
        {
            MoveToHero(null, null, null);
        }
        else
        {
            // Each attackInterval seconds starts one swing; the damage is dealt later by
            // AnimatorEventAttackEnd.
            if (timer > attackInterval)
            {
                timer = 0;

                AudioManager.INSTANCE.Play(SOUND_Attack, 1);

                // After the throw only attack2 is used; before it, attack and attack1 are picked
                // with equal chance.
                if (isFireHoseThrowed)
                {
                    anim.CrossFade("attack2", 0.2f);
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 1f) > 0.5f)
                    {
                        anim.CrossFade("attack", 0.2f);
                    }
                    else
                    {
                        anim.CrossFade("attack1", 0.2f);
                    }
                }
            }
        }
    }

    public float HeroDistance { get { return Vector3.Distance(HeroController.INSTANCE.transform.position, transform.position); } }

    public bool CanAttackHero { get { return HeroDistance < 10; } }


    #region HIT

    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
    {
        // Further hits after death are ignored, so the death branch runs only once.
        if (hp <= 0)
        {
            return;
        }

        hp -= dmg;

        // A lethal hit hides the boss bar, ejects a still-held firehose, plays die and tells the
        // logic root to finish. For that, root must already have been set by an init method.
        if (hp <= 0)
        {
            if (BossHpUI._INSTANCE != null)
            {
                BossHpUI._INSTANCE.Dismiss();
            }

            if (!isFireHoseThrowed)
            {
                MakeFireHoseFly();
            }

            currentSpeed = 0;
            AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Die, Vector3.zero, false);
            anim.speed = 1;

            anim.CrossFade("die", 0.2f);
            ChangeState(STATE_DIE);

            root.Finish();

            if (snarlSound != null)
            {
                snarlSound.Stop();
            }
        }

        // Hurt reactions happen only after the firehose is thrown, and at most once every two
        // seconds.
        if (hp > 0 && Time.time - lastHurtTime > 2)
        {
            lastHurtTime = Time.time;
            if (isFireHoseThrowed)
            {
                
                anim.CrossFade("hit", 0.2f);

                AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Hurt, Vector3.zero, false);

                currentSpeed = 0;
            }
        }

        if (isDead)
        {
            SetMultiImage(0.1f);
            return;
        }

        if (isMirror)
        {
            attackedBlend.x = -attackedBlend.x;
            attackedForce.x = -attackedForce.x;
        }


        // Before the throw the threshold is 3.48, so a speed of 5 drops to about 4.55.
        if (currentSpeed > needWalkSpeed / 2)
        {
            currentSpeed /= 1.1f;
            currentSpeed = Mathf.Max(0.15f, currentSpeed);
            anim.SetFloat("Speed", currentSpeed);
        }

        float showMultiImage = 0.1f;

        SetMultiImage(showMultiImage);

    }

    float lastHurtTime;

    Transform tFireHose;
    void MakeFireHoseFly()
    {
        // A physics copy of the held firehose is launched upward at 30 to 39 units per second with
        // random sideways speed and spin, and the held one is hidden.
        tFireHose = UnityEngine.Object.Instantiate(firehose) as Transform;
        Rigidbody hoseRigidbody = tFireHose.gameObject.GetComponent<Rigidbody>();
        hoseRigidbody.isKinematic = false;
        tFireHose.transform.position = firehose.transform.position;
        tFireHose.transform.rotation = firehose.transform.rotation;
        hoseRigidbody.velocity = new Vector3(UnityEngine.Random.Range(-5,5),UnityEngine.Random.Range(30,40),UnityEngine.Random.Range(-5,5));
        hoseRigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(-100,100),UnityEngine.Random.Range(-100,100),UnityEngine.Random.Range(-100,100)));

        firehose.gameObject.SetActive(false);
        Debug.Log("firehose set active");
        // The copy's collider is turned on only after one second.
        StartCoroutine(delay());
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(1);
        if(tFireHose!= null)
            tFireHose.GetComponent<Collider>().enabled = true;
    }

    public override void PlayDieAnim()
    {
        GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, (int)(50), new Vector3(0, 75, 0));
        anim.CrossFade("die", 0.15f);
        anim.speed = UnityEngine.Random.Range(attackedSeedMax, 1f);
        ZombieAudioManager.Play("Zombie/die" + TypeSuffix(typeName), ZombieAudioType.HIT);
    }

    #endregion

    void AnimatorEventAttackEnd()
    {
        // Only the x part of attackForce, scaled by 1.2, pushes the camera.
        Vector3 force = attackForce;

        force.y = 0;
        force.z = 0;
        force *= 1.2f;

        // Hits on the hero count toward attackCount. When the count runs out, the boss stops and
        // the stored callback fires once.
        if (target == null || target == HeroController.INSTANCE.transform)
        {
            GameCameraController.INSTANCE.ApplyForce(force);
            HeroController.INSTANCE.Hit(attackDmg, isMirror);
            ShowAttackBlood(0, false, UnityEngine.Random.Range(25, 35));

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

            return;
        }

        // Otherwise the ZombieTarget that ZombieTarget.Get returns for this position takes the
        // damage, without using up attackCount.
        ZombieTarget zomTarget = ZombieTarget.Get(transform.position);
        if (zomTarget != null)
        {
            zomTarget.Hit(attackDmg);
        }
    }

    int throwState;
    float throwTimeCount;
    float throwDamage;
    Action throwAction;
    public bool isFireHoseThrowed = false;

    void ChangeThrowState(int newState)
    {
        throwState = newState;
    }

    public void ThrowInit(FirehoseBossThrowNode node)
    {
        currentNode = node;

        // Sub-state 3 does nothing until Throw starts the wind-up.
        ChangeThrowState(3);

        throwDamage = node.throwDamage;

        throwTimeCount = node.startThrowTime;
    }

    public void Throw(Action throwAct)
    {
        throwAction = throwAct;
        ChangeState(STATE_THROW);
        ChangeThrowState(0);
        anim.speed = 1;
    }

    void ProcessThrow()
    {
        switch (throwState)
        {
            case 3:
                break;
            case 0:
                Vector3 targetVec = HeroController.INSTANCE.transform.position - transform.position;
                targetVec.y = 0;
                rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(targetVec), .05f);
                // Counts down by one per frame rather than by time, so startThrowTime is a number
                // of frames.
                throwTimeCount--;
                if (throwTimeCount <= 0)
                {
                    ChangeThrowState(1);
                    anim.CrossFade("throw", 0.2f);
                }
                break;
            // Sub-states 1 and 2 wait for the throw animation's events.
            case 1:
                break;
            case 2:
                break;
        }
    }

    void AnimatorEventThrowStart()
    {
        // Throws a clone of the held firehose at the target, or at the hero if there is none, and
        // hides the held one. It also marks the firehose as thrown, which changes speed,
        // animations and hurt reactions from then on.
        Transform hoseTrans = UnityEngine.Object.Instantiate(firehose) as Transform;
        firehose.gameObject.SetActive(false);

        GameItemBossFireHose bossFireHose = hoseTrans.gameObject.AddComponent<GameItemBossFireHose>();
        bossFireHose.dmgToHero = throwDamage;

        bossFireHose.CanbeHit = true;

        bossFireHose.transform.parent = null;
        bossFireHose.transform.position = firehose.position;
        bossFireHose.transform.rotation = firehose.rotation;
        bossFireHose.GetTransform();

        if (target == null)
        {
            target = HeroController.INSTANCE.transform;
        }

        bossFireHose.GetComponent<Collider>().enabled = true;

        bossFireHose.ThrowTrace(target.gameObject, bossFireHose.transform.position, target.transform, Vector3.up*3, -20, 40);

        ChangeThrowState(2);

        isFireHoseThrowed = true;

        // The throw callback fires once and is then cleared.
        if (throwAction != null)
        {
            throwAction();
            throwAction = null;
        }
    }

    void AnimatorEventThrowSound()
    {
        AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Throw, Vector3.zero, false);

    }

}
