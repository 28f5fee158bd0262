/*
 * Binds one widget of type T to each GameObject shown by a scroll view, keyed by the GameObject's
 * instance id. Show creates the widget the first time it sees a GameObject, reuses it afterwards,
 * and runs the refresh callbacks with the item index. Hide only hides the cached widget, while
 * Destroy tears down every cached widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class PrefabInitEventPack<T>: IPrefabInitEvent where T:UIWidget
    {
        private readonly Dictionary<int, T> Temp = new Dictionary<int, T>();

        private Action<T, int> mOnRefreshEvent;
        public void Show(int index, GameObject go)
        {
            var id = go.GetInstanceID();
            if (!Temp.TryGetValue(id, out T element))
            {
                element = Activator.CreateInstance(typeof(T), new object[] { go }) as T;
                Temp[id] = element;
            }

            if (element != null)
            {
                element.Show();
                mOnRefreshEvent?.Invoke(element, index);
            }
        }

        public void Hide(GameObject go)
        {
            var id = go.GetInstanceID();
            if (!Temp.TryGetValue(id, out var e))
            {
                return;
            }
            
            e.Hide();
        }

        public void Destroy()
        {
            foreach (var e in Temp)
            {
                e.Value?.Destroy();
            }
        }
        
        public T1 GetBindObject<T1>(GameObject go)
        {
            return Temp.TryGetValue(go.GetInstanceID(), out var e) && e is T1 bound ? bound : default;
        }

        public void AddEvent(Action<T, int> onRefreshEvent)
        {
            // Callbacks accumulate with +=, so every added callback runs on each Show.
            mOnRefreshEvent += onRefreshEvent;
        }
    }
}
