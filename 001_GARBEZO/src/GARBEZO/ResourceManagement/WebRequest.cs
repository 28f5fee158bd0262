using UnityEngine.Networking;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// A bundle's download: the engine's web request and the handler that turns its bytes into
    /// the bundle.
    /// </summary>
    public class WebRequest
    {
        private readonly UnityWebRequest m_Request;
        internal IWebRequestHandler Handler;

        public WebRequest(UnityWebRequest request, IWebRequestHandler handler)
        {
            m_Request = request;
            Handler = handler;
        }

        public bool IsDone => m_Request.isDone;

        public UnityWebRequest.Result Result => m_Request.result;
    }
}
