// Part of the stand-in host of the Unity player (the engine is the host and is not rebuilt here): blank placeholder
// prefabs. No prefab ships; an object loaded for one is marked a placeholder, and on it and everything below it (its
// clones too) the nodes and components that the code looks up come into being, blank: Transform.Find makes the missing
// nodes of a path (with RectTransform), GetChild(i) makes the children up to i, GetComponent adds a missing concrete
// component type (an abstract type or an interface gives null, as does TryGetComponent).
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Placeholder
    {
        // Marks go, made for the prefab at assetPath, a placeholder; a UI prefab's root (Assets/Res/UI/...) starts with
        // RectTransform, Canvas and GraphicRaycaster, as the screens' prefabs have them.
        public static GameObject Mark(GameObject go, string assetPath)
        {
            go.m_Placeholder = true;
            if (assetPath != null && assetPath.Replace('\\', '/').StartsWith("Assets/Res/UI/"))
            {
                go.AddComponent<RectTransform>();
                go.AddComponent<Canvas>();
                go.AddComponent<GraphicRaycaster>();
            }
            return go;
        }
    }
}
