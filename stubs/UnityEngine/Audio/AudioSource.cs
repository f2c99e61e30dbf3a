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

        public void Play()
        {
            m_Playing = true;
            m_PlayStart = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
