// Stand-in for Unity's Time: a frame is 1/60 s of unscaled time; FixedUpdate runs every 0.02 s of scaled time.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;
        static float scaledTime;
        static float unscaledClock;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledClock += FrameLength;
            scaledTime += FrameLength * timeScale;
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : FrameLength * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameLength; }
        }

        public static float time
        {
            get { return scaledTime; }
        }

        /// <summary>
        /// This counts frames at 1/60 s each, rather than reading a real clock as Unity does.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledClock; }
        }
    }
}
