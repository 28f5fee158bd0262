// Stand-in for Unity's UnityEngine.Rendering.GraphicsDeviceType (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Direct3D11 = 2, Vulkan = 21, Null = 4 }
}
