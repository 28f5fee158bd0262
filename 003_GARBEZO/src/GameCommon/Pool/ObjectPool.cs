/*
 * Keeps one object pool per element type in a registry singleton and builds typed pool front-ends
 * on top of it. ObjectPool<T> hands out a popped or newly constructed T and counts allocated and
 * active objects. On release it runs an optional callback that can reject the object before
 * pushing it onto an idle stack capped by MaxIdleCount. GenericPool and the collection pools fetch
 * their pool from ObjectPoolStats.Acquire once, in a static field. The collection pools clear each
 * collection on release and reject any that held more than 2000 items. A static counter lets
 * callers silence warnings within a using scope.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GARBEZO;

namespace GameCommon.Pool
{
    public class ObjectPoolStats : Singleton<ObjectPoolStats>
    {
        /// <summary>
        /// Returned by DisableAlert; disposing it undoes one increment, so with nested using scopes
        /// alerts come back only when the outermost scope ends.
        /// </summary>
        public struct DisableAlertReverter : IDisposable
        {
            public void Dispose()
            {
                sDisableAlertCounter--;
            }
        }

        /// <summary>
        /// Keyed by element type, so every caller asking for the same T shares one pool.
        /// </summary>
        private readonly Dictionary<Type, IObjectPool> Pools = new Dictionary<Type, IObjectPool>();
        private int mDefaultMaxIdleCount = 10;

        /// <summary>
        /// Creates the pool on the first request only; later calls for the same T get the existing
        /// pool and their callbacks and maxIdleCount are ignored.
        /// GenericPool&lt;List&lt;int&gt;&gt; and ListPool&lt;int&gt; both ask for
        /// typeof(List&lt;int&gt;), so they share whichever pool was created first.
        /// </summary>
        public ObjectPool<T> Acquire<T>(
            Action<T> onGet,
            Func<T, bool> onRelease,
            int? maxIdleCount = null)
            where T : new()
        {
            if (!Pools.TryGetValue(typeof(T), out var value))
            {
                value = new ObjectPool<T>(
                    onGet,
                    onRelease,
                    maxIdleCount ?? mDefaultMaxIdleCount);
                Pools.Add(typeof(T), value);
            }

            return (ObjectPool<T>)value;
        }

        /// <summary>
        /// Also sets the default for pools created afterwards. A pool already holding more idle
        /// objects than the new cap keeps them, since only Release checks the cap.
        /// </summary>
        public void SetMaxIdleCountForAll(int maxIdleCount)
        {
            mDefaultMaxIdleCount = maxIdleCount;
            foreach (var pool in Pools)
            {
                pool.Value.MaxIdleCount = maxIdleCount;
            }
        }

        /// <summary>
        /// Drops idle objects only; AllocatedCount, ActiveCount and MaxActiveCount keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            foreach (var pool in Pools)
            {
                pool.Value.Clear();
            }
        }

        public string GetStats()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("ObjectPool Stats, count = ").Append(Pools.Count).AppendLine();
            foreach (var kv in Pools)
            {
                var pool = kv.Value;
                stringBuilder.Append("\telement type = ");
                if (pool.ElementType.IsGenericType)
                {
                    var elementTypeGenericName = pool.ElementType.Name;
                    // Generic type names end in a backtick and the arity, as in Dictionary`2.
                    // Cutting two characters leaves Dictionary, and the argument names follow,
                    // giving Dictionary<Int32, String>.
                    stringBuilder.Append(elementTypeGenericName.Substring(0, elementTypeGenericName.Length - 2))
                        .Append('<');
                    foreach (var argument in pool.ElementType.GetGenericArguments())
                    {
                        stringBuilder.Append(argument.Name).Append(", ");
                    }

                    // Removes the comma and space left after the last argument.
                    stringBuilder.Remove(stringBuilder.Length - 2, 2).Append('>');
                }
                else
                {
                    stringBuilder.Append(pool.ElementType.Name);
                }

                stringBuilder.Append(", allocated = ").Append(pool.AllocatedCount);
                stringBuilder.Append(", active = ").Append(pool.ActiveCount);
                stringBuilder.Append(", maxActive = ").Append(pool.MaxActiveCount);
                stringBuilder.Append(", idle = ").Append(pool.IdleCount);
                stringBuilder.Append(", maxIdle = ").Append(pool.MaxIdleCount);
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }

        private static int sDisableAlertCounter;

        public static bool AlertEnabled
        {
            get { return sDisableAlertCounter == 0; }
        }

        public static DisableAlertReverter DisableAlert()
        {
            sDisableAlertCounter++;
            return new DisableAlertReverter();
        }

        internal static void AlertMaxIdleCount(IObjectPool pool)
        {
            if (!AlertEnabled)
                return;
            GARBEZO.D.I?.WarnFormat("{0}<{1}> idle overflow, max:{2}, active:{3} maxActive:{4} created:{5}",
                pool.GetType().Name, pool.ElementType.FullName,
                pool.MaxIdleCount, pool.ActiveCount, pool.MaxActiveCount, pool.AllocatedCount);
        }

        private const int COLLECTION_COUNT_THRESHOLD = 2000;

        /// <summary>
        /// Returns false for more than 2000 items so that the collection pools refuse to keep the
        /// collection; exactly 2000 still passes. The warning is logged only while alerts are
        /// enabled.
        /// </summary>
        internal static bool CheckCollectionCount(System.Collections.ICollection collection)
        {
            if (collection.Count > COLLECTION_COUNT_THRESHOLD)
            {
                if (AlertEnabled)
                {
                    GARBEZO.D.I?.WarnFormat("ObjectPool<{0}> releasing a very large collection with count {1}",
                        collection.GetType().FullName, collection.Count);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check through ICollection&lt;T&gt;, used for HashSet&lt;T&gt;, which does not
        /// implement the non-generic ICollection.
        /// </summary>
        internal static bool CheckGenericCollectionCount<T>(ICollection<T> collection)
        {
            if (collection.Count > COLLECTION_COUNT_THRESHOLD)
            {
                if (AlertEnabled)
                {
                    GARBEZO.D.I?.WarnFormat("ObjectPool<{0}> releasing a very large collection with count {1}",
                        collection.GetType().FullName, collection.Count);
                }

                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Idle objects are kept in a stack, so the most recently released object is the next one
    /// handed out.
    /// </summary>
    public class ObjectPool<T> : IObjectPool where T : new()
    {
        private readonly Action<T> OnGet;
        private readonly Func<T, bool> OnRelease;
        private readonly Stack<T> Stack = new Stack<T>();

        /// <summary>
        /// Built directly, the default cap of int.MaxValue means no limit; pools made by Acquire
        /// get the registry default of 10 unless a cap is passed.
        /// </summary>
        public ObjectPool(
            Action<T> onGet,
            Func<T, bool> onRelease,
            int maxIdleCount = int.MaxValue)
        {
            OnGet = onGet;
            OnRelease = onRelease;
            MaxIdleCount = maxIdleCount;
        }

        /// <summary>
        /// Counts objects constructed by Get; nothing decreases it, Clear included.
        /// </summary>
        public int AllocatedCount { get; private set; }

        public int ActiveCount { get; private set; }

        public int MaxActiveCount { get; private set; }

        public int IdleCount
        {
            get { return Stack.Count; }
        }

        public int MaxIdleCount { get; set; }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Constructs a new T only when the stack is empty. OnGet runs on new and reused objects
        /// alike, after the counters are updated.
        /// </summary>
        public T Get()
        {
            T result;
            if (Stack.Count == 0)
            {
                result = new T();
                AllocatedCount++;
            }
            else
            {
                result = Stack.Pop();
            }

            ActiveCount++;
            MaxActiveCount = Math.Max(ActiveCount, MaxActiveCount);
            OnGet?.Invoke(result);

            return result;
        }

        /// <summary>
        /// Returns a struct whose Dispose releases the object, for use in a using statement; the
        /// object itself comes back through v.
        /// </summary>
        public PooledObject Get(out T v)
        {
            return new PooledObject(v = Get(), this);
        }

        /// <summary>
        /// ActiveCount drops before OnRelease runs, so an object that the callback rejects still
        /// stops counting as active. A null element changes no counter.
        /// </summary>
        public void Release(T element)
        {
            if (element == null)
            {
                return;
            }

            ActiveCount--;
            // A missing OnRelease counts as acceptance; false from it means the object is
            // discarded.
            if (!(OnRelease?.Invoke(element) ?? true))
            {
                return;
            }

            // With alerts off, the object is dropped quietly once idle plus active objects would
            // reach the cap. Example: MaxIdleCount 10, 7 idle and ActiveCount 3 after the
            // decrement gives 3 >= 10 - 7, so nothing is pushed and no warning is logged.
            if (!ObjectPoolStats.AlertEnabled &&
                ActiveCount >= MaxIdleCount - Stack.Count)
            {
                return;
            }

            // With alerts on, the stack may fill up to the cap, and any release beyond it logs a
            // warning before the object is dropped.
            if (Stack.Count >= MaxIdleCount)
            {
                ObjectPoolStats.AlertMaxIdleCount(this);
                return;
            }

            Stack.Push(element);
        }

        public void Clear()
        {
            Stack.Clear();
        }

        /// <summary>
        /// A value type holding the object and its pool, so the holder itself needs no heap
        /// allocation. Dispose is an explicit interface member and is reached through using.
        /// </summary>
        public readonly struct PooledObject : IDisposable
        {
            private readonly T ToReturn;
            private readonly ObjectPool<T> Pool;

            internal PooledObject(T value, ObjectPool<T> pool)
            {
                ToReturn = value;
                Pool = pool;
            }

            void IDisposable.Dispose()
            {
                Pool.Release(ToReturn);
            }
        }
    }

    public static class GenericPool<T> where T : new()
    {
        /// <summary>
        /// Created on the first use of GenericPool&lt;T&gt; with no callbacks, so released objects
        /// are pooled as they are, without any reset.
        /// </summary>
        private static readonly ObjectPool<T> Pool = Singleton<ObjectPoolStats>.Instance.Acquire<T>(null, null);

        public static ObjectPool<T>.PooledObject Get(out T value)
        {
            return Pool.Get(out value);
        }

        public static T Get()
        {
            return Pool.Get();
        }

        /// <summary>
        /// The collection pools offer no such method; here objects taken with the plain Get can be
        /// returned directly.
        /// </summary>
        public static void Release(T value)
        {
            Pool.Release(value);
        }
    }

    public static class StackPool<T>
    {
        private static readonly ObjectPool<Stack<T>> Pool = Singleton<ObjectPoolStats>.Instance.Acquire<Stack<T>>(null, OnRelease);

        /// <summary>
        /// The size is read before clearing, because the check must see how large the stack grew.
        /// The stack is cleared whether it is kept or not.
        /// </summary>
        private static bool OnRelease(Stack<T> stack)
        {
            bool result = ObjectPoolStats.CheckCollectionCount(stack);
            stack.Clear();
            return result;
        }

        public static ObjectPool<Stack<T>>.PooledObject Get(out Stack<T> stack)
        {
            return Pool.Get(out stack);
        }
    }

    public static class ListPool<T>
    {
        private static readonly ObjectPool<List<T>> Pool = Singleton<ObjectPoolStats>.Instance.Acquire<List<T>>(null, OnRelease);

        private static bool OnRelease(List<T> list)
        {
            bool result = ObjectPoolStats.CheckCollectionCount(list);
            list.Clear();
            return result;
        }

        /// <summary>
        /// Only the PooledObject form is offered, so a list goes back to the pool when that struct
        /// is disposed.
        /// </summary>
        public static ObjectPool<List<T>>.PooledObject Get(out List<T> list)
        {
            return Pool.Get(out list);
        }
    }

    public static class HashSetPool<T>
    {
        private static readonly ObjectPool<HashSet<T>> Pool =
            Singleton<ObjectPoolStats>.Instance.Acquire<HashSet<T>>(null, OnRelease);

        private static bool OnRelease(HashSet<T> set)
        {
            bool result = ObjectPoolStats.CheckGenericCollectionCount(set);
            set.Clear();
            return result;
        }

        public static ObjectPool<HashSet<T>>.PooledObject Get(out HashSet<T> set)
        {
            return Pool.Get(out set);
        }
    }

    public static class DictionaryPool<TKey, TValue>
    {
        /// <summary>
        /// Each pair of key and value types is its own closed Dictionary type and therefore its own
        /// registry key.
        /// </summary>
        private static readonly ObjectPool<Dictionary<TKey, TValue>> Pool =
            Singleton<ObjectPoolStats>.Instance.Acquire<Dictionary<TKey, TValue>>(null, OnRelease);

        private static bool OnRelease(Dictionary<TKey, TValue> dictionary)
        {
            bool result = ObjectPoolStats.CheckCollectionCount(dictionary);
            dictionary.Clear();
            return result;
        }

        public static ObjectPool<Dictionary<TKey, TValue>>.PooledObject Get(out Dictionary<TKey, TValue> dict)
        {
            return Pool.Get(out dict);
        }
    }

    public static class QueuePool<T>
    {
        private static readonly ObjectPool<Queue<T>> Pool = Singleton<ObjectPoolStats>.Instance.Acquire<Queue<T>>(null, OnRelease);

        private static bool OnRelease(Queue<T> queue)
        {
            // A queue over 2000 items is cleared and then dropped, so its grown buffer is not kept
            // idle in the pool.
            bool result = ObjectPoolStats.CheckCollectionCount(queue);
            queue.Clear();
            return result;
        }

        public static ObjectPool<Queue<T>>.PooledObject Get(out Queue<T> queue)
        {
            return Pool.Get(out queue);
        }
    }
}
