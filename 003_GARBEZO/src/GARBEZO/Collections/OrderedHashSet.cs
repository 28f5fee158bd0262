using System.Collections;
using System.Collections.Generic;

namespace GARBEZO.Collections
{
    /// <summary>
    /// A set that enumerates its items in the order they were first added.
    /// </summary>
    public class OrderedHashSet<T> : ICollection<T>, IReadOnlyCollection<T>
    {
        private readonly Dictionary<T, LinkedListNode<T>> mNodes;
        private readonly LinkedList<T> mList = new();

        public OrderedHashSet() : this(null)
        {
        }

        public OrderedHashSet(IEqualityComparer<T> comparer)
        {
            mNodes = new Dictionary<T, LinkedListNode<T>>(comparer);
        }

        public int Count => mNodes.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// False when the item is in the set already; it keeps its place.
        /// </summary>
        public bool Add(T item)
        {
            if (mNodes.ContainsKey(item))
            {
                return false;
            }
            mNodes.Add(item, mList.AddLast(item));
            return true;
        }

        void ICollection<T>.Add(T item) => Add(item);

        public bool Remove(T item)
        {
            if (!mNodes.Remove(item, out var node))
            {
                return false;
            }
            mList.Remove(node);
            return true;
        }

        public bool Contains(T item) => mNodes.ContainsKey(item);

        public void Clear()
        {
            mNodes.Clear();
            mList.Clear();
        }

        public void CopyTo(T[] array, int arrayIndex) => mList.CopyTo(array, arrayIndex);

        public LinkedList<T>.Enumerator GetEnumerator() => mList.GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => mList.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => mList.GetEnumerator();
    }
}
