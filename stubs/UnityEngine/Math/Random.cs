// Stand-in for Unity's Random: the global random source, backed by System.Random, seeded alike in each fresh world (EngineLoop.Reset) so that runs play the same each time.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random(0);

        internal static void Reset()
        {
            s_Rng = new System.Random(0);
        }

        // Uniform in [0, 1], both ends included.
        public static float value
        {
            get { return s_Rng.Next(0, 16777217) / 16777216f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Max is excluded; if min > max the result lies in (max, min]; if they are equal, min.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
            }
            if (min > max)
            {
                return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
            }
            return min;
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }
    }
}
