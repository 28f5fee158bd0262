// Stand-in for Unity's UnityEngine.YieldInstruction (the engine is the host and is not rebuilt here): what a coroutine yields.
namespace UnityEngine
{
    public class YieldInstruction { }
}
