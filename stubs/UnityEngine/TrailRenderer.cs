// Stand-in for Unity's UnityEngine.TrailRenderer (the engine is the host and is not rebuilt here; draws nothing).
using System;

namespace UnityEngine
{
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }
}
