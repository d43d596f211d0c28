// Stand-in for UnityEngine's Time: simulated frame time advanced by EngineHost.Step (1/targetFrameRate a
// frame), so runs are repeatable; realtimeSinceStartup is the simulated unscaled time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_FixedTime, s_NextFixed, s_LevelLoad;
        internal static int s_Frame;
        internal static bool s_InFixed;
        static float s_TimeScale = 1f;

        /// <summary>
        /// When targetFrameRate is not positive, each frame is 1/60 s here, whereas Unity then runs
        /// at the platform's own rate and measures each frame's real duration.
        /// </summary>
        internal static double FrameLength => 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        public static float time => s_InFixed ? (float)s_FixedTime : (float)s_Time;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : (float)(FrameLength * s_TimeScale);
        public static float unscaledTime => (float)s_Unscaled;
        public static float unscaledDeltaTime => (float)FrameLength;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
        public static int frameCount => s_Frame;
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoad);

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_FixedTime = s_NextFixed = s_LevelLoad = 0;
            s_Frame = 0;
            s_InFixed = false;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Advance()
        {
            s_Time += FrameLength * s_TimeScale;
            s_Unscaled += FrameLength;
            s_Frame++;
        }
    }
}
