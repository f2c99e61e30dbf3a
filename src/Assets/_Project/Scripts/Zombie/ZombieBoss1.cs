/*
 * A boss zombie that adds a grenade throw to the base zombie's state machine. SetProp sets its
 * stats and animator and finds the right-hand node. Update runs the base update, then hands the
 * current state to its handler. A hit taken while moving can start a throw: Throw spawns a grenade
 * in the hand, the AnimationThrowOut event launches it, and ProcessThrow returns to idle after the
 * throw animation time. Melee damage is dealt by the animation events AnimationSawAttack and
 * AnimationRightAttack.
 */
using System;
using UnityEngine;

public class ZombieBoss1 : ZombieAbs
{
    /// <summary>
    /// Name of the child transform that SetProp looks for; the grenade is parented to it and
    /// launched from its position.
    /// </summary>
    private const string rightHandTransName = "RightHandNode";
    /// <summary>
    /// canThrow only allows a throw when the target is between throwDistanceMin and this distance.
    /// </summary>
    private const float throwDistanceMax = 45.0f;
    private const float throwDistanceMin = 10.0f;
    private const float throwAnimationTime = 1.5f;

    /// <summary>
    /// Extra state beyond the base states; Update sends it to ProcessThrow.
    /// </summary>
    public const int STATE_THROW = 10;

    private Transform rightHandTrans;

    /// <summary>
    /// Counts throws; Hit allows a new throw only while this is below 3.
    /// </summary>
    private int throwTimes = 0;

	private Transform grenadeTrans;
    private float throwTime = 1f;
    private float throwFunA = -5f;
    /// <summary>
    /// Chance of a throw on each qualifying hit; it halves after every throw, so 0.2, then 0.1,
    /// then 0.05.
    /// </summary>
    private float throwProb = 0.2f;
	// Use this for initialization
    void Start()
    {
        SetProp();
    }

    public virtual void SetProp()
    {
        hp = 100f;
        attackDistance = 4.5f;
        slowdownDistance = 5f;
		isMirror = UnityEngine.Random.Range(0, 1f) > 0.5f;
        int clip = UnityEngine.Random.Range(1, 1);
        anim.runtimeAnimatorController = LocomotionResources.Get("Boss" + clip + (isMirror?"":""));
        state = ZombieAbs.STATE_IDLE;

        desireSpeed = 1.0f;
        acc = 0.5f;
        // Includes inactive children; if several children share the name, the last one found is
        // kept.
        Transform[] transforms = transform.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].name.Equals(rightHandTransName))
            {
                rightHandTrans = transforms[i]; 
            }
        }
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Once hp is gone, nothing past the base update runs.
        if (hp <= 0)
        {
            return;
        }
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
            case STATE_ATTACKED:
			ProcessAttacked();
                break;
            case STATE_THROW:
                ProcessThrow();
                break;
        }
    }


    /// <summary>
    /// Uses the hero when there is no target; a dot of 0.85 or more keeps the target within about
    /// 32 degrees of forward. The ray runs from near the feet to 3.3 above the target, and any hit
    /// on the Scene layer blocks the throw.
    /// </summary>
    bool canThrow()
    {
        Transform tar = target;
        if (tar == null)
        {
            tar = HeroController.INSTANCE.transform;
        }
        float dist = Vector3.Distance(tar.position, transform.position);
        Vector3 fwd = transform.forward;
        Vector3 targetDir = (tar.position - transform.position).normalized;
        float dot = Vector3.Dot(fwd, targetDir);
        if (dist <= throwDistanceMax && dist >= throwDistanceMin && dot >= 0.85)
        {
            Vector3 start = transform.position + new Vector3(0, 0.1f, 0);
            Vector3 end = tar.position + new Vector3(0, 3.3f, 0);
            RaycastHit info;
            bool hitted = Physics.Raycast(start, (end - start).normalized, out info, (end - start).magnitude, 1 << (LayerMask.NameToLayer("Scene")));
            if (!hitted)
            {
                return true;
            }
        }
        return false;
    }
    void Throw()
    {
        // Resetting the timer lets ProcessThrow time the animation from this point.
        timer = 0;
        state = STATE_THROW;
        throwTimes++;
        anim.CrossFade("THROW", 0.15f);
		grenadeTrans = UnityEngine.Object.Instantiate(PrefabResources.Get("Add/ZombieGrenade")) as Transform;
		// With zero local offset, the grenade stays in the hand until AnimationThrowOut releases
		// it.
		grenadeTrans.parent = rightHandTrans;
		grenadeTrans.localPosition = Vector3.zero;
		grenadeTrans.localEulerAngles = Vector3.zero;
		grenadeTrans.gameObject.SetActive(true);
    }
    public void AnimationThrowOut()
    {
        Transform tar = target;
        if (tar == null)
        {
            tar = HeroController.INSTANCE.transform;
        }
        Vector3 start3d = rightHandTrans.position;
    	Vector3 end3d = tar.position + new Vector3(0, 3.3f, 0);
		Vector3 origin = end3d - start3d;
		// Pulls the aim point back one unit toward the hand; for example, a hand at (0,0,0) and an
		// aim at (0,0,10) gives (0,0,9).
		end3d -= origin.normalized;
		if(grenadeTrans != null)
		{
			GameItemZombieGrenade grenade = grenadeTrans.GetComponent<GameItemZombieGrenade>();
			if(grenade != null)
			{
				grenade.Throw(tar.gameObject, start3d, end3d, throwFunA, 20f);
			}
		}
    }
    protected virtual void ProcessThrow()
    {
        timer += Time.deltaTime;
        if (timer >= throwAnimationTime)
        {
            // Leaves a small speed so the locomotion blend picks up again in idle.
            currentSpeed = 0.15f;
            anim.SetFloat("Speed", currentSpeed);
            state = ZombieAbs.STATE_IDLE;
        }
    }
    protected override void ProcessAttack()
    {
        timer += Time.deltaTime;
        Transform tar = target;
        if (tar == null)
        {
            tar = HeroController.INSTANCE.transform;
        }

        // If the target has moved more than repathDistance from the agent's destination, the boss
        // drops back to idle so it can repath.
        if (Vector3.Distance(tar.position, agent.destination) > repathDistance)
        {
            anim.SetBool("Attack", false);
            state = ZombieAbs.STATE_IDLE;
        }

        Vector3 dir =tar.position - transform.position;
		dir.y = 0;
		Quaternion lookatRotation = Quaternion.LookRotation(dir);
		// Interpolating by deltaTime turns the boss gradually, on the horizontal plane only.
		transform.rotation = Quaternion.Slerp(transform.rotation, lookatRotation, Time.deltaTime);
        if (timer >= attackInterval)
        {
            timer = 0f;
            anim.SetFloat("AttackBlend", UnityEngine.Random.Range(0.05f, 0.95f));
            anim.SetFloat("AttackType", UnityEngine.Random.Range(0f, 1f));
            anim.SetBool("Attack", true);

        }
    }
    /// <summary>
    /// The 0.5-second guard ignores repeated events. The hero takes the hit and a camera force when
    /// there is no target or the target is the hero; otherwise the ZombieTarget found from this
    /// position takes it.
    /// </summary>
    public virtual void AnimationSawAttack(float angle)
    {
        if (Time.time - lastAttackTime < 0.5f)
        {
            return;
        }
        lastAttackTime = Time.time;
        anim.SetBool("Attack", false);
		Vector3 af = attackForce;
        if (target == null || target == HeroController.INSTANCE.transform)
        {
            GameCameraController.INSTANCE.ApplyForce(af);
            HeroController.INSTANCE.Hit(attackDmg,false);
        }
        else
        {
            ZombieTarget tar = ZombieTarget.Get(transform.position);
            if(tar != null)
            {
                tar.Hit(attackDmg);
            }
        }
        ZombieAudioManager.Play("Zombie/attack" + TypeSuffix(typeName), ZombieAudioType.ATTACK);

    }
    /// <summary>
    /// Same damage path as AnimationSawAttack.
    /// </summary>
    public override void AnimationRightAttack(float angle)
    {
        if (Time.time - lastAttackTime < 0.5f)
        {
            return;
        }
        lastAttackTime = Time.time;
        anim.SetBool("Attack", false);
        Vector3 af = attackForce;
        if (target == null || target == HeroController.INSTANCE.transform)
        {
            GameCameraController.INSTANCE.ApplyForce(af);
            HeroController.INSTANCE.Hit(attackDmg,false);
        }
        else
        {
            ZombieTarget tar = ZombieTarget.Get(transform.position);
            if(tar != null)
            {
                tar.Hit(attackDmg);
            }
        }
        ZombieAudioManager.Play("Zombie/attack" + TypeSuffix(typeName), ZombieAudioType.ATTACK);
    }
    public virtual void AnimationStepFloor()
    {
        GameCameraController.INSTANCE.cameraShake.StartShake(0f, 0.1f, 0, 0.1f, 10f, 3);
    }

    void OnAnimatorMove()
    {
        // Only the move state moves the body, forward at Speed times repathDistance per second;
        // for example, Speed 0.5 with repathDistance 2 gives 1 unit per second.
        if (state == ZombieAbs.STATE_MOVE)
        {
            Vector3 newPos = transform.position;
            newPos += anim.GetFloat("Speed")*repathDistance * Time.deltaTime * transform.forward;
            transform.position = newPos;
        }
    }

    public override void Hit(float dmg, Vector2 attackedBlend, Vector2 attackedForce, float basePower)
    {
        // hp drops before any check. When dead or when the hero isLoaded, the boss only flashes;
        // otherwise it slows by 10% and may start a throw.
        hp -= dmg;
        if (isDead || HeroController.INSTANCE.isLoaded)
        {
            SetMultiImage(0.1f);
            return;
        }
        currentSpeed -= currentSpeed * 0.1f;
        float aaa = 0.1f;
        SetMultiImage(aaa);
        if (throwTimes < 3 && UnityEngine.Random.Range(0f, 1f) < throwProb  && state == ZombieAbs.STATE_MOVE && canThrow())
        {
            throwProb /= 2f;
            Throw();          
        }

    }

    public override void PlayDieAnim()
    {
        anim.CrossFade("DIE", 0.15f);
        // Randomizes the death playback speed between attackedSeedMax and 1.
        anim.speed = UnityEngine.Random.Range(attackedSeedMax, 1.0f);
        ZombieAudioManager.Play("Zombie/die" + TypeSuffix(typeName), ZombieAudioType.HIT);
    }
}
