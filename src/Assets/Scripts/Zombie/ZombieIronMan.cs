/*
 * Drives a heavy zombie that walks up to its target, stops within 5 units and swings on a fixed
 * interval, with camera shake and sound fired from animation events. Update calls the base update,
 * then dispatches idle, move or attack; idle hands off to move at once, and attack drops back to
 * idle when the target has moved far from the agent's destination, which makes move repath. Hits
 * slow it, can trigger a one-off injured reaction once hp falls to half its starting value, and
 * wake other zombies. The attack event damages either the hero or a zombie target found by
 * position and sprays blood from both hand bones on the UI.
 */
using UnityEngine;

public class ZombieIronMan : ZombieAbs
{

    private const float attackedMoveDelay = 3f;

    private Transform leftHandTrans, rightHandTrans;

    /// <summary>
    /// Set in SetProp to half the hp present at Start; the injured reaction in Hit can only trigger
    /// at or below it.
    /// </summary>
    private float injuredHp = 100;

    private void Start()
    {
        SetProp();
    }

    //初始化
    public virtual void SetProp()
    {
        dangerLevel = 10;     
        state = STATE_IDLE;
        desireSpeed = Random.Range(1f, 1f);
        acc = Random.Range(1f, minAttackedInterval);
        attackDistance = 5f;
        slowdownDistance = 5.5f;
        injuredHp = hp / 2;
        // Hand bones are looked up by name for ShowAttackBlood; if none matches, the field stays
        // null.
        Transform[] ts = GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i].name.Equals("Bip001 R Hand"))
            {
                rightHandTrans = ts[i];
            }
            if (ts[i].name.Equals("Bip001 L Hand"))
            {
                leftHandTrans = ts[i];
            }
        }

        ShadowProjector projector = GetComponent<ShadowProjector>();
        projector.ShadowSize = 5;
    }

    //游戏帧
    public override void Update()
    {
        base.Update();
        if (hp <= 0)
            return;

        switch (state)
        {
            case STATE_IDLE:
                ProcessIdle();
                break;
            case STATE_MOVE:
                ProcessMove();
                break;
            case STATE_ATTACK:
                ProcessAttack();
                break;
        }
    }

    // *************************************************状态*************************
    //待机
    protected override void ProcessIdle()
    {
        state = STATE_MOVE;
        //出现的第一次会走路的时候发声
        ZombieAudioManager.Play("Zombie/zironman/wander", ZombieAudioType.WALK);
    }

    //走路
    protected override void ProcessMove()
    {
        if (agent == null || !agent.enabled)
            return;
        Transform tar = target;
        if (tar == null)
        {
            tar = HeroController.INSTANCE.transform;
            target = tar;
        }

        if (Vector3.Distance(tar.position, agent.destination) > repathDistance)
            agent.SetDestination(tar.position);
        float distance = Vector3.Distance(tar.position, transform.position);
        if (distance <= attackDistance)
        {
            agent.Stop();

            if (startAttackInterval <= 0f)
            {
                timer = 0;
                anim.CrossFade("ATTACK", 0.1f);
            }
            else
            { 
                // Presets the timer so the first swing in ProcessAttack comes startAttackInterval
                // seconds from now; e.g. attackInterval 3 and startAttackInterval 1 start it at 2.
                timer = attackInterval - startAttackInterval;
            }

            currentSpeed = 0;
            anim.SetFloat("Speed", 0);

            state = STATE_ATTACK;
        }
        else if (distance <= slowdownDistance)
        {
            // In the band between 5 and 5.5 units the approach sound plays once and speed is left
            // as it is.
            if (!isSlowDownThreatened)
            {
                isSlowDownThreatened = true;                
                ZombieAudioManager.Play("Zombie/zironman/born", ZombieAudioType.APPROACH);
            }
        }
        else
        {
            // Speeds up by acc per second, capped at desireSpeed.
            currentSpeed += acc * Time.deltaTime;
            currentSpeed = Mathf.Min(currentSpeed, desireSpeed);
            anim.SetFloat("Speed", currentSpeed);
        }

        walkSoundTimer = walkSoundTimer + Time.deltaTime;
        if (walkSoundTimer >= walkSoundInterval)
        {
            walkSoundTimer = 0;
            // Each walk sound picks a new random gap of 0.5 to 4 seconds before the next one.
            walkSoundInterval = Random.Range(0.5f, 4f);
            ZombieAudioManager.Play("Zombie/zironman/wander", ZombieAudioType.WALK);
        }            
    }
    
    //攻击
    protected override void ProcessAttack()
    {
        timer += Time.deltaTime;
        Transform tar = target;
        if (tar == null)
            tar = HeroController.INSTANCE.transform;

        //重新寻路
        if (Vector3.Distance(tar.position, agent.destination) > repathDistance)
        {
            anim.SetBool("Attack", false);
            // Idle switches straight back to move next frame, and move then repaths; the rest of
            // this frame's turn and swing still runs.
            state = STATE_IDLE;
        }

        Vector3 forward = tar.position - transform.position;
        forward.y = 0;
        Quaternion targetRotation = Quaternion.LookRotation(forward);
        // Using deltaTime as the slerp factor gives a gradual turn rather than snapping to face
        // the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
        if (timer >= attackInterval)
        {
            timer = 0f;
            anim.CrossFade("ATTACK", 0.1f);
        }
    }
    

    // ******** Callback *********************
    //被打后超过3s且在走路状态时，按动画速度强制行走，防止动画bug
    void OnAnimatorMove()
    {
        // Because this method exists, the script rather than the Animator applies root motion;
        // within 3 s of an injured reaction the zombie is not moved here.
        if (!isDead && state == STATE_MOVE && (Time.time - lastAttackedTime) >= attackedMoveDelay)
        {
            Vector3 pos = transform.position;
            pos += anim.GetFloat("Speed") * Time.deltaTime * transform.forward;
            transform.position = pos;
        }
    }

    //僵尸的脚步
    public void AnimatorStep()
    {
        GameCameraController.INSTANCE.cameraShake.StartShake(0, 0.05f, 0,0.1f,10,3);
        AudioManager.INSTANCE.Play("Zombie/zironman/step");
    }

    //僵尸攻击
    public void AnimatorAttack()
    {
        lastAttackTime = Time.time;
        // Only the x of attackForce is kept, flipped and scaled by 1.5, so an x of 2 pushes the
        // camera by -3.
        Vector3 atk = attackForce;
        atk.y = 0;
        atk.z = 0;
        atk *= -1.5f;
        if (target == null || target == HeroController.INSTANCE.transform)
        {
            GameCameraController.INSTANCE.ApplyForce(atk);
            //游戏内
            HeroController.INSTANCE.Hit(attackDmg, false);
            ShowAttackBlood(0, false, 0f);
        }
        else 
        {
            // A non-hero target is found by this zombie's position and only hit if the lookup
            // returns one.
            ZombieTarget zt = ZombieTarget.Get(transform.position);
            if (zt != null) zt.Hit(attackDmg);
        }
        
        ZombieAudioManager.Play("Zombie/zironman/attack", ZombieAudioType.ATTACK);
    }

    public void AnimatorAttackEnd()
    {
        GameCameraController.INSTANCE.cameraShake.StartShake(0, 0.1f, 0,0.1f,10,3);
    }
	public void AnimatorDieGround()
	{
		AudioManager.INSTANCE.Play("Zombie/zironman/die_ground");
		GameCameraController.INSTANCE.cameraShake.StartShake(0, 0.2f, 0, 0.1f, 10, 5);
	}

    /// <summary>
    /// The dir, isMirror and angle arguments are not used; blood appears at both hands instead.
    /// </summary>
    public override void ShowAttackBlood(int dir, bool isMirror, float angle)
    {
        // Viewport coordinates shifted by 0.5 put the screen centre at 0 and the edges at -0.5 and
        // 0.5.
        Vector3 leftRelativeScreen = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(leftHandTrans.position) - new Vector3(0.5f, 0.5f, 0);
        Vector3 rightRelativeScreen = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(rightHandTrans.position) - new Vector3(0.5f, 0.5f, 0);

        UIRoot root = GameMenu.INSTANCE.GetComponent<UIRoot>();
        // Scales screen pixels to UI units; with a 1080-pixel-high screen and activeHeight 720, a
        // hand at viewport x 0.75 on a 1920-wide screen lands at 0.25 × 1280 = 320.
        float ratio = (float)root.activeHeight / Screen.height;
        float w = Screen.width * ratio;
        float h = Screen.height * ratio;
        Vector3 attackPosL = new Vector3(w * leftRelativeScreen.x, h * leftRelativeScreen.y, leftRelativeScreen.z);
        Vector3 attackPosR = new Vector3(w * rightRelativeScreen.x, h * rightRelativeScreen.y, rightRelativeScreen.z);
        ZombieAttackBlood.Show("Effect/ZombieAttack", attackPosL, 0, Random.Range(-5f, 5f));
        ZombieAttackBlood.Show("Effect/ZombieAttack", attackPosR, 0, Random.Range(-5f, 5f));
    }

    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce,float basePower)
    {
        // Hp is reduced before the dead check, so hits on a corpse still lower it while only
        // showing the flash.
        hp -= dmg;
        if (isDead || HeroController.INSTANCE.isLoaded)
        {
            SetMultiImage(0.1f);
            return;
        }
            
        // Each hit trims speed by about 1%, only while above a third of desireSpeed, and never
        // below 0.15.
        if (currentSpeed > desireSpeed / 3f)
        {
            currentSpeed /= 1.01f;
            currentSpeed = Mathf.Max(0.15f, currentSpeed);
            anim.SetFloat("Speed", currentSpeed);
        }

        float zoomRate = 0.1f;

        // The injured reaction needs a near head-on hit (blend x under 0.2) and hp at or below
        // injuredHp; an Injured value of 0.5 or more set here blocks later reactions.
        if (Mathf.Abs(attackedBlend.x) < 0.2f && hp <= injuredHp && anim.GetFloat("Injured") < 0.5f)
        {
            // Starts the 3-second window during which OnAnimatorMove stops pushing the zombie
            // forward.
            lastAttackedTime = Time.time;
            anim.SetFloat("Injured", Random.Range(attackedSeedMax, 1f));
            anim.CrossFade("ATTACKED", 0.15f);

            ZombieAudioManager.Play("Zombie/zironman/attacked", ZombieAudioType.HIT);
        }

        SetMultiImage(zoomRate);
        StgZombieBornDealer.WakeUpAllZombies();
    }    

    public override void PlayDieAnim()
    {
        GameMenuKillSpecialEffect.Show("ironman");
        GameUIGoldBoomEffect.Show(GameMenu.INSTANCE.effect2PanelTrans, 15, new Vector3(0, 120, 0));
        anim.CrossFade("DIE", 0.15f);
        // Death playback speed is randomised between attackedSeedMax and 1.
        anim.speed = Random.Range(attackedSeedMax, 1f);

        ZombieAudioManager.Play("Zombie/zironman/die", ZombieAudioType.HIT);
    }
}
