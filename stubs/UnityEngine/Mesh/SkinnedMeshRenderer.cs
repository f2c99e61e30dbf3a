// Stand-in for Unity's SkinnedMeshRenderer: holds its mesh and the bones that move it; its bounds are the mesh's as it stands on the renderer's transform; BakeMesh skins the mesh for real; nothing is drawn.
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

        // The mesh as its bones pose it now (each vertex moved by its bones' transforms and bind poses, by weight), in the renderer's space.
        public void BakeMesh(Mesh mesh)
        {
            Vector3[] vertices = sharedMesh.vertices;
            BoneWeight[] weights = sharedMesh.boneWeights;
            Matrix4x4[] bindposes = sharedMesh.bindposes;
            Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
            if (weights.Length == vertices.Length && bones.Length > 0)
            {
                Matrix4x4[] skin = new Matrix4x4[bones.Length];
                for (int i = 0; i < bones.Length; i++)
                {
                    skin[i] = toLocal * bones[i].localToWorldMatrix * (i < bindposes.Length ? bindposes[i] : Matrix4x4.identity);
                }
                for (int v = 0; v < vertices.Length; v++)
                {
                    BoneWeight w = weights[v];
                    Vector3 p = vertices[v];
                    vertices[v] = skin[w.boneIndex0].MultiplyPoint3x4(p) * w.weight0 + skin[w.boneIndex1].MultiplyPoint3x4(p) * w.weight1
                        + skin[w.boneIndex2].MultiplyPoint3x4(p) * w.weight2 + skin[w.boneIndex3].MultiplyPoint3x4(p) * w.weight3;
                }
            }
            mesh.vertices = vertices;
            mesh.uv = sharedMesh.uv;
            mesh.colors = sharedMesh.colors;
            mesh.triangles = sharedMesh.triangles;
            mesh.RecalculateNormals();
        }
    }
}
