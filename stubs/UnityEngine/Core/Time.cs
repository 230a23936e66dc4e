// Stand-in for UnityEngine.Time: a fixed frame step (1/60 s) advanced by the host's frame loop, never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        public const float frameStep = 1f / 60f;
        static float scale = 1f;
        internal static bool inFixedStep;
        internal static float scaledTime, fixedTime, unscaledNow, levelLoadTime;

        public static float time
        {
            get { return inFixedStep ? fixedTime : scaledTime; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameStep * scale; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float unscaledDeltaTime
        {
            get { return frameStep; }
        }

        public static float unscaledTime
        {
            get { return unscaledNow; }
        }

        public static float realtimeSinceStartup
        {
            get { return unscaledNow; }
        }

        public static float timeSinceLevelLoad
        {
            get { return scaledTime - levelLoadTime; }
        }

        public static int frameCount { get; internal set; }

        /// <summary>
        /// The value is only stored and has no effect on the step. In Unity, a nonzero
        /// captureFramerate fixes deltaTime to 1/captureFramerate of scaled time.
        /// </summary>
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            scale = 1f;
            fixedDeltaTime = 0.02f;
            scaledTime = fixedTime = unscaledNow = levelLoadTime = 0f;
            frameCount = 0;
            captureFramerate = 0;
        }
    }
}
