// Stand-in for Unity's legacy Animation: plays named clips by time, each frame at their speed; a clip that does not loop stops and rewinds at its end. Clip lengths and events come from `clips`, which description files set (see ClipInfo), e.g. "clips": [{"name": "SHOOT", "length": 0.3}, {"name": "IDLE", "length": 2, "loop": true}]; the first listed is the default clip; a clip not listed is 1 s long and plays once.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEngineStep
    {
        public ClipInfo[] clips = new ClipInfo[0];
        private Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                {
                    state = new AnimationState(ClipInfo.Find(clips, name));
                    m_States[name] = state;
                }
                return state;
            }
        }

        // Plays the default clip: the first one listed.
        public bool Play()
        {
            return clips.Length > 0 && Play(clips[0].name);
        }

        // Stops the other clips; a clip already playing goes on from where it is, as in Unity.
        public bool Play(string animation)
        {
            AnimationState played = this[animation];
            foreach (AnimationState state in m_States.Values)
            {
                if (state != played)
                {
                    state.Rewind();
                }
            }
            played.m_Playing = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States.Values)
            {
                state.Rewind();
            }
        }

        // There is no pose to write: the states settle at their current times (a clip set past its end stops).
        public void Sample()
        {
            Advance(0f);
        }

        private void Advance(float deltaTime)
        {
            foreach (AnimationState state in m_States.Values)
            {
                if (!state.m_Playing)
                {
                    continue;
                }
                float from = state.m_Time;
                state.m_Time += deltaTime * state.speed;
                state.m_Clip.Fire(gameObject, from, state.m_Time);
                if (!state.m_Clip.loop && (state.m_Time >= state.length || state.m_Time < 0f))
                {
                    state.Rewind();
                }
            }
        }

        bool IEngineStep.OnFixedStep
        {
            get { return false; }
        }

        void IEngineStep.Advance(float deltaTime)
        {
            Advance(deltaTime);
        }
    }
}
