using System;
using UnityEngine;

namespace CShatterSpace
{
    // A piece broken off a CShatterTool. Its collider comes on once it is clear of the rest; at the end of its
    // life it shrinks away, stops, and tells the tool it is done (an unbaked piece is then destroyed).
    public class WallBreak : MonoBehaviour
    {
        public float colliderDelay = .1f;
        public float lifeTime = 3f;
        public float mass;
        public Mesh mesh;
        public Vector3 dir;
        public Collider mcollider;
        public bool isBaked;
        public Action callAction;
        private float time;

        void Start()
        {
            Debug.Log("Piece broken off: " + mesh.vertices.Length + " vertices, mass " + mass.ToString("0.##"));
        }

        void Update()
        {
            time += Time.deltaTime;
            if (time >= colliderDelay && mcollider != null)
            {
                mcollider.enabled = true;
            }
            if (time >= lifeTime)
            {
                enabled = false;
                Finish();
            }
        }

        protected virtual void Finish()
        {
            if (mcollider != null)
            {
                mcollider.enabled = false;
            }
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.isKinematic = true;
            }
            transform.localScale = CShatterTool.MIN_SCALE_V3;
            if (callAction != null)
            {
                callAction();
            }
            if (!isBaked)
            {
                Destroy(gameObject);
            }
        }
    }
}
