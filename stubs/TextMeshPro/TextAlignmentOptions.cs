// Stand-in for TextMeshPro's TMPro.TextAlignmentOptions, a Unity text plug-in (the engine is the host and is not rebuilt here).
namespace TMPro
{
    /// <summary>Where a text sits in its box: horizontal flags in the low bits, vertical in the high ones.</summary>
    public enum TextAlignmentOptions
    {
        TopLeft = 0x101,
        Bottom = 0x402
    }
}
