using System;

namespace UI;

/// <summary>
/// Marks a widget field with the path, under the widget's root, of the object it holds. The
/// widget's own OnAutoLoad fills the field from the same path.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UIComponentAutoLoadAttribute : Attribute
{
    public string Path { get; }

    public UIComponentAutoLoadAttribute(string path)
    {
        Path = path;
    }
}
