using System.Collections.Generic;

namespace GARBEZO.Collections
{
    using System.Diagnostics;

   /// <summary>
   /// Debug display for ICollection&lt;&gt;s.
   /// </summary>
   public sealed class CollectionDebugView<T>
   {
       // Fields
       private readonly ICollection<T> m_collection;

       // Constructors
       public CollectionDebugView(ICollection<T> collection)
       {
           // A null collection is rejected here so Items never meets a null reference.
           if (collection == null)
           {
               throw new System.ArgumentNullException("collection");
           }
           this.m_collection = collection;
       }

       /// <summary>
       /// Returns a copy of the underlying collection's elements.
       /// </summary>
       [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
       public T[] Items
       {
           // A fresh array is built on each read, so edits to it do not reach the collection.
           get
           {
               // The array is sized from Count before CopyTo, so the collection must not change
               // size between the two calls.
               T[] items = new T[this.m_collection.Count];
               this.m_collection.CopyTo(items, 0);
               return items;
           }
       }
   }
   
    /// <summary>Provides a debug view for dictionary key collections.</summary>
    /// <typeparam name="TKey">The type of the dictionary key.</typeparam>
    /// <typeparam name="TValue">The type of the dictionary value.</typeparam>
    public sealed class KeyCollectionDebugView<TKey, TValue>
    {
        /// <summary>Initializes a new instance of the <see cref="KeyCollectionDebugView{TKey, TValue}" /> class.</summary>
        /// <param name="collection">The collection to display in the debug view.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="collection" /> is null.</exception>
        public KeyCollectionDebugView(ICollection<TKey> collection)
        {
            // Same null check as CollectionDebugView, so the Items getter can assume a collection.
            if (collection == null)
            {
                throw new System.ArgumentNullException("collection");
            }

            m_collection = collection;
        }

        /// <summary>Returns a copy of the keys in the associated key collection.</summary>
        /// <returns>A copy of the keys in the associated key collection.</returns>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public TKey[] Items
        {
            // RootHidden shows the copied keys directly under the dictionary node, not under an
            // Items node.
            get
            {
                var array = new TKey[m_collection.Count];
                m_collection.CopyTo(array, 0);
                return array;
            }
        }

        private readonly ICollection<TKey> m_collection;
    }
}
