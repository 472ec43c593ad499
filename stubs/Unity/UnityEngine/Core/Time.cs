// Stand-in for Unity's UnityEngine.Time (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Virtual clock advanced by EngineLoop.Step: each frame lasts 1/Application.targetFrameRate seconds
    /// (30 when that is &lt;= 0); deltaTime is that times timeScale. The unscaled clock is
    /// virtual too, so the loop can run ahead of the wall clock.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static float s_DeltaTime = 1f / 30f;
        internal static int s_FrameCount;
        private static float s_TimeScale = 1f;

        public static float time => (float)s_Time;
        public static float deltaTime => s_DeltaTime;

        public static float timeScale
        {
            get => s_TimeScale;
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale is out of range. The value cannot be negative.");
                s_TimeScale = value;
            }
        }

        internal static float FrameSeconds
        {
            get
            {
                int fps = Application.targetFrameRate;
                return 1f / (fps > 0 ? fps : 30);
            }
        }

        internal static void Advance()
        {
            float frame = FrameSeconds;
            s_DeltaTime = frame * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += frame;
            s_FrameCount++;
        }

        internal static void ResetClock()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_DeltaTime = FrameSeconds;
        }
    }
}
