// Stand-in for Unity's Collider: the base of the colliders, with its bounds in world space and the ray test Physics.Raycast runs on it (a slab test on those bounds).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        // The collider's box in its own space; the world bounds enclose that box as its transform places it.
        internal virtual Bounds LocalBox()
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        internal virtual Bounds WorldBounds()
        {
            return Enclose(LocalBox(), transform.localToWorldMatrix);
        }

        // The world box around a box in an object's space.
        internal static Bounds Enclose(Bounds box, Matrix4x4 toWorld)
        {
            Vector3 min = Vector3.one * float.MaxValue;
            Vector3 max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = box.center + Vector3.Scale(box.extents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                Vector3 p = toWorld.MultiplyPoint3x4(corner);
                for (int a = 0; a < 3; a++)
                {
                    min[a] = Mathf.Min(min[a], p[a]);
                    max[a] = Mathf.Max(max[a], p[a]);
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        // Where the ray enters the collider within maxDistance; a ray that starts inside does not hit it, as in Unity.
        internal virtual bool Raycast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
        {
            Bounds b = WorldBounds();
            Vector3 min = b.center - b.extents;
            Vector3 max = b.center + b.extents;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            int axis = 0;
            distance = 0f;
            normal = Vector3.zero;
            for (int a = 0; a < 3; a++)
            {
                float o = ray.origin[a];
                float d = ray.direction[a];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < min[a] || o > max[a])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[a] - o) / d;
                float t2 = (max[a] - o) / d;
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = a;
                }
                far = Mathf.Min(far, t2);
            }
            if (near > far || near < 0f || near > maxDistance)
            {
                return false;
            }
            distance = near;
            normal[axis] = ray.direction[axis] > 0f ? -1f : 1f;
            return true;
        }
    }
}
