// Stand-in for Unity's UnityEngine.TextureFormat (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R8 = 63, RGBAHalf = 17, RGBAFloat = 20, ETC2_RGBA8 = 47, ASTC_6x6 = 50 }
}
