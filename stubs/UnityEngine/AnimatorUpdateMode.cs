// Stand-in for Unity's UnityEngine.AnimatorUpdateMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
}
