// Stand-in for Unity's UnityEngine.AssetBundleRequest (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest() : base(null) { }
    }
}
