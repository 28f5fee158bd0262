// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.UIExtensionMethods, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>UI helpers for RectTransform.</summary>
    public static class UIExtensionMethods
    {
        /// <summary>The canvas on this rect or the nearest one above it, inactive ones included; null if there is none.</summary>
        public static Canvas GetParentCanvas(this RectTransform rt)
        {
            return rt == null ? null : rt.GetComponentInParent<Canvas>(true);
        }
    }
}
