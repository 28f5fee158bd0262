// Stand-in for Unity's UnityEngine.Rendering.Universal.CameraOverrideOption (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering.Universal
{
    public enum CameraOverrideOption { Off = 0, On = 1, UsePipelineSettings = 2 }
}
