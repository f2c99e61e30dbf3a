// Stand-in for Unity's Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable as Unity calls them).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineLoop.RefreshBehaviour(this);
            }
        }

    }
}
