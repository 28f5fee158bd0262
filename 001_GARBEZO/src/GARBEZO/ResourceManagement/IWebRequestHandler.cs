using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Turns a finished bundle download into the engine's bundle.
    /// </summary>
    public interface IWebRequestHandler
    {
        AssetBundle AssetBundle { get; }
    }
}
