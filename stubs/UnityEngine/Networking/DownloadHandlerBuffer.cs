// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerBuffer (the engine is the host and is not rebuilt here):
// keeps the body in memory.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
