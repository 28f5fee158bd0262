// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.DropDownList, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>A drop-down list of items; the project only looks the component up.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class DropDownList : MonoBehaviour
    {
    }
}
