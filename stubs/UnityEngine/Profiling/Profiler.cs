// Stand-in for Unity's UnityEngine.Profiling.Profiler (the engine is the host and is not rebuilt here; the managed heap's figures; samples are not recorded).
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoHeapSizeLong() => GC.GetGCMemoryInfo().HeapSizeBytes;
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
    }
}
