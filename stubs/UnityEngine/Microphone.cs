// Stand-in for Unity's UnityEngine.Microphone (the engine is the host and is not rebuilt here; no microphone is attached to the stand-in player: recording gives no clip).
using System;

namespace UnityEngine
{
    public static class Microphone
    {
        public static string[] devices => new string[0];
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) => null;
        public static void End(string deviceName) { }
        public static int GetPosition(string deviceName) => 0;
    }
}
