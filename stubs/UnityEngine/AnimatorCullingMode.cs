// Stand-in for Unity's UnityEngine.AnimatorCullingMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
}
