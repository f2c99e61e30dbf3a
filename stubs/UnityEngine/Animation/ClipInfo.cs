// Part of the engine stand-in: a named clip (Animation.clips) or state (Animator.states) as a description file lists it: its length, whether it loops, and its animation events, e.g. {"name": "attack", "length": 1.2, "loop": false, "events": [{"time": 0.5, "function": "AnimatorAttack"}]}; one not listed is 1 s long, has no events and, on an Animation, plays once. An Animator state may also carry its controller's transitions: "when" (a bool parameter that takes the animator into it from the state "from", else from its first listed state, and back when it turns false) and "next" (the state it goes on to at its end).
using System;

namespace UnityEngine
{
    [Serializable]
    public class ClipInfo
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public string when;
        public string from;
        public string next;
        public ClipEvent[] events = new ClipEvent[0];

        internal static ClipInfo Find(ClipInfo[] list, string name)
        {
            foreach (ClipInfo clip in list)
            {
                if (clip.name == name)
                {
                    return clip;
                }
            }
            ClipInfo unlisted = new ClipInfo();
            unlisted.name = name;
            return unlisted;
        }

        // Sends the object the events the clip's time reached going from one time to the next (a looping clip's once each round).
        internal void Fire(GameObject go, float from, float to)
        {
            float round = loop && length > 0f ? length : float.PositiveInfinity;
            for (float start = loop && length > 0f ? Mathf.Floor(from / length) * length : 0f; start <= to; start += round)
            {
                foreach (ClipEvent e in events)
                {
                    float t = start + e.time;
                    if (t >= from && t < to)
                    {
                        Messages.Send(go, e.function, null);
                    }
                }
            }
        }
    }

    [Serializable]
    public class ClipEvent
    {
        public float time;
        public string function;
    }
}
