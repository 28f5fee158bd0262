// Stand-in for Unity's UnityEngine.AudioListener (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
