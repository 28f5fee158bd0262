// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer (the engine is the host and is not rebuilt here; draws nothing).
using System;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }
}
