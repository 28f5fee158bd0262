// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation (the engine is the host and is not rebuilt
// here): done in the frame after the reply arrived.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
    }
}
