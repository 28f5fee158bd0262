// Stand-in for Unity's UnityEngine.Video.VideoRenderMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
}
