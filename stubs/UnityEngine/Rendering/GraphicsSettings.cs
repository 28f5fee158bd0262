// Stand-in for Unity's UnityEngine.Rendering.GraphicsSettings (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
        private static RenderPipelineAsset s_Default;
        public static RenderPipelineAsset defaultRenderPipeline
        {
            get => s_Default;
            set { s_Default = value; RenderPipelineManager.OnAssetChanged(); }
        }
        // The quality level's pipeline, else the default one.
        public static RenderPipelineAsset currentRenderPipeline => QualitySettings.renderPipeline ?? s_Default;
    }
}
