/*
 * Pairs an ordered list with a dictionary from each item to its list position. Add, Remove and
 * Clear change both together, so the dictionary always names the item's current list slot.
 */
using System.Collections;
using System.Collections.Generic;

namespace GARBEZO.Utility
{
    /// <summary>
    /// A list without repeats: items keep the order they were added in, and lookups and repeats
    /// are found through an index.
    /// </summary>
    public class IndexedSet<T> : IEnumerable<T>
    {
        private readonly List<T> mList = new();
        private readonly Dictionary<T, int> mIndex = new();

        public int Count => mList.Count;

        public bool AddUnique(T item)
        {
            if (mIndex.ContainsKey(item))
            {
                return false;
            }

            mIndex.Add(item, mList.Count);
            mList.Add(item);
            return true;
        }

        public bool Remove(T item)
        {
            if (!mIndex.Remove(item, out var index))
            {
                return false;
            }

            // Removing shifts every later item down one slot, so their stored positions are
            // rewritten, at a cost linear in the items after it. Example: removing b from [a,b,c]
            // moves c from 2 to 1.
            mList.RemoveAt(index);
            for (var i = index; i < mList.Count; i++)
            {
                mIndex[mList[i]] = i;
            }
            return true;
        }

        public bool Contains(T item)
        {
            return mIndex.ContainsKey(item);
        }

        public void Clear()
        {
            mList.Clear();
            mIndex.Clear();
        }

        /// <summary>
        /// Returns the list's struct enumerator, so a foreach over the set itself does not box it.
        /// </summary>
        public List<T>.Enumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
