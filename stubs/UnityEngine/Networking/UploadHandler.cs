// Stand-in for Unity's UnityEngine.Networking.UploadHandler (the engine is the host and is not rebuilt here): the body of a request.
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }
}
