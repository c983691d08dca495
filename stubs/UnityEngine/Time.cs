// Stand-in for UnityEngine's Time (the engine is not rebuilt here): a fixed step per frame and no
// wall clock, so runs and tests are repeatable. Player advances it at the end of each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 0.05f;
        internal const double Epsilon = 1e-4;
        internal static double now;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime
        {
            get { return Step; }
        }

        public static float fixedDeltaTime { get; set; } = Step;

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup
        {
            get { return (float)now; }
        }

        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            frameCount++;
            now = frameCount * (double)Step;
        }

        internal static void Reset()
        {
            frameCount = 0;
            now = 0;
            timeScale = 1f;
            fixedDeltaTime = Step;
        }
    }
}
