// Stand-in for Unity's RaycastHit: what Physics.Raycast hit, where, and at what distance.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private readonly Collider m_Collider;
        private readonly Vector3 m_Point;
        private readonly Vector3 m_Normal;
        private readonly float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Vector3 point
        {
            get { return m_Point; }
        }

        public Vector3 normal
        {
            get { return m_Normal; }
        }

        public float distance
        {
            get { return m_Distance; }
        }
    }
}
