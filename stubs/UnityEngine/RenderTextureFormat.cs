// Stand-in for Unity's UnityEngine.RenderTextureFormat (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, R8 = 16, RHalf = 15, RGB565 = 4, DefaultHDR = 9 }
}
