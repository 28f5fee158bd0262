/*
 * Routes pooled HUD widgets by type and shares root objects between them. Each registered type
 * gets a HUDUIElementPool, and each distinct template parent, keyed by its instance ID, gets one
 * HUDElementPoolRoot. All of them draw from one GameObjectCachePool of empty RectTransform
 * objects. Get and Release pick the pool by type, while the id-based root calls visit every pool,
 * so pools whose templates share a parent act on the same root object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GARBEZO;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// 该管理类实现对可回收UI元素对象的管理
    /// </summary>
    public class HUDUIElementPoolManager
    {
        private GameObjectCachePool mRootObjPool;
        private Dictionary<Type, HUDUIElementPool> mElementPools = new Dictionary<Type, HUDUIElementPool>();
        private Dictionary<int, HUDElementPoolRoot> mParentRootToInstanceID =
            new Dictionary<int, HUDElementPoolRoot>();

        public HUDUIElementPoolManager(Transform parent)
        {
            // An empty RectTransform object under the given parent serves as the template for
            // every root object.
            var rootPool = new GameObject();
            rootPool.AddComponent<RectTransform>();
            rootPool.transform.SetParent(parent);
            mRootObjPool = new GameObjectCachePool(rootPool);
        }
        public void Add<T>(GameObject template) where T:HUDUIElement
        {
            // Deactivating the template keeps it hidden and makes instantiated clones start
            // inactive. Registering the same type twice throws from Dictionary.Add.
            template.SetActive(false);
            var key = typeof(T);
            var pool = new HUDUIElementPool(template, typeof(T));
            pool.SetChildParentManager(CheckRootParent(template));
            mElementPools.Add(key, pool);
        }

        /// <summary>
        /// Re-resolves each pool's root manager from its template's current parent, reusing
        /// managers already made for that parent.
        /// </summary>
        public void ResetChildParentManager()
        {
            foreach (var pair in mElementPools)
            {
                pair.Value.SetChildParentManager(CheckRootParent(pair.Value.Template));
            }
        }

        /// <summary>
        /// The template must have a parent, whose instance ID keys the shared root manager, so two
        /// templates under one parent get the same manager.
        /// </summary>
        private HUDElementPoolRoot CheckRootParent(GameObject child)
        {
            var parent = child.transform.parent;
            var parentID = parent.GetInstanceID();
            if(!mParentRootToInstanceID.TryGetValue(parentID, out var childParentMgr))
            {
                childParentMgr = new HUDElementPoolRoot(parent, mRootObjPool);
                mParentRootToInstanceID[parentID] = childParentMgr;
            }
            return childParentMgr;
        }

        /// <summary>
        /// 类型和唯一ID可绑定一个mark层级
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mark"></param>
        public void ChangeRoot(long id, int mark = 0)
        {
            // Pools sharing a root manager repeat the call, but after the first move the parent
            // already matches and the later calls change nothing.
            foreach (var pair in mElementPools)
            {
                pair.Value.RootMgr.ChangeRoot(id, mark);
            }
        }

        public void EnableMarkRoot(int mark)
        {
            foreach (var pair in mParentRootToInstanceID)
            {
                pair.Value.EnableMarkRoot(mark);
            }
        }

        /// <summary>
        /// The dictionary is set to null, so the guard skips a second Clear.
        /// </summary>
        public void Clear()
        {
            if (mElementPools != null)
            {
                foreach (var pair in mElementPools)
                {
                    pair.Value.Clear();
                }

                mElementPools.Clear();
                mElementPools = null;
            }
        }

        /// <summary>
        /// Returns null when no pool is registered for T.
        /// </summary>
        public T Get<T>() where T : HUDUIElement
        {
            return Get(typeof(T)) as T;
        }
        
        public HUDUIElement Get(Type typ)
        {
            if (!mElementPools.TryGetValue(typ, out var pool))
            {
                return null;
            }
            return pool.Get();
        }

        public Transform GetRoot(Type typ, int id = 0, int mark = 0, bool add = true)
        {
            if (mElementPools.TryGetValue(typ, out var pool))
            {
                return pool.GetWidgetRoot(mark, id, add);
            }
            return null;
        }

        public Transform GetRoot<T>(int id, int mark = 0)
        {
            var typ = typeof(T);
            return GetRoot(typ, id, mark, true);
        }
        
        public void SetRootName(int id, string name)
        {
            foreach (var pair in mElementPools)
            {
                pair.Value.RootMgr.SetRootName(id, name);
            }
        }

        public void SetRootVisible(int id, bool visible)
        {
            foreach (var pair in mElementPools)
            {
                pair.Value.RootMgr.SetRootVisible(id, visible);
            }
        }

        public void SetChildIndex(int id, int index)
        {
            foreach (var pair in mElementPools)
            {
                pair.Value.RootMgr.SetChildIndex(id, index);
            }
        }

        public void ReleaseRoot(int onlyID = 0)
        {
            foreach (var pair in mElementPools)
            {
                pair.Value.ReleaseRoot(onlyID);
            }
        }

        /// <summary>
        /// Returns false only for a null list; failures of single elements are not reported.
        /// </summary>
        public bool Release<T>(List<T> elements) where T : HUDUIElement
        {
            if (elements == null)
            {
                return false;
            }
            foreach (var e in elements)
            {
                Release(e);
            }

            return true;
        }
        
        /// <summary>
        /// The pool is chosen by the element's runtime type, so only an exactly registered type is
        /// found. Otherwise the failure is logged and false is returned.
        /// </summary>
        public bool Release(HUDUIElement element)
        {
            if (!mElementPools.TryGetValue(element.GetType(), out var pool))
            {
                D.I?.ErrorFormat("Failed to release widget element: {0}", element);
                return false;
            }
            pool.Release(element);
            return true;
        }
    }
}
