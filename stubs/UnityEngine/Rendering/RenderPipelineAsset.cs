// Stand-in for Unity's UnityEngine.Rendering.RenderPipelineAsset (the engine is the host and is not rebuilt here; renders nothing).
using System;

namespace UnityEngine.Rendering
{
    public abstract class RenderPipelineAsset : ScriptableObject { }
}
