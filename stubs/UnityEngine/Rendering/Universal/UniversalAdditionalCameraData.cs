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
        public bool renderShadows { get; set; } = true;
        public bool renderPostProcessing { get; set; }
    }
}
