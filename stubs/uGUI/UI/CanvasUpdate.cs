// Stand-in for Unity's uGUI UnityEngine.UI.CanvasUpdate (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>The stages of a canvas rebuild, in order.</summary>
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }
}
