using System;

namespace UI;

/// <summary>
/// Marks a screen field with the path, under the screen's root, of the object it holds. The
/// screen's own OnAutoLoad fills the field from the same path. Some fields pass false as the
/// second argument; it is kept as given, and nothing reads it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class AutoFieldAttribute : Attribute
{
    public string Path { get; }

    public bool AutoLoad { get; }

    public AutoFieldAttribute(string path, bool autoLoad = true)
    {
        Path = path;
        AutoLoad = autoLoad;
    }
}
