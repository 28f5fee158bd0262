// Stand-in for Unity's UnityEngine.Rendering.IndexFormat (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16 = 0, UInt32 = 1 }
}
