// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
