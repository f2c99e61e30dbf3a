/*
 * Drives a zombie that runs at the hero on the nav mesh and, once it has a clear line of sight
 * within 30 units, winds up and leaps onto the hero along a parabola. Update is the hub: it first
 * handles the dead (or hero-loaded) fall, then death, then the slow-motion clock, and only then
 * dispatches on state. The states run move, jump-ready, jump and then attack, sharing the
 * inherited timer, which is reset on each hand-off. A near miss during the leap slows global time
 * to 1% for three real seconds, and that can happen only once per zombie.
 */
using UnityEngine;

public class ZombieHunter : ZombieAbs
{
    public const int STATE_JUMP_READY = 11;
    public const int STATE_JUMP = 12;

    /// <summary>
    /// Horizontal-or-not distance to the target at which ProcessMove starts testing line of sight
    /// for a leap.
    /// </summary>
    private const float JumpDistance = 30f;
    /// <summary>
    /// Factor applied to Time.timeScale on entering slow motion and divided back out on leaving it.
    /// </summary>
    private const float slowMotionScale = 0.01f;
    private const float slowMotionTime = 3f;
    private const float fallAcc = 10f;

    private Vector3 fromPos = Vector3.zero;
    private Vector3 toPos = Vector3.zero;

    private float jumpTime;
    private float jumpDelay;

    /// <summary>
    /// Parabola coefficients for the leap height: y = fromY + funA * r * (r + funB), where r runs
    /// from 0 to 1.
    /// </summary>
    private float funA = -15f;
    private float funB;

    private bool isPushedDown;

    private bool isSlowMotion;
    private float slowMotionTimer;

    /// <summary>
    /// Fall speed grows by fallAcc per second and the body stops at fallY, the nav mesh height
    /// sampled at death.
    /// </summary>
    private float fallSpeed;
    private float fallY;

    private void Awake()
    {
        // Seconds spent in jump-ready before leaping; the last second of it is used to slow down
        // and turn.
        jumpDelay = Random.Range(3f, 5f);

        desireSpeed = Random.Range(0.5f, 5f);
        currentSpeed = desireSpeed;
    }

    public override void Update()
    {
        // Once dead (or while the hero is loaded) the body just drops with growing speed, clamped
        // so it never sinks below fallY.
        if (isDead || HeroController.INSTANCE.isLoaded)
        {
            fallSpeed += fallAcc * Time.deltaTime;
            Vector3 pos = transform.position;
            pos.y = Mathf.Max(fallY, pos.y - fallSpeed * Time.deltaTime);
            transform.position = pos;
            return;
        }
        if (hp <= 0)
        {
            isDead = true;
            anim.SetFloat("DieBlend", 1);
            anim.CrossFade("DIE", 0.3f);
            StartCoroutine(BodyFade());
            // Dying mid slow-motion must undo the time-scale change here, because Update returns
            // before the slow-motion timer below could restore it.
            if (isSlowMotion)
            {
                isSlowMotion = false;
                Time.timeScale /= slowMotionScale;
            }
            NavMeshHit lower;
            // Finds the nav mesh point within 100 units so the body can fall to ground level after
            // a leap.
            NavMesh.SamplePosition(transform.position, out lower, 100f, NavMesh.AllAreas);
            fallY = lower.position.y;
            if (zombieDieDelegate != null)
                zombieDieDelegate(this);
            return;
        }
        if (isSlowMotion)
        {
            // Dividing by timeScale turns the scaled deltaTime back into roughly real time, so
            // slow motion lasts 3 real seconds, not 300.
            slowMotionTimer += Time.deltaTime / Time.timeScale;
            if (slowMotionTimer >= slowMotionTime)
            {
                Time.timeScale /= slowMotionScale;
                isSlowMotion = false;
            }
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
            case STATE_JUMP_READY:
                ProcessJumpReady();
                break;
            case STATE_JUMP:
                ProcessJump();
                break;
        }
    }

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
        if (distance <= JumpDistance)
        {
            // Line of sight is tested 3 units above both feet against the Scene layer only, the
            // same ray OnDrawGizmosSelected draws.
            Vector3 from = transform.position + new Vector3(0f, 3f, 0f);
            Vector3 to = HeroController.INSTANCE.transform.position + new Vector3(0f, 3f, 0f);
            if (!Physics.Raycast(from, (to - from).normalized, (to - from).magnitude, 1 << LayerMask.NameToLayer("Scene")))
            {
                state = STATE_JUMP_READY;
                timer = 0f;
            }
        }
        else
            anim.SetFloat("Speed", currentSpeed);
    }

    public void ProcessJumpReady()
    {
        timer += Time.deltaTime;
        // Nothing happens for the first jumpDelay - 1 seconds; e.g. with jumpDelay 4, the wind-up
        // runs from 3 to 4 s.
        if (timer <= jumpDelay - 1)
        {

        }
        else if (timer <= jumpDelay)
        {
            currentSpeed = Mathf.Max(0f, currentSpeed - Time.deltaTime * 5);
            anim.SetFloat("Speed", currentSpeed);
            Vector3 forward = HeroController.INSTANCE.transform.position - transform.position;
            forward.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(forward);
            // The slerp factor timer + 1 - jumpDelay climbs from 0 to 1 over the final second, so
            // the turn completes as the leap starts.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, timer + 1 - jumpDelay);
        }
        else
        {
            state = STATE_JUMP;
            timer = 0f;
            anim.SetFloat("Speed", 0f);
            anim.SetBool("Jump", true);
            // The agent is switched off so ProcessJump can move the transform directly without the
            // agent pulling it back.
            agent.enabled = false;

            fromPos = transform.position;
            toPos = HeroController.INSTANCE.transform.position;
            Vector3 vec = toPos - fromPos;
            vec.y = 0;
            // The landing point overshoots the hero by 2 units horizontally.
            toPos += vec.normalized * 2;

            // Flight time assumes 20 units per second over the horizontal distance before the
            // overshoot; 20 units away gives 1 s.
            jumpTime = vec.magnitude / 20f;

            // Chosen so the curve ends at toPos.y when r = 1; on flat ground funB is -1, giving a
            // peak 3.75 units up at r = 0.5.
            funB = (toPos.y - fromPos.y) / funA - 1;
        }
    }

    public void ProcessJump()
    {
        // Uses scaled time, so during slow motion the leap itself also plays at 1% speed.
        timer += Time.deltaTime;
        if (timer >= jumpTime)
        {
            state = STATE_ATTACK;
            anim.SetBool("Jump", false);
        }
        else
        {
            float rate = timer / jumpTime;
            Vector3 pos = Vector3.Lerp(fromPos, toPos, rate);
            pos.y = fromPos.y + funA * rate * (rate + funB);

            transform.position = pos;

            if (!isPushedDown)
            {
                Vector3 vec = HeroController.INSTANCE.transform.position - transform.position;
                vec.y = 0;
                if (vec.magnitude <= 1)
                {
                    isPushedDown = true;
                }
                else if (vec.magnitude <= 3 && !isSlowMotion && slowMotionTimer <= 0)
                {
                    Time.timeScale *= slowMotionScale;
                    isSlowMotion = true;
                }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        // Editor aid: a white cube and line to the agent's steering target, and a yellow
        // line-of-sight ray that stops where the Scene layer blocks it.
        if (agent != null)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawCube(agent.steeringTarget, Vector3.one / 2);
            Gizmos.DrawLine(transform.position, agent.steeringTarget);

            Gizmos.color = Color.yellow;
            Vector3 from = transform.position + new Vector3(0f, 3f, 0f);
            Vector3 to = HeroController.INSTANCE.transform.position + new Vector3(0f, 3f, 0f);
            RaycastHit hit;
            if (Physics.Raycast(from, (to - from).normalized, out hit, (to - from).magnitude, 1 << LayerMask.NameToLayer("Scene")))
                Gizmos.DrawLine(from, hit.point);
            else
                Gizmos.DrawLine(from, to);
        }
    }
}
