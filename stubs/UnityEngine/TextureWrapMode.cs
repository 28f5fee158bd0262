// Stand-in for Unity's UnityEngine.TextureWrapMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
}
