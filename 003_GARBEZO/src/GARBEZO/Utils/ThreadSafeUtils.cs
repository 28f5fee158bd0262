/*
 * TSCollection owns a private lock object. TSDictionary and TSQueue wrap a Dictionary and a Queue
 * and take that lock inside most of their operations. BeginLock and EndLock let a caller hold the
 * same lock across several calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using GARBEZO.Collections;

namespace GARBEZO.Utils
{
    public class TSCollection
    {
        /// <summary>
        /// Monitor is reentrant, so a thread inside BeginLock can still call the subclass's locked
        /// methods. Each BeginLock needs a matching EndLock on the same thread, because
        /// Monitor.Exit throws SynchronizationLockException when the calling thread does not own
        /// the lock.
        /// </summary>
        public void BeginLock()
        {
            Monitor.Enter(m_lock);
        }

        public void EndLock()
        {
            Monitor.Exit(m_lock);
        }

        protected object Lock => m_lock;

        readonly object m_lock = new();
    }

    public class TSDictionary<TKey, TValue> : TSCollection
    {
        public bool TryRemove(TKey key, out TValue value)
        {
            lock (Lock)
            {
                // The lookup and the removal happen under one lock, so no other thread can change
                // the entry between them. A missing key returns false and sets value to default.
                var ret = m_container.TryGetValue(key, out value);
                m_container.Remove(key);
                return ret;
            }
        }
        
        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (Lock)
            {
                return m_container.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// The factory runs while the lock is held. If the key holds 3 and the factory is (k, v)
        /// =&gt; v + 1, then 4 is stored and returned; if the key is absent, addValue is stored and
        /// returned without calling the factory.
        /// </summary>
        public TValue AddOrUpdate(TKey key, TValue addValue, Func<TKey, TValue, TValue> updateValueFactory)
        {
            lock (Lock)
            {
                if (m_container.TryGetValue(key, out var oldValue))
                {
                    var newValue = updateValueFactory(key, oldValue);
                    
                    m_container[key] = newValue;
                    return newValue;
                }
                
                m_container.Add(key, addValue);
                
                return addValue;
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return m_container.GetEnumerator();
        }

        public int Count
        {
            get
            {
                lock (Lock)
                {
                    return m_container.Count;
                }
            }
        }


        readonly Dictionary<TKey, TValue> m_container = new();
    }

    public class TSQueue<T> : TSCollection
    {
        public Queue<T> Container => m_container;
        public void Enqueue(T item)
        {
            lock (Lock)
            {
                m_container.Enqueue(item);
            }
        }

        public bool TryDequeue(out T result)
        {
            // The count check and the dequeue share one lock, so two threads cannot both take the
            // last item. An empty queue returns false with result set to default.
            lock (Lock)
            {
                if (m_container.Count > 0)
                {
                    result = m_container.Dequeue();
                    return true;
                }

                result = default;
                return false;
            }
        }

        public bool IsEmpty()
        {
            // The answer can already be out of date once the lock is released, unless the caller
            // holds BeginLock around both the check and the next step.
            lock (Lock)
            {
                return m_container.Count <= 0;
            }
        }

        public int Count()
        {
            lock (Lock)
            {
                return m_container.Count;
            }
        }

        public void Clear()
        {
            lock (Lock)
            {
                m_container.Clear();
            }
        }

        readonly Queue<T> m_container = new();
    }
}
