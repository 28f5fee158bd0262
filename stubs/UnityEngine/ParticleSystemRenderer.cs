// Stand-in for Unity's UnityEngine.ParticleSystemRenderer (the engine is the host and is not rebuilt here; draws nothing).
using System;

namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer { }
}
