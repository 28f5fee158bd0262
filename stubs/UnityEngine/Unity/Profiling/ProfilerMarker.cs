// Stand-in for Unity's Unity.Profiling.ProfilerMarker (the engine is the host and is not rebuilt here; samples are not recorded).
using System;

namespace Unity.Profiling
{
    public struct ProfilerMarker
    {
        public ProfilerMarker(string name) { }
        public void Begin() { }
        public void End() { }
        public AutoScope Auto() => default;
        public struct AutoScope : IDisposable { public void Dispose() { } }
    }
}
