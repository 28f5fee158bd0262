// Stand-in for Unity's uGUI UnityEngine.UI.MaskableGraphic (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A Graphic that a Mask or RectMask2D above it can clip (nothing is clipped here, as nothing is drawn).</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
