// Stand-in for Unity's UnityEngine.RenderSettings (the engine is the host and is not rebuilt here; lights nothing; keeps the values set).
using System;

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
