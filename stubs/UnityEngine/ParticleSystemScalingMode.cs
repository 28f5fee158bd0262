// Stand-in for Unity's UnityEngine.ParticleSystemScalingMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
}
