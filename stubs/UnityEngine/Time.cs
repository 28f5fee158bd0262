// Stand-in for Unity's UnityEngine.Time (the engine is the host and is not rebuilt here): advanced by the frame loop
// with the real time that passed.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime;
        private static bool s_InFixedUpdate;

        public static float time => s_InFixedUpdate ? s_FixedTime : s_Time;
        public static float deltaTime => s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)Engine.RealTime;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            s_UnscaledDeltaTime = realDelta;
            s_UnscaledTime += realDelta;
            s_DeltaTime = System.Math.Min(realDelta, maximumDeltaTime) * timeScale;
            s_Time += s_DeltaTime;
        }

        // One FixedUpdate step a frame, its time following the frame's time.
        internal static void BeginFixedUpdate() { s_FixedTime = s_Time; s_InFixedUpdate = true; }
        internal static void EndFixedUpdate() => s_InFixedUpdate = false;
    }
}
