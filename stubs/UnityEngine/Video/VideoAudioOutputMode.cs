// Stand-in for Unity's UnityEngine.Video.VideoAudioOutputMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }
}
