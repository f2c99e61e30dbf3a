// Stand-in for Unity's Physics: Raycast tests the ray against every enabled collider of the active objects on the mask's layers and reports the nearest hit; gravity for the rigidbodies.
namespace UnityEngine
{
    public static class Physics
    {
        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hitInfo;
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    Collider collider = c as Collider;
                    float distance;
                    Vector3 normal;
                    if (collider != null && collider.enabled && !collider.m_Destroyed && collider.Raycast(ray, maxDistance, out distance, out normal))
                    {
                        maxDistance = distance;
                        found = true;
                        hitInfo = new RaycastHit(collider, ray.GetPoint(distance), normal, distance);
                    }
                }
            }
            return found;
        }
    }
}
