/*
 * Drives one bird as a three-state machine updated each frame. Stay counts down a perch timer, Fly
 * steers along a node list from the controller's loop, and Landing follows a searched route to a
 * claimed perch slot. Flying birds look toward the current node plus a random offset, slerp their
 * rotation, and move along transform.forward at a speed damped toward a cyclic target, so they
 * trace curves. Takeoff goes through StartFromStayPoint, started by the stay timer or by the
 * controller's NotifyBird, including when a perched bird is hit. The slot table lives on the
 * controller, and birds free or claim slots there.
 */
using System.Collections;
using UnityEngine;

public class SingleBird : GameItemInteractive
{
    public int stayNodeIndex;
    public Animation anim;
    public BirdsController controller;
    public int currentPathIndex;
    private float turnK;
    private BirdState state;
    private float speed;
    private bool isSoar;
    /// <summary>
    /// Seconds of flight left before the bird asks for a perch.
    /// </summary>
    private float landingTimeCount = 6f;
    private System.Collections.Generic.List<int> path;
    private int currentNodeIndex;
    private Vector3 position;
    private Quaternion rotation;
    /// <summary>
    /// Seconds spent perched, compared against birdStayTime.
    /// </summary>
    private float timeCount;
    private float flapTimeCount;
    private float currentFlapTime;
    /// <summary>
    /// Length in seconds of this bird's pass over the controller's curve; currentSpeedTime is the
    /// position within that pass.
    /// </summary>
    private float speedCircle;
    private float currentSpeedTime;
    private float currentMaxSpeed;
    private float maxSpeed;
    /// <summary>
    /// Throttles how often currentMaxSpeed is recomputed; see Fly.
    /// </summary>
    private float speedTimeCount;
    private float birdStayTime;
    /// <summary>
    /// Random offset within plus or minus pathRadius on each axis, added to the target node and
    /// re-rolled at each node.
    /// </summary>
    private Vector3 positionDiff;
    private Vector3 landingLastPosition;
    private int landingPointIndex;
    private int landingPointSubindex;
    
    /// <summary>
    /// Sets up a perched bird. Zero speed puts it in the state Hit treats as perched, and a random
    /// idle phase and playback speed keep neighbours out of sync. birdStayTime uses integer
    /// Random.Range, so it is 15 to 59 whole seconds.
    /// </summary>
    public void InitForStay(BirdsController fcontrol, int fcurrentNodeIndex)
    {
        this.controller = fcontrol;
        this.speed = 0.0f;
        this.timeCount = 0.0f;
        this.ChangeState(BirdState.Stay);
        this.anim.Play("CrowIdle");
        this.anim["CrowIdle"].normalizedTime = Random.Range(0.0f, 1f);
        this.anim["CrowIdle"].speed = Random.Range(0.8f, 1f);
        this.stayNodeIndex = fcurrentNodeIndex;
        this.currentPathIndex = -1;
        this.birdStayTime = Random.Range(15, 60);
    }

    /// <summary>
    /// Starts an airborne bird with a route from its spawn node to node1. Setting currentPathIndex
    /// to -1 makes leg 0 the first loop leg chosen when that route ends. The collider is off in
    /// flight and is enabled again on landing.
    /// </summary>
    public void InitForFly(BirdsController fcontrol, int fcurrentNodeIndex)
    {
        this.controller = fcontrol;
        this.speed = 8f;
        this.ChangeState(BirdState.Fly);
        this.anim.CrossFade("CrowFlap");
        if (fcontrol.path.SearchPath(fcurrentNodeIndex, fcontrol.node1Index, out this.path, false, true))
        {
            this.currentPathIndex = -1;
            this.currentNodeIndex = 1;
            this.landingTimeCount = Random.Range(this.controller.birdMinFlyTime, this.controller.birdMaxFlyTime);
        }
        else
            Debug.LogError("failed control " + fcurrentNodeIndex + "," + fcontrol.node1Index);
        this.collider.enabled = false;
        this.birdStayTime = Random.Range(15, 60);
    }

    /// <summary>
    /// Only a bird with zero speed, that is, one perched or just landed, alerts the flock. Every
    /// hit disables this bird's own collider, which Landing turns back on.
    /// </summary>
    public override void Hit(float dmg, float force, Vector3 forceDir, Vector3 postion, bool isHitByHero)
    {
        if (this.speed <= 0.0f)
            BirdsController.INSTANCE.NotifyBird(this.transform.position);
        this.collider.enabled = false;
    }

    /// <summary>
    /// Picks per-bird random flight parameters. This runs after Init, so controller must already be
    /// set. The peak speed starts at half of maxSpeed until Fly's first recompute.
    /// </summary>
    private void Start()
    {
        this.position = this.transform.position;
        this.rotation = this.transform.rotation;
        this.turnK = Random.Range(this.controller.minTurnK, this.controller.maxTurnK);
        this.speedCircle = Random.Range(this.controller.minSpeedCycle, this.controller.maxSpeedCycle);
        this.currentSpeedTime = this.speedCircle * Random.Range(0.0f, 1f);
        this.maxSpeed = Random.Range(this.controller.maxSpeedMin, this.controller.maxSpeedMax);
        this.currentMaxSpeed = this.maxSpeed / 2f;
        this.positionDiff = new Vector3(Random.Range(-this.controller.pathRadius, this.controller.pathRadius), Random.Range(-this.controller.pathRadius, this.controller.pathRadius), Random.Range(-this.controller.pathRadius, this.controller.pathRadius));
    }

    private void Update()
    {
        switch (this.state)
        {
            case BirdState.Stay:
                this.timeCount += Time.deltaTime;
                if (this.timeCount <= this.birdStayTime)
                    break;
                this.timeCount = 0.0f;
                // Frees this bird's slot before takeoff so another bird can claim it; IndexOf
                // returns -1 when NotifyBird has already cleared it.
                int slot = this.controller.ocupyState[this.stayNodeIndex].IndexOf(this);
                if (slot >= 0)
                    this.controller.ocupyState[this.stayNodeIndex][slot] = null;
                this.StartCoroutine(this.StartFromStayPoint());
                break;
            case BirdState.Fly:
                this.Fly();
                 break;
             case BirdState.Landing:
                this.Landing();
                 break;
        }
    }

    private void Fly()
    {
        this.landingTimeCount -= Time.deltaTime;
        this.speedTimeCount += Time.deltaTime;
        this.currentSpeedTime += Time.deltaTime;
        // After the first second the counter is set to 1 rather than 0, so from then on the target
        // speed is recomputed every frame. For example, speedCircle 25 and currentSpeedTime 53
        // wraps to 3, which evaluates curve at 0.12.
        if (this.speedTimeCount > 1.0f)
        {
            if (this.currentSpeedTime > this.speedCircle)
                this.currentSpeedTime -= (int) (this.currentSpeedTime / this.speedCircle) * this.speedCircle;
            this.speedTimeCount = 1f;
            this.currentMaxSpeed = this.maxSpeed * this.controller.curve.Evaluate(this.currentSpeedTime / this.speedCircle);
        }
        this.flapTimeCount += Time.deltaTime;
        // Alternates soaring and flapping phases, each with its own random duration and animation.
        if (this.flapTimeCount > this.currentFlapTime)
        {
            this.flapTimeCount = 0.0f;
            this.isSoar = !this.isSoar;
            if (this.isSoar)
            {
                this.currentFlapTime = Random.Range(this.controller.minSoarTime, this.controller.maxSoarTime);
                this.anim.CrossFade("CrowSoar");
            }
            else
            {
                this.currentFlapTime = Random.Range(this.controller.minFlapTime, this.controller.maxFlapTime);
                this.anim.CrossFade("CrowFlap");
            }
        }
        int index = this.path[this.currentNodeIndex];
        ZOMBIE_PATH.PathNode pathNode = this.controller.path.nodeList[index];
        // The aim point is the node plus this bird's offset. The bird only turns toward it by
        // turnK per frame while moving along its current forward, which produces curved flight.
        Vector3 vector3 = pathNode.position + this.positionDiff - this.position;
        Quaternion to = Quaternion.LookRotation(vector3);
        this.rotation = AbsTween.SLerp(this.rotation, to, this.turnK, false);
        this.position += this.speed * Time.deltaTime * this.transform.forward;
        this.transform.position = this.position;
        this.transform.rotation = this.rotation;
        // Within 8 units the node counts as reached. Past the end of the list the next loop leg is
        // taken (-1, 0, 1, 2, then 0 again), starting at entry 1 of the new leg.
        if (vector3.magnitude < 8.0f)
        {
            ++this.currentNodeIndex;
            this.positionDiff = new Vector3(Random.Range(-this.controller.pathRadius, this.controller.pathRadius), Random.Range(-this.controller.pathRadius, this.controller.pathRadius), Random.Range(-this.controller.pathRadius, this.controller.pathRadius));
            if (this.currentNodeIndex >= this.path.Count)
            {
                this.currentPathIndex = (this.currentPathIndex + 1) % 3;
                this.path = this.controller.GetPath(this.currentPathIndex);
                this.currentNodeIndex = 1;
            }
        }
        // Speed is damped toward the cyclic target rather than set directly.
        this.speed = MeshBakerUtil.Damp(this.speed, this.currentMaxSpeed, 0.1f, 0.5f);
        // Until the flight timer runs out the bird only flies. Then it requests a slot, and if
        // none is free the timer is re-rolled and flight continues.
        if (this.landingTimeCount > 0.0f)
            return;
        if (this.controller.GetLandingPoint(ref this.landingPointIndex, ref this.landingPointSubindex, this))
        {
            this.ChangeState(BirdState.Landing);
            // The landing route starts at the node the bird is heading for and ends at the claimed
            // stay node.
            this.controller.path.SearchPath(this.path[this.currentNodeIndex], this.landingPointIndex, out this.path, false, true);
            this.currentNodeIndex = 1;
            this.anim.CrossFade("CrowFlap");
        }
        else
            this.landingTimeCount = Random.Range(this.controller.birdMinFlyTime, this.controller.birdMaxFlyTime);
    }

    /// <summary>
    /// Follows the landing route node by node. Only on the last node does it aim at the exact
    /// subPosition of the claimed slot and change its approach by distance.
    /// </summary>
    private void Landing()
    {
        int index = this.path[this.currentNodeIndex];
        ZOMBIE_PATH.PathNode pathNode = this.controller.path.nodeList[index];
        Vector3 vector3 = pathNode.GetPosition(this.landingPointSubindex) - this.position;
        // Final approach by distance to the slot: at 10 or more the bird flaps and steers; from 2
        // to 10 it soars straight, easing toward speed 3 without turning. Under 2 it levels its
        // pitch and eases onto the slot. Under 0.1 it stops, idles, and becomes Stay at the
        // landing node with its collider re-enabled.
        if (this.currentNodeIndex == this.path.Count - 1)
        {
            this.speed = MeshBakerUtil.Damp(this.speed, 10f, 0.1f, 0.1f);
            float magnitude = vector3.magnitude;
            if (magnitude < 2.0f)
            {
                Vector3 eulerAngles = this.rotation.eulerAngles;
                eulerAngles.x = 0.0f;
                Quaternion to = Quaternion.Euler(eulerAngles);
                this.speed = MeshBakerUtil.Damp(this.speed, 0.2f, 0.95f, 0.1f);
                MeshBakerUtil.Damp(this.position, pathNode.GetPosition(this.landingPointSubindex), ref this.position, 0.99f, this.speed * Time.deltaTime);
                this.rotation = AbsTween.SLerp(this.rotation, to, 0.05f, false);
                if (magnitude < 0.1f)
                {
                    this.speed = 0.0f;
                    this.anim.CrossFade("CrowIdle");
                    this.ChangeState(BirdState.Stay);
                    this.stayNodeIndex = this.landingPointIndex;
                    this.collider.enabled = true;
                }
            }
            else if (magnitude < 10.0f)
            {
                this.speed = MeshBakerUtil.Damp(this.speed, 3f, 0.95f, 0.1f);
                this.position += this.speed * Time.deltaTime * this.transform.forward;
                this.anim.CrossFade("CrowSoar");
                this.landingLastPosition = this.position;
            }
            else
            {
                this.anim.CrossFade("CrowFlap");
                Quaternion to = Quaternion.LookRotation(vector3);
                this.rotation = AbsTween.SLerp(this.rotation, to, 0.05f, false);
                this.position += this.speed * Time.deltaTime * this.transform.forward;
            }
        }
        else
        {
            Quaternion to = Quaternion.LookRotation(vector3);
            // Intermediate nodes count as passed within 6 units, while speed builds toward
            // maxSpeed.
            this.rotation = AbsTween.SLerp(this.rotation, to, this.turnK, false);
            this.position += this.speed * Time.deltaTime * this.transform.forward;
            this.speed = MeshBakerUtil.Damp(this.speed, this.maxSpeed, 0.1f, 0.1f);
            if (vector3.magnitude < 6.0f)
                ++this.currentNodeIndex;
        }
        this.transform.rotation = this.rotation;
        this.transform.position = this.position;
    }

    /// <summary>
    /// Takeoff coroutine; a bird already flying just waits a frame and changes nothing. Otherwise a
    /// random delay of 0.05 to 0.5 seconds staggers a flock's departure. The bird then resyncs its
    /// cached transform, routes from its stay node to node1, and resets its flap and flight timers.
    /// It does not touch the slot table, so both callers free the slot themselves.
    /// </summary>
    public IEnumerator StartFromStayPoint()
    {
        if (this.state == BirdState.Fly)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(Random.Range(0.05f, 0.5f));
            // position and rotation are cached apart from the transform, so they are refreshed
            // before flight resumes from the perch.
            this.position = this.transform.position;
            this.rotation = this.transform.rotation;
            this.controller.path.SearchPath(this.stayNodeIndex, this.controller.node1Index, out this.path, false, true);
            this.currentNodeIndex = 1;
            this.ChangeState(BirdState.Fly);
            this.currentPathIndex = -1;
            this.anim.CrossFade("CrowFlap");
            this.flapTimeCount = 0.0f;
            this.currentFlapTime = Random.Range(this.controller.minFlapTime, this.controller.maxFlapTime);
            this.isSoar = false;
            this.landingTimeCount = Random.Range(this.controller.birdMinFlyTime, this.controller.birdMaxFlyTime);
        }
    }

    private void ChangeState(BirdState newState)
    {
        this.state = newState;
    }
}
