// Stand-in for Unity's MeshFilter: holds the shared mesh; like Unity, `mesh` gives this filter its own copy of the shared mesh the first time it is asked for.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && sharedMesh.m_Owner != this)
                {
                    sharedMesh = sharedMesh.Copy();
                    sharedMesh.m_Owner = this;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                if (value != null)
                {
                    value.m_Owner = this;
                }
            }
        }
    }
}
