// Stand-in for Unity's CapsuleCollider: a capsule of the given centre, radius, height and axis (0 x, 1 y, 2 z); rays test the box around it.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Bounds LocalBox()
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[direction] = Mathf.Max(height, 2f * radius);
            return new Bounds(center, size);
        }
    }
}
