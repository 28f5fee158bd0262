// Stand-in for Unity's UnityEngine.AnimationClip (the engine is the host and is not rebuilt here; holds no curves here).
using System;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public void SampleAnimation(GameObject go, float time) { }
    }
}
