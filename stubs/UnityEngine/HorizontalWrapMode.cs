// Stand-in for Unity's UnityEngine.HorizontalWrapMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
}
