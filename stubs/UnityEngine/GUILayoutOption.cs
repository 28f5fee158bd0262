// Stand-in for Unity's UnityEngine.GUILayoutOption (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }
}
