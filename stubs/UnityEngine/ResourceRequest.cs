// Stand-in for Unity's UnityEngine.ResourceRequest (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        private readonly Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; }
        public Object asset => m_Asset;
    }
}
