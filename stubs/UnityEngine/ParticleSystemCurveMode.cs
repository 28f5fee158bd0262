// Stand-in for Unity's UnityEngine.ParticleSystemCurveMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
}
