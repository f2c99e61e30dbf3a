// Stand-in for Unity's AnimationState: one clip of an Animation, with its time, speed and length.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal readonly ClipInfo m_Clip;
        internal float m_Time;
        internal bool m_Playing;
        public float speed = 1f;

        internal AnimationState(ClipInfo clip)
        {
            m_Clip = clip;
        }

        public float length
        {
            get { return m_Clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { m_Time = value * length; }
        }

        internal void Rewind()
        {
            m_Playing = false;
            m_Time = 0f;
        }
    }
}
