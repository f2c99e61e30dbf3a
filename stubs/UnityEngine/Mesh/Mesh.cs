// Stand-in for Unity's Mesh: its vertex data and triangles (read and written as copies, as in Unity; so a copy of the mesh may share the arrays), with normals and bounds computed for real.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private Color[] m_Colors = new Color[0];
        private BoneWeight[] m_BoneWeights = new BoneWeight[0];
        private Matrix4x4[] m_Bindposes = new Matrix4x4[0];
        private int[] m_Triangles = new int[0];
        private Bounds m_Bounds;
        internal MeshFilter m_Owner;

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = (Color[])value.Clone(); }
        }

        public BoneWeight[] boneWeights
        {
            get { return (BoneWeight[])m_BoneWeights.Clone(); }
            set { m_BoneWeights = (BoneWeight[])value.Clone(); }
        }

        public Matrix4x4[] bindposes
        {
            get { return (Matrix4x4[])m_Bindposes.Clone(); }
            set { m_Bindposes = (Matrix4x4[])value.Clone(); }
        }

        // Setting the triangles recalculates the bounds, as in Unity.
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                m_Triangles = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_Vertices[0];
            Vector3 max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                for (int a = 0; a < 3; a++)
                {
                    min[a] = Mathf.Min(min[a], v[a]);
                    max[a] = Mathf.Max(max[a], v[a]);
                }
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Each vertex gets the normalized sum of its triangles' normals, weighted by their areas.
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i];
                int b = m_Triangles[i + 1];
                int c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                sums[a] += face;
                sums[b] += face;
                sums[c] += face;
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            m_Normals = sums;
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = m_Vertices;
            copy.m_Normals = m_Normals;
            copy.m_Uv = m_Uv;
            copy.m_Colors = m_Colors;
            copy.m_BoneWeights = m_BoneWeights;
            copy.m_Bindposes = m_Bindposes;
            copy.m_Triangles = m_Triangles;
            copy.m_Bounds = m_Bounds;
            return copy;
        }
    }
}
