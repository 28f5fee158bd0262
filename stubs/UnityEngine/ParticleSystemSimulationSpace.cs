// Stand-in for Unity's UnityEngine.ParticleSystemSimulationSpace (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
}
