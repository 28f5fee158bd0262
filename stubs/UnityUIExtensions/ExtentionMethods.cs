// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ExtentionMethods, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>The plug-in's helper methods; the project names the class (through an alias) and calls none of them.</summary>
    public static class ExtentionMethods
    {
    }
}
