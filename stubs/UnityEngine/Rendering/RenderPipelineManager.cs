// Stand-in for Unity's UnityEngine.Rendering.RenderPipelineManager (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering
{
    public static class RenderPipelineManager
    {
        public static event Action<RenderPipelineAsset, RenderPipelineAsset> activeRenderPipelineAssetChanged;
        private static RenderPipelineAsset s_Last;
        internal static void OnAssetChanged()
        {
            var current = GraphicsSettings.currentRenderPipeline;
            if (ReferenceEquals(current, s_Last)) return;
            var previous = s_Last;
            s_Last = current;
            activeRenderPipelineAssetChanged?.Invoke(previous, current);
        }
    }
}
