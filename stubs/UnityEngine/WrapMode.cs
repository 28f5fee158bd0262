// Stand-in for Unity's UnityEngine.WrapMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
}
