/*
 * Reuses instances of one template GameObject. Get pops a cached instance, or instantiates one
 * under Parent, and tracks it as handed out. Release and ReleaseAll return tracked instances to a
 * stack capped at MaxCacheCount. Objects past the cap, and released objects that were never
 * tracked, are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO
{
    public class GameObjectCachePool
    {
        private readonly GameObject Template;
        private readonly Transform Parent;
        private readonly int MaxCacheCount;
        private readonly bool SetActive;
        
        private readonly List<GameObject> Gained = new List<GameObject>(); //已分配的
        private readonly Stack<GameObject> Frees = new Stack<GameObject>();

        public GameObjectCachePool(GameObject go, Transform parent = null, int maxCacheCount = -1, bool setActive = true)
        {
            // A cap of zero or less, including the default -1, becomes 50.
            MaxCacheCount = maxCacheCount > 0 ? maxCacheCount : 50;
            Template = go;
            Parent = parent;
            SetActive = setActive;
        }

        public GameObject Get()
        {
            // A cached object destroyed elsewhere pops as Unity-null. It is then neither tracked
            // nor activated, and null is returned.
            var go = Frees.Count > 0 ? Frees.Pop() : Object.Instantiate(Template, Parent);
            if (go != null)
            {
                Gained.Add(go);
                // Activation happens regardless of the SetActive flag, which only controls
                // deactivation on free.
                go.SetActive(true);
            }

            return go;
        }

        public void Release(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            if (Gained.Remove(go))
            {
                Free(go);
            }
            else
            {
                D.I?.ErrorFormat("go not in gained list: {0}", go.name);
                DestroyHandle(go);
            }
        }

        public void ReleaseAll()
        {
            // Destroyed entries are skipped. The list is cleared after the loop because removing
            // during foreach would throw.
            foreach (var go in Gained)
            {
                if (go != null)
                {
                    Free(go);
                }
            }
            Gained.Clear();
        }
        
        private void Free(GameObject go)
        {
            // With the default cap of 50, the 51st object freed while 50 are cached is destroyed
            // instead.
            if (Frees.Count < MaxCacheCount)
            {
                if (SetActive)
                {
                    go.SetActive(false);
                }
                Frees.Push(go);
            }
            else
            {
                DestroyHandle(go);
            }
        }
        
        private static void DestroyHandle(GameObject go)
        {
            Object.Destroy(go);
        }
    }
}
