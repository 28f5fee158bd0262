using System.Collections.Generic;
using GARBEZO.Utility;

namespace GARBEZO.Collections
{
    /// <summary>
    /// A set that enumerates its items in the order they were first added: IndexedSet, seen as a
    /// collection.
    /// </summary>
    public class OrderedHashSet<T> : IndexedSet<T>, ICollection<T>, IReadOnlyCollection<T>
    {
        public bool IsReadOnly => false;

        /// <summary>
        /// False when the item is in the set already; it keeps its place.
        /// </summary>
        public bool Add(T item) => AddUnique(item);

        void ICollection<T>.Add(T item) => AddUnique(item);

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var item in this)
            {
                array[arrayIndex++] = item;
            }
        }
    }
}
