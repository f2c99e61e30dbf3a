// Stand-in for Unity's NavMeshHit: the point a navmesh query found.
namespace UnityEngine
{
    public struct NavMeshHit
    {
        private readonly Vector3 m_Position;

        internal NavMeshHit(Vector3 position)
        {
            m_Position = position;
        }

        public Vector3 position
        {
            get { return m_Position; }
        }
    }
}
