/*
 * Shows a value collection in the debugger as a flat array. The constructor rejects null and keeps
 * the collection, and Items copies its current contents into a new array on every read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace GARBEZO.Collections
{
    /// <summary>
    /// 值集合在Debug模式下的显示列表
    /// </summary>
    public sealed class ValueCollectionDebugView<TKey, TValue>
    {
        private readonly ICollection<TValue> m_collection;
		
        /// <summary>
        /// RootHidden makes the debugger list the array elements directly, without an Items node in
        /// between.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public TValue[] Items
        {
            get
            {
                TValue[] array = new TValue[m_collection.Count];
                m_collection.CopyTo(array, 0);
                return array;
            }
        }

        public ValueCollectionDebugView(ICollection<TValue> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            m_collection = collection;
        }
    }
}
