/*
 * Declares how a panel class is loaded. UIDescribeAttribute on the class gives an asset path, a
 * layer name and label flags, and UIBase.GetDescriptors turns these into an immutable
 * UIDescriptors with the layer name resolved to a UILayer. UINodeDescribeAttribute pairs a type
 * with a node path. Both attributes take several alias property names that read and write the same
 * stored values.
 */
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
        // UILayer.GetLayer returns null for an unknown name, so such a panel lands on the Window
        // layer.
        Layer = layer ?? UILayer.Window;
        Label = label;
    }
}

/// <summary>
/// Inherited = false, so a subclass of a described panel must carry its own attribute for
/// GetDescriptors to find one.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class UIDescribeAttribute : Attribute
{
    /// <summary>
    /// The layer is the name of a UILayer static property, such as "Window" or "Guide", and is
    /// resolved later through UILayer.GetLayer.
    /// </summary>
    public UIDescribeAttribute(string assetPath = null, string layer = nameof(UILayer.Window), UILabel label = UILabel.None)
    {
        AssetPath = assetPath;
        Layer = layer;
        Label = label;
    }

    public UIDescribeAttribute(string assetPath, UILabel label) : this(assetPath, nameof(UILayer.Window), label)
    {
    }

    public UIDescribeAttribute(Type type, string layer, string assetPath) : this(assetPath, layer)
    {
    }

    public string AssetPath { get; set; }

    public string Layer { get; set; }

    public UILabel Label { get; set; }

    // Other names the screens give the three above.
    public string PrefabFullPath { get => AssetPath; set => AssetPath = value; }
    public string PrefabPath { get => AssetPath; set => AssetPath = value; }
    public string FilePath { get => AssetPath; set => AssetPath = value; }
    public string GOPath { get => AssetPath; set => AssetPath = value; }
    public string AssetId { get => AssetPath; set => AssetPath = value; }
    public string LayerDesc { get => Layer; set => Layer = value; }
    public UILabel UILabel { get => Label; set => Label = value; }
    public UILabel Level { get => Label; set => Label = value; }
    public UILabel Music { get => Label; set => Label = value; }
    public UILabel DisplayMode { get => Label; set => Label = value; }

    // Set by some screens; WndMgr loads by AssetPath alone and reads neither.
    public string BundlePath { get; set; }
    public int Id { get; set; }
}

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class UINodeDescribeAttribute : Attribute
{
    public Type ExportSourceType { get; set; }

    public string Path { get; set; }

    // Other names the widgets give the two above.
    public Type type { get => ExportSourceType; set => ExportSourceType = value; }
    public string path { get => Path; set => Path = value; }
    public string uiPath { get => Path; set => Path = value; }
    public string FilePath { get => Path; set => Path = value; }
    public string PrefabPath { get => Path; set => Path = value; }
    public string FullPath { get => Path; set => Path = value; }
    public string resnodepath { get => Path; set => Path = value; }

    public UINodeDescribeAttribute(Type type, string path)
    {
        ExportSourceType = type;
        Path = path;
    }

    public UINodeDescribeAttribute(string path) : this(null, path)
    {
    }

    /// <summary>
    /// The other argument names the widgets use, and no arguments for those that set the
    /// properties by name.
    /// </summary>
    public UINodeDescribeAttribute(Type t = null, string p = null, string assetPath = null, string node = null,
        string prefab = null) : this(t, p ?? assetPath ?? node ?? prefab)
    {
    }
}
