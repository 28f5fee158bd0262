// Stand-in for Unity's UnityEngine.Rendering.Universal.CameraExtensions (the engine is the host and is not rebuilt here; the camera's URP data, added at first use).
using System;

namespace UnityEngine.Rendering.Universal
{
    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
            => camera.TryGetComponent<UniversalAdditionalCameraData>(out var data) ? data : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
    }
}
