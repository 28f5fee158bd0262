// Stand-in for Unity's UnityEngine.Android.Permission (the engine is the host and is not rebuilt here; the player is not on Android, so, as off the device, asking throws).
using System;

namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string Microphone = "android.permission.RECORD_AUDIO";
        public static bool HasUserAuthorizedPermission(string permission) => throw new Exception("Permission is only supported on Android devices.");
        public static void RequestUserPermission(string permission, PermissionCallbacks callbacks) => throw new Exception("Permission is only supported on Android devices.");
    }
}
