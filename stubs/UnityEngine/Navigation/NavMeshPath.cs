// Stand-in for Unity's NavMeshPath: the corners of a path NavMesh.CalculatePath found.
namespace UnityEngine
{
    public sealed class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
            internal set { m_Corners = value; }
        }
    }
}
