// Part of the engine stand-in: the length of a named clip (Animation.clips) or state (Animator.states) as a description file lists it, e.g. {"name": "IDLE", "length": 2, "loop": true}; one not listed is 1 s long and, on an Animation, plays once.
using System;

namespace UnityEngine
{
    [Serializable]
    public class ClipLength
    {
        public string name;
        public float length = 1f;
        public bool loop;

        internal static ClipLength Find(ClipLength[] list, string name)
        {
            foreach (ClipLength clip in list)
            {
                if (clip.name == name)
                {
                    return clip;
                }
            }
            ClipLength unlisted = new ClipLength();
            unlisted.name = name;
            return unlisted;
        }
    }
}
