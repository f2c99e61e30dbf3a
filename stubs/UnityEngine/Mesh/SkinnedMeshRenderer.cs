// Stand-in for Unity's SkinnedMeshRenderer: holds its mesh and the bones that move it; its bounds are the mesh's as it stands on the renderer's transform; nothing is drawn.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public bool updateWhenOffscreen;

        public override Bounds bounds
        {
            get { return Collider.Enclose(sharedMesh == null ? new Bounds() : sharedMesh.bounds, transform.localToWorldMatrix); }
        }
    }
}
