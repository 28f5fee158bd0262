// Stand-in for Unity's UnityEngine.AssetBundle (the engine is the host and is not rebuilt here; no bundles are built for the stand-in player).
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
