// Stand-in for Unity's UnityEngine.LightShadows (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
}
