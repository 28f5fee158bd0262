// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTask (run by the stand-in engine's frame loop).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Cysharp.Threading.Tasks.CompilerServices;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        // null: completed successfully.
        internal readonly IUniTaskPromise Promise;

        internal UniTask(IUniTaskPromise promise)
        {
            Promise = promise;
        }

        public static readonly UniTask CompletedTask = default;

        public UniTaskStatus Status => Promise == null ? UniTaskStatus.Succeeded : Promise.Status;

        public Awaiter GetAwaiter()
        {
            return new Awaiter(this);
        }

        public static UniTask<T> FromResult<T>(T value)
        {
            return new UniTask<T>(value);
        }

        public static UniTask FromException(Exception exception)
        {
            var promise = new UniTaskPromise<object>();
            promise.TrySetException(exception);
            return new UniTask(promise);
        }

        public static UniTask FromCanceled(CancellationToken cancellationToken = default)
        {
            var promise = new UniTaskPromise<object>();
            promise.TrySetCanceled(cancellationToken);
            return new UniTask(promise);
        }

        public override string ToString()
        {
            // This stub gives the bare status name; UniTask's own ToString wraps the status in
            // parentheses.
            return Status.ToString();
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask mTask;

            public Awaiter(in UniTask task)
            {
                mTask = task;
            }

            public bool IsCompleted => mTask.Status != UniTaskStatus.Pending;

            public void GetResult()
            {
                mTask.Promise?.ThrowIfNotSucceeded();
            }

            public void OnCompleted(Action continuation)
            {
                if (mTask.Promise == null) continuation();
                else mTask.Promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                OnCompleted(continuation);
            }
        }
    }
}
