// Stand-in for Unity's ParticleSystem: holds its settings and counts its particles, each living startLifetime seconds; Play runs it for its duration (on and on if it loops); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component, IEngineStep
    {
        public bool enableEmission = true;
        public float startLifetime = 5f;
        public float duration = 5f;
        public bool loop = true;
        private bool m_Playing;
        private float m_Time;
        private List<float> m_Deaths = new List<float>();

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public int particleCount
        {
            get { return m_Deaths.Count; }
        }

        public void Play()
        {
            m_Playing = true;
            m_Time = 0f;
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                m_Deaths.Add(Time.time + startLifetime);
            }
        }

        bool IEngineStep.OnFixedStep
        {
            get { return false; }
        }

        void IEngineStep.Advance(float deltaTime)
        {
            m_Deaths.RemoveAll(death => death <= Time.time);
            m_Time += deltaTime;
            if (m_Playing && !loop && m_Time >= duration)
            {
                m_Playing = false;
            }
        }
    }
}
