// Stand-in for Unity's UnityEngine.AudioClip (the engine is the host and is not rebuilt here; holds no samples here).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
    }
}
