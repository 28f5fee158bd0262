// Stand-in for Unity's UnityEngine.FilterMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
}
