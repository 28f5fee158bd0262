// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
