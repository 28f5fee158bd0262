/*
 * Sorted one-to-many map from T keys to lists of K values, with keys kept in SortedDictionary
 * order and duplicate values allowed under the same key. Add creates a key's list on first use,
 * and Remove deletes the key once its list becomes empty. The read helpers treat a missing key as
 * an empty result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameCommon
{
    /// <summary>
    /// 一个K对应多个V
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="K"></typeparam>
    public class MultiMap<T, K> : SortedDictionary<T, List<K>>
    {
        /// <summary>
        /// One shared instance returned by the indexer for every missing key. It is never stored
        /// under any key, so a missing lookup does not insert the key.
        /// </summary>
        private readonly List<K> Empty = new();
        /// <summary>
        /// 一个K对应多个V
        /// </summary>
        /// <param name="t"></param>
        /// <param name="k"></param>
        public new void Add(T t, K k)
        {
            // Add(t, list) passes a List<K>, so it resolves to the inherited SortedDictionary.Add,
            // not to this method.
            TryGetValue(t, out var list);
            if (list == null)
            {
                list = new List<K>();
                Add(t, list);
            }
            list.Add(k);
        }

        public bool Remove(T t, K k)
        {
            TryGetValue(t, out var list);
            if (list == null)
            {
                return false;
            }

            // List.Remove drops only the first equal value. For example, with [x, x] stored,
            // Remove(t, x) leaves [x] and the key stays.
            if (!list.Remove(k))
            {
                return false;
            }

            if (list.Count == 0)
            {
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

            // ToArray returns a copy, unlike the indexer, which hands out the live stored list.
            return list.ToArray();
        }

        /// <summary>
        /// Hides the base indexer, which would throw KeyNotFoundException for a missing key; this
        /// one returns the shared Empty list instead.
        /// </summary>
        public new List<K> this[T t] => TryGetValue(t, out var list) ? list : Empty;

        public K GetOne(T t)
        {
            TryGetValue(t, out var list);
            if (list != null && list.Count > 0)
            {
                // The first value added under t, because List keeps insertion order.
                return list[0];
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

            return list.Contains(k);
        }
    }
}
