// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI, a Unity text plug-in (the engine is the host and is not rebuilt here).
namespace TMPro
{
    /// <summary>A TextMeshPro text drawn on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
