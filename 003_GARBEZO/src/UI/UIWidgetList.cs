/*
 * Ordered collection of widgets that owns their GameObjects. Add() creates the object from a
 * template or a parameterless factory, wraps it in a hidden T and appends it. Add(go) wraps an
 * object that already exists. Every removal path takes the widget out of the list and then
 * destroys both the widget and its GameObject. The reordering members only rearrange the list, and
 * the lookup members forward to List<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIWidgetList<T> : IUIWidgetList<T> where T : UIWidget, new()
    {
        private readonly GameObject Template;
        private readonly Func<GameObject> Func;
        private readonly List<T> Widgets = new();
        
        /// <summary>
        /// With neither template nor factory, Add() logs an error and returns null, and only
        /// Add(go) can fill the list.
        /// </summary>
        public UIWidgetList(int id)
        {
            ID = id;
        }

        public UIWidgetList(int id, GameObject template, Transform parent) : this(id)
        {
            Template = template;
            Parent = parent;
        }

        public UIWidgetList(int id, Func<GameObject> func) : this(id)
        {
            Func = func;
        }
        
        public int ID { get; }
        public Transform Parent { get; set; }
        
        public T Add()
        {
            GameObject go;
            // The template is tried first. With a Parent it is instantiated and reset under it,
            // and otherwise it is cloned in place.
            if (Template != null)
            {
                if (Parent != null)
                {
                    go = UnityEngine.Object.Instantiate(Template);
                    UIUtils.SetParent(go.transform, Parent);
                }
                else
                {
                    go = Template.Clone();
                }
            }
            else if (Func != null)
            {
                go = Func();
                if (Parent != null)
                {
                    UIUtils.SetParent(go.transform, Parent);
                }
            }
            else
            {
                // Nothing is appended on this path, so Count is unchanged.
                D.I?.Error("UIWidgetList: No template or function provided for widget creation.", true);
                return null;
            }
            
            var widget = new T
            {
                GameObject = go
            };
            widget.Hide();
            Widgets.Add(widget);
            return widget;
        }

        /// <summary>
        /// There is no duplicate check here, so the same object can be wrapped by two entries.
        /// </summary>
        public T Add(GameObject go)
        {
            var widget = new T
            {
                GameObject = go
            };
            widget.Hide();
            Widgets.Add(widget);
            return widget;
        }

        public bool Remove(T widget)
        {
            // Only the first matching entry is removed. A widget that is not in the list is not
            // destroyed.
            if (Widgets.Remove(widget))
            {
                Destroy(widget);
                return true;
            }

            return false;
        }
        
        public void RemoveAt(int index)
        {
            // An out-of-range index is ignored without error, whereas the indexer throws.
            if (index >= 0 && index < Widgets.Count)
            {
                var widget = Widgets[index];
                Widgets.RemoveAt(index);
                Destroy(widget);
            }
        }
        
        public void RemoveAll(Predicate<T> match)
        {
            // Walking backward keeps the indices of unvisited items valid after each RemoveAt.
            for (int i = Widgets.Count - 1; i >= 0; i--)
            {
                var widget = Widgets[i];
                if (match(widget))
                {
                    Widgets.RemoveAt(i);
                    Destroy(widget);
                }
            }
        }
        
        public void RemoveRange(int index, int count)
        {
            // A bad start index or a count of zero or less does nothing. A count that runs past
            // the end is clamped rather than rejected.
            if (index >= 0 && index < Widgets.Count && count > 0)
            {
                // Example: with Count 5, index 3 and count 10, last is Min(13, 5) - 1 = 4. Indices
                // 4 and then 3 are removed, working backward so that lower indices stay put.
                int last = Mathf.Min(index + count, Widgets.Count) - 1;
                for (int i = last; i >= index; i--)
                {
                    var widget = Widgets[i];
                    Widgets.RemoveAt(i);
                    Destroy(widget);
                }
            }
        }

        #region IListWidget<T>

        public T this[int index] => Widgets[index];
        public bool Exists(Predicate<T> match) => Widgets.Exists(match);
        public T Find(Predicate<T> match) => Widgets.Find(match);
        public List<T> FindAll(Predicate<T> match) => Widgets.FindAll(match);
        public int FindIndex(Predicate<T> match) => Widgets.FindIndex(match);
        public int FindIndex(int startIndex, Predicate<T> match) => Widgets.FindIndex(startIndex, match);
        public int FindIndex(int startIndex, int count, Predicate<T> match) => Widgets.FindIndex(startIndex, count, match);
        public T FindLast(Predicate<T> match) => Widgets.FindLast(match);
        public int FindLastIndex(Predicate<T> match) => Widgets.FindLastIndex(match);
        public int FindLastIndex(int startIndex, Predicate<T> match) => Widgets.FindLastIndex(startIndex, match);
        public int FindLastIndex(int startIndex, int count, Predicate<T> match) => Widgets.FindLastIndex(startIndex, count, match);
        public void ForEach(Action<T> action) => Widgets.ForEach(action);
        public List<T> GetRange(int index, int count) => Widgets.GetRange(index, count);
        public int IndexOf(T widget) => Widgets.IndexOf(widget);
        public int IndexOf(T widget, int index) => Widgets.IndexOf(widget, index);
        public int IndexOf(T widget, int index, int count) => Widgets.IndexOf(widget, index, count);
        public int LastIndexOf(T widget) => Widgets.LastIndexOf(widget);
        public int LastIndexOf(T widget, int index) => Widgets.LastIndexOf(widget, index);
        public int LastIndexOf(T widget, int index, int count) => Widgets.LastIndexOf(widget, index, count);
        public void Reverse() => Widgets.Reverse();
        public void Reverse(int index, int count) => Widgets.Reverse(index, count);
        public bool TrueForAll(Predicate<T> match) => Widgets.TrueForAll(match);
        public void Swap(int index1, int index2)
        {
            // If either index is out of range, the swap is skipped without error.
            if (index1 >= 0 && index1 < Widgets.Count && index2 >= 0 && index2 < Widgets.Count)
            {
                (Widgets[index1], Widgets[index2]) = (Widgets[index2], Widgets[index1]);
            }
        }
        
        public void MoveTo(int fromIndex, int toIndex)
        {
            // Equal or out-of-range indices leave the list unchanged.
            if (fromIndex == toIndex || fromIndex < 0 || fromIndex >= Widgets.Count || toIndex < 0 || toIndex >= Widgets.Count)
            {
                return;
            }
            
            var item = Widgets[fromIndex];
            // The items in between shift one place toward the vacated slot. For example, [A,B,C,D]
            // with MoveTo(0,2) gives [B,C,A,D], and MoveTo(3,1) gives [A,D,B,C].
            if (fromIndex < toIndex)
            {
                for (int i = fromIndex; i < toIndex; i++)
                {
                    Widgets[i] = Widgets[i + 1];
                }
                Widgets[toIndex] = item;
            }
            else
            {
                for (int i = fromIndex; i > toIndex; i--)
                {
                    Widgets[i] = Widgets[i - 1];
                }
                Widgets[toIndex] = item;
            }
        }

        public void MoveToFirst(int index)
        {
            MoveTo(index, 0);
        }

        public void MoveToLast(int index)
        {
            // On an empty list the target is -1, which MoveTo rejects, so nothing happens.
            MoveTo(index, Widgets.Count - 1);
        }
        
        public IEnumerator<T> GetEnumerator() => Widgets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Widgets.GetEnumerator();

        /// <summary>
        /// The parameterless Sort uses the default comparer, so it throws if T has no IComparable
        /// implementation.
        /// </summary>
        public void Sort() => Widgets.Sort();
        public void Sort(Comparison<T> comparison) => Widgets.Sort(comparison);
        public void Sort(IComparer<T> comparer) => Widgets.Sort(comparer);
        public void Sort(int index, int count, IComparer<T> comparer) => Widgets.Sort(index, count, comparer);
        
        #endregion

        #region IUIWidgetCollection

        public Type WidgetType => typeof(T);

        public void Hide()
        {
            foreach (var w in Widgets)
            {
                w.Hide();
            }
        }

        public void Destroy()
        {
            Clear();
        }

        public void Clear()
        {
            // Destroy does not change Widgets, so it is safe inside ForEach. The list is emptied
            // afterwards.
            Widgets.ForEach(Destroy);
            Widgets.Clear();
        }
        
        public int Count => Widgets.Count;
        
        #endregion

        /// <summary>
        /// The widget's Destroy runs first, and then its GameObject is destroyed unless Unity has
        /// already destroyed it.
        /// </summary>
        private void Destroy(T widget)
        {
            widget.Destroy();
            var go = widget.GameObject;
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }
    }   
}
