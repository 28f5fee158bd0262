// Stand-in for Unity's UnityEngine.LightType (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
}
