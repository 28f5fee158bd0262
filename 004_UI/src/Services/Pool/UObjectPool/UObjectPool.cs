/*
 * Pools Unity objects by key, which is a display key or an asset path, and limits how many get
 * requests are served at once. Each get queues a recycled InstantiateTask ordered by priority.
 * Update is registered at construction and runs every frame: it starts as many tasks as there are
 * free slots, each task either pops a pooled object or loads one asynchronously, and finished
 * tasks are recycled. Released objects go into fixed-size per-key containers. When the key limit
 * is reached, the key at the end of the use list is evicted, its objects destroyed and its
 * container reused.
 */
using System;
using Cysharp.Threading.Tasks;
using GameCommon;
using System.Collections.Generic;
using System.Threading;
using GARBEZO;
using Object = UnityEngine.Object;

namespace Services.Pool.UObjectPool
{
    public class UObjectPool<T> : IDisposable where T : Object
    {
        public UObjectPool(int typeMax, int elementMax, int maxWorkCount)
        {
            TypeMax = typeMax;
            ElementMax = elementMax;
            ObjectContainers = new Dictionary<string, ObjectContainer>(typeMax);
            TypeUseStack = new List<string>(typeMax);
            // Doings is a fixed array of in-flight tasks, and its length caps concurrent work at
            // maxWorkCount.
            Doings = new InstantiateTask[maxWorkCount];

            // Update keeps running until Dispose unregisters it.
            FrameUpdateRegistry.RegisterUpdate(this, Update);
        }

        public void Dispose()
        {
            FrameUpdateRegistry.UnregisterUpdate(this);
            ClearObjects();
        }

        public async UniTask<T> GetWithDisplayKeyAsync(string displayKey, int priority, CancellationToken cancellationToken)
        {
            var tcs = new UniTaskCompletionSource<T>();
            var task = TaskPool.Get();
            task.priority = priority;
            task.isDisplayKey = true;
            task.typeName = displayKey;
            task.tcs = tcs;
            task.cancellationToken = cancellationToken;
            PendingTasks.Push(task);
            // The result arrives from Do or from the load callback during a later Update, never
            // synchronously here; a canceled or failed request throws from this await.
            var obj = await tcs.Task;
            // HandleGet runs only on success, so GetHandler sees every object handed out, under
            // the key it was requested with.
            HandleGet(displayKey, obj);
            return obj;
        }

        public async UniTask<T> GetWithAssetPathAsync(string assetPath, int priority, CancellationToken cancellationToken)
        {
            var tcs = new UniTaskCompletionSource<T>();
            var task = TaskPool.Get();
            task.priority = priority;
            // With isDisplayKey false, typeName is used directly as the asset path when loading.
            task.isDisplayKey = false;
            task.typeName = assetPath;
            task.tcs = tcs;
            task.cancellationToken = cancellationToken;
            PendingTasks.Push(task);
            var obj = await tcs.Task;
            HandleGet(assetPath, obj);
            return obj;
        }

        public void Release(string typeName, T obj)
        {
            if (obj == null)
            {
                D.I?.ErrorFormat("对象池释放对象为空: {0}", typeName);
                return;
            }

            // A key with no container gets one here. If TypeMax keys already exist, the key at the
            // end of TypeUseStack is evicted first, and its emptied container is reused; otherwise
            // a new container is allocated.
            if (!ObjectContainers.TryGetValue(typeName, out var container))
            {
                if (ObjectContainers.Count >= TypeMax)
                    container = RemoveType(TypeUseStack[^1]);
                container ??= new ObjectContainer(ElementMax);
                container.Push(obj);
                ObjectContainers.Add(typeName, container);
                ReleaseHandler?.Invoke(obj);
            }
            else if (container.IsFull)
            {
                // A full container destroys the extra object and unloads its asset instead of
                // pooling it.
                HandleDestroy(obj);
            }
            else
            {
                container.Push(obj);
                ReleaseHandler?.Invoke(obj);
            }

            // Every release, even one that destroyed the object, moves the key to the front of the
            // use list, or appends it if the key is new.
            ReuseType(typeName);
        }

        public void ClearObjects()
        {
            foreach (var container in ObjectContainers)
                container.Value.Clear(HandleDestroy);

            // Pooled objects and recycled tasks are dropped here, but pending and in-flight tasks
            // are left untouched.
            ObjectContainers.Clear();
            TypeUseStack.Clear();
            TaskPool.Clear();
        }

        public Action<T> DestroyHandler { private get; init; }

        public Action<string, T> GetHandler { private get; init; }

        public Action<T> ReleaseHandler { private get; init; }

        private void Update(float dt)
        {
            // Starts at most as many pending tasks as there are free slots; with 20 slots, 18 busy
            // and 5 pending, only 2 start this frame.
            var count = UnityEngine.Mathf.Min(Doings.Length - mDoingCount, PendingTasks.Count);
            if (count > 0)
            {
                for (var i = 0; i < count; ++i)
                {
                    var task = PendingTasks.Pop();
                    // The pool is assigned before Do because Do and its load callback call back
                    // into this instance.
                    task.pool = this;
                    task.Do();
                    Doings[mDoingCount++] = task;
                }
            }

            if (mDoingCount <= 0)
                return;

            // A finished task is removed by moving the last in-flight task into its slot, so i is
            // not advanced after a removal and the order in Doings is not kept.
            for (var i = 0; i < mDoingCount;)
            {
                var task = Doings[i];
                if (!task.IsDone)
                {
                    ++i;
                    continue;
                }

                var lastIndex = mDoingCount - 1;
                Doings[i] = Doings[lastIndex];
                Doings[lastIndex] = null;
                --mDoingCount;

                // A task is reset and recycled only after its completion source has left Pending,
                // whether it succeeded, failed or was canceled.
                task.Reset();
                TaskPool.Release(task);
            }
        }

        private bool GetExisting(string typeName, out T t)
        {
            if (ObjectContainers.TryGetValue(typeName, out var container) && !container.IsEmpty)
            {
                t = container.Pop();
                // A null entry, such as a destroyed Unity object, is logged and treated as a miss,
                // so the task loads a fresh object; the popped entry is discarded.
                if (t != null)
                {
                    ReuseType(typeName);
                    return true;
                }
                D.I?.WarnFormat("get existing object is null. [type={0}] [dk={1}]", typeof(T), typeName);
            }

            t = null;
            return false;
        }

        private void HandleGet(string displayKey, T obj)
        {
            GetHandler?.Invoke(displayKey, obj);
        }

        private void HandleDestroy(T obj)
        {
            DestroyHandler?.Invoke(obj);
            ResourceMgr.UnloadAssets(obj);
        }

        private void ReuseType(string typeName)
        {
            // Index 0 holds the most recently reused key. For example, [a,b,c] with c reused gives
            // [c,a,b], and a new key d then gives [c,a,b,d].
            var i = TypeUseStack.IndexOf(typeName);
            if (i < 0)
            {
                TypeUseStack.Add(typeName);
            }
            else if (i > 0)
            {
                TypeUseStack.RemoveAt(i);
                TypeUseStack.Insert(0, typeName);
            }
        }

        private ObjectContainer RemoveType(string typeName)
        {
            // Returns null when the key is empty or has no container, so the caller allocates a
            // new container.
            if (!string.IsNullOrEmpty(typeName)
                && ObjectContainers.Remove(typeName, out var container))
            {
                container.Clear(HandleDestroy);
                TypeUseStack.Remove(typeName);
                return container;
            }

            return null;
        }

        private class ObjectContainer
        {
            public ObjectContainer(int capacity)
            {
                Objects = new T[capacity];
            }

            public T Pop()
            {
                // Pop returns null on empty and clears the vacated slot, so the array keeps no
                // stale reference.
                if (mCount == 0)
                    return null;
                
                --mCount;
                var t = Objects[mCount];
                Objects[mCount] = null;
                return t;
            }

            public void Push(T obj)
            {
                // Push ignores the object when the array is full and leaves its disposal to the
                // caller.
                if (mCount >= Objects.Length)
                    return;
                
                Objects[mCount] = obj;
                ++mCount;
            }

            public void Clear(Action<T> destroyHandler)
            {
                // Objects are destroyed from index 0 up to the count, and the array keeps its
                // length so the container can be reused.
                for (var i = 0; i < mCount; ++i)
                {
                    destroyHandler.Invoke(Objects[i]);
                    Objects[i] = null;
                }
                mCount = 0;
            }
            
            public int Count => mCount;
            public bool IsFull => mCount >= Objects.Length;
            public bool IsEmpty => mCount == 0;
            
            private readonly T[] Objects;
            private int mCount;
        }

        private class InstantiateTask : ILinkedObject<InstantiateTask>, IComparable<InstantiateTask>
        {
            public InstantiateTask Next { get; set; }

            public bool IsDone => tcs.Task.Status != UniTaskStatus.Pending;

            public void Do()
            {
                // Cancellation is checked first, so a canceled request neither consumes a pooled
                // object nor starts a load.
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled(cancellationToken);
                    return;
                }

                if (pool.GetExisting(typeName, out var obj))
                {
                    tcs.TrySetResult(obj);
                    return;
                }

                var assetPath = isDisplayKey ? typeName.ToDisplayKeyAssetPath() : typeName;
                // The load is not awaited; the result comes through OnGet, possibly several frames
                // later, while the task stays in Doings.
                ResourceMgr.LoadResourceAsync<T>(assetPath, OnGet, true).Forget();
            }

            public void Reset()
            {
                typeName = null;
                tcs = null;
                cancellationToken = CancellationToken.None;
                pool = null;
            }

            /// <summary>
            /// Tasks are ordered by priority value only; ties are left to the queue.
            /// </summary>
            public int CompareTo(InstantiateTask other) => priority.CompareTo(other.priority);

            private void OnGet(T instance)
            {
                var assetPath = isDisplayKey ? typeName.ToDisplayKeyAssetPath() : typeName;
                if (instance == null)
                {
                    // A null load result fails the request with a load exception that names the
                    // type and the path.
                    var src = isDisplayKey ? $"return null, displayKey={typeName}" : "return null";
                    var ex = ResourceExceptionUtils.CreateUObjectLoadException(typeof(T), assetPath, src);
                    tcs.TrySetException(ex);
                    return;
                }

                // The asset is bound before the cancellation check, so HandleDestroy can unload it
                // for a request that was canceled while loading.
                ResourceMgr.BindAsset(instance, assetPath);
                if (cancellationToken.IsCancellationRequested)
                {
                    pool.HandleDestroy(instance);
                    tcs.TrySetCanceled(cancellationToken);
                    return;
                }

                tcs.TrySetResult(instance);
            }

            public int priority;
            public string typeName;
            public bool isDisplayKey;
            public UniTaskCompletionSource<T> tcs;
            public CancellationToken cancellationToken;
            public UObjectPool<T> pool;
        }

        private readonly OrderedPriorityQueue<InstantiateTask> PendingTasks = new(true, 100);
        private readonly LinkedObjectPool<InstantiateTask> TaskPool = new(50);
        private readonly Dictionary<string, ObjectContainer> ObjectContainers;
        private readonly int TypeMax;
        private readonly int ElementMax;
        /// <summary>
        /// Reused keys sit at the front and new keys at the end; Release evicts from the end.
        /// </summary>
        private readonly List<string> TypeUseStack;
        private readonly InstantiateTask[] Doings;
        /// <summary>
        /// Counts the filled slots at the front of Doings.
        /// </summary>
        private int mDoingCount;
    }
}
