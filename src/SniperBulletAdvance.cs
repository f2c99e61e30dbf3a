/*
 * Holds two shot effects. GunGrenadeBoom applies one burst of area damage when it starts. It scans
 * every zombie in StgZombieBornDealer.zombies and every GameItemInteractive in the scene, and
 * damage falls linearly to zero at boomRange. SniperBulletAdvance runs a six-stage slow-motion
 * kill camera. SetTarget records the hit, turns off the normal game cameras, moves screen effects
 * onto its own cameras and picks a camera animation. Update then moves through the stages by
 * scaled time and swaps Time.timeScale at each boundary, so each stage lasts a fixed share of
 * realTimeDuration in real seconds. The bullet reaches its target when stage 3 ends, and HitEffect
 * fires on entering stage 4.
 */
using System;
using UnityEngine;
using C_SCREEN_EFFECT;

/// <summary>
/// 爆雷
/// </summary>
public class GunGrenadeBoom : MonoBehaviour
{
    /// <summary>
    /// Peak damage at the blast centre. Zombies receive boomDmg*(boomRange-dis)/boomRange, and
    /// interactive items receive 1.5 times that.
    /// </summary>
    public float boomDmg = 100;
    public float boomRange = 15;

    /// <summary>
    /// Runs once when the component starts, so each instance applies its blast a single time.
    /// </summary>
    void Start()
    {
        var zombies = StgZombieBornDealer.zombies;
        for (int i = 0; i < zombies.Count; i++)
        {
            // Distance is measured in 3D, so height counts toward leaving the radius.
            float dis = Vector3.Distance(zombies[i].transform.position, transform.position);
            if (dis <= boomRange)
            {
                var direction = zombies[i].transform.position - transform.position;
                // Flattening y keeps the knockback horizontal before it is expressed in the
                // zombie's own axes.
                direction.y = 0;
                var dirX = zombies[i].transform.right;
                var dirZ = -zombies[i].transform.forward;
                // x is the push along the zombie's right and y along its backward axis, then y is
                // scaled by 100. A grenade 2 units straight in front of a zombie that faces it
                // yields (0, 200).
                var newDirection = new Vector2(Vector3.Dot(dirX, direction),Vector3.Dot(dirZ, direction));
                newDirection.y *= 100;

                // Example: boomDmg 100, boomRange 15 and dis 5 give 100*10/15 ≈ 66.7. At dis 15
                // the damage is 0.
                float dmg = boomDmg * (boomRange - dis) / boomRange;
                zombies[i].Hit(dmg, Vector2.zero, newDirection, 100);
                //杀死
                if (zombies[i].hp <= dmg && zombies[i].hp > 0)
                {
                    //连续击毙数量
                    if (Time.realtimeSinceStartup - StgZombieBornDealer.lastDieTime <= 5f)
                    {
                        // A kill within 5 real seconds of StgZombieBornDealer.lastDieTime extends
                        // the streak. Feedback shows at exactly 3, 5 and 10, and the count
                        // restarts after 10. Outside that window the streak starts over at 1.
                        StgZombieBornDealer.continuousKillCount++;
                        if (StgZombieBornDealer.continuousKillCount == 3)
                        {
                            GameMenuContinuousKillEffect.Show(3);
                        }
                        else if (StgZombieBornDealer.continuousKillCount == 5)
                        {
                            GameMenuContinuousKillEffect.Show(5);
                        }
                        else if (StgZombieBornDealer.continuousKillCount == 10)
                        {
                            GameMenuContinuousKillEffect.Show(10);
                            //连续击毙反馈
                            StgZombieBornDealer.continuousKillCount = 0;
                        }
                    }
                    else
                    {
                        StgZombieBornDealer.continuousKillCount = 1;
                    }
                    //模式击毙数量
                    GameMenuModeKillEffect.Show(zombies[i].typeName);
                    // A dangerLevel up to 5 counts as a normal kill, and above 5 as a special
                    // kill.
                    if (zombies[i].dangerLevel <= 5)
                    {
                        StgZombieBornDealer.normalKillCount++;
                    }
                    else
                    {
                        StgZombieBornDealer.specialKillCount++;
                    }
                }
            }
        }

        // Interactive items are found by a full scene search on every blast.
        var interObjs = GameObject.FindObjectsOfType<GameItemInteractive>();
        for (int i = 0; i < interObjs.Length; i++)
        {
            float dis = Vector3.Distance(interObjs[i].transform.position, transform.position);
            if (dis <= boomRange)
            {
                var direction = interObjs[i].transform.position - transform.position;
                // Same linear falloff times 1.5. The direction here is neither flattened nor
                // normalised, so its length equals dis.
                interObjs[i].Hit(boomDmg * (boomRange - dis) / boomRange * 1.5f, 0.3f, direction, interObjs[i].transform.position, false);
            }
        }
    }

    /// <summary>
    /// Draws the damage radius in the editor so boomRange can be tuned visually.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, boomRange);
    }
}

/// <summary>
/// 使用了此方案
/// 狙击枪子弹高级方案，子弹飞行过程中，视角会慢慢超前，直至锁定中弹位置
/// </summary>
public class SniperBulletAdvance : SniperBulletBase
{
    public const float bulletSpeed = 1000f;                                             //子弹飞行速度
    private const float rotateSpeed = 1000000f;                                         //子弹自身旋转速度
    private const float minCameraDistance = 8F / 40F;                                   //摄像机最小后退距离                  
    /// <summary>
    /// Hits at or beyond this distance use a 6 s real-time sequence and the far camera animations.
    /// Closer hits use 3 s.
    /// </summary>
    private const float MinMaxDistance = 100f;                                          //限制那些击中子弹大小变化
    private const float MaxTimeDuration = 6f;                                           //子弹飞行总时间
    private const float MinTimeDuration = 3f;                                           //子弹飞行总时间

    public GameObject hotAirObj;                                                        //热气氛
    public MeshFogControl bulletFog;                                                    //子弹细渣
    public MeshFogControl bulletLineFog;                                                //子弹超过摄像头时的子弹后效
    public MeshFogControl airLine;                                                      //子弹飞出枪口时的高光气流
    public Transform bulletTransform;                                                   //子弹飞行过程
    public Animator animator;                                                           //子弹飞行过程 ,摄像机视角变化
    public Camera mainCam;                                                              //飞行主摄像机               
    public Camera gunCam;                                                               //子弹相机
    public Camera bgCam;                                                                //飞行子弹背景相机
    public GameObject bullet;                                                           //子弹模型
    /// <summary>
    /// Sampled with tt, which runs 0..1 over the whole sequence. It drives the _Control.w value of
    /// Mat and the bulletLineFog emission while the bullet is in flight.
    /// </summary>
    public AnimationCurve curve;

    public CameraShakeEffect shakeEffect;                                               //震动

    public Material Mat;                                                                //计算子弹穿越摄像头时的高光拖尾              
    public Vector4 ControVector;
    private float distance;                                                             //子弹飞行的实时距离
    private float maxTime;                                                              //子弹飞行总时间
    private bool isArrived;                                                             //子弹是否到达终点
    private bool isShaking;                                                             //震动
    private float shakeTimer;                                                           //震动时间
    private float timer;
    float arriveMoveMul = 0;
    #region  时间运动周期划分

    /// <summary>
    /// Relative real-time weights of the six stages: out of gun, move to animation position,
    /// animated flight, slow stop, fast zombie death and slow zombie death. eachProdusTime
    /// normalises them to fractions of realTimeDuration.
    /// </summary>
    private float[] writeProdusTime = new float[] { 0.15f, 1f, 5f, 1f, 1.5f, 0.6f };    //枪口飞出时的时间 1时序动 2动画动 3子弹飞行 4击中 5子弹击中僵尸消失时等待
    /// <summary>
    /// Time.timeScale for each stage. Stage progress is measured in scaled time, so a stage's
    /// scaled length is its real length times its scale. Each stage therefore still lasts its
    /// weight's share of realTimeDuration in real seconds.
    /// </summary>
    private float[] eachProdusTimeScale = new float[] { 0.00002f, 0.000002f, 0.001f, 0.0004f, 0.3f, 0.8f};  //在物理世界对应的缩放因子
    /// <summary>
    /// SetTarget sets this to 3 or 6. totalTime and totalFlyTime cache it on first read, so later
    /// changes do not reach them.
    /// </summary>
    private float realTimeDuration = 3f;

    private float[] _eachProdusTime;
    private float[] _eachTime;  //多阶段时间, 每一阶段的重要时间点

    float _totalFlyTime = -1;
    float _totalTime = -1;

    /// <summary>
    /// Each weight divided by their sum of 9.25; stage 2, for example, gets 5/9.25 ≈ 0.54. Computed
    /// once and cached.
    /// </summary>
    private float[] eachProdusTime   //获取多阶段时间比例
    {
        get
        {
            if (_eachProdusTime == null)
            {
                _eachProdusTime = new float[6];
                float total = 0;
                for (int i = 0; i < 6; i++)    //获取总时间
                {
                    total += writeProdusTime[i];
                }

                for (int i = 0; i < 6; i++)    // 获取每个阶段的时间比例
                {
                    _eachProdusTime[i] = (writeProdusTime[i]) / total;
                }
            }
            return _eachProdusTime;
        }
    }

    /// <summary>
    /// Scaled-time length of stages 0–3, the bullet's flight; tn reaches 1 when it has elapsed. For
    /// a 3 s sequence it is about 3*0.000584 ≈ 0.00175 scaled seconds. The value is cached once it
    /// is positive.
    /// </summary>
    private float totalFlyTime      //子弹飞行阶段的物理总时间
    {
        get
        {
            if (_totalFlyTime <= 0)
            {
                _totalFlyTime = 0;
                for (int i = 0; i <= 3; i++)
                {
                    _totalFlyTime += eachProdusTime[i] * eachProdusTimeScale[i];
                }
                _totalFlyTime *= realTimeDuration;
            }
            return _totalFlyTime;
        }
    }

    /// <summary>
    /// Scaled-time length of all six stages. For realTimeDuration 3 it is about 3*0.1011 ≈ 0.303,
    /// dominated by stages 4 and 5, whose scales are the largest.
    /// </summary>
    private float totalTime         //所有阶段的物理总时间
    {
        get
        {
            if (_totalTime <= 0)
            {
                _totalTime = 0;
                for (int i = 0; i < 6; i++)
                {
                    _totalTime += eachProdusTime[i] * eachProdusTimeScale[i];
                }
                _totalTime *= realTimeDuration;
            }
            return _totalTime;
        }
    }

#endregion

    /// <summary>
    /// Cumulative end point of each stage as a fraction of totalTime. realTimeDuration cancels out,
    /// so the values are fixed at about 0.000003, 0.000005, 0.0053, 0.0058, 0.487 and 1. Update
    /// compares tt against these to decide when a stage ends.
    /// </summary>
    private float[] eachTime        //记录多阶段时间点数组
    {
        get
        {
            if (_eachTime == null)
            {
                _eachTime = new float[6];
                for (int i = 0; i < 6; i++)    //计算多阶段时间, 每一阶段的真实时间点
                {
                    _eachTime[i] = (realTimeDuration) * eachProdusTime[i] * eachProdusTimeScale[i];
                    _eachTime[i] /= totalTime;
                }

                for (int i = 0; i < 6; i++)    //求出每个阶段的重要时间点
                {
                    if (i != 0)
                    {
                        _eachTime[i] = _eachTime[i - 1] + _eachTime[i];
                    }
                }
            }
            return _eachTime;
        }
    }

    /// <summary>
    /// SetTarget derives stopAlpha from this as 1 - 3/distance, for example 0.9 for a 30 m shot.
    /// </summary>
    private float stopDistance = 3f;             //距离僵尸多远时慢动作
    private float stopAlpha = 1;                 //量变引起的  第三阶段时开启
    private SniperBulletState currentState;
    private bool isCameraRotate = false;
    private bool isStopAlpha = false;       //是否开启慢动作
    private float realTimeCount = 0;
    private float timeCount = 0;
    bool isStopShake1 = false;      //在第四阶段开启
    float tTime = 0;

    Vector3 rotation = new Vector3(0, 0, 0);
    Vector3 direction = Vector3.zero;

    private bool debugStop = false;
    float debugTime = 0;

    Vector3 minScale = new Vector3(1,1,1);
    Vector3 maxScale = new Vector3(8,8,8);
    /// <summary>
    /// Gives each child material that uses the named shader the cubemap from GameCameraController.
    /// Reading renderer.material makes a per-renderer instance, so shared material assets are not
    /// changed.
    /// </summary>
    private void OnEnable()
    {
        MeshRenderer[] renders = this.GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < renders.Length; i++)
        {
            Material material = renders[i].material;
            if (material.shader.name.Equals("jly/jly-Weapon-LightProbe-Cube"))
            {
                material.SetTexture("_SpecCube", GameCameraController.INSTANCE.cubemap);
            }
        }
    }

    /// <summary>
    /// Starts the sequence. It turns off player control and the game's slow motion, stores the hit
    /// data and sets RealTimeScale.timeScale to 0. It moves rendering and screen effects to this
    /// object's cameras, sets Time.timeScale for stage 0 and prepares the camera animation. Update
    /// depends on direction, targetPos and realTimeDuration set here.
    /// </summary>
    public override void SetTarget(RaycastHit hit)
    {
        isCameraRotate = true;
        GameMenu.INSTANCE.SetControllerVisible(false);
        GameSlowMotion.INSTANCE.Clear();
        GameSlowMotion.INSTANCE.enabled = false;
        target = hit.collider.gameObject;
        targetNormal = hit.normal;

        originalPos = this.transform.position;
        direction = (hit.point - originalPos).normalized;
        // The aim point sits 0.25 past the surface along the shot, so the flight ends slightly
        // inside the hit object.
        targetPos = hit.point + direction * 0.25f;
        distance = Vector3.Distance(originalPos, targetPos);

        bool isFarThat = distance >= MinMaxDistance;
        if (isFarThat)
        {
            this.realTimeDuration = 6f;             //远距离击中
        }
        else
        {
            this.realTimeDuration = 3f;             //近距离击中
        }


        stopAlpha = 1.0f - stopDistance / distance;
        this.transform.LookAt(targetPos);

        GameMenu.INSTANCE.gameController.canControl = false;
        RealTimeScale.timeScale = 0.0f;


        mainCam.enabled = true;                                 //激活摄像头
        //关闭原有渲染
        GameCameraController.INSTANCE.sceneCamera.enabled = false;
        GameCameraController.INSTANCE.gunCamera.enabled = false;
        GameCameraController.INSTANCE.sceneBgCamera.enabled = false;
        GameCameraController.INSTANCE.effectCamera.enabled = false;

        // Lens flares are redrawn through mainCam while the game cameras are off.
        ProFlareBatch batch = GameObject.FindObjectOfType<ProFlareBatch>();
        if (batch != null)
        {
            batch.SwitchCamera(mainCam);
        }

        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.DisableAirEffect();
        // The game cameras are excluded from screen effects and this object's three cameras are
        // included, with mainCam on top, so the noise effect shows on the kill camera.
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ExcludeCamera(new Camera[] { 
            GameCameraController.INSTANCE.sceneCamera, 
            GameCameraController.INSTANCE.sceneBgCamera,
            GameCameraController.INSTANCE.gunCamera });

        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.EnableAirEffect();

        // Stage 0 overwrites this pose every frame, starting from the gun camera.
        mainCam.transform.position = GameCameraController.INSTANCE.sceneCamera.transform.position;

        HeroController.INSTANCE.weaponController.nowWeapon.Stop();              //开火处理

        float totalDistance = maxTime * bulletSpeed;

        hotAirObj.SetActive(false);

        bulletLineFog.SetRun(false);
        bulletFog.SetRun(false);

        isStopAlpha = false;

        //屏幕扭曲
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PushEffect(C_SCREEN_EFFECT.CEffect.ScreenNoise3, 0.1f, 1.0f);
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(CEffect.ScreenNoise3, 0.1f, 1.0f);
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.IncludeCamera(new Camera[] { this.mainCam });
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.IncludeCamera(new Camera[] { this.bgCam });
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.IncludeCamera(new Camera[] { this.gunCam });
        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.TopCamera(this.mainCam);

        ChangeState(SniperBulletState.OutGun_0);

        // Stage 0 runs at timeScale 0.00002. Update replaces the value at each stage change.
        Time.timeScale = eachProdusTimeScale[(int)currentState];        //开始慢动作

        // Offset in this object's local space that stage 1 moves the camera toward.
        original = new Vector3(0, 0.05778265F, -0.1519142F);

        //设置摄像机动画    因为子弹飞行实际距离是小于40米，所以要用动画调整摄像机镜头查看器中弹时崩溃表现
        float totalDu = realTimeDuration * eachProdusTime[(int)SniperBulletState.AnimatMove_2];

        // 确定摄像机飞行动画
        // 两种表现: 近距离会先远后近, 拉进镜头
        //          远距离会直接飞向目标, 所以摄像机在尾部
        int random = 0;
        // Integer Random.Range excludes the upper bound, so far shots pick cam1–cam3 and near
        // shots pick cam4 or cam5.
        if (isFarThat)
        {
            random = UnityEngine.Random.Range(1, 4);
        }
        else
        {
            random = UnityEngine.Random.Range(4, 6);
        }

        // Only cam3 leaves the camera unrotated. The others keep it looking at the bullet during
        // flight.
        isCameraRotate = random != 3;
        string name = "cam" + random;
        // totalDu is stage 2's real length, 3*0.54 ≈ 1.62 s for a near shot. That makes speed ≈
        // 1.85, so three seconds of clip time play out across that stage.
        animator.speed = 3f / totalDu;          //调整子弹动画飞行速度
       
        Debug.Log("name " + name + " speed " + animator.speed + " totalDu " + totalDu + " realTimeDuration " +  realTimeDuration + "  eachProdusTime " +  eachProdusTime[(int)SniperBulletState.AnimatMove_2]);
        animator.Play(name);
        // The animator is disabled so it advances only through the explicit animator.Update calls
        // in stage 2. Those calls use unscaled time rather than the near-zero Time.timeScale.
        animator.enabled = false;
    }

    Vector3 fromP, original;
    /// <summary>
    /// Each frame advances two clocks: realTimeCount in unscaled seconds and timeCount in scaled
    /// seconds. tt and tn are the normalised scaled progress over the whole sequence and over the
    /// flight. The switch moves the camera for the current stage, then the stage may advance, then
    /// the bullet and its effects update while it is still in flight.
    /// </summary>
    void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;
        realTimeCount += deltaTime;
        timeCount += Time.deltaTime;

        float t = realTimeCount / realTimeDuration;   //考虑真实时间总时间
        float tt = Mathf.Clamp01((timeCount / totalTime));   //考虑物理时间总时间
        float tn = Mathf.Clamp01((timeCount / totalFlyTime));   //考虑飞行物理时间总时间

        switch (currentState)
        {
            case SniperBulletState.OutGun_0:
                Vector3 right = Vector3.Cross(direction, Vector3.left);
                Vector3 end = originalPos - direction - 0.5f * right;
                // Stage 0 pins the kill camera to the gun camera pose and remembers that position
                // as the start of stage 1's blend.
                mainCam.transform.position = GameCameraController.INSTANCE.gunCamera.transform.position;
                mainCam.transform.rotation = GameCameraController.INSTANCE.gunCamera.transform.rotation;
                fromP = GameCameraController.INSTANCE.gunCamera.transform.position;
                break;
            case SniperBulletState.Move_AnimatPosition_1:      //通过插值恢复摄像头
                // Progress within stage 1 comes from its two boundaries in eachTime. The end point
                // is recomputed from the moving bullet transform each frame, so the blend tracks
                // the bullet.
                float m_totalTime = eachTime[(int)SniperBulletState.Move_AnimatPosition_1] - eachTime[(int)SniperBulletState.OutGun_0];
                float m_t = (tt - eachTime[(int)SniperBulletState.OutGun_0]) / m_totalTime;

                Vector3 toM = base.transform.TransformPoint(original);
                m_t = Mathf.Clamp01(m_t);
                mainCam.transform.position = Vector3.Lerp(fromP, toM, m_t);

                break;
            case SniperBulletState.AnimatMove_2:
                // Advanced by unscaled delta, because the animator is otherwise disabled.
                animator.Update(deltaTime);

                m_totalTime = eachTime[(int)SniperBulletState.AnimatMove_2] - eachTime[(int)SniperBulletState.Move_AnimatPosition_1];
                m_t = (tt - eachTime[(int)SniperBulletState.Move_AnimatPosition_1]) / m_totalTime;       //准到计算物理时间

                // The bullet object grows from scale 1 to 8 across stage 2. Vector3.Lerp clamps
                // m_t to 0..1.
                this.transform.localScale = Vector3.Lerp(minScale, maxScale, m_t);

                break;
            case SniperBulletState.Camera_Slow_Stop_3:
                animator.enabled = false;

                m_totalTime = eachTime[(int)SniperBulletState.Camera_Slow_Stop_3] - eachTime[(int)SniperBulletState.AnimatMove_2];
                m_t = (tt - eachTime[(int)SniperBulletState.AnimatMove_2]) / m_totalTime;       //准到计算物理时间


                // The camera keeps drifting along the shot at (1-m_t)*3 units per real second and
                // eases to rest as stage 3 ends, for example 1.5 units/s halfway.
                mainCam.transform.position = mainCam.transform.position + (1 - m_t) * 3 * direction * deltaTime;

                break;
            case SniperBulletState.ZombieDieFast_4:


                // The shake started on entering stage 4 stops after 0.4 real seconds, while the
                // camera pushes on at 10 units per real second.
                if (!isStopShake1)
                {
                    tTime += deltaTime;

                    if(tTime > 0.4f)
                    {
                        isStopShake1 = true;
                        shakeEffect.StopShake(2);
                    }
                }

                mainCam.transform.position += direction * deltaTime * 10;

                break;
            case SniperBulletState.ZombieDieSlow_5:

                // timer is reset to 0 on entering stage 5. Speed is minForceY*(5-timer), so 1.2
                // units/s after one second and 0 after five.
                if (timer <= 5)
                {
                    timer += Time.unscaledDeltaTime;
                    mainCam.transform.position += direction * deltaTime * minForceY * (5f - timer);
                }

                break;
            default:
                //僵尸死了
                if (timer <= 5)
                {
                    timer += Time.unscaledDeltaTime;
                    mainCam.transform.position += direction * deltaTime * 1;
                }
                break;
        }


        if (this.currentState != SniperBulletState.NULL)
        {
            // At most one stage boundary is crossed per frame. The new stage's timeScale applies
            // immediately.
            if (tt >= eachTime[(int)currentState])
            {
                if (currentState != SniperBulletState.ZombieDieSlow_5)
                {
                    SniperBulletState _s = (SniperBulletState)((int)currentState + 1);

                    ChangeState(_s);
                    Time.timeScale = eachProdusTimeScale[(int)_s];

                    if (_s == SniperBulletState.Camera_Slow_Stop_3)
                    {
                        // Entering stage 3 unparents mainCam, so its later moves are in world
                        // space and independent of the bullet.
                        airLine.SetRun(false);
                        animator.enabled = false;
                        bulletLineFog.SetRun(false);
                        this.mainCam.transform.parent = null;
                    }
                    else if (_s == SniperBulletState.ZombieDieFast_4)
                    {
                        // Entering stage 4 is the impact: trails stop, the shake starts and
                        // HitEffect from the base class applies the hit.
                        ScreenEffect.INSTANCE.ChangeEffect(CEffect.NoEffect, 0.1f, 1.0f);
                        bulletFog.SetRun(false);
                        hotAirObj.SetActive(false);

                        shakeEffect.SetOrig();
                        shakeEffect.StartShake(minForceY, minCameraDistance, 0.1f, 0.01f, 10, 40);
                        HitEffect();
                        // Code that reads bullet runs only in stages 0–3, which are over once it
                        // is destroyed.
                        GameObject.DestroyImmediate(bullet);

                        isStopShake1 = false;

                        ScreenEffect.INSTANCE.ChangeEffect(CEffect.NoEffect, 0.1f, 1.0f);
                    }
                    else if (_s == SniperBulletState.AnimatMove_2)
                    {
                        // Entering stage 2 puts gunCam on top, switches the noise effect, brings
                        // the air effect forward and turns the bullet trails on.
                        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.IncludeCamera(new Camera[] { this.gunCam });
                        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.TopCamera(this.gunCam);
                        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.ChangeEffect(CEffect.ScreenNoise0, 0.1f, 1.0f);           //失真出去


                        C_SCREEN_EFFECT.ScreenEffect.INSTANCE.TopAirEffectCamera();                                     //气流前置

                        hotAirObj.SetActive(true);
                        bulletFog.SetRun(true);
                        bulletLineFog.SetRun(true);
                        bulletFog.emitRate = 10;

                    }
                    else if (_s == SniperBulletState.ZombieDieSlow_5)
                    {
                        // Restarts the clock for stage 5's decelerating drift.
                        timer = 0;
                    }
                }
                else
                {
                    // After stage 5 the state becomes NULL and the sequence stops advancing.
                    // Time.timeScale is left at stage 5's 0.8 here.
                    ChangeState(SniperBulletState.NULL);
                }
            }
        }

        // In-flight visuals and bullet movement, limited to stages 0–3.
        if ((int)currentState <= (int)SniperBulletState.Camera_Slow_Stop_3)
        {
            float f = curve.Evaluate(tt);
            ControVector = Mat.GetVector("_Control");
            // _Control is read back and written each frame so that only w, set to 8*curve(tt),
            // changes.
            ControVector.w = 8 * f;
            Mat.SetVector("_Control", ControVector);
            bulletLineFog.emitRate = 4 * f;

            if (isCameraRotate)
            mainCam.transform.LookAt(bullet.transform);

            // Time.fixedDeltaTime is a fixed step, so the hot air turns a constant angle per frame
            // whatever the frame time.
            hotAirObj.transform.Rotate(0, 0, Time.fixedDeltaTime * 300, Space.World);
            // Uses scaled deltaTime, so the spin slows and speeds with each stage's timeScale.
            bullet.transform.Rotate(0, Time.deltaTime * rotateSpeed, 0, Space.World);

            if (tn >= 1)
            {
                Debug.Log(tt);
            }
            // tn is clamped, so the bullet stops on targetPos once the flight's scaled time has
            // elapsed.
            Vector3 newPos = Vector3.Lerp(originalPos, targetPos, tn);
            base.transform.position = newPos;
        }
    }

    /// <summary>
    /// Only stores the state. Callers set Time.timeScale for it.
    /// </summary>
    private void ChangeState(SniperBulletState state)
    {
        currentState = state;
    }

    void OnGUI1()
    {
        if (GUILayout.Button("cam1"))
        {
            animator.Play("cam1");
        }

        if (GUILayout.Button("cam2"))
        {
            animator.Play("cam2");
        }

        if (GUILayout.Button("cam3"))
        {
            animator.Play("cam3");
        }

        if (GUILayout.Button("cam4"))
        {
            animator.Play("cam4");
        }
    }
}
