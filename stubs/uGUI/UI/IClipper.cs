// Stand-in for Unity's uGUI UnityEngine.UI.IClipper (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A component that clips the graphics below it (RectMask2D).</summary>
    public interface IClipper
    {
    }
}
