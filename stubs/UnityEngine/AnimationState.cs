// Stand-in for Unity's UnityEngine.AnimationState (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps playback values only; length comes from the clip, or 0 without one.
    /// </summary>
    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public float length => clip != null ? clip.length : 0f;
        public WrapMode wrapMode { get; set; }
    }
}
