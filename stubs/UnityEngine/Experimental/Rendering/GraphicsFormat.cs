// Stand-in for Unity's UnityEngine.Experimental.Rendering.GraphicsFormat (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat { None = 0, R8G8B8A8_SRGB = 8, R8G8B8A8_UNorm = 4, D16_UNorm = 90, D24_UNorm_S8_UInt = 92, D32_SFloat = 93 }
}
