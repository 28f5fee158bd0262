// Stand-in for Unity's UnityEngine.ParticleSystemStopBehavior (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
}
