// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ScrollRectExtensions, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>Scroll helpers for ScrollRect.</summary>
    public static class ScrollRectExtensions
    {
        /// <summary>Moves the view to the top left of the content.</summary>
        public static void ScrollToTop(this ScrollRect scrollRect)
        {
            scrollRect.normalizedPosition = new Vector2(0, 1);
        }
    }
}
