// Stand-in for Unity's Unity.Profiling.ProfilerRecorder (the engine is the host and is not rebuilt here; the engine's counters do not exist here, so a recorder is never valid).
using System;

namespace Unity.Profiling
{
    public struct ProfilerRecorder : IDisposable
    {
        public static ProfilerRecorder StartNew(ProfilerCategory category, string statName, int capacity = 1, ProfilerRecorderOptions options = ProfilerRecorderOptions.Default) => default;
        public bool Valid => false;
        public long LastValue => 0;
        public void Dispose() { }
    }
}
