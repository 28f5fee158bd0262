// Stand-in for Unity's UnityEngine.QualitySettings (the engine is the host and is not rebuilt here; the quality level and its pipeline; draws nothing).
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int s_Level;
        private static Rendering.RenderPipelineAsset s_RenderPipeline;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
        public static Rendering.RenderPipelineAsset renderPipeline
        {
            get => s_RenderPipeline;
            set { s_RenderPipeline = value; Rendering.RenderPipelineManager.OnAssetChanged(); }
        }
        public static bool asyncUploadPersistentBuffer { get; set; } = true;
        public static bool streamingMipmapsActive { get; set; }
    }
}
