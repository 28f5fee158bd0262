// Stand-in for Unity's UnityEngine.Video.VideoSource (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
}
