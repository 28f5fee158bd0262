// Stand-in for Unity's UnityEngine.Networking.DownloadHandler (the engine is the host and is not rebuilt here): what
// is done with the body of a reply.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        protected byte[] m_Data;

        public bool isDone { get; private set; }
        public virtual byte[] data => m_Data;
        public virtual string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
        public string error { get; private set; }

        // Takes the body; returns an error text when it cannot be handled.
        internal string Receive(byte[] body)
        {
            try { ReceiveBody(body); }
            catch (Exception e) { error = e.Message; }
            isDone = true;
            return error;
        }

        internal virtual void ReceiveBody(byte[] body) => m_Data = body;

        public virtual void Dispose() { }
    }
}
