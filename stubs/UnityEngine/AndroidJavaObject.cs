// Stand-in for Unity's UnityEngine.AndroidJavaObject (the engine is the host and is not rebuilt here; the player is not on Android, so, as off the device, it cannot be made).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        protected AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        public T Call<T>(string methodName, params object[] args) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        public void CallStatic(string methodName, params object[] args) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        public T CallStatic<T>(string methodName, params object[] args) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        public T Get<T>(string fieldName) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        public T GetStatic<T>(string fieldName) => throw new Exception("AndroidJavaObject is only supported on Android devices.");
        public void Dispose() { }
    }
}
