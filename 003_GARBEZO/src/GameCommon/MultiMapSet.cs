/*
 * Sorted one-to-many map from T keys to sets of K values, so each value appears at most once per
 * key. Add creates a key's set on first use, and Remove deletes the key once its set becomes
 * empty. Missing keys read as empty results rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameCommon
{
    /// <summary>
    /// 一个K对应多个V, V不重复
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="K"></typeparam>
    public class MultiMapSet<T, K> : SortedDictionary<T, HashSet<K>>
    {
        /// <summary>
        /// Shared set returned by the indexer for every missing key. It is never stored, so a
        /// missing lookup does not insert the key.
        /// </summary>
        private readonly HashSet<K> Empty = new();
        /// <summary>
        /// 一个K对应多个V
        /// </summary>
        /// <param name="t"></param>
        /// <param name="k"></param>
        public new void Add(T t, K k)
        {
            TryGetValue(t, out var list);
            if (list == null)
            {
                list = new HashSet<K>();
                Add(t, list);
            }
            // HashSet.Add ignores a value that is already present. Adding x twice leaves a single
            // x, so one Remove(t, x) empties the set and deletes t.
            list.Add(k);
        }

        public bool Remove(T t, K k)
        {
            TryGetValue(t, out var list);
            if (list == null)
            {
                return false;
            }

            if (!list.Remove(k))
            {
                return false;
            }

            if (list.Count == 0)
            {
                // Calls the inherited single-key Remove, because the argument is a bare T.
                Remove(t);
            }

            return true;
        }

        //获取K的所有V
        public K[] GetAll(T t)
        {
            TryGetValue(t, out var list);
            if (list == null)
            {
                return Array.Empty<K>();
            }

            // Elements come out in HashSet enumeration order, which is not insertion order.
            return list.ToArray();
        }

        public new HashSet<K> this[T t] => TryGetValue(t, out var list) ? list : Empty;

        public K GetOne(T t)
        {
            TryGetValue(t, out var list);
            if (list != null && list.Count > 0)
            {
                // Returns whichever element the set enumerates first, which is not necessarily the
                // first one added.
                return list.FirstOrDefault();
            }
            return default;
        }

        public bool Contains(T t, K k)
        {
            TryGetValue(t, out var list);
            if (list == null)
            {
                return false;
            }

            // Constant-time membership test against the stored set.
            return list.Contains(k);
        }
    }
}
