// Stand-in for Unity's UnityEngine.Space (the engine is the host and is not rebuilt here).
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
}
