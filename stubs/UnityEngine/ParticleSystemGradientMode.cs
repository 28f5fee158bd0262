// Stand-in for Unity's UnityEngine.ParticleSystemGradientMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
}
