// Stand-in for Unity's UnityEngine.AndroidJavaClass (the engine is the host and is not rebuilt here; the player is not on Android, so, as off the device, it cannot be made).
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new Exception("AndroidJavaClass is only supported on Android devices.");
    }
}
