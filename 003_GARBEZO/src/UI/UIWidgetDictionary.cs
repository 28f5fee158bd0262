/*
 * Keyed collection of widgets that owns their GameObjects. Add(key) builds the object from a
 * template or from a factory that takes the key, wraps it in a new hidden TWidget and stores it.
 * Add(key, go) wraps an object that already exists. The constructor chosen decides which creation
 * path Add(key) takes. Remove, Clear and Destroy destroy both the widget and its GameObject, while
 * the read-only dictionary members only read the inner dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIWidgetDictionary<TKey, TWidget> : IUIWidgetCollection, IReadOnlyDictionary<TKey, TWidget> where TWidget : UIWidget, new()
    {
        private readonly GameObject Template;
        private readonly Func<TKey, GameObject> Func;
        private readonly Dictionary<TKey, TWidget> Widgets;

        /// <summary>
        /// With neither template nor factory, only Add(key, go) can create widgets, and Add(key)
        /// logs an error and returns null.
        /// </summary>
        public UIWidgetDictionary(int id, int capacity, IEqualityComparer<TKey> comparer)
        {
            ID = id;
            Widgets = new Dictionary<TKey, TWidget>(capacity, comparer);
        }
        
        public UIWidgetDictionary(int id, GameObject template, Transform parent, int capacity, IEqualityComparer<TKey> comparer) : this(id, capacity, comparer)
        {
            Template = template;
            Parent = parent;
        }

        public UIWidgetDictionary(int id, Func<TKey, GameObject> func, int capacity, IEqualityComparer<TKey> comparer) : this(id, capacity, comparer)
        {
            Func = func;
        }

        public int ID { get; }
        public Transform Parent { get; set; }
        
        public TWidget Add(TKey key)
        {
            // A duplicate key throws here, whereas Add(key, go) logs an error and returns null
            // instead.
            if (ContainsKey(key))
            {
                throw new ArgumentException($"Widget {key} already exists");
            }
            
            GameObject go;
            // The template is checked before the factory. Each constructor sets only one of them.
            if (Template != null)
            {
                if (Parent != null)
                {
                    // With a Parent, the copy is instantiated and reset under it by
                    // UIUtils.SetParent, which zeroes its local position and rotation.
                    go = UnityEngine.Object.Instantiate(Template);
                    UIUtils.SetParent(go.transform, Parent);
                }
                else
                {
                    // Without a Parent, the copy is made through Clone and is not reparented by
                    // this method.
                    go = Template.Clone();
                }
            }
            else if (Func != null)
            {
                go = Func(key);
                if (Parent != null)
                {
                    UIUtils.SetParent(go.transform, Parent);
                }
            }
            else
            {
                D.I?.Error("Template and Func are null", true);
                return null;
            }

            var widget = new TWidget
            {
                GameObject = go
            };
            // Every new widget starts hidden, and the caller must show it.
            widget.Hide();
            Widgets.Add(key, widget);
            return widget;
        }

        public TWidget Add(TKey key, GameObject go)
        {
            if (Widgets.ContainsKey(key))
            {
                D.I?.ErrorFormat("Widget {0} already exists", key);
                return null;
            }

            var widget = new TWidget
            {
                GameObject = go
            };
            widget.Hide();
            Widgets.Add(key, widget);
            return widget;
        }

        public bool Remove(TKey key)
        {
            // The entry leaves the dictionary first, and only a key that was present leads to a
            // destroy.
            if (Widgets.Remove(key, out TWidget widget))
            {
                Destroy(widget);
                return true;
            }

            return false;
        }

        #region IReadOnlyDictionary<TKey, TWidget>

        public TWidget this[TKey key] => Widgets[key];
        public bool ContainsKey(TKey key) => Widgets.ContainsKey(key);
        public bool TryGetValue(TKey key, out TWidget value) => Widgets.TryGetValue(key, out value);
        public IEnumerable<TKey> Keys => Widgets.Keys;
        public IEnumerable<TWidget> Values => Widgets.Values;
        public int Count => Widgets.Count;

        public IEnumerator<KeyValuePair<TKey, TWidget>> GetEnumerator() => Widgets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Widgets.GetEnumerator();

        #endregion

        #region IUIWidgetCollection
        
        public Type WidgetType => typeof(TWidget);

        public void Hide()
        {
            foreach (var w in Widgets)
            {
                w.Value.Hide();
            }
        }

        public void Destroy()
        {
            Clear();
        }

        public void Clear()
        {
            // Destroying a widget does not change Widgets, so enumerating here is allowed.
            // Clearing happens only after the loop.
            foreach (var w in Widgets)
            {
                Destroy(w.Value);
            }
            Widgets.Clear();
        }

        /// <summary>
        /// The widget's own Destroy runs before its GameObject is destroyed. The null check skips
        /// objects Unity has already destroyed.
        /// </summary>
        private void Destroy(TWidget widget)
        {
            widget.Destroy();
            var go = widget.GameObject;
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        #endregion
    }
}
