// Stand-in for Unity's Animator: keeps its parameters and its current state, whose time runs at its speed each frame (or by Update), sending the state's animation events. State lengths, events and transitions come from `states`, which description files set (see ClipInfo), e.g. "states": [{"name": "run", "length": 0.8}]; a state not listed is 1 s long. `parameters` gives float parameters their default values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineStep
    {
        public ClipInfo[] states = new ClipInfo[0];
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        // The controller's float parameters with their default values (those the clips' curves drive, e.g. a walk's speed curve).
        public AnimatorParameter[] parameters = new AnimatorParameter[0];
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private string m_State = string.Empty;
        private float m_Time;

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            if (m_Floats.TryGetValue(name, out value))
            {
                return value;
            }
            foreach (AnimatorParameter p in parameters)
            {
                if (p.name == name)
                {
                    return p.value;
                }
            }
            return 0f;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        // Playing the state it is already in goes on from where it is, as in Unity.
        public void Play(string stateName)
        {
            if (stateName != m_State)
            {
                m_State = stateName;
                m_Time = 0f;
            }
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_Time = normalizedTime * ClipInfo.Find(states, stateName).length;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName);
        }

        // Runs the current state on: sends the events it reaches, then OnAnimatorMove to the object's scripts, as Unity does after each evaluation.
        public void Update(float deltaTime)
        {
            Transit();
            float from = m_Time;
            m_Time += deltaTime * speed;
            ClipInfo.Find(states, m_State).Fire(gameObject, from, m_Time);
            Messages.Send(gameObject, "OnAnimatorMove", null);
        }

        // The transitions the listed states carry (see ClipInfo); the animator starts in its first listed state.
        private void Transit()
        {
            if (states.Length == 0)
            {
                return;
            }
            ClipInfo current = ClipInfo.Find(states, m_State);
            if (m_State.Length == 0 || !string.IsNullOrEmpty(current.when) && !GetBool(current.when) || !string.IsNullOrEmpty(current.next) && m_Time >= current.length)
            {
                Play(m_State.Length > 0 && !string.IsNullOrEmpty(current.next) ? current.next : From(current));
            }
            foreach (ClipInfo state in states)
            {
                if (!string.IsNullOrEmpty(state.when) && GetBool(state.when) && m_State == From(state))
                {
                    Play(state.name);
                    return;
                }
            }
        }

        private string From(ClipInfo state)
        {
            return string.IsNullOrEmpty(state.from) ? states[0].name : state.from;
        }


        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return FindDescendant(transform, humanBoneId.ToString());
        }

        private static Transform FindDescendant(Transform parent, string name)
        {
            foreach (Transform child in parent.m_Children)
            {
                Transform found = child.name == name ? child : FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        bool IEngineStep.OnFixedStep
        {
            get { return false; }
        }

        void IEngineStep.Advance(float deltaTime)
        {
            Update(deltaTime);
        }
    }

    [System.Serializable]
    public class AnimatorParameter
    {
        public string name;
        public float value;
    }

    // The bones GetBoneTransform finds: the descendant transform named after the bone.
    public enum HumanBodyBones
    {
        LeftHand = 17,
        RightHand = 18
    }
}
