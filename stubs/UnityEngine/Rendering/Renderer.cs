// Stand-in for Unity's Renderer: holds its materials and settings, and like Unity gives a script its own copy of a shared material the first time it asks for material(s); nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public bool useLightProbes;
        private Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        // The world box of what it draws: a renderer without geometry of its own covers only its position; mesh renderers override it with their mesh's box.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = (Material[])value.Clone();
                m_Instanced = false;
            }
        }

        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set { materials = new Material[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null)
                        {
                            m_Materials[i] = new Material(m_Materials[i]);
                        }
                    }
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = (Material[])value.Clone();
                m_Instanced = true;
            }
        }
    }
}
