/*
 * Registers and owns groups of UI widgets for one owner: single widgets, lists, dictionaries, and
 * collections supplied from outside, each kept in its own lazily created registry. Singles and
 * lists are keyed by widget type plus an integer ID, and dictionaries by key type, widget type and
 * ID. Most IDs come from a counter shared by every container. Add methods create the collection or
 * holder, register it, and return it or a handle carrying the ID needed later for Get and Remove.
 * Remove destroys what it unregisters, HideAll and DestroyAll sweep every registry, and DestroyAll
 * also empties them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Implements IUIWidgetCollection itself, so one container can be registered in another with
    /// AddExternal and is then hidden or destroyed along with it.
    /// </summary>
    public class UIWidgetContainer : IUIWidgetCollection
    {
        /// <summary>
        /// Key for singles and lists; two entries with the same ID but different widget types are
        /// different keys.
        /// </summary>
        private readonly struct TwoKey : IEquatable<TwoKey>
        {
            public readonly Type Widget;
            public readonly int ID;

            public TwoKey(Type widget, int id)
            {
                Widget = widget;
                ID = id;
            }

            public bool Equals(TwoKey other)
            {
                return Widget == other.Widget && ID == other.ID;
            }

            public override bool Equals(object obj)
            {
                return obj is TwoKey other && Equals(other);
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(Widget, ID);
            }

            public override string ToString()
            {
                return $"[{Widget.FullName}:{ID}]";
            }
        }

        /// <summary>
        /// Stateless comparer shared through Instance that forwards to TwoKey's own Equals and
        /// GetHashCode.
        /// </summary>
        private class TwoKeyEqualityComparer : IEqualityComparer<TwoKey>
        {
            public static TwoKeyEqualityComparer Instance { get; } = new TwoKeyEqualityComparer();

            public bool Equals(TwoKey x, TwoKey y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(TwoKey obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Key for dictionaries; the key type takes part, so dictionaries with the same widget type
        /// but different key types never collide.
        /// </summary>
        private readonly struct ThreeKey : IEquatable<ThreeKey>
        {
            public readonly Type Key;
            public readonly Type Widget;
            public readonly int ID;

            public ThreeKey(Type key, Type widget, int id)
            {
                Key = key;
                Widget = widget;
                ID = id;
            }

            public bool Equals(ThreeKey other)
            {
                return Key == other.Key && Widget == other.Widget && ID == other.ID;
            }

            public override bool Equals(object obj)
            {
                return obj is ThreeKey other && Equals(other);
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(Key, Widget, ID);
            }

            public override string ToString()
            {
                return $"[key:{Key.FullName}, widget:{Widget.FullName}, id:{ID}]";
            }
        }

        /// <summary>
        /// Stateless comparer shared through Instance that forwards to ThreeKey's own equality.
        /// </summary>
        private class ThreeKeyEqualityComparer : IEqualityComparer<ThreeKey>
        {
            public static ThreeKeyEqualityComparer Instance { get; } = new ThreeKeyEqualityComparer();

            public bool Equals(ThreeKey x, ThreeKey y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(ThreeKey obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Each registry stays null until its first Add, so every reader uses ?. and treats null as
        /// empty.
        /// </summary>
        private Dictionary<TwoKey, IUIWidgetHolder> mSingles;
        private Dictionary<TwoKey, IUIWidgetCollection> mLists;
        private Dictionary<ThreeKey, IUIWidgetCollection> mDictionaries;
        /// <summary>
        /// Collections passed in by callers; they are not keyed, so the same collection can be
        /// added more than once.
        /// </summary>
        private List<IUIWidgetCollection> mExternals;

        /// <summary>
        /// The template is checked with Unity's bool conversion, which also rejects a destroyed
        /// GameObject. A fresh ID is drawn from AcquireNewID, and the returned list's ID is the
        /// value to pass to GetList or RemoveList.
        /// </summary>
        public UIWidgetList<T> AddList<T>(GameObject template, Transform parent)
            where T : UIWidget, new()
        {
            if (!template)
            {
                throw new ArgumentNullException(nameof(template));
            }

            var key = new TwoKey(typeof(T), AcquireNewID());

            if (mLists?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException($"UIWidgetList<{key}> already exists");
            }

            // Created only after validation, so a call that throws never allocates the registry.
            mLists ??= new Dictionary<TwoKey, IUIWidgetCollection>(TwoKeyEqualityComparer.Instance);

            var list = new UIWidgetList<T>(key.ID, template, parent);

            mLists.Add(key, list);
            return list;
        }

        /// <summary>
        /// Same as the template overload, but the list gets the factory func, which is checked for
        /// null instead.
        /// </summary>
        public UIWidgetList<T> AddList<T>(Func<GameObject> func)
            where T : UIWidget, new()
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            var key = new TwoKey(typeof(T), AcquireNewID());

            if (mLists?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException($"UIWidgetList<{key}> already exists");
            }

            mLists ??= new Dictionary<TwoKey, IUIWidgetCollection>(TwoKeyEqualityComparer.Instance);

            var list = new UIWidgetList<T>(key.ID, func);

            mLists.Add(key, list);
            return list;
        }

        public UIWidgetList<T> AddList<T>()
            where T : UIWidget, new()
        {
            var key = new TwoKey(typeof(T), AcquireNewID());

            if (mLists?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException($"UIWidgetList<{key}> already exists");
            }

            mLists ??= new Dictionary<TwoKey, IUIWidgetCollection>(TwoKeyEqualityComparer.Instance);

            var list = new UIWidgetList<T>(key.ID);

            mLists.Add(key, list);
            return list;
        }

        /// <summary>
        /// When assetPath is null or empty, it falls back to the Path of T's
        /// UINodeDescribeAttribute and throws if T has none. The async list shares mLists with the
        /// synchronous lists. Both kinds are removed by RemoveList and told apart only by the cast
        /// in GetList or GetAsyncList.
        /// </summary>
        public UIWidgetAsyncList<T> AddAsyncList<T>(Transform parent, string assetPath = null, int capacity = 0)
            where T : UIWidget, new()
        {
            var key = new TwoKey(typeof(T), AcquireNewID());

            if (mLists?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException($"UIWidgetAsyncList<{key}> already exists");
            }

            if (string.IsNullOrEmpty(assetPath))
            {
                var attribute = typeof(T).GetCustomAttribute<UINodeDescribeAttribute>();

                if (attribute == null)
                {
                    throw new ArgumentException(
                        $"{typeof(T)} not found {nameof(UINodeDescribeAttribute)}");
                }
                
                assetPath = attribute.Path;
            }

            mLists ??= new Dictionary<TwoKey, IUIWidgetCollection>(TwoKeyEqualityComparer.Instance);

            var list = new UIWidgetAsyncList<T>(key.ID, assetPath, parent, capacity);

            mLists.Add(key, list);
            return list;
        }

        public bool RemoveList<T>(int id)
            where T : UIWidget
        {
            // Works for either list kind stored under (T, id). The entry is unregistered first and
            // then destroyed; a missing key returns false.
            if ((mLists?.Remove(new TwoKey(typeof(T), id), out var list) ?? false))
            {
                list.Destroy();
                return true;
            }

            return false;
        }

        public UIWidgetList<T> GetList<T>(int id)
            where T : UIWidget, new()
        {
            if (mLists?.TryGetValue(new TwoKey(typeof(T), id), out var list) ?? false)
            {
                // as returns null when the entry under this key is the async kind; GetAsyncList
                // does the reverse.
                return list as UIWidgetList<T>;
            }

            return null;
        }

        public UIWidgetAsyncList<T> GetAsyncList<T>(int id)
            where T : UIWidget, new()
        {
            if (mLists?.TryGetValue(new TwoKey(typeof(T), id), out var list) ?? false)
            {
                return list as UIWidgetAsyncList<T>;
            }

            return null;
        }

        public UIWidgetDictionary<TKey, TWidget> AddDictionary<TKey, TWidget>(
            GameObject template,
            Transform parent,
            int capacity = 0,
            IEqualityComparer<TKey> comparer = null)
            where TWidget : UIWidget, new()
        {
            // The ID is drawn before the template check, so a call that throws still uses up one
            // ID.
            var key = new ThreeKey(typeof(TKey), typeof(TWidget), AcquireNewID());

            if (mDictionaries?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException("UIWidgetDictionary<" + key + "> already exists");
            }

            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            mDictionaries ??= new Dictionary<ThreeKey, IUIWidgetCollection>(ThreeKeyEqualityComparer.Instance);

            var dic = new UIWidgetDictionary<TKey, TWidget>(key.ID, template, parent, capacity, comparer);

            mDictionaries.Add(key, dic);
            return dic;
        }

        /// <summary>
        /// Uses a per-key factory instead of a template and a parent; a null func throws after the
        /// ID is drawn.
        /// </summary>
        public UIWidgetDictionary<TKey, TWidget> AddDictionary<TKey, TWidget>(
            Func<TKey, GameObject> func,
            int capacity = 0,
            IEqualityComparer<TKey> comparer = null)
            where TWidget : UIWidget, new()
        {
            var key = new ThreeKey(typeof(TKey), typeof(TWidget), AcquireNewID());

            if (mDictionaries?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException("UIWidgetDictionary<" + key + "> already exists");
            }

            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            mDictionaries ??= new Dictionary<ThreeKey, IUIWidgetCollection>(ThreeKeyEqualityComparer.Instance);

            var dic = new UIWidgetDictionary<TKey, TWidget>(key.ID, func, capacity, comparer);

            mDictionaries.Add(key, dic);
            return dic;
        }

        public UIWidgetDictionary<TKey, TWidget> AddDictionary<TKey, TWidget>(
            int capacity = 0,
            IEqualityComparer<TKey> comparer = null)
            where TWidget : UIWidget, new()
        {
            var key = new ThreeKey(typeof(TKey), typeof(TWidget), AcquireNewID());

            if (mDictionaries?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException("UIWidgetDictionary<" + key + "> already exists");
            }

            mDictionaries ??= new Dictionary<ThreeKey, IUIWidgetCollection>(ThreeKeyEqualityComparer.Instance);

            var dic = new UIWidgetDictionary<TKey, TWidget>(key.ID, capacity, comparer);

            mDictionaries.Add(key, dic);
            return dic;
        }

        /// <summary>
        /// Uses the same asset-path fallback as AddAsyncList, read from TWidget's attribute; parent
        /// may stay null.
        /// </summary>
        public UIWidgetAsyncDictionary<TKey, TWidget> AddAsyncDictionary<TKey, TWidget>(
            Transform parent = null,
            string assetPath = null,
            int capacity = 0,
            IEqualityComparer<TKey> comparer = null)
            where TWidget : UIWidget, new()
        {
            var key = new ThreeKey(typeof(TKey), typeof(TWidget), AcquireNewID());

            if (mDictionaries?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException("UIWidgetAsyncDictionary<" + key + "> already exists");
            }

            if (string.IsNullOrEmpty(assetPath))
            {
                var attribute = typeof(TWidget).GetCustomAttribute<UINodeDescribeAttribute>();

                if (attribute == null)
                {
                    throw new ArgumentException(
                        $"{typeof(TWidget)} not found {nameof(UINodeDescribeAttribute)}");
                }
                
                assetPath = attribute.Path;
            }

            mDictionaries ??= new Dictionary<ThreeKey, IUIWidgetCollection>(ThreeKeyEqualityComparer.Instance);

            var dic = new UIWidgetAsyncDictionary<TKey, TWidget>(key.ID, assetPath, parent, capacity, comparer);

            mDictionaries.Add(key, dic);
            return dic;
        }

        public bool RemoveDictionary<TKey, TWidget>(int id)
            where TWidget : UIWidget
        {
            // Unregisters and then destroys, for either the sync or the async dictionary stored
            // under this key.
            if ((mDictionaries?.Remove(new ThreeKey(typeof(TKey), typeof(TWidget), id), out var dic) ?? false))
            {
                dic.Destroy();
                return true;
            }

            return false;
        }

        public UIWidgetDictionary<TKey, TWidget> GetDictionary<TKey, TWidget>(int id)
            where TWidget : UIWidget, new()
        {
            // The as cast yields null if the stored dictionary is the async kind.
            if (mDictionaries?.TryGetValue(new ThreeKey(typeof(TKey), typeof(TWidget), id), out var list) ?? false)
            {
                return list as UIWidgetDictionary<TKey, TWidget>;
            }

            return null;
        }

        public UIWidgetAsyncDictionary<TKey, TWidget> GetAsyncDictionary<TKey, TWidget>(int id)
            where TWidget : UIWidget, new()
        {
            if (mDictionaries?.TryGetValue(new ThreeKey(typeof(TKey), typeof(TWidget), id), out var dic) ?? false)
            {
                return dic as UIWidgetAsyncDictionary<TKey, TWidget>;
            }

            return null;
        }

        /// <summary>
        /// Returns the widget registered under (T, id), creating it when absent. An existing async
        /// holder is awaited with WaitAsync, so callers that arrive while it is loading share one
        /// load. An existing synchronous holder makes it throw. Unlike the other Add methods, id
        /// defaults to 0 and is used as given instead of being drawn from the counter.
        /// </summary>
        public async UniTask<T> TryAddSingleAsync<T>(Transform parent, string assetPath = null, int id = 0, int priority = 0)
            where T : UIWidget, new()
        {
            if (mSingles?.TryGetValue(new TwoKey(typeof(T), id), out var single) ?? false)
            {
                if (single is UIWidgetAsyncLoadHolder<T> widget)
                {
                    return await widget.WaitAsync();
                }

                throw new ArgumentException($"Single is not UIWidgetAsyncLoadHolder");
            }

            // The id is passed as int?, so AddSingleAsync keeps it; the returned handle converts
            // to T through its implicit operator.
            return (await AddSingleAsync<T>(parent, assetPath, id, priority));
        }

        /// <summary>
        /// Wraps an existing GameObject synchronously in a UIWidgetHolder under a fresh ID; the
        /// handle's ID is what GetSingle and RemoveSingle need.
        /// </summary>
        public UIWidgetHandle<T> AddSingle<T>(GameObject go)
            where T : UIWidget, new()
        {
            if (!go)
            {
                throw new ArgumentNullException(nameof(go));
            }

            var key = new TwoKey(typeof(T), AcquireNewID());

            if (mSingles?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException($"Single {key} already exists");
            }

            // Built without the TwoKey comparer; the default comparer still uses TwoKey's
            // IEquatable implementation, so lookups match the same way.
            mSingles ??= new Dictionary<TwoKey, IUIWidgetHolder>();

            var holder = new UIWidgetHolder<T>();

            mSingles.Add(key, holder);

            var widget = holder.Create(go);

            return new UIWidgetHandle<T>(key.ID, widget);
        }
        
        /// <summary>
        /// A null id draws from the counter. A given id is used as is and throws if (T, id) is
        /// already registered, including while an earlier load is still running.
        /// </summary>
        public async UniTask<UIWidgetHandle<T>> AddSingleAsync<T>(
            Transform parent, string assetPath = null, int? id = null, int priority = 0)
            where T : UIWidget, new()
        {
            var key = new TwoKey(typeof(T), id ?? AcquireNewID());

            if (mSingles?.ContainsKey(key) ?? false)
            {
                throw new ArgumentException($"Single {key} already exists");
            }
            
            if (string.IsNullOrEmpty(assetPath))
            {
                var attribute = typeof(T).GetCustomAttribute<UINodeDescribeAttribute>();

                if (attribute == null)
                {
                    throw new ArgumentException(
                        $"{typeof(T)} not found {nameof(UINodeDescribeAttribute)}");
                }

                assetPath = attribute.Path;
            }

            mSingles ??= new Dictionary<TwoKey, IUIWidgetHolder>();

            var holder = new UIWidgetAsyncLoadHolder<T>(assetPath, parent);

            // The holder is registered before its load is awaited, which lets TryAddSingleAsync
            // find and await it in the meantime.
            mSingles.Add(key, holder);

            var widget = await holder.Create(priority);

            return new UIWidgetHandle<T>(key.ID, widget);
        }

        public bool RemoveSingle<T>(int id)
            where T : UIWidget
        {
            if (mSingles?.Remove(new TwoKey(typeof(T), id), out var single) ?? false)
            {
                single.Destroy();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when nothing is registered under (T, id); otherwise returns the holder's
        /// Widget cast with as.
        /// </summary>
        public T GetSingle<T>(int id)
            where T : UIWidget
        {
            if (mSingles?.TryGetValue(new TwoKey(typeof(T), id), out var single) ?? false)
            {
                return single.Widget as T;
            }

            return null;
        }

        /// <summary>
        /// The container does not create externals, but HideAll and DestroyAll still hide and
        /// destroy them.
        /// </summary>
        public void AddExternal(IUIWidgetCollection external)
        {
            if (external == null)
            {
                throw new ArgumentNullException(nameof(external));
            }

            mExternals ??= new List<IUIWidgetCollection>();
            mExternals.Add(external);
        }

        /// <summary>
        /// Only unregisters; the collection is not destroyed.
        /// </summary>
        public bool RemoveExternal(IUIWidgetCollection external)
        {
            return mExternals?.Remove(external) ?? false;
        }

        /// <summary>
        /// These explicit interface members route an outer container's Hide and Destroy to HideAll
        /// and DestroyAll.
        /// </summary>
        void IUIWidgetCollection.Hide()
        {
            HideAll();
        }

        void IUIWidgetCollection.Destroy()
        {
            DestroyAll();
        }

        /// <summary>
        /// Static, so the counter is shared by all containers; each call returns the previous value
        /// plus one, and the first ID is 1.
        /// </summary>
        private static int sNextID;

        public int AcquireNewID()
        {
            return ++sNextID;
        }

        /// <summary>
        /// Visits singles, lists, dictionaries and then externals, hiding each without
        /// unregistering anything.
        /// </summary>
        public void HideAll()
        {
            if (mSingles != null)
            {
                foreach (var pair in mSingles)
                {
                    pair.Value.Hide();
                }
            }

            if (mLists != null)
            {
                foreach (var pair in mLists)
                {
                    pair.Value.Hide();
                }
            }

            if (mDictionaries != null)
            {
                foreach (var pair in mDictionaries)
                {
                    pair.Value.Hide();
                }
            }

            if (mExternals != null)
            {
                foreach (var element in mExternals)
                {
                    element.Hide();
                }
            }
        }

        /// <summary>
        /// Destroys every entry and then clears each registry, while the dictionaries and list stay
        /// allocated. External collections are destroyed too, not just unregistered.
        /// </summary>
        public void DestroyAll()
        {
            if (mSingles != null)
            {
                foreach (var pair in mSingles)
                {
                    pair.Value.Destroy();
                }

                mSingles.Clear();
            }

            if (mLists != null)
            {
                foreach (var pair in mLists)
                {
                    pair.Value.Destroy();
                }

                mLists.Clear();
            }

            if (mDictionaries != null)
            {
                foreach (var pair in mDictionaries)
                {
                    pair.Value.Destroy();
                }

                mDictionaries.Clear();
            }

            if (mExternals != null)
            {
                foreach (var element in mExternals)
                {
                    element.Destroy();
                }

                mExternals.Clear();
            }
        }
    }

    /// <summary>
    /// Pairs a widget with the ID it was registered under, since that ID is needed for GetSingle
    /// and RemoveSingle.
    /// </summary>
    public readonly struct UIWidgetHandle<T>
        where T : UIWidget, new()
    {
        public readonly int ID;
        public readonly T Widget;

        public UIWidgetHandle(int id, T widget)
        {
            ID = id;
            Widget = widget;
        }

        /// <summary>
        /// Lets a handle be used where T is expected, such as assigning an awaited AddSingleAsync
        /// result to a T variable.
        /// </summary>
        public static implicit operator T(UIWidgetHandle<T> identifier)
        {
            return identifier.Widget;
        }
    }
}
