// Stand-in for Unity's Time: advanced by the engine stand-in's frame loop by a fixed step, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        private static float m_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;

        public static float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = Mathf.Max(0f, value); }
        }

        internal static void Reset()
        {
            m_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            deltaTime = step * m_TimeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded()
        {
            timeSinceLevelLoad = 0f;
        }
    }
}
