// Stand-in for Unity's MeshRenderer: the renderer of its MeshFilter's mesh, with that mesh's bounds in world space; nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter == null ? null : filter.sharedMesh;
                return Collider.Enclose(mesh == null ? new Bounds() : mesh.bounds, transform.localToWorldMatrix);
            }
        }
    }
}
