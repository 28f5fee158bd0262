// Stand-in for Unity's UnityEngine.GradientMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }
}
