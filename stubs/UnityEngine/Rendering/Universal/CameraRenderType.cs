// Stand-in for Unity's UnityEngine.Rendering.Universal.CameraRenderType (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering.Universal
{
    public enum CameraRenderType { Base = 0, Overlay = 1 }
}
