using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Creates and destroys the scene-wide singleton components, which live on their own
/// DontDestroyOnLoad objects. A label groups singletons that were created together.
/// </summary>
public static class Singleton
{
    static readonly List<(Component component, int label)> sCreated = new();

    public static T Create<T>(int label = 0) where T : Singleton<T>
    {
        return Singleton<T>.CreateInstance(label);
    }

    internal static void Register(Component component, int label)
    {
        sCreated.Add((component, label));
    }

    internal static void Unregister(Component component)
    {
        sCreated.RemoveAll(c => c.component == component);
    }

    /// <summary>
    /// Destroys every singleton, the last created first.
    /// </summary>
    public static void DestroyAll()
    {
        for (var i = sCreated.Count - 1; i >= 0; i--)
        {
            var component = sCreated[i].component;
            if (component != null)
            {
                Object.Destroy(component.gameObject);
            }
        }
        sCreated.Clear();
    }
}

/// <summary>
/// A component of which one instance exists, created on first use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    static T sInstance;

    public static T Instance => sInstance != null ? sInstance : CreateInstance(0);

    public static T I => Instance;

    internal static T CreateInstance(int label)
    {
        if (sInstance != null)
        {
            return sInstance;
        }
        var go = new GameObject("[Singleton]" + typeof(T).Name);
        Object.DontDestroyOnLoad(go);
        sInstance = go.AddComponent<T>();
        Singleton.Register(sInstance, label);
        return sInstance;
    }

    public static void Destroy()
    {
        if (sInstance != null)
        {
            Object.Destroy(sInstance.gameObject);
            Singleton.Unregister(sInstance);
            sInstance = null;
        }
    }

    protected virtual void Awake()
    {
        if (sInstance == null)
        {
            sInstance = (T)this;
        }
    }

    protected virtual void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }
}
