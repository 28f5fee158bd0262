// Stand-in for Unity's UnityEngine.Networking.UploadHandlerRaw (the engine is the host and is not rebuilt here).
namespace UnityEngine.Networking
{
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
