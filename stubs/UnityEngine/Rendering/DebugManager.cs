// Stand-in for Unity's UnityEngine.Rendering.DebugManager (the engine is the host and is not rebuilt here; the render pipeline's debug window; there is none to show here).
using System;

namespace UnityEngine.Rendering
{
    public sealed class DebugManager
    {
        public static DebugManager instance { get; } = new DebugManager();
        private DebugManager() { }
        public bool enableRuntimeUI { get; set; } = true;
    }
}
