// Stand-in for Unity's UnityEngine.RenderMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
}
