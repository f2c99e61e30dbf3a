// Stand-in for Unity's MeshCollider: collides as the box around its shared mesh; rays test that box.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override Bounds LocalBox()
        {
            return sharedMesh == null ? base.LocalBox() : sharedMesh.bounds;
        }
    }
}
