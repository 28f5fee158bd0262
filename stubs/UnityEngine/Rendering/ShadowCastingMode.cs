// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
