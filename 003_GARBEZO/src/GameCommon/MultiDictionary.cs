/*
 * Two-level map in which each outer key T owns an inner Dictionary<M, N>. Add creates the inner
 * dictionary on first use, and Remove deletes the outer key once its inner dictionary becomes
 * empty. The lookups return false rather than throwing when either key is absent.
 */
using System.Collections.Generic;

namespace GameCommon
{
    public class MultiDictionary<T, M, N> : Dictionary<T, Dictionary<M, N>>
    {
        public bool TryGetDic(T t, out Dictionary<M, N> k)
        {
            return base.TryGetValue(t, out k);
        }

        /// <summary>
        /// n is set to default first, so it holds a defined value even when the outer key is
        /// missing.
        /// </summary>
        public bool TryGetValue(T t, M m, out N n)
        {
            n = default;
            if (!base.TryGetValue(t, out var dic))
            {
                return false;
            }

            return dic.TryGetValue(m, out n);
        }

        /// <summary>
        /// Adding an existing (t, m) pair throws ArgumentException from the inner Dictionary.Add;
        /// it does not overwrite the stored value.
        /// </summary>
        public void Add(T t, M m, N n)
        {
            base.TryGetValue(t, out var dic);
            if (dic == null)
            {
                dic = new Dictionary<M, N>();
                this[t] = dic;
            }

            dic.Add(m, n);
        }

        /// <summary>
        /// Returns false with nothing changed if either key is absent. Removing the last sub-key
        /// also removes t, so ContainsKey(t) turns false.
        /// </summary>
        public bool Remove(T t, M m)
        {
            base.TryGetValue(t, out var dic);
            if (dic == null)
            {
                return false;
            }

            if (!dic.Remove(m))
            {
                return false;
            }

            if (dic.Count == 0)
            {
                base.Remove(t);
            }

            return true;
        }

        public bool ContainSubKey(T t, M m)
        {
            base.TryGetValue(t, out var dic);
            if (dic == null)
            {
                return false;
            }

            return dic.ContainsKey(m);
        }

        public bool ContainValue(T t, M m, N n)
        {
            base.TryGetValue(t, out var dic);
            if (dic == null)
            {
                return false;
            }

            if (!dic.ContainsKey(m))
            {
                return false;
            }

            return dic.ContainsValue(n);
        }
    }
}
