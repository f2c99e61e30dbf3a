/*
 * Spawns a zombie that drops from above, lands on the navigation mesh, lies there for a while and
 * then gets up before joining the usual idle, move and attack cycle. SetProp, run from Start,
 * picks the fall animator controller and random speeds and finds the landing height. Update then
 * moves through the fall, ground and stand states and hands the rest to the shared state handlers.
 * The isStand flag is set only when the stand phase ends. It decides whether hits can play the
 * ATTACKED reaction and which death animation is used.
 */
using System;
using UnityEngine;

// 倒地后往上爬
public class ZombieFallStand : ZombieAbs
{
    /// <summary>
    /// Fall stages run in order, fall then ground then stand, before the zombie switches to
    /// STATE_IDLE.
    /// </summary>
    public const int STATE_FALL = 10;
    public const int STATE_FALL_GROUND = 11;
    public const int STATE_STAND = 12;

    /// <summary>
    /// Downward speed, which starts at zero and is raised each frame by ProcessFall.
    /// </summary>
    protected float fallSpeed;

    protected Vector3 fallPoint = Vector3.zero;

    /// <summary>
    /// Seconds spent lying down after landing; SetProp replaces this default with a random value
    /// from 1 to 3.
    /// </summary>
    private float groundTime = 2;

    private void Start()
    {
        SetProp();
    }

    private bool isStand = false;

    public virtual void SetProp()
    {
        // The agent stays off while ProcessFall moves the transform by hand, and it is turned on
        // at landing.
        agent.enabled = false;
        isMirror = false;
        // The integer Random.Range with equal bounds returns that bound, so type is 2 and, with
        // isMirror false, the controller is CommonFall2.
        int type = UnityEngine.Random.Range(2, 2);
        anim.runtimeAnimatorController = LocomotionResources.Get("CommonFall" + type + (isMirror ? "Mirror" : string.Empty));
        state = STATE_FALL;
        desireSpeed = UnityEngine.Random.Range(1f, 2f);
        anim.SetFloat("MoveType", UnityEngine.Random.Range(0f, 1f));
        acc = UnityEngine.Random.Range(2f, 3f);
        anim.speed = UnityEngine.Random.Range(0.9f, 1.1f);
        groundTime = UnityEngine.Random.Range(1f, 3f);
        NavMeshHit hit;
        // The landing height comes from the nearest navmesh point within 100 units of the spawn
        // position.
        var rs = NavMesh.SamplePosition(transform.position, out hit, 100, NavMesh.AllAreas);
        fallPoint = hit.position;
    }

    public override void Update()
    {
        base.Update();

        if (hp <= 0)
        {
            return;
        }

        switch (state)
        {
            case STATE_FALL:
                ProcessFall();
                break;
            case STATE_FALL_GROUND:
                ProcessFallGround();
                break;
            case STATE_STAND:
                ProcessStand();
                break;
            case STATE_IDLE:
                ProcessIdle();
                break;
            case STATE_MOVE:
                ProcessMove();
                break;
            case STATE_ATTACK:
                ProcessAttack();
                break;
            case STATE_ATTACKED:
                ProcessAttacked();
                break;
        }
    }

    public virtual void ProcessFall()
    {
        // Speed grows by 25 each second, so after about one second of falling the zombie has
        // dropped roughly 12.5 units.
        fallSpeed += Time.deltaTime * 25;
        Vector3 pos = this.transform.position;
        pos.y -= fallSpeed * Time.deltaTime;
        // On reaching or passing the landing height, the position is clamped to it and the timer
        // is reset for ProcessFallGround. A HitGround effect is spawned at the transform's
        // position from before this frame's move.
        if (pos.y <= fallPoint.y)
        {
            timer = 0;
            pos.y = fallPoint.y;
            state = STATE_FALL_GROUND;
            anim.CrossFade("FALLOFF", 0.05f);
            agent.enabled = true;
            Transform hitGround = UnityEngine.Object.Instantiate(PrefabResources.Get("Effect/HitGround")) as Transform;
            hitGround.position = transform.position;
            hitGround.rotation = Quaternion.identity;
            hitGround.gameObject.SetActive(true);
        }
        this.transform.position = pos;
    }

    public virtual void ProcessFallGround()
    {
        timer += Time.deltaTime;
        if (timer >= groundTime)
        {
            timer = 0;
            state = STATE_STAND;
            anim.CrossFade("STAND", 0.3f);
        }
    }

    public virtual void ProcessStand()
    {
        timer += Time.deltaTime;
        // Waits minAttackedInterval seconds for the stand animation before marking the zombie as
        // standing.
        if (timer >= minAttackedInterval)
        {
            timer = 0;
            isStand = true;
            state = STATE_IDLE;
        }
    }

    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
    {
        // Damage is applied before the early return. A dead zombie, or one hit while the hero's
        // isLoaded is set, still loses hp but only shows the short after-image.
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
        attackedForce.y = CommonTools.Approximate(attackedForce.y, attackedApprox);
        anim.SetFloat("DieBlendY", attackedForce.y);

        // Slows a fast zombie by about 9% per hit, down to a floor of 0.15; with desireSpeed 2, a
        // speed of 1.5 becomes about 1.36.
        if (currentSpeed > desireSpeed / 2)
        {
            currentSpeed /= 1.1f;
            currentSpeed = Mathf.Max(0.15f, currentSpeed);
            anim.SetFloat("Speed", currentSpeed);
        }

        float showMultiImage = 0.1f;
        // A near-frontal hit (blend y at least attackedSeedMax and abs x under 0.2) lowers the
        // reaction threshold further. When that hit is lethal, it blows off the head and shows a
        // longer after-image.
        if (attackedBlend.y >= attackedSeedMax && Mathf.Abs(attackedBlend.x) < 0.2f)
        {
            attackedSeed -= 0.5f;
            if (hp <= 0)
            {
                showMultiImage = 0.5f;
                BoomHead(basePower);
            }
        }
        SetMultiImage(showMultiImage);

        // Only standing zombies play ATTACKED. Each failed roll lowers attackedSeed by 0.2, which
        // makes the next reaction likelier, and a success resets it to attackedSeedMax.
        if (isStand && UnityEngine.Random.Range(0f, 1f) > attackedSeed && Time.time - lastAttackedTime > minAttackedInterval)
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
        //碰到一个僵尸则唤醒其他僵尸
        StgZombieBornDealer.WakeUpAllZombies();
    }

    public override void PlayDieAnim()
    {
        // A zombie that dies before standing plays the ground death instead of the body or
        // headless one.
        if (isStand)
        {
            if (isHeadExist)
            {
                anim.CrossFade("DIE_BODY", 0.15f);
            }
            else
            {
                anim.CrossFade("DIE_NOHEAD", 0.15f);
            }
        }
        else
        {
            anim.CrossFade("DIE_GROUND", 0.15f);
        }
        anim.speed = UnityEngine.Random.Range(attackedSeedMax, 1f);
        ZombieAudioManager.Play("Zombie/die" + TypeSuffix(typeName), ZombieAudioType.HIT);
    }
}
