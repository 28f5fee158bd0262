// Stand-in for Unity's UnityEngine.VerticalWrapMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}
