using System;

namespace UI;

public class UIDescriptors
{
    public string AssetPath { get; }

    public UILayer Layer { get; }

    public UILabel Label { get; }

    public UIDescriptors(string assetPath, UILayer layer, UILabel label)
    {
        AssetPath = assetPath;
        // A layer name that did not resolve gives null, and such a screen falls back to Window.
        Layer = layer ?? UILayer.Window;
        Label = label;
    }
}

/// <summary>
/// Not inherited, so each screen class needs its own attribute to find its asset.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class UIDescribeAttribute : Attribute
{
    public UIDescribeAttribute(string assetPath, string layer = nameof(UILayer.Window), UILabel label = UILabel.None)
    {
        AssetPath = assetPath;
        Layer = layer;
        Label = label;
    }

    public string AssetPath { get; }

    public string Layer { get; }

    public UILabel Label { get; }
}

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class UINodeDescribeAttribute : Attribute
{
    public Type ExportSourceType { get; }

    public string Path { get; }

    public UINodeDescribeAttribute(Type exportSourceType, string path)
    {
        ExportSourceType = exportSourceType;
        Path = path;
    }

    public UINodeDescribeAttribute(string path) : this(null, path)
    {
    }
}
