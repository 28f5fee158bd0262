// Part of the stand-in host of the Unity player (the engine is the host and is not rebuilt here): blank placeholder
// prefabs. No prefab ships; an object loaded for one is marked a placeholder, and on it and everything below it (its
// clones too) the nodes and components that the code looks up come into being, blank: Transform.Find makes the missing
// nodes of a path (with RectTransform), GetChild(i) makes the children up to i, GetComponent adds a missing concrete
// component type (an abstract type or an interface gives null, as does TryGetComponent), with its serialized fields as
// the prefab's would come out of Unity's deserializer.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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

        // A component that comes into being on a placeholder stands for one that the prefab holds: as Unity's deserializer
        // gives it, its serialized fields (public or [SerializeField]) of [Serializable] class types, lists and arrays hold
        // an instance, never null, and so do those of the instances, down to the serializer's depth limit of 10.
        internal static void Deserialize(object target, int depth = 0)
        {
            for (var type = target.GetType(); type != null && type != typeof(object) && depth < 10; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !ObjectCloner.IsSerialized(f)) continue;
                    var t = f.FieldType;
                    var value = f.GetValue(target);
                    if (value == null && t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (value == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                    else if (t.IsClass && !t.IsAbstract && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
                        && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t))
                    {
                        if (value == null)
                        {
                            try { value = Activator.CreateInstance(t, true); }
                            catch (MissingMethodException) { value = RuntimeHelpers.GetUninitializedObject(t); }
                            f.SetValue(target, value);
                        }
                        Deserialize(value, depth + 1);
                    }
                }
            }
        }
    }
}
