/*
 * Moves a thrown blade along one of two paths and then removes it. Throw either flies it along a
 * straight line to a point just above the hero, timed from the distance and a random speed, or
 * adds a Rigidbody and pushes it along forwardDir. Drop always uses physics, with a random upward
 * toss. Update does nothing until Throw or Drop sets isThrown. After that, the hero path lerps to
 * the end point and applies dmg on arrival, while the physics path destroys the blade after 5
 * seconds.
 */
using System;
using UnityEngine;

public class ZombieBossButcherBlade : MonoBehaviour
{
    private const float minSpeed = 100f;
    private const float maxSpeed = 150f;
    private const float destroyTime = 5f;
    public bool isTargetHero;
    private Rigidbody rig;
    private bool isThrown;
    private Vector3 origPos;
    private Vector3 destPos;
    private float timer;
    private float dmg;
    public Vector3 forwardDir = Vector3.forward;
    private float speed = 15f;
    private float toHeroTime = 1f;

    public void Throw(bool isToHero, float fdmg, Vector3 forward)
    {
        this.isTargetHero = isToHero;
        this.dmg = fdmg;
        this.forwardDir = forward;
        // Detaching first stops the blade from following the thrower's transform once it is in
        // flight.
        base.transform.parent = null;
        if (this.isTargetHero)
        {
            this.origPos = base.transform.position;
            // The end point sits 3.3 units above the hero's root, plus a small random offset, so
            // each blade lands at a slightly different spot.
            this.destPos = HeroController.INSTANCE.transform.position + new Vector3(0f, 3.3f, 0f) + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f));
            this.speed = UnityEngine.Random.Range(100f, 150f);
            // This is the flight duration: for example, 25 units at speed 125 gives 0.2 seconds
            // for Update's lerp.
            this.toHeroTime = Vector3.Distance(this.origPos, this.destPos) / this.speed;
        }
        else
        {
            // Only this path adds a Rigidbody; the hero path is moved by position alone.
            this.rig = base.gameObject.AddComponent<Rigidbody>();
            this.rig.velocity = this.forwardDir * UnityEngine.Random.Range(100f, 150f);
            this.rig.isKinematic = false;
            this.rig.angularVelocity = base.transform.rotation * new Vector3(0f, 1000f, 0f);
        }
        this.isThrown = true;
    }

    public void Drop()
    {
        this.isTargetHero = false;
        base.transform.parent = null;
        // Reuses a Rigidbody left by an earlier physics Throw instead of adding a second one.
        if (this.rig == null)
        {
            this.rig = base.gameObject.AddComponent<Rigidbody>();
        }
        this.rig.isKinematic = false;
        this.rig.useGravity = true;
        this.rig.velocity = new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(20f, 30f), UnityEngine.Random.Range(-10f, 10f));
        this.rig.angularVelocity = base.transform.rotation * new Vector3(0f, 500f, 0f);
        this.isThrown = true;
    }

    private void Update()
    {
        if (!this.isThrown)
        {
            return;
        }
        // timer only advances after a throw, so it counts from zero at the moment isThrown was
        // set.
        this.timer += Time.deltaTime;
        if (this.isTargetHero)
        {
            base.transform.localEulerAngles += new Vector3(0f, 360f, 0f) * Time.deltaTime;
            // Clamping to 1 makes a late frame land exactly on destPos; for example, timer 0.15
            // against toHeroTime 0.2 gives t 0.75.
            float t = Mathf.Min(1f, this.timer / this.toHeroTime);
            base.transform.position = Vector3.Lerp(this.origPos, this.destPos, t);
            if (t >= 1f)
            {
                base.gameObject.SetActive(false);
                // Unity destroys the object at the end of the frame, so the Hit call below still
                // runs.
                UnityEngine.Object.Destroy(base.gameObject);
                HeroController.INSTANCE.Hit(this.dmg, false);
            }
        }
        else if (this.timer >= 5f)
        {
            base.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
