/*
 * A shotgun driven by a per-frame state machine over idle, fire, reload, unequip, equip and aim.
 * Input callbacks mostly set flags or pick a state, and Update then advances the current state
 * each frame, with timers fed by UpdateRealTimeDelta while isIgnoreTimeScale is set. Reset must
 * run first: it derives clip speeds and durations, prepares the weapon and camera tweeners, and
 * starts the equip. The TweenTo overloads move the weapon and camera FOVs, and they can name a
 * method here (ReleaseRunEnd, PutDownEnd, GetUpEnd or AimEnd) that the position tweener messages
 * when the move ends. Each shot casts ten spread rays and spawns one bullet per ray.
 */
using UnityEngine;

public class GameWeaponShotGun2 : GameWeapon
{
    private enum State
    {
        IDLE,
        FIRE,
        RELOAD,
        UNEQUIP,
        EQUIP,
        AIM
    }

    /// <summary>
    /// Seconds the light projector stays on after a shot; Fire sets lightTimer to this and Update
    /// counts it down.
    /// </summary>
    private const float lightTime = 0.15f;

    /// <summary>
    /// Update reads this to choose which Process method runs.
    /// </summary>
    private State state;

    private float lightTimer;

    private TweenPosition posTweener;

    private TweenRotation rotTweener;

    private TweenFOV fovTweener;

    private TweenFOV gunFovTweener;

    /// <summary>
    /// Reset fills these in as clip length divided by clip speed. For example, a SHOOT length of
    /// 0.8 and a baseFrate of 0.4 give a fireSpeed of 2 and a fireTime of 0.4 seconds.
    /// </summary>
    private float fireTime;

    private float reloadTime;

    private float equipTime;

    private float unequipTime;

    /// <summary>
    /// When isIgnoreTimeScale is set this holds real time, and ProcessIdle, ProcessFire and
    /// ProcessAim compare it with Time.realtimeSinceStartup.
    /// </summary>
    private float lastFireTime;

    private float deltaTime;

    private float fireSpeed = 1f;

    private float reloadSpeed = 1f;

    private float equipSpeed = 1.25f;

    private float unequipSpeed = 1.25f;

    private float fireIntervalBase = 0.1f;

    private bool isIgnoreTimeScale = true;

    /// <summary>
    /// While time is slowed, the interval is divided by CommonTools.SlowTimeScale. If that were
    /// 0.5, a base of 0.4 would give 0.8. The setter stores the unscaled base.
    /// </summary>
    private float fireInterval
    {
        get
        {
            if (Time.timeScale < 1f)
                return fireIntervalBase / CommonTools.SlowTimeScale;
            else
                return fireIntervalBase;
        }
        set
        {
            fireIntervalBase = value;
        }
    }

    private void OnEnable()
    {
        // canBeAimed is cleared again each time the object is enabled.
        canBeAimed = false;
    }

    public override void Reset()
    {
        base.Reset();

        timer = 0f;
        isAimed = false;
        isFiring = false;
        // This is the clip-speed factor that makes SHOOT last baseFrate seconds.
        fireSpeed = anim["SHOOT"].length / baseFrate;
        // Halves the 45 degree FOV, takes its sine, divides by the zoom rate, then applies asin
        // and doubles to get a full angle in degrees. With baseZoomRate 2: sin 22.5° is 0.383,
        // divided by 2 is 0.191, asin gives 11.03°, so aimFov is about 22.06°.
        aimFov = Mathf.Asin(Mathf.Sin(22.5f / 360f * 2 * Mathf.PI) / baseZoomRate) * 360f / Mathf.PI;
        reloadSpeed = anim["RELOAD"].length / baseReloadTime;

        // Too fast, let it slower, or it will affect realtime timer.
        if (fireSpeed < 1f)
            anim["SHOOT"].speed = Mathf.Max(fireSpeed, 0.6f);

        // The clip speed is changed only when fireSpeed is below 1, and then never below 0.6.
        // fireTime and fireInterval here use the unclamped fireSpeed.
        fireTime = anim["SHOOT"].length / fireSpeed;
        fireInterval = anim["SHOOT"].length / fireSpeed;
        reloadTime = anim["RELOAD"].length / reloadSpeed;
        unequipTime = anim["UNEQUIP"].length / unequipSpeed;
        equipTime = anim["EQUIP"].length / equipSpeed;

        transform.localPosition = normalPos;
        transform.localEulerAngles = normalRot;

        // Reuses a tween component already on the object or adds one. It stays disabled so nothing
        // moves until TweenTo plays it.
        posTweener = GetComponent<TweenPosition>();
        if (posTweener == null)
            posTweener = gameObject.AddComponent<TweenPosition>();
        posTweener.ignoreTimeScale = true;
        posTweener.method = UITweener.Method.EaseInOut;
        posTweener.from = normalPos;
        posTweener.ResetFactor();
        posTweener.enabled = false;

        rotTweener = GetComponent<TweenRotation>();
        if (rotTweener == null)
            rotTweener = gameObject.AddComponent<TweenRotation>();
        rotTweener.ignoreTimeScale = true;
        rotTweener.method = UITweener.Method.EaseInOut;
        rotTweener.from = normalRot;
        rotTweener.ResetFactor();
        rotTweener.enabled = false;

        // Unlike the weapon tweeners, no TweenFOV is added to either camera when one is missing.
        fovTweener = GameCameraController.INSTANCE.mainCameraTrans.GetComponent<TweenFOV>();
        fovTweener.ignoreTimeScale = true;

        gunFovTweener = GameCameraController.INSTANCE.gunCamera.GetComponent<TweenFOV>();
        gunFovTweener.ignoreTimeScale = true;

        // Runs last, so the tweeners and durations are ready before Update processes EQUIP.
        Equip();
    }

    public override void FireDown()
    {
        // isFiring is set even when the shot is blocked, so a held button lets ProcessIdle switch
        // to FIRE later.
        isFiring = true;
        if (canFire)
        {
            if (currentBullet > 0)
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

        // Only a FIRE state is left here. It returns to AIM or IDLE according to isAimed, and
        // other states are untouched.
        if (state == State.FIRE)
        {
            if (isAimed)
                state = State.AIM;
            else
                state = State.IDLE;
        }
    }

    public override void ReloadClick()
    {
        // If little bullets, do not reload
        if (canReload)
        {
            // n is the reserve outside the clip. With 20 total, 5 in the clip and capacity 8, n is
            // 15 and a reload starts. With 5 total and 5 in the clip, n is 0 and nothing happens.
            int n = currentBullet - currentClipBullet;
            if (n <= 0 || currentClipBullet >= clipCapacity)
                return;
            Reload();
        }
    }

    public override void ChangeClick()
    {
        if (canChange)
        {
            Change();
        }
    }

    public override void AimClick()
    {
        // The flag flips even though Aim and ReleaseAim act only when canChangeAim holds.
        isAimed = !isAimed;

        if (isAimed)
        {
            Aim();
        }
        else
        {
            ReleaseAim();
        }
    }

    public override void SetRun()
    {
        // A reload in progress is finished through ReloadEnd before the state is forced to IDLE.
        if (state == State.RELOAD)
        {
            ReloadEnd();
        }

        aimPoint.Hide();

        // Force to release aim
        if (isAimed)
        {
            ReleaseAim();
        }

        isFiring = false;
        isAimed = false;
        isRunning = true;
        state = State.IDLE;

        // Control stays off until ReleaseRunEnd turns it back on.
        GameMenu.INSTANCE.gameController.canControl = false;

        if (HeroController.INSTANCE.weaponController.isWeaponAvailable)
            TweenTo(runPos, runRot, 45f, 0.55f, 0.3f, string.Empty);
    }

    public override void ReleaseRun()
    {
        isAimed = false;
        state = State.IDLE;
        isRunning = false;

        if (HeroController.INSTANCE.weaponController.isWeaponAvailable)
            TweenTo(normalPos, normalRot, 45f, RunTweenerTime, "ReleaseRunEnd");
    }

    public void ReleaseRunEnd()
    {
        aimPoint.Show();
        GameMenu.INSTANCE.gameController.canControl = true;
    }

    public override void PutDown(bool isInjection)
    {
        aimPoint.Hide();

        // Force to release aim
        if (isAimed)
        {
            ReleaseAim();
        }

        // Only the injection path completes a running reload.
        if (state == State.RELOAD && isInjection)
        {
            ReloadEnd();
        }

        // Set state for avoid entering running state
        isFiring = false;
        isAimed = false;
        state = State.IDLE;

        GameMenu.INSTANCE.gameController.canControl = false;

        // Only the injection path sends PutDownEnd, which starts the injection once the weapon is
        // down.
        if (isInjection)
            TweenTo(downPos, downRot, 45f, 0.3f, "PutDownEnd");
        else
            TweenTo(downPos, downRot, 45f, 0.3f, string.Empty);
    }

    public override void GetUp()
    {
        isAimed = false;
        state = State.IDLE;

        // When not running, GetUpEnd restores the aim point and control after the tween. When
        // running, the weapon goes to the run pose and control is left as it is.
        if (!isRunning)
            TweenTo(normalPos, normalRot, 45f, 0.90000004f, "GetUpEnd");
        else
            TweenTo(runPos, runRot, 45f, 0.6f, string.Empty);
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

    private void Update()
    {
        // For Achievement Pause timer
        if (Time.timeScale <= 0f && RealTimeScale.timeScale <= 0f)
        {
            if (state == State.FIRE)
                state = State.IDLE;

            return;
        }

        if (isIgnoreTimeScale)
            deltaTime = UpdateRealTimeDelta();
        else
            deltaTime = Time.deltaTime;

        // The timer is clamped at 0, so the projector stays off until the next shot sets it again.
        lightTimer -= deltaTime;
        lightTimer = Mathf.Max(0f, lightTimer);
        if (lightTimer > 0f)
        {
            lightProj.SetActive(true);
        }
        else
        {
            lightProj.SetActive(false);
        }

        switch (state)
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

    private void ProcessIdle()
    {
        // The IDLE clip resumes only after a full fireTime since the last shot, so the shot
        // animation is not cut short.
        if (Time.realtimeSinceStartup - lastFireTime >= fireTime)
        {
            anim.CrossFade("IDLE");
        }
        if (isFiring)
            state = State.FIRE;
    }

    private void ProcessFire()
    {
        if (canFire)
        {
            // While the ammo box is on, shots fire without using any bullets.
            if (GameWeaponController.isAmmoBoxOn)
            {
                Fire();
            }
            else if (currentClipBullet > 0)
            {
                // Total and clip counts drop together; currentBullet includes the clip.
                currentBullet--;
                currentClipBullet--;
                Fire();
            }
            else if (currentBullet > 0)
            {
                // An empty clip with reserve left switches straight to RELOAD.
                Reload();
            }
            else
            {
                isFiring = false;
                if (!isAimed)
                {
                    state = State.IDLE;
                }
            }
        }
        else if (Time.realtimeSinceStartup - lastFireTime >= fireInterval / 2f &&
            currentClipBullet <= 0)
        {
            if (currentBullet > 0)
            {
                Reload();
            }
            else
            {
                isFiring = false;
                if (!isAimed)
                {
                    state = State.IDLE;
                }
            }
        }
    }

    private void ProcessReload()
    {
        timer += deltaTime;
        // From 90% of reloadTime on, ReloadEnd runs every frame, including the frame that ends the
        // reload. With reloadTime 2, that starts at 1.8 seconds, the same point where canChangeAim
        // opens.
        if (timer >= reloadTime * 0.90f)
        {
            ReloadEnd();
        }
        if (timer >= reloadTime)
        {
            ReloadEnd();

            if (isFiring)
                state = State.FIRE;
            else
                state = State.IDLE;
        }
        else
        {
            // If Time paused, anim stop to. So, let the speed at 0.
            if (Time.timeScale <= 0f)
                anim["RELOAD"].speed = 0;
            else
                anim["RELOAD"].speed = reloadSpeed * (1 / Time.timeScale);

            anim.Play("RELOAD");
        }
    }

    private void ProcessUnequip()
    {
        timer += deltaTime;
        if (timer >= unequipTime)
        {
            // UnequipEnd deactivates the object only when unequipEndDelegate is set.
            UnequipEnd();
        }
        else
        {
            // If Time paused, anim stop to. So, let the speed at 0.
            if (Time.timeScale <= 0f)
                anim["UNEQUIP"].speed = 0;
            else
                anim["UNEQUIP"].speed = unequipSpeed * (1 / Time.timeScale);

            anim.Play("UNEQUIP");
        }
    }

    private void ProcessEquip()
    {
        timer += deltaTime;
        if (timer >= equipTime)
        {
            // After equipTime, control passes to Aim if aimed, otherwise to FIRE or IDLE. The
            // EQUIP clip itself was started once by Equip.
            if (isAimed)
                Aim();
            else if (isFiring)
                state = State.FIRE;
            else
                state = State.IDLE;
        }
        else
        {
            // If Time paused, anim stop to. So, let the speed at 0.
            if (Time.timeScale <= 0f)
                anim["EQUIP"].speed = 0;
            else
            {
                anim["EQUIP"].speed = equipSpeed * (1 / Time.timeScale);
                // The aim point reappears once the equip clip is half played.
                if (anim["EQUIP"].normalizedTime >= 0.5f)
                {
                    aimPoint.Show();
                }
            }
        }
    }

    private void ProcessAim()
    {
        // The AIM pose is held again once half of fireTime has passed since the last shot.
        if (Time.realtimeSinceStartup - lastFireTime >= fireTime * 0.5f)
        {
            anim.Play("AIM");
        }
    }

    private void Fire()
    {
        lightTimer = lightTime;
        GameMenu.INSTANCE.lightProj.Show(0.3f);

        // timer is reset here as well, though the FIRE path does not read it.
        timer = 0f;
        if (isIgnoreTimeScale)
            lastFireTime = Time.realtimeSinceStartup;
        else
            lastFireTime = Time.time;

        // An aimed shot starts SHOOT at 30% of the clip, skipping its opening part.
        if (!isAimed)
            anim["SHOOT"].normalizedTime = 0f;
        else
            anim["SHOOT"].normalizedTime = 0.3f;

        anim.Play("SHOOT");

        // Sample applies the first pose of the shot immediately, not on the next animation update.
        anim.Sample();

        // Create bullet
        Vector3 cameraForward = GameCameraController.INSTANCE.mainCameraTrans.forward;
        Vector3 cameraRight = GameCameraController.INSTANCE.mainCameraTrans.right;
        Vector3 cameraUp = GameCameraController.INSTANCE.mainCameraTrans.up;

        // Ten pellets per shot, each up to 50 units away.
        int bullets = 10;
        float spreadRange = 0.1f;
        float shootRange = 50f;
        for (int i = 0; i < bullets; i++)
        {
            float rangeVecx = Random.Range(-1f, 1f);
            float rangeVecy = Random.Range(-1f, 1f);

            // x times |x| keeps the sign but squares the size, so pellets cluster near the centre.
            // An input of 0.5 gives 0.025 and an input of 1 gives 0.1.
            rangeVecx *= Mathf.Abs(rangeVecx) * spreadRange;
            rangeVecy *= Mathf.Abs(rangeVecy) * spreadRange;

            Vector3 dir = cameraForward + rangeVecx * cameraRight + rangeVecy * cameraUp;

            Ray ray = new Ray(GameCameraController.INSTANCE.mainCameraTrans.position, dir);
            RaycastHit hit;
            GunBulletBase bullet = null;
            // The mask hits every layer except "2DUI".
            if (Physics.Raycast(ray, out hit,
                shootRange, ~(1 << LayerMask.NameToLayer("2DUI"))))
            {
                Transform bulletObj = Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormalShotgun")) as Transform;
                bulletObj.position = muzzleFlash.transform.position;

                bullet = bulletObj.gameObject.GetComponent<GunBulletBase>();
                // Pellets that hit get half the weapon's damage and its full power, and then aim
                // at the hit point.
                bullet.baseDmg = baseDmg / 2;
                bullet.basePower = basePower;
                bullet.SetTarget(hit);
            }
            else
            {
                Transform bulletObj = Instantiate(PrefabResources.Get("Weapon/Bullet/BulletNormalShotgun")) as Transform;
                bulletObj.position = muzzleFlash.transform.position;

                bullet = bulletObj.gameObject.GetComponent<GunBulletBase>();
                // Pellets that miss get no damage or power set here. They head along the camera's
                // forward axis for 50 units from the muzzle, not along their spread ray.
                bullet.SetTarget(cameraForward * shootRange + muzzleFlash.transform.position);
            }

            if (GameWeaponController.isDoubleDmgOn)
            {
                // With the double-damage flag on, each pellet's damage is multiplied by 3.
                bullet.baseDmg *= 3f;
            }
        }

        Transform effectFireSmoke = (Instantiate(PrefabResources.Get("Effect/FireSmoke"))) as Transform;
        effectFireSmoke.position = muzzleFlash.transform.position;
        effectFireSmoke.rotation = muzzleFlash.transform.rotation;

        // Aimed shots kick with fireForceAimed and the scope. Unaimed shots kick with fireForce
        // and the aim point.
        if (isAimed)
        {
            GameCameraController.INSTANCE.ApplyFire(fireForceAimed);
            if (scope != null)
            {
                scope.Shoot(fireForceAimed);
            }
        }
        else
        {
            GameCameraController.INSTANCE.ApplyFire(fireForce);
            aimPoint.Shoot(fireForce);
        }

        if (muzzleFlash != null)
            muzzleFlash.SetFire();

        // Below a time scale of 0.5, the slow-motion sound plays and ignores the time scale.
        if (Time.timeScale < 0.5f)
            AudioManager.INSTANCE.PlayIgnoreTimeScale("Gun/Special/shoot_slowmotion");
        else
            AudioManager.INSTANCE.Play("Gun/" + weaponName + "_Shoot");

        // Force to reload when aimed and the clip is empty
        if (isAimed && currentClipBullet <= 0 && currentBullet > 0)
        {
            Reload();
        }
    }

    private void Reload()
    {
        AudioClip audioClip = ClipManager.GetClip("Gun/" + weaponName + "_Reload");

        float speed = 1f;
        if (audioClip != null)
        {
            // The reload sound's speed is the square root of its length over reloadTime. A 2
            // second clip with a 1 second reload plays at about 1.41.
            speed = Mathf.Sqrt(audioClip.length / reloadTime);
        }

        AudioManager.INSTANCE.Play("Gun/" + weaponName + "_Reload", Vector3.zero, 1f, speed, false, true);
        // ReleaseAim sets IDLE, and the lines below then override that with RELOAD.
        ReleaseAim();

        timer = 0f;
        isAimed = false;
        isFiring = false;
        state = State.RELOAD;
    }

    private void Change()
    {
        ReleaseAim();
        aimPoint.Hide();

		isAimed = false;
        isFiring = false;
        timer = 0f;
        // ProcessUnequip picks this up and plays UNEQUIP until unequipTime has passed.
        state = State.UNEQUIP;
    }

    private void UnequipEnd()
    {
        if (unequipEndDelegate != null)
        {
            unequipEndDelegate();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// timer is not zeroed here; Reset zeroes it before calling.
    /// </summary>
    private void Equip()
    {
        anim.Play("EQUIP");
        state = State.EQUIP;

        if (aimPoint != null)
        {
            aimPoint.Show();
        }
    }

    private void Aim()
    {
        if (canChangeAim)
        {
            aimPoint.Hide();
            if (scope == null)
            {
                // Without a scope only the weapon and the FOVs move. With one, AimEnd hides the
                // weapon when the move ends.
                TweenTo(aimPos, aimRot, new Vector2(aimFov, aimGunFov), 0.3f, string.Empty);
            }
            else
            {
                TweenTo(aimPos, aimRot, new Vector2(aimFov, aimGunFov), 0.3f, "AimEnd");

                // While scopeInitialized is false, the scope is moved under the game controller
                // with an identity local transform.
                if (!scopeInitialized)
                {
                    Transform s = scope.transform;
                    s.parent = GameMenu.INSTANCE.gameController.transform;
                    s.localPosition = Vector3.zero;
                    s.localEulerAngles = Vector3.zero;
                    s.localScale = Vector3.one;
                }
                scope.Show();
            }

            state = State.AIM;
        }
    }

    public void ReleaseAim()
    {
        if (canChangeAim)
        {
            aimPoint.Show();

            // Returns both cameras to a 45 degree FOV.
            TweenTo(normalPos, normalRot, new Vector2(45f, 45f), 0.45000002f, string.Empty);
            state = State.IDLE;
            if (scope != null)
            {
                scope.Hide();
                muzzleFlash.Hide();
                SetVisible(true);
            }
        }
    }

    public void AimEnd()
    {
        SetVisible(false);
    }

    /// <summary>
    /// Tweens to. If the action is finish, the message will be sent to this weapon's game object. It will call its method.
    /// </summary>
    private void TweenTo(Vector3 position, Vector3 angles, float fov, float time, string message)
    {
        // Starting from the current pose lets a new tween take over an unfinished one without a
        // jump.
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

        // Finish messages are cleared on every tweener. Only the position tweener gets one back
        // after Play, so each move sends at most one message.
        posTweener.callWhenFinished = string.Empty;
        rotTweener.callWhenFinished = string.Empty;
        fovTweener.callWhenFinished = string.Empty;

        posTweener.delay = 0f;
        rotTweener.delay = 0f;
        fovTweener.delay = 0f;

        posTweener.Play(true);
        rotTweener.Play(true);
        fovTweener.Play(true);

        posTweener.eventReceiver = gameObject;
        posTweener.callWhenFinished = message;
    }

    /// <summary>
    /// Tweens to. One for MainCamera's FOV, the other for GunCamera's FOV. x for MainCamera's FOV, y for GunCamera's FOV
    /// </summary>
    private void TweenTo(Vector3 position, Vector3 angles, Vector2 fovs, float time, string message)
    {
        posTweener.from = transform.localPosition;
        posTweener.to = position;
        posTweener.duration = time;

        rotTweener.from = transform.localEulerAngles;
        rotTweener.to = angles;
        rotTweener.duration = time;

        fovTweener.from = GameCameraController.INSTANCE.sceneCamera.fieldOfView;
        fovTweener.to = fovs.x;
        fovTweener.duration = time;

        fovTweener.style = UITweener.Style.Once;
        fovTweener.method = UITweener.Method.EaseInOut;

        // The two-FOV variant also drives the gun camera. The single-FOV overloads leave
        // gunFovTweener as it was.
        gunFovTweener.from = GameCameraController.INSTANCE.gunCamera.fieldOfView;
        gunFovTweener.to = fovs.y;
        gunFovTweener.duration = time;

        gunFovTweener.style = UITweener.Style.Once;
        gunFovTweener.method = UITweener.Method.EaseInOut;

        posTweener.ResetFactor();
        posTweener.ResetStart();

        rotTweener.ResetFactor();
        rotTweener.ResetStart();

        fovTweener.ResetFactor();
        fovTweener.ResetStart();

        gunFovTweener.ResetFactor();
        gunFovTweener.ResetStart();

        posTweener.callWhenFinished = string.Empty;
        rotTweener.callWhenFinished = string.Empty;
        fovTweener.callWhenFinished = string.Empty;
        gunFovTweener.callWhenFinished = string.Empty;

        posTweener.delay = 0f;
        rotTweener.delay = 0f;
        fovTweener.delay = 0f;
        gunFovTweener.delay = 0f;

        posTweener.Play(true);
        rotTweener.Play(true);
        fovTweener.Play(true);
        gunFovTweener.Play(true);

        posTweener.eventReceiver = gameObject;
        posTweener.callWhenFinished = message;
    }

    /// <summary>
    /// Tweens to. If the action is finish, the message will be sent to this weapon's game object. It will call its method.
    /// </summary>
    private void TweenTo(Vector3 position, Vector3 angles, float fov, float time, float delay, string message)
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

        // Same as the first overload, except all three tweeners wait for the given delay before
        // moving.
        posTweener.delay = delay;
        rotTweener.delay = delay;
        fovTweener.delay = delay;

        posTweener.Play(true);
        rotTweener.Play(true);
        fovTweener.Play(true);

        posTweener.eventReceiver = gameObject;
        posTweener.callWhenFinished = message;
    }

    private bool canFire
    {
        get
        {
            float time;
            if (isIgnoreTimeScale)
                time = Time.realtimeSinceStartup - lastFireTime;
            else
                time = Time.time - lastFireTime;

            // A shot needs the interval to have passed and no reload, equip or unequip in
            // progress.
            return time >= fireInterval &&
                state != State.RELOAD && state != State.EQUIP && state != State.UNEQUIP;
        }
    }

    private bool canChangeAim
    {
        get
        {
            // Aim can also change during the last 10% of a reload, the same point where
            // ProcessReload starts calling ReloadEnd.
            return (state != State.RELOAD && state != State.EQUIP && state != State.UNEQUIP)
                || (state == State.RELOAD && timer >= reloadTime * 0.9f);
        }
    }

    private bool canChange
    {
        get
        {
            // Changing weapon is allowed during a reload, and Change then replaces RELOAD with
            // UNEQUIP.
            return state != State.EQUIP && state != State.UNEQUIP;
        }
    }

    private bool canReload
    {
        get
        {
            return state != State.EQUIP && state != State.UNEQUIP && state != State.RELOAD;
        }
    }

}
