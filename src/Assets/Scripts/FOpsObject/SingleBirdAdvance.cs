/*
 * A bird that sits at the first node of a ZombiePath given by GameItemBirdsBorn, facing the second
 * node on the horizontal plane. It stays idle until DoFly, then flies node to node, speeding up
 * toward 15. After the last node it destroys itself. A hit only forwards the bird's position to
 * the parent's NotifyBirds.
 */
using UnityEngine;

public class SingleBirdAdvance : GameItemInteractive
{
    private ZOMBIE_PATH.ZombiePath path;
    private Quaternion rotation;
    private Vector3 position;
    private float speed;
    private float fly;
    private Animation anim;
    private Collider collider;
    private GameItemBirdsBorn birdsBorn;
    private bool isFly;
    /// <summary>
    /// Node being flown toward; it starts at 1 because the bird sits on node 0.
    /// </summary>
    private int currentIndex = 1;

    public void Init(ZOMBIE_PATH.ZombiePath fpath, GameItemBirdsBorn parent)
    {
        this.birdsBorn = parent;
        this.anim = MeshBakerUtil.GetComponent<Animation>(this.gameObject);
        this.collider = this.GetComponent<Collider>();
        this.path = fpath;
        // With fewer than two nodes, only an error is logged and the transform is left where it
        // is.
        if (this.path.nodeList.Count < 2)
        {
            Debug.LogError("Failed");
        }
        else
        {
            Vector3 vector3 = this.path.nodeList[1].position - this.path.nodeList[0].position;
            // y is zeroed so the initial heading is level.
            vector3.y = 0.0f;
            this.rotation = Quaternion.LookRotation(vector3);
            this.position = this.path.nodeList[0].position;
            this.transform.position = this.position;
            this.transform.rotation = this.rotation;
        }
        this.anim.CrossFade("CrowIdle");
        this.currentIndex = 1;
    }

    public Vector3 currentDest
    {
        get
        {
            return this.path.nodeList[this.currentIndex].position;
        }
    }

    public override void Hit(float dmg, float force, Vector3 forceDir, Vector3 postion, bool isHitByHero)
    {
        this.birdsBorn.NotifyBirds(this.transform.position);
    }

    public void DoFly()
    {
        // Repeated calls are ignored once flying.
        if (this.isFly)
            return;
        this.isFly = true;
        this.anim.CrossFade("CrowFlap", 1f);
        // With its collider off, a flying bird can't be hit again.
        this.collider.enabled = false;
    }

    private void Update()
    {
        if (!this.isFly)
            return;
        // speed starts at 0, so the take-off accelerates from rest.
        this.position += this.speed * this.transform.forward * Time.deltaTime;
        Vector3 vector3 = this.currentDest - this.transform.position;
        this.speed = MeshBakerUtil.Damp(this.speed, 15f, 0.1f, 0.5f);
        Quaternion to = Quaternion.LookRotation(vector3);
        this.rotation = AbsTween.SLerp(this.rotation, to, 0.05f, false);
        this.transform.position = this.position;
        this.transform.rotation = this.rotation;
        // Within 5 units of the target the bird moves to the next node, or destroys itself after
        // the last one.
        if (vector3.magnitude > 5.0f)
            return;
        if (this.currentIndex < this.path.nodeList.Count - 1)
            ++this.currentIndex;
        else
        {
            this.isFly = false;
            UnityEngine.Object.Destroy(this.gameObject);
        }
     }
}
