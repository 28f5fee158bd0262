/*
 * A fixed set of UI layers, each with a start depth and a panel depth of 50, ordered from Scene
 * (1) to Loading (10000). Layers are looked up by the name of their static property through a
 * dictionary built once by reflection, and the comparison operators order them by start depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
// ReSharper disable InconsistentNaming

namespace UI;
using GARBEZO;

public class UILayer : IComparable<UILayer>
{
    public static UILayer Scene { get; } = new(1, nameof(Scene));
    public static UILayer Window { get; } = new(100, nameof(Window));
    public static UILayer Overlying { get; } = new(3000, nameof(Overlying));
    public static UILayer Warning { get; } = new(3500, nameof(Warning));
    public static UILayer Guide { get; } = new(4000, nameof(Guide));
    public static UILayer Floats { get; } = new(6000, nameof(Floats));
    public static UILayer Loading { get; } = new(10000, nameof(Loading));

    private static Dictionary<string, UILayer> sLayers;

    public string Name { get; }
    public int StartDepth { get; }
    public int PanelDeep { get; }

    private UILayer(int startDepth, string name, int panelDeep = 50)
    {
        StartDepth = startDepth;
        Name = name;
        PanelDeep = panelDeep;
    }

    /// <summary>
    /// Orders by StartDepth; Window (100) compared with Guide (4000) gives a negative result.
    /// </summary>
    public int CompareTo(UILayer other)
    {
        if (ReferenceEquals(this, other))
        {
            return 0;
        }

        // A layer compared directly with null returns -1.
        return other is null ? -1 : StartDepth.CompareTo(other.StartDepth);
    }

    public override string ToString()
    {
        return $"UILayer:{Name} depthMin:{StartDepth} panelDeep:{PanelDeep}";
    }

    public static string[] GetAllLayerPropertiesNames()
    {
        // The names come back sorted by start depth: Scene, Window, Overlying, Warning, Guide,
        // Floats, Loading.
        var layerPropertyNames = typeof(UILayer).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(UILayer)).ToList();
        layerPropertyNames.Sort((p1, p2) =>
        {
            var layer1 = p1.GetValue(null) as UILayer;
            var layer2 = p2.GetValue(null) as UILayer;
            return layer1!.CompareTo(layer2);
        });
        var names = new string[layerPropertyNames.Count];
        for (var i = 0; i < layerPropertyNames.Count; i++)
        {
            names[i] = layerPropertyNames[i].Name;
        }

        return names;
    }

    public static IReadOnlyDictionary<string, UILayer> GetAllLayers()
    {
        // The dictionary is built on first use and then cached. Its keys are property names, so a
        // layer is found only if it is a public static UILayer property.
        return sLayers ??= typeof(UILayer).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(UILayer))
            .ToDictionary(p => p.Name, p => p.GetValue(null) as UILayer);
    }

    public static UILayer GetLayer(string propertyName)
    {
        // Called first so that sLayers exists before the lookup.
        _ = GetAllLayers();
        UILayer layer = null;
        // A null, empty or unknown name logs an error and returns null; "Guide" returns the layer
        // that starts at depth 4000.
        if (string.IsNullOrEmpty(propertyName) || !sLayers.TryGetValue(propertyName, out layer))
        {
            D.I?.ErrorFormat("UILayer {0} not found", propertyName);
        }

        return layer;
    }

    public static bool operator >(UILayer left, UILayer right)
    {
        // The operators compare by start depth, so Floats > Window is true, 6000 against 100.
        return Comparer<UILayer>.Default.Compare(left, right) > 0;
    }

    public static bool operator <(UILayer left, UILayer right)
    {
        return Comparer<UILayer>.Default.Compare(left, right) < 0;
    }

    public static bool operator >=(UILayer left, UILayer right)
    {
        return Comparer<UILayer>.Default.Compare(left, right) >= 0;
    }

    public static bool operator <=(UILayer left, UILayer right)
    {
        return Comparer<UILayer>.Default.Compare(left, right) <= 0;
    }
}
