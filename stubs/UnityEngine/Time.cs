// Stand-in for UnityEngine.Time: clocks advanced by EngineLoop.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static double now, unscaledNow, fixedNow;
        static float delta, unscaledDelta, scale = 1f;
        static bool inFixed;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float deltaTime
        {
            get { return inFixed ? fixedDeltaTime : delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float time
        {
            get { return (float)timeAsDouble; }
        }

        public static double timeAsDouble
        {
            get { return inFixed ? fixedNow : now; }
        }

        public static float fixedTime
        {
            get { return (float)fixedNow; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledNow; }
        }

        public static double unscaledTimeAsDouble
        {
            get { return unscaledNow; }
        }

        /// <summary>
        /// Unity reads the real clock here, which moves even within a frame; this stub returns the
        /// unscaled clock, which moves only when Advance is called.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)unscaledNow; }
        }

        public static double realtimeSinceStartupAsDouble
        {
            get { return unscaledNow; }
        }

        internal static double realtimeAsDouble
        {
            get { return unscaledNow; }
        }

        public static int frameCount
        {
            get { return EngineLoop.FrameCount; }
        }

        internal static void Advance(float dt)
        {
            unscaledDelta = dt;
            delta = dt * scale;
            unscaledNow += dt;
            now += delta;
        }

        internal static void BeginFixed()
        {
            fixedNow += fixedDeltaTime;
            inFixed = true;
        }

        internal static void EndFixed()
        {
            inFixed = false;
        }

        internal static void ResetState()
        {
            now = unscaledNow = fixedNow = 0;
            delta = unscaledDelta = 0f;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }
    }
}
