// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (the engine is the host and is not rebuilt here).
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
