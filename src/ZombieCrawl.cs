/*
 * Drives a crawling zombie through a per-frame state machine. Update sends states 0, 2 and 3 to
 * inherited handlers, state 1 to the ProcessMove override and state 10 to ProcessCrawlAttack.
 * Start runs SetProp once to randomize mirroring, the animator controller, speed and acceleration.
 * ProcessMove steers the agent toward the target, falling back to the hero, and ramps currentSpeed
 * into the animator's Speed value; at attack range it switches state. The shared isZombieStand
 * check turns true only 2 seconds after isStand is set, and it decides root movement, hit
 * reactions and the death animation.
 */
using System;
using UnityEngine;

public class ZombieCrawl : ZombieAbs
{
    /// <summary>
    /// Kept apart from states 0 to 3, which Update sends to the shared handlers.
    /// </summary>
    protected const int STATE_CRAWL_ATTACK = 10;
    public bool isStand;
    private float standStart;

    /// <summary>
    /// Standing counts only 2 seconds after ProcessMove sets isStand; for example, standStart 10.0
    /// makes this true from Time.time 12.0. Until then, OnAnimatorMove still moves the body and
    /// hits follow the crawling rules.
    /// </summary>
    private bool isZombieStand =>
        this.isStand && Time.time - standStart >= 2f;

    private void Start()
    {
        this.SetProp();
    }

    public virtual void SetProp()
    {
        this.isMirror = UnityEngine.Random.Range(0f, 1f) > 0.5f;
        // Unity's integer Range returns min when min equals max, so id is always 1 and the
        // controller is CommonCrawl1 or CommonCrawl1Mirror.
        int id = UnityEngine.Random.Range(1, 1);
        this.anim.runtimeAnimatorController = LocomotionResources.Get("CommonCrawl" + id + (this.isMirror ? "Mirror" : string.Empty));
        this.state = 0;
        this.desireSpeed = UnityEngine.Random.Range(1f, 2f);
        this.anim.SetFloat("MoveType", UnityEngine.Random.Range(0f, 1f));
        this.acc = UnityEngine.Random.Range(2f, 3f);
        this.anim.speed = UnityEngine.Random.Range(0.9f, 1.1f);
    }

    public override void Update()
    {
        // The base Update runs every frame, even when dead; the state switch is skipped once hp
        // reaches zero or below.
        base.Update();
        if (this.hp <= 0f)
        {
            return;
        }
        switch (this.state)
        {
            case 0:
                this.ProcessIdle();
                break;
            case 1:
                this.ProcessMove();
                break;
            case 2:
                this.ProcessAttack();
                break;
            case 3:
                this.ProcessAttacked();
                break;
            case STATE_CRAWL_ATTACK:
                this.ProcessCrawlAttack();
                break;
        }
    }

    /// <summary>
    /// Defining OnAnimatorMove makes Unity route root motion through this method. While not
    /// standing, the body advances half the animator's Speed per second along forward: Speed 1.6
    /// moves it 0.8 units per second. Once standing, this method moves nothing.
    /// </summary>
    private void OnAnimatorMove()
    {
        if (!this.isZombieStand)
        {
            Vector3 position = base.transform.position;
            position += this.anim.GetFloat("Speed") * 0.5f * Time.deltaTime * base.transform.forward;
            base.transform.position = position;
        }
    }

    protected override void ProcessMove()
    {
        if (this.agent == null || !this.agent.enabled)
        {
            return;
        }
        // A missing target is replaced by the hero and stored, so later frames reuse it.
        Transform transform = this.target;
        if (transform == null)
        {
            transform = HeroController.INSTANCE.transform;
            this.target = transform;
        }
        // Repaths only once the target has drifted more than repathDistance from the current
        // destination, rather than every frame.
        if (Vector3.Distance(transform.position, this.agent.destination) > this.repathDistance)
        {
            this.agent.SetDestination(transform.position);
        }
        float num = Vector3.Distance(transform.position, base.transform.position);
        // Attack range has 0.5 units of slack. Setting timer 0.25 seconds short of attackInterval
        // makes ProcessCrawlAttack strike 0.25 seconds after entry.
        if (num <= this.attackDistance + 0.5f)
        {
            this.agent.Stop();
            this.timer = this.attackInterval - 0.25f;
            this.currentSpeed = 0f;
            this.anim.SetFloat("Speed", 0f);
            if (UnityEngine.Random.Range(0f, 1f) < 0f)
            {
                this.state = STATE_CRAWL_ATTACK;
            }
            else
            {
                // Starts the 2-second clock that isZombieStand reads, and raises the animator's
                // Stand flag.
                this.isStand = true;
                this.standStart = Time.time;
                this.anim.SetBool("Stand", true);
                this.state = 2;
            }
        }
        else if (num <= this.slowdownDistance)
        {
            // The approach sound plays once per zombie, guarded by isSlowDownThreatened.
            if (!this.isSlowDownThreatened)
            {
                this.isSlowDownThreatened = true;
                ZombieAudioManager.Play("Zombie/born" + ZombieAbs.TypeSuffix(this.typeName), ZombieAudioType.APPROACH);
            }
            if (this.currentSpeed >= this.repathDistance)
            {
                this.currentSpeed -= (this.currentSpeed - 1f) * 20f * Time.deltaTime;
                this.anim.SetFloat("Speed", this.currentSpeed);
            }
            else if (this.currentSpeed <= 0.2f)
            {
                this.currentSpeed += this.acc * Time.deltaTime;
                this.anim.SetFloat("Speed", this.currentSpeed);
            }
            else
            {
                // Speeds above 0.2 ease toward 1 at rate 3 per second; for example, 2.0 at 60 fps
                // drops by 0.05 in one frame.
                this.currentSpeed -= (this.currentSpeed - 1f) * 3f * Time.deltaTime;
                this.anim.SetFloat("Speed", this.currentSpeed);
            }
        }
        else
        {
            // Outside slowdown range, speed grows by acc per second, capped at desireSpeed: acc
            // 2.5 from 0 reaches 1.5 in 0.6 seconds.
            this.currentSpeed += this.acc * Time.deltaTime;
            this.currentSpeed = Mathf.Min(this.currentSpeed, this.desireSpeed);
            this.anim.SetFloat("Speed", this.currentSpeed);
        }
        this.walkSoundTimer += Time.deltaTime;
        if (this.walkSoundTimer >= this.walkSoundInterval)
        {
            this.walkSoundTimer = 0f;
            // Each wander sound draws a new random gap of 0.5 to 3 seconds before the next one.
            this.walkSoundInterval = UnityEngine.Random.Range(0.5f, 3f);
            ZombieAudioManager.Play("Zombie/wander" + ZombieAbs.TypeSuffix(this.typeName), ZombieAudioType.WALK);
        }
    }

    /// <summary>
    /// Zeroing y keeps LookRotation level, so the body turns only around the vertical axis. Slerp
    /// with Time.deltaTime as the fraction closes a share of the remaining angle each frame, so
    /// turning slows near the target direction.
    /// </summary>
    protected virtual void ProcessCrawlAttack()
    {
        this.timer += Time.deltaTime;
        Transform transform = this.target;
        if (transform == null)
        {
            transform = HeroController.INSTANCE.transform;
        }
        Vector3 vector = transform.position - base.transform.position;
        if (Vector3.Distance(transform.position, this.agent.destination) > this.repathDistance)
        {
            // Only the next frame sees the new state; this frame still turns and may attack.
            this.state = 0;
        }
        vector.y = 0f;
        Quaternion quaternion = Quaternion.LookRotation(vector);
        base.transform.rotation = Quaternion.Slerp(base.transform.rotation, quaternion, Time.deltaTime);
        if (this.timer >= this.attackInterval)
        {
            this.timer = 0f;
            this.anim.CrossFade("CRAWL_ATTACK", 0.15f);
        }
    }

    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
    {
        // hp drops before the early return, so hits while dead or while the hero isLoaded still
        // cost hp and only call SetMultiImage(0.1).
        this.hp -= dmg;
        if (this.isDead || HeroController.INSTANCE.isLoaded)
        {
            this.SetMultiImage(0.1f);
            return;
        }
        if (this.isMirror)
        {
            // Mirrored controllers get the sideways blend and force negated, matching their
            // mirrored animations.
            attackedBlend.x = -attackedBlend.x;
            attackedForce.x = -attackedForce.x;
        }
        attackedForce.y += UnityEngine.Random.Range(-0.35f, 0.35f);
        this.anim.SetFloat("AttackedBlendX", attackedBlend.x);
        this.anim.SetFloat("AttackedBlendY", attackedBlend.y);
        this.anim.SetFloat("DieBlendX", attackedForce.x);
        attackedForce.y = CommonTools.Approximate(attackedForce.y, ZombieAbs.attackedApprox);
        this.anim.SetFloat("DieBlendY", attackedForce.y);
        // A hit slows a zombie faster than half its desireSpeed by dividing by 1.1, with a floor
        // of 0.15; 1.8 with desireSpeed 2 becomes about 1.64.
        if (this.currentSpeed > this.desireSpeed / 2f)
        {
            this.currentSpeed /= 1.1f;
            this.currentSpeed = Mathf.Max(0.15f, this.currentSpeed);
            this.anim.SetFloat("Speed", this.currentSpeed);
        }
        float multiImage = 0.1f;
        // A hit high on the blend and near center, where |x| < 0.2, lowers attackedSeed by 0.5; if
        // it kills, it calls BoomHead and uses 0.5 for SetMultiImage.
        if (attackedBlend.y >= this.attackedSeedMax && Mathf.Abs(attackedBlend.x) < 0.2f)
        {
            this.attackedSeed -= 0.5f;
            if (this.hp <= 0f)
            {
                multiImage = 0.5f;
                this.BoomHead(basePower);
            }
        }
        this.SetMultiImage(multiImage);
        // attackedSeed is the bar a random roll must beat, and each skipped reaction lowers it by
        // 0.2. A reaction needs a standing zombie and minAttackedInterval since the last one, and
        // it resets the bar to attackedSeedMax.
        if (this.isZombieStand && UnityEngine.Random.Range(0f, 1f) > this.attackedSeed && Time.time - this.lastAttackedTime > this.minAttackedInterval)
        {
            this.lastAttackedTime = Time.time;
            this.attackedSeed = this.attackedSeedMax;
            this.anim.CrossFade("ATTACKED", 0.05f);
            ZombieAudioManager.Play("Zombie/attacked" + ZombieAbs.TypeSuffix(this.typeName), ZombieAudioType.HIT);
        }
        else
        {
            this.attackedSeed -= 0.2f;
        }
        // Reached by every hit that passes the early return.
        StgZombieBornDealer.WakeUpAllZombies();
    }

    public override void PlayDieAnim()
    {
        // A zombie not yet counted as standing dies on the ground. A standing one uses DIE_BODY or
        // DIE_NOHEAD, depending on isHeadExist.
        if (this.isZombieStand)
        {
            if (this.isHeadExist)
            {
                this.anim.CrossFade("DIE_BODY", 0.15f);
            }
            else
            {
                this.anim.CrossFade("DIE_NOHEAD", 0.15f);
            }
        }
        else
        {
            this.anim.CrossFade("DIE_GROUND", 0.15f);
        }
        // The death animation plays at a random speed between attackedSeedMax and 1.
        this.anim.speed = UnityEngine.Random.Range(this.attackedSeedMax, 1f);
        ZombieAudioManager.Play("Zombie/die" + ZombieAbs.TypeSuffix(this.typeName), ZombieAudioType.HIT);
    }
}
