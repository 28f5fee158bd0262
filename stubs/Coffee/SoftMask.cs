// Stand-in for the Coffee SoftMask plug-in's Coffee.UISoftMask.SoftMask, a mask with soft edges (the engine is the host and is not rebuilt here).
namespace Coffee.UISoftMask
{
    /// <summary>A Mask whose edges fade; with nothing drawn here it clips nothing.</summary>
    public class SoftMask : UnityEngine.UI.Mask
    {
    }
}
