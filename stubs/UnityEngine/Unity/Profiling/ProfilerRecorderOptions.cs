// Stand-in for Unity's Unity.Profiling.ProfilerRecorderOptions (the engine is the host and is not rebuilt here).
using System;

namespace Unity.Profiling
{
    [Flags]
    public enum ProfilerRecorderOptions { None = 0, StartImmediately = 1, KeepAliveDuringDomainReload = 2, CollectOnlyOnCurrentThread = 4, WrapAroundWhenCapacityReached = 8, SumAllSamplesInFrame = 16, Default = 24 }
}
