// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.EasingCore.Ease, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions.EasingCore
{
    /// <summary>The easing curves a Scroller can move with.</summary>
    public enum Ease
    {
        Linear,
        OutCubic
    }
}
