/*
 * Ordered collection in which each item lives in a linked list and is found by key in constant
 * time. Two dictionaries, key to node and node to key, are kept in step with the list by every add
 * and remove. Items can be added, popped or moved at either end, and enumeration follows list
 * order. The single-type subclass uses each item as its own key. DictionaryDebugView shows a
 * dictionary's pairs as an array in the debugger.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace GARBEZO
{
    public sealed class DictionaryDebugView<K, V>
    {
        private readonly IDictionary<K, V> m_dict;

        public DictionaryDebugView(IDictionary<K, V> dictionary)
        {
            this.m_dict = dictionary ?? throw new System.ArgumentNullException(nameof(dictionary));
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public KeyValuePair<K, V>[] Items
        {
            // Copies the pairs into a fresh array on every read, so the debugger sees a snapshot;
            // RootHidden lists the pairs directly.
            get
            {
                var items = new KeyValuePair<K, V>[this.m_dict.Count];
                this.m_dict.CopyTo(items, 0);
                return items;
            }
        }
    }

    /// <summary>
    /// Item doubles as key. The overloads taking a separate key ignore it and pass the item for
    /// both.
    /// </summary>
    public class LinkedHashList<ITEM> : LinkedHashList<ITEM, ITEM>
    {
        public void AddFirst(ITEM item)
        {
            base.AddFirst(item, item);
        }

        public new void AddFirst(ITEM item, ITEM key)
        {
            base.AddFirst(item, item);
        }

        public void AddLast(ITEM item)
        {
            base.AddLast(item, item);
        }

        public new void AddLast(ITEM item, ITEM key)
        {
            base.AddLast(item, item);
        }

        public new ITEM Remove(ITEM item)
        {
            return base.Remove(item);
        }

        public new bool MoveToFirst(ITEM item)
        {
            return base.MoveToFirst(item);
        }

        public new bool MoveToLast(ITEM item)
        {
            return base.MoveToLast(item);
        }
    }

    /// <summary>
    /// Keys must be unique, while equal items may appear under different keys.
    /// </summary>
    public class LinkedHashList<ITEM, KEY> : IEnumerable<ITEM>
    {
        private LinkedList<ITEM> m_StackList = new LinkedList<ITEM>();
        private Dictionary<KEY, LinkedListNode<ITEM>> m_Key2NodeDict = new Dictionary<KEY, LinkedListNode<ITEM>>();
        /// <summary>
        /// Reverse map that lets PopFirst and PopLast find the key of the end node, so its key
        /// entry can be removed.
        /// </summary>
        private Dictionary<LinkedListNode<ITEM>, KEY> m_Node2KeyDict = new Dictionary<LinkedListNode<ITEM>, KEY>();

        public int Count => m_StackList.Count;

        /// <summary>
        /// Walks the list with default equality, so unlike ContainsKey this is linear in Count.
        /// </summary>
        public bool ContainsItem(ITEM item)
        {
            return m_StackList.Contains(item);
        }

        public bool ContainsKey(KEY key)
        {
            return m_Key2NodeDict.ContainsKey(key);
        }

        public KEY[] GetKeys()
        {
            KEY[] keys = new KEY[m_Key2NodeDict.Count];
            m_Key2NodeDict.Keys.CopyTo(keys, 0);
            return keys;
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException; use ContainsKey first.
        /// </summary>
        public ITEM Get(KEY key)
        {
            return m_Key2NodeDict[key].Value;
        }

        /// <summary>
        /// An empty list returns default, which cannot be told apart from a stored default item.
        /// </summary>
        public ITEM PeekFirst()
        {
            var firstNode = m_StackList.First;
            if (firstNode != null)
            {
                return firstNode.Value;
            }

            return default(ITEM);
        }

        public ITEM PeekLast()
        {
            var lastNode = m_StackList.Last;
            if (lastNode != null)
            {
                return lastNode.Value;
            }

            return default(ITEM);
        }

        public void AddFirst(ITEM item, KEY key)
        {
            // The key is added before the node is linked, so a duplicate key throws with the list
            // and maps unchanged.
            var node = new LinkedListNode<ITEM>(item);
            m_Key2NodeDict.Add(key, node);
            m_StackList.AddFirst(node);
            m_Node2KeyDict.Add(node, key);
        }

        public void AddLast(ITEM item, KEY key)
        {
            // Same order as AddFirst: a duplicate key throws before anything is linked.
            var node = new LinkedListNode<ITEM>(item);
            m_Key2NodeDict.Add(key, node);
            m_StackList.AddLast(node);
            m_Node2KeyDict.Add(node, key);
        }

        public ITEM PopFirst()
        {
            var firstNode = m_StackList.First;
            if (firstNode == null)
            {
                return default(ITEM);
            }
            // The node is unlinked first. Its key is then found through m_Node2KeyDict to clean up
            // both maps.
            m_StackList.RemoveFirst();

            D.I?.Assert(m_Node2KeyDict.ContainsKey(firstNode), "[LinkedHashList] PopFirst 异常，m_Node2KeyDict 中获取 " + firstNode.ToString() + " 失败.");
            D.I?.Assert(m_Key2NodeDict.ContainsKey(m_Node2KeyDict[firstNode]), "[LinkedHashList] PopFirst 异常，m_Key2NodeDict 中获取 " + m_Node2KeyDict[firstNode].ToString() + " 失败.");

            // The key entry must be removed while the node-to-key entry still exists, since that
            // entry supplies the key.
            m_Key2NodeDict.Remove(m_Node2KeyDict[firstNode]);
            m_Node2KeyDict.Remove(firstNode);
            return firstNode.Value;
        }

        public ITEM PopLast()
        {
            var lastNode = m_StackList.Last;
            if (lastNode == null)
            {
                return default(ITEM);
            }
            m_StackList.RemoveLast();
            D.I?.Assert(m_Node2KeyDict.ContainsKey(lastNode), "[LinkedHashList] PopFirst 异常，m_Node2KeyDict 中获取 " + lastNode.ToString() + " 失败.");
            D.I?.Assert(m_Key2NodeDict.ContainsKey(m_Node2KeyDict[lastNode]), "[LinkedHashList] PopFirst 异常，m_Key2NodeDict 中获取 " + m_Node2KeyDict[lastNode].ToString() + " 失败.");

            m_Key2NodeDict.Remove(m_Node2KeyDict[lastNode]);
            m_Node2KeyDict.Remove(lastNode);
            return lastNode.Value;
        }

        /// <summary>
        /// Same as PopFirst with the item discarded; an empty list is a no-op.
        /// </summary>
        public void RemoveFirst()
        {
            PopFirst();
        }

        public void RemoveLast()
        {
            PopLast();
        }

        /// <summary>
        /// A missing key returns default and leaves everything unchanged.
        /// </summary>
        public ITEM Remove(KEY key)
        {
            LinkedListNode<ITEM> node;
            if (!m_Key2NodeDict.TryGetValue(key, out node))
            {
                return default(ITEM);
            }
            m_StackList.Remove(node);
            m_Key2NodeDict.Remove(key);
            m_Node2KeyDict.Remove(node);
            return node.Value;
        }

        /// <summary>
        /// Relinks the same node object, so neither dictionary needs updating. Example: A, B, C
        /// with MoveToFirst(C) gives C, A, B.
        /// </summary>
        public bool MoveToFirst(KEY key)
        {
            LinkedListNode<ITEM> node;
            if (!m_Key2NodeDict.TryGetValue(key, out node))
            {
                return false;
            }
            m_StackList.Remove(node);
            m_StackList.AddFirst(node);
            return true;
        }

        public bool MoveToLast(KEY key)
        {
            LinkedListNode<ITEM> node;
            if (!m_Key2NodeDict.TryGetValue(key, out node))
            {
                return false;
            }
            m_StackList.Remove(node);
            m_StackList.AddLast(node);
            return true;
        }

        public void Clear()
        {
            m_StackList.Clear();
            m_Key2NodeDict.Clear();
            m_Node2KeyDict.Clear();
        }

        #region IEnumerable<ITEM> 成员

        /// <summary>
        /// Enumerates in list order. Adding, removing or moving items during enumeration makes the
        /// LinkedList enumerator throw.
        /// </summary>
        public IEnumerator<ITEM> GetEnumerator()
        {
            return m_StackList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_StackList.GetEnumerator();
        }
        #endregion
    }
}
