// Stand-in for Unity's UnityEngine.AudioRolloffMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
}
