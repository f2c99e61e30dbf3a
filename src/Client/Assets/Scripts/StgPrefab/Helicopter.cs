/*
 * Animates a helicopter each frame: it spins the rotors, runs a spring sway on dampNode, loops an
 * engine sound that pauses with the game, and moves the body through a Stay/Move state machine.
 * MoveToPosition sets a target and switches to Move. Update then calls MoveToPoint (turn and fly
 * nose-first) or SlidToPoint (drift straight at the target) until within 2 units, returns to Stay
 * and runs the end callback once. The position and rotation fields hold the integrated pose and
 * are copied onto the transform each frame in both states. AdivceSpeed and AdivceDirectionSpeed
 * are the shared speed and turn-rate controllers.
 */
using UnityEngine;
using System;
using LitJson;

public class Helicopter : StgPrefabAbs
{
    public Transform propellor;
    public Transform propellorSmall;
    public Transform dampNode;
    public Transform heroPosition;
    public Transform focusCenter;
    public HelicopterSmoke smoke;

    private STATE state = STATE.Stay;
    private float time = 0;
    /// <summary>
    /// Linear speed in units per second, shared by moving, sliding and idling; MoveToPosition
    /// resets it to 0.
    /// </summary>
    public float speed;
    /// <summary>
    /// Integrated Euler angles (x pitch, y yaw, z roll), written to the transform every frame.
    /// </summary>
    public Vector3 rotation;
    private Vector3 _PATH_rotationV3;

    private Vector3 rotSpeed = new Vector3(0, 360, 0);
    #region 缓冲相关参数
    /// <summary>
    /// Spring state for the dampNode sway: values and their velocities, pulled toward zero in
    /// UpdateDampRotation.
    /// </summary>
    private Vector3 _PATH_dampRotation;//尾部缓动的角度
    private Vector3 _PATH_dampRotationSpeed;//尾部缓动自身加速度
    private float _PATH_dampK = 0.05f;
    private float _PATH_dampK1 = 0.1f;
    private Vector3 _PATH_dampPosition;
    private Vector3 _PATH_dampPositionSpeed;//尾部缓动自身加速度
    private float _PositinDamp = 0.01f;
    #endregion
    /// <summary>
    /// 杆子左移
    /// </summary>
    private Quaternion _PATH_left = Quaternion.Euler(new Vector3(0, 90, 0));
    /// <summary>
    /// Yaw rate in degrees per second, steered while moving and while turning in place in Stay.
    /// </summary>
    private float _PATH_rotateYSpeed;
    private bool _PATH_isLastAdd = false;
    /// <summary>
    /// Authoritative world position. It is never read back from the transform, so whatever it holds
    /// is where the next frame places the helicopter.
    /// </summary>
    public Vector3 position;
    private const int PointType_NOMARL = 0;
    private const int PointType_THROW = 1;
    private const int PointType_SNARL = 2;
    /// <summary>
    /// 自由移动
    /// </summary>
    private const int PointTYPE_FREE = 3;
    #region 处理位置信息相关参数 当前改到飞机直接处理

    //0:代表现在悬停在原地 1：开始准备飞机，2：准备目的地，3：小小稍歇 4：大停留 5:飞机离场退出
    private const int _PATH_Start = 1;
    private const int _PATH_DEST = 2;
    private const int _PATH_LittleStay = 3;
    private const int _PATH_STAY = 4;
    private const int _PATH_FLYOUT = 5;

    /// <summary>
    /// 是否是滑动点
    /// </summary>
    public bool isSlide;

    private AudioSource audioSource;


    #endregion
    void Start()
    {
        // Non-zero starting velocities set the sway going.
        _PATH_dampRotationSpeed = new Vector3(0.5f, 0, 1.5f);
        _PATH_dampPositionSpeed = new Vector3(0.25f, 0.5f, 0.25f);
        state = Helicopter.STATE.Stay;
        // Unparented so the smoke no longer moves or turns with the helicopter.
        smoke.transform.parent = null;
        // OnDestroy removes the looping sound's object.
        if (Profile.soundEnable)
        {
            audioSource = AudioManager.INSTANCE.Play("Bg/helicopter", Vector3.zero, true);
        }
    }

    void OnDestroy() {
        if (audioSource != null) {
            Destroy(audioSource.gameObject);
        }
    }

    public override string GetInfo()
    {
        return "format:  isCircle,isBornOnHelicopter    example:0,0  means !isCircle, !born on helicopter,  1,1 means isCircle, is on plane   ";
    }
    //还原尾翼
    private void UpdateDampRotation()
    {
        // Runs only at normal time scale, so the sway freezes when slowed or paused. Each value
        // moves by velocity·deltaTime, then its velocity changes by −value·K per frame, not scaled
        // by deltaTime and with no damping term. For example, K 0.05 and an angle of 2 lower the
        // velocity by 0.1.
        if (Mathf.Abs(Time.timeScale - 1) < 0.01f)
        {
            _PATH_dampRotation.x = _PATH_dampRotation.x + _PATH_dampRotationSpeed.x * Time.deltaTime;
            //速度不断减小 使速度不断向0靠拢
            _PATH_dampRotationSpeed.x = _PATH_dampRotationSpeed.x + (0 - _PATH_dampRotation.x) * _PATH_dampK;
            //转动
            _PATH_dampRotation.z = _PATH_dampRotation.z + _PATH_dampRotationSpeed.z * Time.deltaTime;
            _PATH_dampRotationSpeed.z = _PATH_dampRotationSpeed.z + (0 - _PATH_dampRotation.z) * _PATH_dampK1;
            //应用到变换矩阵上面
            dampNode.localEulerAngles = _PATH_dampRotation;

            _PATH_dampPosition.x = _PATH_dampPosition.x + _PATH_dampPositionSpeed.x * Time.deltaTime;
            _PATH_dampPositionSpeed.x = _PATH_dampPositionSpeed.x + (0 - _PATH_dampPosition.x) * _PositinDamp;
            _PATH_dampPosition.y = _PATH_dampPosition.y + _PATH_dampPositionSpeed.y * Time.deltaTime;
            _PATH_dampPositionSpeed.y = _PATH_dampPositionSpeed.y + (0 - _PATH_dampPosition.y) * _PositinDamp;
            _PATH_dampPosition.z = _PATH_dampPosition.z + _PATH_dampPositionSpeed.z * Time.deltaTime;
            _PATH_dampPositionSpeed.z = _PATH_dampPositionSpeed.z + (0 - _PATH_dampPosition.z) * _PositinDamp;
            dampNode.localPosition = _PATH_dampPosition;
        }
    }

    private void ChangeState(STATE fstate)
    {
        state = fstate;
    }

    void Update()
    {
        if (Time.timeScale <= 0) {
            if (audioSource != null && audioSource.isPlaying) {
                audioSource.Pause();
            }
        } else {
            if (audioSource != null && !audioSource.isPlaying) {
                audioSource.Play();
            }
        }
        rotSpeed.y = 400 * Time.deltaTime;
        propellor.Rotate(rotSpeed);
        propellorSmall.Rotate(rotSpeed);
        UpdateDampRotation();
        switch (state)
        {
            case STATE.Move:
                // Arrival means within 2 units. The callback is cleared after it runs, so a
                // callback that starts a new move through MoveToPosition loses that move's end
                // action.
                if (isSlide ? SlidToPoint(moveTarget) : MoveToPoint(moveTarget))
                {
                    ChangeState(STATE.Stay);
                    if (moveEndAction != null)
                    {
                        moveEndAction();
                        moveEndAction = null;
                    }
                }
                break;
            case STATE.Stay:
                OnIdle();
                // Turning in place: the unsigned angle to the target heading takes the sign of the
                // cross product's y, which is positive when the target lies to the right. That
                // signed angle drives the yaw rate.
                if (isMoveRotate)
                {
                    Vector3 fwd = moveTargetRotation * Vector3.forward;
                    float angle = Vector3.Angle(transform.forward, fwd);
                    float addAngle = Mathf.Clamp(angle / 2f, 0, 40) * Time.deltaTime;
                    if (Vector3.Cross(transform.forward, fwd).y < 0)
                    {
                        angle = -angle;
                    }
                    AdivceDirectionSpeed(50, 50, 70, angle, ref _PATH_rotateYSpeed);
                    rotation.y = rotation.y + _PATH_rotateYSpeed * Time.deltaTime;
                    transform.eulerAngles = rotation;
                }
                break;
            case STATE.Falling:

                break;
        }
    }

    public void HelicopterFall()
    {
    }

    private float circlePercent = 0;

    private Vector3 moveTarget;
    private Quaternion moveTargetRotation;
    private bool isMoveRotate;
    public Action moveEndAction;
    public float currentMaxSpeed;
    private Vector3 lastMoveDir;
    public void MoveToPosition(Vector3 position, Vector3 rotation, float maxSpeed,
        bool isSlide, bool fisMoveRotate, Action endAction)
    {
        this.currentMaxSpeed = Mathf.Max(maxSpeed,2);
        moveTarget = position;
        moveTargetRotation = Quaternion.Euler(rotation);
        this.isMoveRotate = fisMoveRotate;
        this.moveEndAction = endAction;

        this.isSlide = isSlide;
        speed = 0;//speed需要重置否则point移动会有问题

        ChangeState(STATE.Move);
        //是否滑动 isSlide
        if (Vector3.Distance(position, transform.position) < 20) {
            this.isSlide = true;
        }
    }

    bool MoveToPoint(Vector3 fposition)
    {
        Vector3 moveVector = fposition - transform.position;

        Vector3 direction = moveVector;
        float distance = direction.magnitude;

        Vector3 relative = transform.InverseTransformDirection(moveVector).normalized;
        Vector3 relative2 = relative;
        relative2.y = 0;
        float angle = Vector3.Angle(relative2, Vector3.forward);
        // Close in, speed falls by at most 8 per second but is raised to at least half the
        // distance clamped to 3..20. At distance 10 that floor is 5.
        if (distance < 30)
        {
            //靠近的时候离开的不要那么快
            speed = Mathf.Max(Mathf.Clamp(distance / 2, 3, 20), speed - 8 * Time.deltaTime);
        }
        else
        {
            // Farther out, the speed cap drops with heading error: a max of 30 with the target 90°
            // off gives 30 − 18 = 12, and the cap never goes below 2.
            AdivceSpeed(10, 10, 5, Mathf.Max((currentMaxSpeed - angle / 5), 2), distance, ref speed);
        }
        UpdateMovePositionRotation(moveVector);
        lastMoveDir = transform.forward;
        if (distance <= 2)
        {
            return true;
        }
        return false;
    }

    private void UpdateMovePositionRotation(Vector3 dir)
    {
        //传入dir 面向相对于螺旋桨的方向dir
        _PATH_rotationV3.x = _PATH_rotationV3.y = _PATH_rotationV3.z = 0;
        Vector3 dirNormal = dir.normalized;
        Vector3 relative = transform.InverseTransformDirection(dir).normalized;
        Vector3 horizon = relative;//水平方向
        horizon.y = 0;
        Vector3 tagDir = dir;
        tagDir.y = 0;
        // Yaw is steered only while the target is over 5 units away horizontally; otherwise the
        // rate decays by 10% per frame. The signed error is positive when the target lies to the
        // right.
        if (horizon.magnitude > 0 && tagDir.magnitude > 5)
        {
            horizon.Normalize();
            float hpOffsetForward = Vector3.Angle(horizon, Vector3.forward);
            if (Vector3.Cross(Vector3.forward, horizon).y <= 0)
            {
                hpOffsetForward = -hpOffsetForward;
            }
            AdivceDirectionSpeed(30, 30, 60, hpOffsetForward, ref _PATH_rotateYSpeed);
        }
        else
        {
            _PATH_rotateYSpeed = _PATH_rotateYSpeed * 0.9f;
        }

        // Pitch eases toward 0.8·speed. Roll eases toward −30 times the local sideways component,
        // with its step capped above by speed.
        _PATH_rotationV3.x = ((speed * 0.8f) - rotation.x) * Time.deltaTime;
        _PATH_rotationV3.z = Mathf.Min((-30 * relative.x - rotation.z), speed) * Time.deltaTime;

        rotation.y += _PATH_rotateYSpeed * Time.deltaTime;
        rotation.x += _PATH_rotationV3.x;
        rotation.z += _PATH_rotationV3.z;

        //y向家的速度与垂直向角度成一定关系
        if (Mathf.Abs(dirNormal.y) < 0.2f) {
            // For a nearly level target, the horizontal part of the motion comes from the current
            // forward vector. The helicopter therefore flies along its heading and curves in
            // rather than sliding sideways.
            Vector3 scVector = transform.forward;
            dirNormal.x = scVector.x;
            dirNormal.z = scVector.z;
        }
        position = position + speed * dirNormal * Time.deltaTime;

        transform.eulerAngles = rotation;
        transform.position = position;
    }

    bool SlidToPoint(Vector3 fposition)
    {
        Vector3 moveVector = fposition - transform.position;
        Vector3 direction = moveVector;
        float distance = direction.magnitude;

        // Position advances with last frame's speed; the speed update follows.
        UpdateSlidPositionRotation(moveVector);

        // Inside 15 units, a speed of 4 or more drops by 5 per second plus 1 per unit above 10,
        // floored at 4. For example, a speed of 16 drops by 11 per second.
        float speedMul = Mathf.Max(speed - 10, 0);
        if (distance < 15)
        {
            if (speed < 4)
            {
                AdivceSpeed(2, 3, 4, 4, distance, ref speed);
            }
            else
            {
                speed = speed - (5 + speedMul) * Time.deltaTime;
                speed = Mathf.Max(speed, 4);
            }
        }
        else
        {
            AdivceSpeed(2, 3, 4, currentMaxSpeed, distance, ref speed);
        }

        if (distance <= 2)
        {
            return true;
        }
        return false;
    }

    private void UpdateSlidPositionRotation(Vector3 dir)
    {
        _PATH_rotationV3.x = _PATH_rotationV3.y = _PATH_rotationV3.z = 0;
        Vector3 dirNormal = dir.normalized;
        Vector3 localDir = this.transform.forward;
        localDir.y = 0;
        // Expresses the move direction in a level frame yawed like the helicopter, so x is
        // sideways and z is forward.
        Quaternion localQuat = Quaternion.LookRotation(localDir);
        Vector3 forwardVector = Quaternion.Inverse(localQuat) * dirNormal;
        Vector3 forwardNow = forwardVector * speed;
        // Roll leans toward −1.4·sideways speed and pitch toward forward speed, changing by at
        // most 20 and 10 degrees per second respectively.
        _PATH_rotationV3.z = Mathf.Clamp((-forwardNow.x * 1.4f - rotation.z), -20, 20) * Time.deltaTime;
        _PATH_rotationV3.x = Mathf.Clamp((forwardNow.z - rotation.x), -10, 10) * Time.deltaTime;
  
        rotation = rotation + _PATH_rotationV3;
        // Sliding moves straight along the target direction without yawing; the direction is kept
        // for coasting in OnIdle.
        position = position + speed * dirNormal * Time.deltaTime;
        lastMoveDir = dirNormal;
        transform.eulerAngles = rotation;
        transform.position = position;
    }

    private void OnIdle()
    {
        // Speed bleeds off at 10 per second while drifting along the last move direction. Pitch
        // and roll ease back toward level, and yaw is left as is.
        speed = Mathf.Max(0,speed - 10 * Time.deltaTime);
        position = position + speed * lastMoveDir * Time.deltaTime;

        _PATH_rotationV3.x = ( 0- rotation.x) * Time.deltaTime;
        _PATH_rotationV3.z = (0 - rotation.z) * Time.deltaTime;

        rotation.x = rotation.x + _PATH_rotationV3.x;
        rotation.z = rotation.z + _PATH_rotationV3.z;
        transform.eulerAngles = rotation;
        transform.position = position;
    }
    /// <summary>
    /// 根据距离计算速率的变量
    /// </summary>
    public void AdivceSpeed(float maxAcceAdd, float maxAcceDelete, float minSpeed, float maxSpeed, float distance, ref float currentSpeed)
    {
        float _tmpSpeed = currentSpeed;
        // Compares v·(v/maxAcceDelete)²/2 with the distance. For example, v 6 and maxAcceDelete 3
        // give 12, so within 12 units it brakes (not below minSpeed) and otherwise accelerates
        // (not above maxSpeed). Both steps scale with the distance clamped to 0.2..1.
        float tmp = (currentSpeed / maxAcceDelete);
        float minAddSpeedTime = currentSpeed * tmp * tmp / 2;
        if (minAddSpeedTime >= distance)
        {
            _tmpSpeed -= (maxAcceDelete * Mathf.Clamp(distance,0.2f, 1) * Time.deltaTime);
            if (_tmpSpeed < minSpeed)
            {
                _tmpSpeed = minSpeed;
            }
            _PATH_isLastAdd = false;
        }
        else if (minAddSpeedTime < distance)
        {
            _tmpSpeed += (maxAcceAdd * Mathf.Clamp(distance, 0.2f, 1) * Time.deltaTime);
            if (_tmpSpeed > maxSpeed)
            {
                _tmpSpeed = maxSpeed;
            }
            _PATH_isLastAdd = true;
        }
        currentSpeed = _tmpSpeed;
    }
    /// <summary>
    /// 根据角度差计算旋转速率的变量
    /// </summary>
    public void AdivceDirectionSpeed(float maxAcceAdd, float maxAcceDelete, float maxSpeed, float distance, ref float currentSpeed)
    {
        float _tmpSpeed = currentSpeed;
        // distance is a signed angle error in degrees. Under 2 the rate stops; under 5 it becomes
        // half the error, so 3 gives 1.5.
        if (Mathf.Abs(distance) < 2)
        {
            _tmpSpeed = 0;
        }
        else if (Mathf.Abs(distance) < 5)
        {
            _tmpSpeed = distance / 2;
        }
        else if (distance * currentSpeed < 0)
        {
            _tmpSpeed -= (maxAcceAdd * Time.deltaTime * MeshBakerUtil.COne(_tmpSpeed));
        }
        else
        {
            // Applies the same stopping test as AdivceSpeed, on magnitudes. If the figure reaches
            // the error, the rate is reduced, and a non-negative rate is held at 0 rather than
            // flipping. Otherwise the rate grows with the error clamped to 0.1..1 and is limited
            // once its size passes maxSpeed.
            float tmp = Mathf.Abs(currentSpeed / maxAcceDelete);
            float minAddSpeedTime = currentSpeed * tmp * tmp / 2;
            if (Mathf.Abs(minAddSpeedTime) >= Mathf.Abs(distance))
            {
                bool isPositvie = _tmpSpeed >= 0;
                _tmpSpeed -= (maxAcceDelete * Time.deltaTime * MeshBakerUtil.COne(_tmpSpeed));
                if (isPositvie && _tmpSpeed < 0)
                {
                    _tmpSpeed = 0;
                }
            }
            else
            {
                _tmpSpeed += (maxAcceAdd * Mathf.Clamp(Mathf.Abs(distance), 0.1f, 1) * Time.deltaTime) * MeshBakerUtil.COne(_tmpSpeed);
                if (Mathf.Abs(_tmpSpeed) > maxSpeed)
                {
                    _tmpSpeed = MeshBakerUtil.COne(_tmpSpeed) * maxSpeed;
                }
            }
        }
        currentSpeed = _tmpSpeed;
    }

    public void AdivceDirectionSpeed(float distance, ref float currentSpeed)
    {
        // Moves the rate halfway toward half the error: rate 10 and error 30 give (10 + 15) / 2 =
        // 12.5.
        currentSpeed = (currentSpeed * 1 + distance / 2) / 2;
    }

    public void MoveHero()
    {
        // Turns off the hero's agent, then parents the hero to heroPosition with zero local offset
        // and rotation so it rides along. The main camera's local rotation is reset as well.
        HeroController.INSTANCE.agent.enabled = false;
        HeroController.INSTANCE.transform.parent = heroPosition;
        HeroController.INSTANCE.transform.localPosition = Vector3.zero;
        HeroController.INSTANCE.transform.localRotation = Quaternion.identity;

        GameCameraController.INSTANCE.mainCameraTrans.localRotation = Quaternion.identity;
    }

    public enum STATE
    {
        Stay,
        Move,
        Falling,
        Die,
    }
}
