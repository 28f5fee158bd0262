// Stand-in for Unity's UnityEngine.Android.PermissionCallbacks (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Android
{
    public class PermissionCallbacks
    {
        public event Action<string> PermissionGranted;
        public event Action<string> PermissionDenied;
        public event Action<string> PermissionDeniedAndDontAskAgain;
    }
}
