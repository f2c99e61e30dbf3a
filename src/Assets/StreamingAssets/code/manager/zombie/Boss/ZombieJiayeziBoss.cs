/*
 * Drives a boss zombie through a per-frame state machine. Update dispatches on the current STATE
 * to walking, jumping, attacking, falling, slowing down or teleporting, then runs a laugh-sound
 * timer. An external LogicRoot issues commands through MoveTo, MoveToAttack, AttackInit and
 * TransportInit/Transport. Each move links pooled RunTimePathConnection objects from
 * LogicRoot.GetConnection into a chain, walks or jumps along it, and hands the links back in
 * HandleMoveEnd. The walkMoreStepAction, walkEndAction and transportEndAct callbacks each run at
 * most once per command. SetProp hides the object on Start until the first command calls InitSet,
 * and the shared position and rotation fields carry the pose between handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZOMBIE_PATH;
using C_SCREEN_EFFECT;

public class ZombieJiayeziBoss : ZombieAbs, BossInterface
{
    /// <summary>
    /// Jump sub-states kept in currentJumpState. OnJump advances them, and an animation event calls
    /// AnimatorEventJumpStart to set the air state. START_1 and AIR_2 share one handler, so both
    /// fly the boss the same way.
    /// </summary>
    const int STATE_JUMP_ROTATE_0 = 0;
    const int STATE_JUMP_START_1 = 1;
    const int STATEP_JUMP_AIR_2 = 2;
    const int STATEP_JUMP_DOWN_3 = 3;
    const int STATEP_JUMP_NULL_4 = 4;

    /// <summary>
    /// Teleport phases used by OnTransport: wait 0.5 s visible, stay hidden for transportDuration,
    /// then reappear. Reshow_2 and NULL_3 do nothing.
    /// </summary>
    const int S_Transport_Idle_0 = 0;
    const int S_Transport_Dismiss_1 = 1;
    const int S_Transport_Reshow_2 = 2;
    const int S_Transport_NULL_3 = 3;

    /// <summary>
    /// Top-level mode. ChangeState only assigns it, so each caller resets its own timers when it
    /// switches.
    /// </summary>
    public enum STATE
    {
        MOVE = 0,
        STOP,
        JUMP,
        ATTACK,
        FALL,
        TRANSPORT,
    }

    /// <summary>
    /// Clip names. Every play call prefixes them with SOUND_ROOT.
    /// </summary>
    public const string SOUND_Walk = "b3001";
    public const string SOUND_Man_Attack = "b3002";
    public const string SOUND_Girl_Attack = "b3003";
    public const string SOUND_Man_HAHA = "b3004";
    public const string SOUND_Girl_HAHA = "b3005";
    public const string SOUND_HIT = "b3006";
    public const string SOUND_DIE = "b3007";
    public const string SOUND_ROOT = "Zombie/zjiayeziboss/";

    /// <summary>
    /// Speed at which the walk clip plays at normal rate: animSpeed = currentSpeed / 7, so a speed
    /// of 14 gives anim.speed 2.
    /// </summary>
    const float ModelMoveSpeed = 7f;

    /// <summary>
    /// Upper bound on currentSpeed in OnWalk, taken from the move node's maxSpeed or the attack
    /// node's moveSpeed.
    /// </summary>
    public float currentMaxSpeed;
    private int heroCurrentIndex = 0;
    float checkTimeCount = 0f;
    Transform rightHandTrans;
    /// <summary>
    /// In the 1 s rotate phase, jumpup is cross-faded once timeCount reaches 1 - 0.66 = 0.34 s.
    /// animationDown is divided by the landing window to set anim.speed for jumpdown.
    /// </summary>
    float animationUp = 0.66f;
    float animationDown = 0.26f;

    /// <summary>
    /// Cap on damage taken from a single Hit call.
    /// </summary>
    float maxDmg = 82.5f;

    ZombiePath path;
    public static ZombieJiayeziBoss INSTANCE;
    int maxNodeIndex;
    STATE state;
    LogicRoot logicRoot;

    /// <summary>
    /// Shared phase timer used by jumping, falling and attacking; every transition that depends on
    /// it resets it.
    /// </summary>
    float timeCount;
    float jumpFlyTotalTime;
    float jumpFlySpeed;
    bool isJumpStarting;
    bool isJumpEnding;
    Vector3 flySpeed;
    /// <summary>
    /// Flight time at which the jumpdown clip starts; set in OnJumpStart.
    /// </summary>
    float jumpDownStartTime;
    int currentJumpState;
    Quaternion jumpDestRotation;
    Quaternion jumpStartRotation;
    /// <summary>
    /// Latched on the first frame inside the final 0.3 s of flight so the landing lerp has a fixed
    /// starting point and starting time.
    /// </summary>
    bool isFallDown;
    Vector3 fallDownPosition;
    float startFallDownTime;

    #region 移动 预计算
    /// <summary>
    /// Authoritative pose. The walk, jump and fall handlers update these fields and then copy them
    /// to the transform.
    /// </summary>
    Vector3 position;
    float sleepTime;
    float walkPercent;
    Quaternion rotation;
    float turnTime;
    #endregion

    #region 掉落动画

    bool needFallDown;
    Vector3 fallDownPoint;
    Vector3 fallDownSpeed;
    #endregion

    #region 跳跃攻击阶段
    int attackCount;
    #endregion

    #region 变身阶段
    float transportDuration;
    Vector3 transportPosition;
    Quaternion transportRotation;
    #endregion

    /// <summary>
    /// Records the from-node of a connection whose target has runTimeIndex -1.
    /// </summary>
    PathNode lastNodeBeforeMoveToHero;
    float walkSoundCounter;
    float walkSoundDuration;
    float laughSoundCounter;
    float laughSoundDuration;
    /// <summary>
    /// Starting hp captured in SetProp, used as the denominator for BossHpPercent.
    /// </summary>
    private float totalhp;
    private Vector3 bossUpPosition;
    private Transform headTransform;
    /// <summary>
    /// Makes InitSet run only once per SetProp.
    /// </summary>
    bool isSet = false;

    /// <summary>
    /// Looks up the "Bip001 Head" bone on the first call, then returns the head position raised 2
    /// units along the boss's own up axis.
    /// </summary>
    public Vector3 BossUpPosition()
    {
        if (headTransform == null)
        {
            headTransform = MeshBakerUtil.GetGameObject(this.gameObject, "Bip001 Head").transform;
        }
        bossUpPosition = headTransform.position;
        bossUpPosition += this.transform.up * 2f;
        return bossUpPosition;
    }

    /// <summary>
    /// Clamped to 0..1, so an hp that has dropped below zero still reads 0.
    /// </summary>
    public float BossHpPercent()
    {
        return Mathf.Clamp01(hp / totalhp);
    }

    /// <summary>
    /// Multicast handlers added by RegistHpCut and cleared all at once by ClearHpCutEvent.
    /// </summary>
    Action<float> cutHpAmount;
    Action<float> cutHpPercent;

    public void ChangeState(STATE newSTATE)
    {
        state = newSTATE;
    }

    /// <summary>
    /// The static INSTANCE points at the most recently awoken boss.
    /// </summary>
    void Awake()
    {
        INSTANCE = this;
    }

    void Start()
    {
        SetProp();
    }

    /// <summary>
    /// Copies the attack parameters that ProcessAttackHero and walkEndAction read, so it must run
    /// before the attack walk ends.
    /// </summary>
    public void AttackInit(JiayeziAttackNode attackNode)
    {
        attackCount = attackNode.attackCount;
        startAttackInterval = attackNode.startAttackInterval;
        attackInterval = attackNode.attackInterval;
        attackDmg = attackNode.attackDmg;
    }

    /// <summary>
    /// Stores where OnTransport will place the boss after it has been hidden for transportTime
    /// seconds.
    /// </summary>
    public void TransportInit(JiayeziTransportNode transportNode)
    {
        transportPosition = transportNode.destPosition;
        transportRotation = Quaternion.Euler(transportNode.destRotation);
        transportDuration = transportNode.transportTime;
    }

    /// <summary>
    /// Registers this boss with the hp bar and LogicRoot and records the full hp. It then
    /// deactivates the object and clears isSet, so the boss stays hidden until a move command calls
    /// InitSet.
    /// </summary>
    public virtual void SetProp()
    {
        dangerLevel = 1000;

        BossHpUI.INSTANCE.SetBoss(this.transform);
        totalhp = hp;
        LogicRoot.bossInstance = this;

        gameObject.SetActive(false);
        isSet = false;

        // First walk sound comes after 1–2 s and first laugh after 4–10 s; later intervals are
        // chosen in OnWalk and Update.
        walkSoundDuration = UnityEngine.Random.Range(1f, 2f);
        laughSoundDuration = UnityEngine.Random.Range(4f, 10f);
    }
    /// <summary>
    /// One-time setup on the first command; later calls do nothing. The agent is disabled so that
    /// only the code here positions the transform.
    /// </summary>
    public void InitSet(LogicRoot flogicRoot)
    {
        if (isSet == false)
        {
            isSet = true;
            logicRoot = flogicRoot;
            desireSpeed = 4.4f;
            acc = UnityEngine.Random.Range(2f, 3f);
            anim.speed = UnityEngine.Random.Range(0.9f, 1.1f);
            slowdownDistance = 6f;
            agent.enabled = false;
            ChangeState(STATE.STOP);
            gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Starts the teleport. It pushes a screen effect and spawns a distortion circle at the boss
    /// facing the hero, then enters TRANSPORT at the idle phase. The effect pushed here is popped
    /// in OnTransport when the boss reappears, so the two calls pair up.
    /// </summary>
    public void Transport()
    {
        C_SCREEN_EFFECT.AirEffectParams airParams = C_SCREEN_EFFECT.AirEffectParams.One;
        airParams.pos = transform.position;
        airParams.rotation = Quaternion.LookRotation(HeroController.INSTANCE.transform.position - transform.position);
        airParams.scaleV3 = new UnityEngine.Vector3(2, 2, 2);
        airParams.duration = attackedSeedMax;
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PushEffect(C_SCREEN_EFFECT.CEffect.DumpicateNoEffect, 0.1f, 1f);
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.CreateAirEffect(C_SCREEN_EFFECT.AirDistortEffect.DismissCircle, airParams);
        transportState = S_Transport_Idle_0;
        transportTimmer = 0f;
        ChangeState(STATE.TRANSPORT);
    }
    /// <summary>
    /// Needs at least two nodes to get a facing; with fewer it leaves the pose unchanged. It sets
    /// the cached position and rotation too, so walking continues from the new pose.
    /// </summary>
    public void SetStartPosition(List<PathNode> allPath)
    {
        if (allPath.Count >= 2)
        {
            Vector3 forward = allPath[1].position - allPath[0].position;
            rotation = Quaternion.LookRotation(forward, allPath[0].normal);
            position = allPath[0].position;
            transform.position = position;
            transform.rotation = rotation;
        }
    }
    /// <summary>
    /// Builds the connection chain for a plain move and starts its first link.
    /// </summary>
    public void MoveTo(LogicRoot root, JiayeziMoveNode moveNode)
    {
        InitSet(root);
        currentMaxSpeed = moveNode.maxSpeed;
        PathNode fromNode = null;
        // The node the boss stopped on during the previous path; null on the first move or after a
        // teleport, which clears path.
        if (path != null)
        {
            fromNode = path.currentPathNode;
        }
        path = moveNode.path;
        // With no previous node, a reused scratch node at the current position and up axis stands
        // in as the start.
        if (moveNode.startAtLastPosition && fromNode == null)
        {
            tmdNode.position = transform.position;
            tmdNode.normal = this.transform.up;
            fromNode = tmdNode;
        }
        // Continue-from-here mode prepends a link from fromNode to the first node, so N nodes give
        // N links: from→n0, n0→n1, …; three nodes give three links.
        if (moveNode.startAtLastPosition)
        {
            int count = path.nodeList.Count;
            RunTimePathConnection connection = logicRoot.GetConnection();
            connection.from = fromNode;
            connection.to = path.nodeList[0];
            connection.realDistance = Vector3.Distance(connection.from.position, connection.to.position);
            RunTimePathConnection lastConnection = null;
            lastConnection = connection;
            for (int i = 0; i < count - 1; i++)
            {
                RunTimePathConnection c = logicRoot.GetConnection();
                c.from = path.nodeList[i];
                c.to = path.nodeList[i + 1];
                c.realDistance = Vector3.Distance(c.from.position, c.to.position);

                lastConnection.next = c;
                c.pre = lastConnection;

                lastConnection = c;
            }
            path.currentConnection = connection;
        }
        else
        {
            SetStartPosition(path.nodeList);
            path.currentPathNode = path.nodeList[0];

            int count = path.nodeList.Count;
            RunTimePathConnection lastConnection = null;
            for (int i = 0; i < count - 1; i++)
            {
                RunTimePathConnection c = logicRoot.GetConnection();
                if (i == 0)
                {
                    path.currentConnection = c;
                }
                c.from = path.nodeList[i];
                c.to = path.nodeList[i + 1];
                c.realDistance = Vector3.Distance(c.from.position, c.to.position);

                if (lastConnection != null)
                {
                    lastConnection.next = c;
                    c.pre = lastConnection;
                }
                lastConnection = c;
            }
        }
        ChangeState(STATE.MOVE);
        // Chooses walking or jumping from the first link's isJump flag.
        StartCurrentConnection();
    }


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

    public Vector3 BossPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// The base update runs first, then the state handler. The laugh timer only advances while
    /// alive and not attacking; after each laugh the next comes 15–20 s later, with an even chance
    /// of either voice.
    /// </summary>
    public override void Update()
    {
        base.Update();
        switch (state)
        {
            case STATE.JUMP:
                OnJump();
            break;
            case STATE.MOVE:
                OnWalk();
            break;
            case STATE.STOP:
                SlowDownSpeed();
            break;
            case STATE.ATTACK:
                SlowDownSpeed();
                ProcessAttackHero();
            break;
            case STATE.FALL:
                ProcessFall();
            break;
            case STATE.TRANSPORT:
                OnTransport();
            break;
        }
        
        if (hp > 0 && state != STATE.ATTACK)
        {
            laughSoundCounter += Time.deltaTime;
            if (laughSoundCounter > laughSoundDuration)
            {
                laughSoundCounter = 0f;
                laughSoundDuration = UnityEngine.Random.Range(15f, 20f);
                if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                {
                    AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Man_HAHA, Vector3.zero);
                }
                else
                {
                    AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Girl_HAHA, Vector3.zero);
                }
            }
        }
    }

    Vector3 fallDestPoint;
    Vector3 fallSpeed;
    Quaternion fallStartRotation;
    Quaternion fallEndRotation;
    float fallTotalTime;

    /// <summary>
    /// Runs when Hit drops hp to zero. It casts 50 units down on the Scene layer from 2 units above
    /// the boss along its up axis. The boss falls if the hit point is more than 0.2 away, or if it
    /// is tilted so that up.y &lt; 0.5 (more than 60° off vertical).
    /// </summary>
    public void CheckFall()
    {
        bool needFall = false;
        RaycastHit hit;
        float fallSpeedPerMS = currentSpeed * 2f;
        Vector3 fromPoint = transform.position + transform.up * 2;
        int hitMask = LayerMask.GetMask("Scene");

        if (Physics.Raycast(fromPoint, Vector3.down, out hit, 50f, hitMask))
        {
            float distance = Vector3.Distance(hit.point, transform.position);
            if (distance > 0.2f)
            {
                needFall = true;
                fallDestPoint = hit.point;
            }
            if (needFall == false)
            {
                if (transform.up.y < 0.5)
                {
                    needFall = true;
                    fallDestPoint = hit.point;
                }
            }
            fallStartRotation = transform.rotation;
            Vector3 forward = transform.forward;
            forward.y = 0;
            if (forward.magnitude <= 0)
            {
                forward = Vector3.forward;
            }
            else
            {
                forward.Normalize();
            }
            // Fall target rotation is upright, keeping only the horizontal part of forward; a
            // straight-up or straight-down forward falls back to world forward.
            fallEndRotation = Quaternion.LookRotation(forward);
            // Free-fall time sqrt(2h/g) with g = 20: a 10-unit drop takes sqrt(20/20) = 1 s.
            fallTotalTime = Mathf.Sqrt(Mathf.Abs(transform.position.y - fallDestPoint.y) * 2f / 20f);
        }

        if (needFall)
        {
            ChangeState(STATE.FALL);
        }
        else
        {
            ChangeState(STATE.STOP);
        }
        // LogicRoot is told the sequence is finished whether the boss falls or just stops.
        logicRoot.Finish();
        timeCount = 0f;

        // Horizontal velocity that covers the horizontal gap to the landing point in exactly
        // fallTotalTime; the vertical part starts at zero and ProcessFall adds gravity.
        Vector3 v3 = fallDestPoint - transform.position;
        v3.y = 0;
        fallSpeed = v3 / fallTotalTime;
    }

    /// <summary>
    /// Integrates a fall with gravity 20 from the pose cached in position. It clamps height so the
    /// boss never sinks below the landing point, and slerps rotation to upright over the same
    /// duration. Once the time elapses it switches to STOP, and the final frame still applies the
    /// clamped pose.
    /// </summary>
    private void ProcessFall()
    {
        timeCount += Time.deltaTime;
        timeCount = Mathf.Min(timeCount, fallTotalTime);
        float percent = timeCount / fallTotalTime;
        if (timeCount >= fallTotalTime)
        {
            ChangeState(STATE.STOP);
        }

        rotation = AbsTween.SLerp(fallStartRotation, fallEndRotation, percent, false);
        fallSpeed.y -= 20f * Time.deltaTime;
        position += fallSpeed * Time.deltaTime;
        position.y = Mathf.Max(position.y, fallDestPoint.y);
        transform.position = position;
        transform.rotation = rotation;
    }

    /// <summary>
    /// Lazily created node with one sub-position and normal; walkMoreStepAction rewrites them each
    /// time it aims a final leg at the hero.
    /// </summary>
    PathNode _heroPathNode;
    PathNode heroPathNode
    {
        get
        {
            if (_heroPathNode == null)
            {
                _heroPathNode = new PathNode();
                _heroPathNode.subPositions.Add(Vector3.zero);
                _heroPathNode.subNormals.Add(Vector3.up);
            }
            return _heroPathNode;
        }
    }

    /// <summary>
    /// Scratch node holding the boss's current pose when a move must start from where it stands.
    /// </summary>
    PathNode _tmdNode;
    PathNode tmdNode
    {
        get
        {
            if (_tmdNode == null)
            {
                _tmdNode = new PathNode();
                _tmdNode.subPositions.Add(Vector3.zero);
                _tmdNode.subNormals.Add(Vector3.up);
            }
            return _tmdNode;
        }
    }

    /// <summary>
    /// Same chain building as MoveTo, plus two callbacks. walkMoreStepAction adds one last leg
    /// toward the hero when the path runs out, and walkEndAction then switches to ATTACK.
    /// </summary>
    public void MoveToAttack(LogicRoot root, JiayeziAttackNode attackNode)
    {
        InitSet(root);
        currentMaxSpeed = attackNode.moveSpeed;
        PathNode fromNode = null;
        if (path != null)
        {
            fromNode = path.currentPathNode;
        }
        path = attackNode.path;
        if (attackNode.startAtLastPosition && fromNode == null)
        {
            tmdNode.position = transform.position;
            tmdNode.normal = this.transform.up;
            fromNode = tmdNode;
        }
        // Only when the current node's normal is fairly upright (y > 0.2) does it add a leg. That
        // leg goes to a point 5 units from the hero, on the horizontal line from the hero toward
        // the current node. Otherwise the move ends at once.
        walkMoreStepAction = () =>
        {
            PathNode currentNode = path.currentPathNode;
            if (currentNode.normal.y > 0.2f)
            {
                Vector3 normal = currentNode.position - HeroController.INSTANCE.transform.position;
                normal.y = 0;
                normal.Normalize();
                RunTimePathConnection c = root.GetConnection();
                c.from = currentNode;
                c.to = heroPathNode;
                heroPathNode.subPositions[0] = (HeroController.INSTANCE.transform.position + normal * 5f);
                heroPathNode.subNormals[0] = currentNode.normal;
                c.realDistance = Vector3.Distance(c.from.position, c.to.position);

                if (path.currentConnection != null)
                {
                    path.currentConnection.next = c;
                    c.pre = path.currentConnection;
                }
                path.currentConnection = c;

                StartCurrentConnection();
            }
            else
            {
                HandleMoveEnd();
            }
        };
        // Allows one hit reaction during this attack phase. Preloading timeCount makes the first
        // swing come startAttackInterval after arrival: with an interval of 3 and a start of 1,
        // timeCount starts at 2 and the swing comes 1 s later.
        walkEndAction = () =>
        {
            bossHurtCount = 1;
            ChangeState(STATE.ATTACK);
            attackTimmer = 0f;
            timeCount = attackInterval - startAttackInterval;
        };
        bool canMove = false;
        if (path.nodeList.Count >= 1)
        {
            if (attackNode.startAtLastPosition)
            {
                int count = path.nodeList.Count;
                RunTimePathConnection connection = logicRoot.GetConnection();
                connection.from = fromNode;
                connection.to = path.nodeList[0];
                connection.realDistance = Vector3.Distance(connection.from.position, connection.to.position);
                RunTimePathConnection lastConnection = null;
                lastConnection = connection;
                for (int i = 0; i < count - 1; i++)
                {
                    RunTimePathConnection c = logicRoot.GetConnection();
                    c.from = path.nodeList[i];
                    c.to = path.nodeList[i + 1];
                    c.realDistance = Vector3.Distance(c.from.position, c.to.position);

                    lastConnection.next = c;
                    c.pre = lastConnection;

                    lastConnection = c;
                }
                canMove = true;
                path.currentConnection = connection;
            }
            else
            {
                SetStartPosition(path.nodeList);
                path.currentPathNode = path.nodeList[0];
                // A single node in teleport mode leaves no links to walk. The boss is placed on
                // that node and goes straight to the hero leg or to HandleMoveEnd, and it returns
                // because those set the state.
                if (path.nodeList.Count >= 2)
                {
                    int count = path.nodeList.Count;
                    RunTimePathConnection lastConnection = null;
                    for (int i = 0; i < count - 1; i++)
                    {
                        RunTimePathConnection c = logicRoot.GetConnection();
                        if (i == 0)
                        {
                            path.currentConnection = c;
                        }
                        c.from = path.nodeList[i];
                        c.to = path.nodeList[i + 1];
                        c.realDistance = Vector3.Distance(c.from.position, c.to.position);
                        if (lastConnection != null)
                        {
                            lastConnection.next = c;
                            c.pre = lastConnection;
                        }
                        lastConnection = c;
                    }
                    canMove = true;
                }
                else
                {
                    walkMoreStepAction();
                    walkMoreStepAction = null;
                    return;
                }
            }
        }
        else
        {
            // With no nodes canMove stays false, so the move ends immediately through
            // HandleMoveEnd.
            Debug.LogError("Attack node size zero");
        }

        if (canMove)
        {
            ChangeState(STATE.MOVE);
            StartCurrentConnection();
        }
        else
        {
            HandleMoveEnd();
        }
    }
    /// <summary>
    /// Sorts candidate nodes by whether they can see the hero. A ray from 0.3 above each node's
    /// surface that hits Scene geometry marks a hiding node; clear nodes become attack nodes,
    /// sorted nearest first. The attack list is then trimmed to its nearest entries.
    /// </summary>
    public void CheckHideAndAttackPosition(List<PathNode> allNode, Vector3 heroPosition, ref List<PathNode> attackNode, ref List<PathNode> hideNode)
    {
        attackNode.Clear();
        hideNode.Clear();
        int length = allNode.Count;
        for (int i = 0; i < length; i++)
        {
            Vector3 from = allNode[i].position + allNode[i].normal * 0.3f;
            Vector3 to = (heroPosition - from);
            float toMagnitude = to.magnitude;
            if (Physics.Raycast(from, to, toMagnitude, LayerMask.GetMask("Scene")))
            {
                hideNode.Add(allNode[i]);
            }
            else
            {
                // The hero distance is stored on the node itself and overwritten by every call.
                allNode[i].SORT_TAG = (toMagnitude);
                attackNode.Add(allNode[i]);
            }
        }
        attackNode.Sort((PathNode node1, PathNode node2) =>
        {
            if (node1.SORT_TAG < node2.SORT_TAG)
            {
                return -1;
            }
            else if (node1.SORT_TAG > node2.SORT_TAG)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
        length = attackNode.Count;
        // If no node is hidden, the farthest visible node is used as the hiding spot, and the
        // filter below keeps it out of the attack list.
        if (hideNode.Count <= 0)
        {
            if (length > 0)
            {
                hideNode.Add(attackNode[length - 1]);
            }
        }

        // Keeps max(count/2, 4) nodes, capped at count, with integer division: 10 visible keep 5,
        // 6 keep 4, 3 keep 3.
        length = Mathf.Clamp(Mathf.Max((length / 2), 4), 0, length);
        List<PathNode> newAttackList = new List<PathNode>();
        for (int i = 0; i < length; i++)
        {
            PathNode node = attackNode[i];
            if (hideNode.Contains(node))
            {
                continue;
            }
            newAttackList.Add(node);
        }
        attackNode.Clear();
        attackNode.AddRange(newAttackList);
    }

    /// <summary>
    /// Implementing OnAnimatorMove, even empty, stops the Animator from applying root motion, so
    /// only the path code moves the boss.
    /// </summary>
    void OnAnimatorMove()
    {
    }


    /// <summary>
    /// Converts the right hand's viewport position, centred on the screen, into UI units scaled by
    /// UIRoot.activeHeight / Screen.height. With an active height of 720 on a 1920×1080 screen, a
    /// viewport x offset of 0.25 maps to 1280 × 0.25 = 320. Nothing is shown while rightHandTrans
    /// is null.
    /// </summary>
    public override void ShowAttackBlood(int dir, bool isMirror, float angle)
    {
        if (rightHandTrans == null)
        {
            return;
        }
        Vector3 worldV3 = rightHandTrans.position;
        Vector3 v3 = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(worldV3) - new Vector3(0.5f, 0.5f, 0);
        UIRoot uiroot = GameMenu.INSTANCE.GetComponent<UIRoot>();
        float uiratio = (float)uiroot.activeHeight / (float)Screen.height;
        float uiwidth = Screen.width * uiratio;
        float uiHeight = Screen.height * uiratio;
        Vector3 pos = new Vector3(uiwidth * v3.x, uiHeight * v3.y, v3.z);
        ZombieAttackBlood.Show("Effect/ZombieAttack", pos, dir, angle);
    }

    /// <summary>
    /// Left empty so base movement does nothing; the state handlers move the boss instead.
    /// </summary>
    protected override void ProcessMove()
    {
    }

    /// <summary>
    /// Ignores hits once hp is already at or below zero. Damage is capped at maxDmg before it is
    /// subtracted.
    /// </summary>
    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
    {
        if (hp <= 0f)
            return;
        if (dmg > maxDmg)
        {
            dmg = maxDmg;
        }
        hp -= dmg;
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
        // A hit slows the boss only while it is above half its desired speed: speed is divided by
        // 1.1, with a floor of 0.15.
        if (currentSpeed > desireSpeed / 2f)
        {
            currentSpeed /= 1.1f;
            currentSpeed = Mathf.Max(0.15f, currentSpeed);
            anim.SetFloat("Speed", currentSpeed);
            float percent = Mathf.Max(1f, 3f - currentSpeed) / 2f;
        }
        float blendDuration = 0.1f;
        SetMultiImage(blendDuration);
        // A hit reaction needs a remaining hurt count, ATTACK state, a random roll above
        // attackedSeed and the minimum interval since the last reaction. A reaction resets
        // attackedSeed to its maximum and stops the boss. Each non-reacting hit lowers
        // attackedSeed by 0.2, making the next reaction more likely.
        if (bossHurtCount > 0)
        {
            if (state == STATE.ATTACK
                 && UnityEngine.Random.Range(0f, 1f) > attackedSeed
                 && Time.time - lastAttackedTime > minAttackedInterval)
            {
                // While hitTimeCount is positive, OnWalk does not accelerate.
                hitTimeCount = attackedSeedMax;
                anim.Play("hit");
                bossHurtCount--;
                lastAttackedTime = Time.time;
                attackedSeed = attackedSeedMax;
                currentSpeed = 0f;
                ZombieAudioManager.Play(SOUND_ROOT + SOUND_HIT, ZombieAudioType.HIT);
            }
            else
            {
                attackedSeed -= 0.2f;
            }
        }
        // The killing hit hands over to CheckFall, which chooses between falling and stopping.
        if (hp <= 0f)
        {
            CheckFall();
        }
    }


    /// <summary>
    /// Stops the last walk sound, shows a gold burst and the death sound, and plays the dead clip.
    /// </summary>
    public override void PlayDieAnim()
    {
        if (walkAudio != null)
        {
            walkAudio.Stop();
        }
        GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, 50, new Vector3(0, 75f, 0));
        AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_DIE, Vector3.zero);
        anim.Play("dead");
    }

    AudioSource walkAudio;
    /// <summary>
    /// Fighting loop. After each swing a 2 s cooldown runs; when it ends with no attacks left,
    /// LogicRoot is notified once and the boss stops. Because of this, the last swing's animation
    /// has its full cooldown before the state changes.
    /// </summary>
    void ProcessAttackHero()
    {
        if (attackTimmer > 0f)
        {
            attackTimmer -= Time.deltaTime;
        } else
        {
            if (attackCount <= 0)
            {
                if (logicRoot.NotifyBossMoveAttackEnd != null)
                {
                    logicRoot.NotifyBossMoveAttackEnd();
                    logicRoot.NotifyBossMoveAttackEnd = null;
                }
                ChangeState(STATE.STOP);
                return;
            }
        }
        
        timeCount += Time.deltaTime;
        // Turns 5% of the way toward the hero each frame, keeping the current node's normal as up.
        Vector3 forward = HeroController.INSTANCE.transform.position - transform.position;
        rotation = AbsTween.SLerp(rotation, Quaternion.LookRotation(forward, path.currentPathNode.normal), 0.05f, false);
        transform.rotation = rotation;
        // A swing needs the interval to have passed, attacks left and the cooldown expired.
        // AnimatorEventAttack applies the damage and decrements attackCount, not this method.
        if (timeCount > attackInterval && attackCount > 0 && attackTimmer <= 0)
        {
            attackTimmer = 2f;
            timeCount = 0f;
            isAttack1 = (UnityEngine.Random.Range(0f, 1f) > 0.5f);
            anim.Play("attack" + (isAttack1 ? "1" : "2"), 0, 0f);
            if (isAttack1)
            {
                AudioManager.INSTANCE.PlayDelay(SOUND_ROOT + SOUND_Man_Attack, 0.1f, Vector3.zero);
            }
            else
            {
                AudioManager.INSTANCE.PlayDelay(SOUND_ROOT + SOUND_Girl_Attack, 0.1f, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Starts the link in path.currentConnection as a jump or a walk according to its isJump flag;
    /// with no link it does nothing.
    /// </summary>
    void StartCurrentConnection()
    {
        if (path.currentConnection != null && path.currentConnection.to.runTimeIndex == -1)
        {
            lastNodeBeforeMoveToHero = path.currentConnection.from;
        }
        if (path.currentConnection != null)
        {
            if (path.currentConnection.isJump)
            {
                OnJumpStart();
            }
            else
            {
                OnWalkStart();
            }
        }
    }

    void ChangeJumpState(int newState)
    {
        currentJumpState = newState;
    }

    /// <summary>
    /// Sets up a jump whose flight time is distance / 50, clamped to 0.5–1 s; the speed is then
    /// recomputed so the flight fits that time. A 10-unit jump takes 0.5 s at 20 units/s, and an
    /// 80-unit jump takes 1 s at 80.
    /// </summary>
    void OnJumpStart()
    {
        ChangeState(STATE.JUMP);
        ChangeJumpState(STATE_JUMP_ROTATE_0);
        timeCount = 0;
        jumpFlySpeed = 50f;
        jumpFlyTotalTime = path.currentConnection.realDistance / jumpFlySpeed;
        jumpFlyTotalTime = Mathf.Clamp(jumpFlyTotalTime, 0.5f, 1f);
        jumpFlySpeed = path.currentConnection.realDistance / jumpFlyTotalTime;
        Vector3 flyDirection = path.currentConnection.to.position - transform.position;

        flySpeed = flyDirection.normalized * jumpFlySpeed;

        // Landing clip starts before touchdown by 30% of the flight, at most 0.5 s: a 1 s flight
        // starts it at 0.7 s.
        jumpDownStartTime = jumpFlyTotalTime - Mathf.Min((jumpFlyTotalTime * 0.3f), 0.5f);

        anim.speed = 1f;

        isFallDown = false;
        isJumpStarting = false;
    }

    /// <summary>
    /// Called from an animation event during jumpup. It moves to the air phase and plays jumpair
    /// slowly.
    /// </summary>
    void AnimatorEventJumpStart()
    {
        ChangeJumpState(STATEP_JUMP_AIR_2);
        anim.speed = 0.3f;
        isJumpEnding = false;
        anim.CrossFade("jumpair", 0.3f);
    }

    void OnJump()
    {
        switch (currentJumpState)
        {
            case STATE_JUMP_ROTATE_0:
                // Rotate phase: faces the jump direction flattened onto the start surface. Nearly
                // perpendicular directions (squared length ≤ 0.01) are skipped to avoid a
                // degenerate LookRotation. The landing orientation is computed the same way
                // against the target normal.
                Vector3 destDirection = path.currentConnection.to.position - path.currentConnection.from.position;
                destDirection.Normalize();
                Vector3 flatFromDirection = destDirection - Vector3.Project(destDirection, path.currentConnection.from.normal);
                if (flatFromDirection.sqrMagnitude > 0.01f)
                {
                    Quaternion tmpRotation = Quaternion.LookRotation(flatFromDirection, path.currentConnection.from.normal);
                    rotation = AbsTween.SLerp(rotation, tmpRotation, 0.05f, false);
                    transform.rotation = rotation;
                }
                Vector3 flatToDirection = destDirection - Vector3.Project(destDirection, path.currentConnection.to.normal);
                if (flatToDirection.sqrMagnitude > 0.01f)
                {
                    Quaternion destToRotation = Quaternion.LookRotation(flatToDirection, path.currentConnection.to.normal);
                    jumpDestRotation = destToRotation;
                }
                jumpStartRotation = rotation;
                timeCount += Time.deltaTime;
                if (timeCount >= 1f - animationUp && !isJumpStarting)
                {
                    isJumpStarting = true;
                    anim.CrossFade("jumpup", 0.1f);
                }
                // After 1 s of turning, the flight begins.
                if (timeCount > 1f)
                {
                    ChangeJumpState(STATE_JUMP_START_1);
                    timeCount = 0;
                }
                break;
            case STATE_JUMP_START_1:
            case STATEP_JUMP_AIR_2:
                timeCount += Time.deltaTime;
                // Flight moves in a straight line. Passing within 5 units of the hero makes the
                // hero fall.
                position += (flySpeed * Time.deltaTime);
                if (Vector3.Distance(position, HeroController.INSTANCE.transform.position) < 5f)
                {
                    CustomHeroMove.INSTANCE.DoFall();
                }
                float percent = Mathf.Clamp01(timeCount / jumpFlyTotalTime);
                // A sine ease-out makes the turn toward the landing orientation fast at first and
                // gentle near the end.
                percent = Mathf.Sin(Mathf.PI / 2f * percent);
                rotation = AbsTween.SLerp(jumpStartRotation, jumpDestRotation, percent, false);
                transform.position = position;
                transform.rotation = rotation;
                if (!isJumpEnding && timeCount >= jumpDownStartTime)
                {
                    isJumpEnding = true;
                    anim.CrossFade("jumpdown", 0.1f);
                    // Speeds the landing clip so its 0.26 length fills the remaining flight: a 1 s
                    // flight starting down at 0.7 s plays it at 0.26 / 0.3 ≈ 0.87.
                    anim.speed = animationDown / (jumpFlyTotalTime - jumpDownStartTime);
                }
                float distanceToEnd = jumpFlyTotalTime - timeCount;
                distanceToEnd = Mathf.Max(0, distanceToEnd);
                // In the final 0.3 s the boss is lerped from where that window began onto the
                // exact target node. Straight-line drift is corrected that way. Example: with 0.28
                // s left on the first such frame, the lerp factor is 1 - remaining / 0.28.
                if (distanceToEnd <= 0.3f)
                {
                    if (!isFallDown)
                    {
                        startFallDownTime = distanceToEnd;
                        isFallDown = true;
                        fallDownPosition = transform.position;
                    }
                    position = Vector3.Lerp(fallDownPosition, path.currentConnection.to.position, startFallDownTime > 0f ? 1f - (distanceToEnd / startFallDownTime) : 1f);
                    transform.position = position;
                }
                if (timeCount >= jumpFlyTotalTime)
                {
                    timeCount = 0;
                    ChangeJumpState(STATEP_JUMP_DOWN_3);
                }
                break;
            // After a 0.3 s landing pause, the boss is on the target node. It chains to the next
            // link, ends the move, or, if the link is marked isStopOnEnd and has a successor,
            // stays in JUMP with the idle sub-state until a new command changes state.
            case STATEP_JUMP_DOWN_3:
                timeCount += Time.deltaTime;
                if (timeCount > 0.3f)
                {
                    ChangeJumpState(STATEP_JUMP_NULL_4);
                    timeCount = 0;
                    anim.speed = 1f;
                    path.currentPathNode = path.currentConnection.to;
                    if (path.currentConnection.next != null)
                    {
                        if (path.currentConnection.isStopOnEnd)
                        {
                        }
                        else
                        {
                            path.currentConnection = path.currentConnection.next;
                            StartCurrentConnection();
                        }
                    }
                    else
                    {
                        HandleMoveEnd();
                    }
                }
                break;
            case STATEP_JUMP_NULL_4:
                break;
        }
    }

    /// <summary>
    /// Resets walk progress and has the path rebuild its curve for the current link.
    /// </summary>
    void OnWalkStart()
    {
        if (path.currentConnection != null)
        {
            ChangeState(STATE.MOVE);
            walkPercent = 0f;
            path.CalculateNormalAndPosition();
        }
    }



    #region 攻击

    /// <summary>
    /// Hit reactions still allowed in the current attack phase.
    /// </summary>
    int bossHurtCount;
    bool isAttack1 = false;
    /// <summary>
    /// Cooldown after each swing, counted down in ProcessAttackHero.
    /// </summary>
    float attackTimmer = 0f;

    #endregion
    /// <summary>
    /// walkMoreStepAction runs once when a walk chain runs out, before any HandleMoveEnd.
    /// walkEndAction runs once inside HandleMoveEnd.
    /// </summary>
    public Action walkMoreStepAction;
    public Action walkEndAction;

    float hitTimeCount = 0f;

    /// <summary>
    /// Plays a walk step sound half the time, after an integer wait of 5–9 s. Speed grows by 40 per
    /// second unless recovering from a hit, up to currentMaxSpeed.
    /// </summary>
    public void OnWalk()
    {
        walkSoundCounter += Time.deltaTime;
        if (walkSoundCounter > walkSoundDuration)
        {
            walkSoundCounter = 0;
            walkSoundDuration = UnityEngine.Random.Range(5, 10);
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                walkAudio = AudioManager.INSTANCE.Play(SOUND_ROOT + SOUND_Walk, Vector3.zero);
        }

        if (hitTimeCount <= 0)
        {
            currentSpeed += 40 * Time.deltaTime;
        }
        else
        {
            hitTimeCount -= Time.deltaTime;
        }
        currentSpeed = Mathf.Min(currentSpeed, currentMaxSpeed);
        if (path.currentConnection != null)
        {
            float distanceToEnd = path.DistanceToNextPoint(position);
            Vector3 direction = position;
            // On links that stop at their end, braking grows inside the last 10 units: 4 units
            // away it slows by 6 per second.
            if (path.currentConnection.isStopOnEnd)
            {
                currentSpeed -= Mathf.Max((10f - distanceToEnd), 0) * Time.deltaTime;
            }
            currentSpeed = Mathf.Max(currentSpeed, 0);
            // Per-second progress is speed × the animator's SpeedCurve / link length: speed 8,
            // curve 1 and 20 units give 0.4, so the link takes 2.5 s.
            float percentDeltaTime = currentSpeed * anim.GetFloat("SpeedCurve") / path.currentConnection.realDistance;
            walkPercent = Mathf.Clamp01(walkPercent + percentDeltaTime * Time.deltaTime);
            // The curve yields both the position and the surface direction used below as the up
            // vector.
            path.curve.Evaluate(walkPercent, ref position, ref direction);
            transform.position = position;
            Vector3 forward = path.currentConnection.to.position - transform.position;
            // Facing is only updated while the target is still ahead, which avoids a zero-length
            // LookRotation at the end.
            if (forward.magnitude > 0f && walkPercent < 1f)
            {
                Quaternion tempRotation = Quaternion.LookRotation(forward, direction);
                rotation = AbsTween.SLerp(rotation, tempRotation, 0.05f, false);
                transform.rotation = rotation;
            }
            float animSpeed = currentSpeed / ModelMoveSpeed;
            animSpeed = Mathf.Clamp(animSpeed, 0, 4f);

            anim.SetFloat("Speed", currentSpeed);
            anim.SetFloat("SpeedPercent", Mathf.Clamp01(animSpeed));
            // The clip never plays slower than normal; above walking pace it speeds up, up to 4×.
            if (animSpeed <= 1f)
            {
                anim.speed = 1f;
            }
            else
            {
                anim.speed = animSpeed;
            }
            // At the end of a link, move to the next one. When the chain runs out, run the extra
            // hero leg once if it is set, otherwise end the move.
            if (walkPercent >= 1f)
            {
                path.currentPathNode = path.currentConnection.to;
                if (path.currentConnection.next != null)
                {
                    path.currentConnection = path.currentConnection.next;
                    StartCurrentConnection();
                }
                else
                {
                    if (walkMoreStepAction != null)
                    {
                        walkMoreStepAction();
                        walkMoreStepAction = null;
                    }
                    else
                    {
                        HandleMoveEnd();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Brakes by 40 per second, as the reverse of OnWalk's acceleration. SpeedPercent is set before
    /// the 0–2 clamp, so it can exceed 1.
    /// </summary>
    void SlowDownSpeed()
    {
        currentSpeed -= 40 * Time.deltaTime;
        currentSpeed = Mathf.Max(0, currentSpeed);
        anim.SetFloat("Speed", currentSpeed);
        float animSpeed = currentSpeed / ModelMoveSpeed;
        anim.SetFloat("SpeedPercent", animSpeed);
        animSpeed = Mathf.Clamp(animSpeed, 0, 2f);
        if (animSpeed < 1f)
        {
            anim.speed = 1f;
        }
        else
        {
            anim.speed = animSpeed;
        }
    }

    /// <summary>
    /// Returns the current link and every earlier one, reached through pre, to LogicRoot's pool. It
    /// then runs walkEndAction, or, with none set, notifies LogicRoot once and stops.
    /// </summary>
    void HandleMoveEnd()
    {
        RunTimePathConnection current = path.currentConnection;
        while (current != null)
        {
            RunTimePathConnection nextConnection = current.pre;
            logicRoot.FreeConnection(current);
            current = nextConnection;
        }
        if (walkEndAction != null)
        {
            walkEndAction();
            walkEndAction = null;
        }
        else
        {
            if (logicRoot.NotifyBossMoveAttackEnd != null)
            {
                logicRoot.NotifyBossMoveAttackEnd();
                logicRoot.NotifyBossMoveAttackEnd = null;
            }
            ChangeState(STATE.STOP);
        }
    }

    /// <summary>
    /// Clearing path every frame means the next MoveTo has no previous node and starts from the
    /// boss's new position. After 0.5 s child 0 is hidden; after a further transportDuration the
    /// boss moves to the stored pose and reappears. It then runs transportEndAct once, pops the
    /// screen effect pushed by Transport and stops.
    /// </summary>
    void OnTransport()
    {
        path = null;

        transportTimmer += Time.deltaTime;
        switch (transportState)
        {
            case S_Transport_Idle_0:
                if (transportTimmer > 0.5f)
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    transportState = S_Transport_Dismiss_1;
                    transportTimmer = 0f;
                }
                break;
            case S_Transport_Dismiss_1:
                if (transportTimmer > transportDuration)
                {
                    transform.position = transportPosition;
                    transform.rotation = transportRotation;
                    transportTimmer = 0f;
                    transportState = S_Transport_Reshow_2;
                    gameObject.transform.GetChild(0).gameObject.SetActive(true);
                    if (transportEndAct != null)
                    {
                        transportEndAct();
                        transportEndAct = null;
                    }
                    C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PopEffect(C_SCREEN_EFFECT.CEffect.DumpicateNoEffect, 0.1f, 1f);
                    ChangeState(STATE.STOP);
                }
                break;
            case S_Transport_Reshow_2:
                break;
            case S_Transport_NULL_3:
                break;
        }
    }

    #region transport


    /// <summary>
    /// Timer and phase for OnTransport; Transport resets both before each teleport.
    /// </summary>
    float transportTimmer = 0f;
    int transportState = S_Transport_Idle_0;

    public Action transportEndAct;
    #endregion

    /// <summary>
    /// Called from an animation event on the strike frame. It shakes the camera left or right
    /// depending on which attack played, damages the hero, and uses up one attack from attackCount.
    /// </summary>
    void AnimatorEventAttack()
    {
        GameCameraController.INSTANCE.ApplyForce(isAttack1 ? new Vector3(-220f, 0f, 0f) : new Vector3(220f, 0f, 0f));
        HeroController.INSTANCE.Hit(attackDmg, isAttack1);
        attackCount--;
    }

    void AnimatorEventAttackEnd()
    {

    }
    static System.Comparison<PathNode> gm;
}
