// Stand-in for Unity's SphereCollider: a sphere of the given centre and radius, scaled by the object's largest scale; rays test the sphere itself.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        private Vector3 WorldCenter()
        {
            return transform.TransformPoint(center);
        }

        private float WorldRadius()
        {
            Matrix4x4 toWorld = transform.localToWorldMatrix;
            Vector3 origin = toWorld.MultiplyPoint3x4(Vector3.zero);
            float scale = Mathf.Max((toWorld.MultiplyPoint3x4(Vector3.right) - origin).magnitude, (toWorld.MultiplyPoint3x4(Vector3.up) - origin).magnitude, (toWorld.MultiplyPoint3x4(Vector3.forward) - origin).magnitude);
            return radius * scale;
        }

        internal override Bounds WorldBounds()
        {
            return new Bounds(WorldCenter(), Vector3.one * (2f * WorldRadius()));
        }

        internal override bool Raycast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter();
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float inside = oc.sqrMagnitude - r * r;
            float disc = b * b - inside;
            distance = 0f;
            normal = Vector3.zero;
            if (inside <= 0f || disc < 0f)
            {
                return false;
            }
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f || t > maxDistance)
            {
                return false;
            }
            distance = t;
            normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }
    }
}
