// Stand-in for Unity's UnityEngine.Rendering.Universal.UniversalAdditionalCameraData (the engine is the host and is not rebuilt here; renders nothing; keeps the camera stack).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public sealed class UniversalAdditionalCameraData : MonoBehaviour
    {
        public CameraRenderType renderType { get; set; }
        public List<Camera> cameraStack { get; } = new List<Camera>();
        public ScriptableRenderer scriptableRenderer => null;
        public CameraOverrideOption requiresColorOption { get; set; } = CameraOverrideOption.UsePipelineSettings;
        public CameraOverrideOption requiresDepthOption { get; set; } = CameraOverrideOption.UsePipelineSettings;
        private int m_RendererIndex = -1;
        // The index of the pipeline's renderer that draws this camera (-1: the default one).
        public void SetRenderer(int index) => m_RendererIndex = index;
    }
}
