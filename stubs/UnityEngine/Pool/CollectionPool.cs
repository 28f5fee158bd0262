// Stand-in for Unity's UnityEngine.Pool.CollectionPool<TCollection,TItem> (the engine is the host and is not rebuilt here; a pool of cleared collections).
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class CollectionPool<TCollection, TItem> where TCollection : class, ICollection<TItem>, new()
    {
        private static readonly Stack<TCollection> s_Pool = new Stack<TCollection>();
        public static TCollection Get()
        {
            lock (s_Pool) return s_Pool.Count > 0 ? s_Pool.Pop() : new TCollection();
        }
        public static PooledObject<TCollection> Get(out TCollection value)
        {
            value = Get();
            return new PooledObject<TCollection>(value, Release);
        }
        public static void Release(TCollection toRelease)
        {
            toRelease.Clear();
            lock (s_Pool) s_Pool.Push(toRelease);
        }
    }
}
