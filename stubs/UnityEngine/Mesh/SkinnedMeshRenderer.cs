// Stand-in for Unity's SkinnedMeshRenderer: holds its mesh and the bones that move it; nothing is drawn.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public bool updateWhenOffscreen;
    }
}
