// Stand-in for Unity's UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset (the engine is the host and is not rebuilt here; renders nothing; keeps its settings).
using System;

namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        public float shadowDistance { get; set; } = 50f;
    }
}
