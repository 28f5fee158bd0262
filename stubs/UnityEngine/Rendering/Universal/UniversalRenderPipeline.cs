// Stand-in for Unity's UnityEngine.Rendering.Universal.UniversalRenderPipeline (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering.Universal
{
    public sealed class UniversalRenderPipeline
    {
        public static UniversalRenderPipelineAsset asset => GraphicsSettings.currentRenderPipeline as UniversalRenderPipelineAsset;
    }
}
