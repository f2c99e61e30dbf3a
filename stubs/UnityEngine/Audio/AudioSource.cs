// Stand-in for Unity's AudioSource: holds its clip and settings and knows whether it is playing; no sound comes out.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        private bool m_Playing;
        private float m_PlayStart;
        private float m_PausedAt;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                return loop || (clip != null && (Time.time - m_PlayStart) * Mathf.Abs(pitch) < clip.length);
            }
        }

        // where the clip is, in seconds; setting it moves the clip there
        public float time
        {
            get { return m_Playing ? (Time.time - m_PlayStart) * Mathf.Abs(pitch) : m_PausedAt; }
            set { m_PlayStart = Time.time - value / Mathf.Max(Mathf.Abs(pitch), 0.01f); m_PausedAt = value; }
        }

        public void Play()
        {
            m_Playing = true;
            m_PlayStart = Time.time;
        }

        public void Pause()
        {
            m_PausedAt = time;
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
