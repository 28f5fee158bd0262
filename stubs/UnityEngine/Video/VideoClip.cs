// Stand-in for Unity's UnityEngine.Video.VideoClip (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; set; }
        public ulong frameCount { get; set; }
        public double frameRate { get; set; }
    }
}
