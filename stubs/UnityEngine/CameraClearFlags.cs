// Stand-in for Unity's UnityEngine.CameraClearFlags (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
}
