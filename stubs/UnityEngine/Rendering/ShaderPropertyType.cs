// Stand-in for Unity's UnityEngine.Rendering.ShaderPropertyType (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering
{
    public enum ShaderPropertyType { Color = 0, Vector = 1, Float = 2, Range = 3, Texture = 4, Int = 5 }
}
