/*
 * Measures real frames per second over windows of just over one second of real time and passes
 * each result to FPSAlarm and the FPS reporter. Init registers Update with the frame registry and
 * starts the reporter, and DeInit undoes both. GetPerformanceState buckets the last measured Fps.
 */
using UnityEngine;

namespace GARBEZO.Optimization
{
    //https://developer.android.google.cn/games/optimize/adpf/adr/integration
    public static class PerformanceManager
    {
        /// <summary> 特效低档时预加载 </summary>
        public static readonly bool PreLoadOn = true;
        private static FpsReporter sFpsReporter = new FpsReporter();

        ///真实fps     
        public static float Fps { get; private set; }
        private static int sLastFrameCount;
        private static float sLastCalcTime;
        private const float RECALCULATE_DELTA = 1;

        public static void Init()
        {
            FrameUpdateRegistry.RegisterUpdate("PerformanceManager", Update);
            sFpsReporter.Init();
        }
        
        public static void DeInit()
        {
            FrameUpdateRegistry.UnregisterUpdate("PerformanceManager");
            sFpsReporter.DeInit();
        }
        
        public static PerformanceState GetPerformanceState()
        {
            // Each threshold is an inclusive upper bound: 20 gives Low and 20.5 gives Flat. Before
            // the first window finishes, Fps is 0, so the state reads Frozen.
            if (Fps <= 10) return PerformanceState.Frozen;
            if (Fps <= 20) return PerformanceState.Low;
            if (Fps <= 30) return PerformanceState.Flat;
            if (Fps <= 40) return PerformanceState.Normal;
            if (Fps <= 50) return PerformanceState.Mid;
            return PerformanceState.High;
        }
        
        private static void Update(float deltaTime)
        {
            // Real time since startup is used, so Time.timeScale does not affect it; the first
            // window counts from startup because both saved values start at 0.
            var delta = Time.realtimeSinceStartup - sLastCalcTime;
            if (delta > RECALCULATE_DELTA)
            {
                // For example, 62 frames over 1.03 seconds gives about 60.2 fps. The divisor is
                // the true elapsed time, not the fixed one-second threshold.
                Fps = (Time.frameCount - sLastFrameCount) / delta;
                sLastFrameCount = Time.frameCount;
                sLastCalcTime = Time.realtimeSinceStartup;
                FPSAlarm.CheckFPS(Fps);
                sFpsReporter.RecordFPS(Fps);
            }
        }
    }
}
