// Stand-in for Unity's UnityEngine.MeshRenderer (the engine is the host and is not rebuilt here; draws nothing).
using System;

namespace UnityEngine
{
    public class MeshRenderer : Renderer { }
}
