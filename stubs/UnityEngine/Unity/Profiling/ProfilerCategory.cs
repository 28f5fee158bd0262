// Stand-in for Unity's Unity.Profiling.ProfilerCategory (the engine is the host and is not rebuilt here).
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerCategory
    {
        private readonly string m_Name;
        public ProfilerCategory(string categoryName) { m_Name = categoryName; }
        public string Name => m_Name;
        public static ProfilerCategory Render => new ProfilerCategory("Render");
        public static ProfilerCategory Memory => new ProfilerCategory("Memory");
    }
}
