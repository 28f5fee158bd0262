/*
 * Supplies pooled cell GameObjects to a loop scroll list and binds one widget of type T to each
 * cell. GetObject takes an instance from the pool and tags it with T. ProvideData creates or
 * reuses the cell's widget, maps the list index through an optional index callback, and passes the
 * widget and the real index to the data callback. ReturnObject hides the widget and releases the
 * object back to the pool. Widgets stay cached by transform instance id until Destroy.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI {
    public class ListElementProvider<T> : IPrefabUnitSource where T : UIWidget
    {
        private readonly GameObjectCachePool mCachePool;
        private Action<T, int> mOnProvideData;
        private Func<int, int> IndexToRealIndex;
        private readonly Transform mRoot;
        private readonly Dictionary<int, T> mUse = new Dictionary<int, T>();

        public ListElementProvider(GameObject goModel, Transform root)
        {
            mCachePool = new GameObjectCachePool(goModel, null);
            mRoot = root;
        }

        public void AddEvent(Action<T, int> onProvideData)
        {
            // Replaces any earlier callback instead of adding to it.
            mOnProvideData = onProvideData;
        }

        public void AddIndexEvent(Func<int, int> e)
        {
            IndexToRealIndex = e;
        }

        public void ProvideData(Transform transform, int idx)
        {
            var id = transform.GetInstanceID();
            if (!mUse.TryGetValue(id, out T element))
            {
                // T must have a constructor that takes a GameObject. The widget is created once
                // per transform and reused after that.
                element = Activator.CreateInstance(typeof(T), new object[] { transform.gameObject }) as T;
                mUse[id] = element;
            }

            var goi = LoopScrollItem.Get(transform.gameObject);
            goi.index = idx;
            element?.Show();
            // Without an index callback, the list index is used as it is. A negative real index
            // skips the data callback, but the widget stays shown.
            var realIndex = IndexToRealIndex?.Invoke(idx) ?? idx;
            goi.index = realIndex;
            goi.typeRefreshName = typeof(T).Name;
            if (realIndex >= 0)
            {
                mOnProvideData?.Invoke(element, realIndex);
            }
        }

        public void ReturnObject(Transform trans)
        {
            var id = trans.GetInstanceID();
            if (mUse.TryGetValue(id, out T value))
            {
                value.Hide();
                var go = trans.gameObject;
                mCachePool.Release(go);
            }
        }

        public void Destroy()
        {
            foreach (var u in mUse)
            {
                u.Value?.Destroy();
            }
        }

        public T1 GetBindObject<T1>(GameObject go)
        {
            // Cells are keyed by their transform's instance id, as ProvideData binds them.
            return mUse.TryGetValue(go.transform.GetInstanceID(), out T e) && e is T1 bound ? bound : default;
        }

        public Type GetPrefabType()
        {
            return typeof(T);
        }

        public GameObject GetObject()
        {
            var ins = mCachePool?.Get();

            LoopScrollItem.Get(ins).typ = GetPrefabType();
            return ins;
        }
    }
}
