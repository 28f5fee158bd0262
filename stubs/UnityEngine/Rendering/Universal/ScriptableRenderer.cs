// Stand-in for Unity's UnityEngine.Rendering.Universal.ScriptableRenderer (the engine is the host and is not rebuilt here; renders nothing).
using System;

namespace UnityEngine.Rendering.Universal
{
    public abstract class ScriptableRenderer { }
}
