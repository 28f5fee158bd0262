// Stand-in for Unity's UnityEngine.SendMessageOptions (the engine is the host and is not rebuilt here).
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
