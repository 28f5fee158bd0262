/*
 * Each entry is kept twice: a linked list holds the pairs in insertion order, and a dictionary
 * maps each key to its list node. Lookup, add and remove by key therefore never walk the list,
 * while enumeration, CopyTo and Reversed follow it. Add, Remove and Clear change both structures
 * together, so their counts match and Count reads the dictionary alone. The nested key and value
 * collections are live views over the list, made on first access, and throw on any change made
 * through them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace GARBEZO.Collections
{
    /// <summary>
    /// A dictionary that enumerates its entries in the order they were first added; Reversed
    /// enumerates them last-added first. Setting an existing key keeps its place.
    /// </summary>
    public class OrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>
    {
        /// <summary>
        /// Maps each key to the list node holding its pair; the constructor's comparer lives here,
        /// so it decides key equality for every lookup.
        /// </summary>
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> mNodes;
        /// <summary>
        /// Holds the order: new pairs go to the tail, and unlinking a node leaves the others' order
        /// as it was.
        /// </summary>
        private readonly LinkedList<KeyValuePair<TKey, TValue>> mList = new();
        /// <summary>
        /// Made on first access and reused; it reads the owner's list each time, so it reflects
        /// later changes.
        /// </summary>
        private KeyCollection mKeys;
        private ValueCollection mValues;

        public OrderedDictionary() : this(null)
        {
        }

        /// <summary>
        /// A null comparer gives TKey's default equality.
        /// </summary>
        public OrderedDictionary(IEqualityComparer<TKey> comparer)
        {
            mNodes = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>(comparer);
        }

        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException from the inner dictionary.
            get => mNodes[key].Value.Value;
            set
            {
                if (mNodes.TryGetValue(key, out var node))
                {
                    // KeyValuePair is immutable, so the node gets a new pair; the node itself
                    // stays put, which keeps the key's place in the order.
                    node.Value = new KeyValuePair<TKey, TValue>(key, value);
                }
                else
                {
                    // A new key goes to the tail, as with Add.
                    Add(key, value);
                }
            }
        }

        public int Count => mNodes.Count;

        public bool IsReadOnly => false;

        public KeyCollection Keys => mKeys ??= new KeyCollection(this);

        public ValueCollection Values => mValues ??= new ValueCollection(this);

        ICollection<TKey> IDictionary<TKey, TValue>.Keys => Keys;
        ICollection<TValue> IDictionary<TKey, TValue>.Values => Values;
        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;
        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;

        /// <summary>
        /// The entries from the last added to the first.
        /// </summary>
        public IEnumerable<KeyValuePair<TKey, TValue>> Reversed
        {
            get
            {
                // Lazy: it follows Previous links from the tail at each step rather than copying
                // the list first.
                for (var node = mList.Last; node != null; node = node.Previous)
                {
                    yield return node.Value;
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            // Checked before the list is touched, so a duplicate key throws without leaving an
            // orphan node at the list's tail.
            if (mNodes.ContainsKey(key))
            {
                throw new ArgumentException($"An item with the same key has already been added. Key: {key}");
            }
            // AddLast returns the new node, and storing it lets Remove unlink it later without
            // searching the list.
            mNodes.Add(key, mList.AddLast(new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool ContainsKey(TKey key)
        {
            return mNodes.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            if (mNodes.TryGetValue(key, out var node))
            {
                value = node.Value.Value;
                return true;
            }
            value = default;
            return false;
        }

        public bool Remove(TKey key)
        {
            // One lookup both deletes the key and yields its node, which LinkedList.Remove then
            // unlinks directly.
            if (!mNodes.Remove(key, out var node))
            {
                return false;
            }
            mList.Remove(node);
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when the key and the value both match; with {a:1}, removing (a,2)
            // returns false and keeps a.
            return Contains(item) && Remove(item.Key);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return mNodes.TryGetValue(item.Key, out var node) && EqualityComparer<TValue>.Default.Equals(node.Value.Value, item.Value);
        }

        public void Clear()
        {
            mNodes.Clear();
            mList.Clear();
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Copies the pairs in insertion order; LinkedList.CopyTo throws when the array lacks
            // room.
            mList.CopyTo(array, arrayIndex);
        }

        public LinkedList<KeyValuePair<TKey, TValue>>.Enumerator GetEnumerator()
        {
            // Returning the struct enumerator lets foreach on this type avoid boxing; changing the
            // dictionary mid-loop makes it throw.
            return mList.GetEnumerator();
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        [DebuggerTypeProxy(typeof(KeyCollectionDebugView<,>))]
        public sealed class KeyCollection : ICollection<TKey>, IReadOnlyCollection<TKey>
        {
            private readonly OrderedDictionary<TKey, TValue> mOwner;

            internal KeyCollection(OrderedDictionary<TKey, TValue> owner)
            {
                mOwner = owner;
            }

            public int Count => mOwner.Count;
            public bool IsReadOnly => true;
            public bool Contains(TKey item) => mOwner.ContainsKey(item);

            /// <summary>
            /// Writes keys in insertion order from arrayIndex on, with no size check first, so a
            /// short array throws partway after filling some slots.
            /// </summary>
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                foreach (var pair in mOwner.mList)
                {
                    array[arrayIndex++] = pair.Key;
                }
            }

            /// <summary>
            /// A foreach over the owner's list, so later additions show up and changing the owner
            /// mid-loop throws.
            /// </summary>
            public IEnumerator<TKey> GetEnumerator()
            {
                foreach (var pair in mOwner.mList)
                {
                    yield return pair.Key;
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            /// <summary>
            /// The view is read-only; changes go through the owner.
            /// </summary>
            void ICollection<TKey>.Add(TKey item) => throw new NotSupportedException();
            void ICollection<TKey>.Clear() => throw new NotSupportedException();
            bool ICollection<TKey>.Remove(TKey item) => throw new NotSupportedException();
        }

        [DebuggerTypeProxy(typeof(ValueCollectionDebugView<,>))]
        public sealed class ValueCollection : ICollection<TValue>, IReadOnlyCollection<TValue>
        {
            private readonly OrderedDictionary<TKey, TValue> mOwner;

            internal ValueCollection(OrderedDictionary<TKey, TValue> owner)
            {
                mOwner = owner;
            }

            public int Count => mOwner.Count;
            public bool IsReadOnly => true;

            public bool Contains(TValue item)
            {
                // Values are not indexed, so this scans every pair with TValue's default equality.
                foreach (var pair in mOwner.mList)
                {
                    if (EqualityComparer<TValue>.Default.Equals(pair.Value, item))
                    {
                        return true;
                    }
                }
                return false;
            }

            public void CopyTo(TValue[] array, int arrayIndex)
            {
                foreach (var pair in mOwner.mList)
                {
                    array[arrayIndex++] = pair.Value;
                }
            }

            public IEnumerator<TValue> GetEnumerator()
            {
                // Yields values in insertion order, read live from the owner's list.
                foreach (var pair in mOwner.mList)
                {
                    yield return pair.Value;
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            void ICollection<TValue>.Add(TValue item) => throw new NotSupportedException();
            void ICollection<TValue>.Clear() => throw new NotSupportedException();
            bool ICollection<TValue>.Remove(TValue item) => throw new NotSupportedException();
        }
    }
}
