// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTask<T> (run by the stand-in engine's frame loop).
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.CompilerServices;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        // null: completed with mResult.
        internal readonly UniTaskPromise<T> Promise;
        readonly T mResult;

        public UniTask(T result)
        {
            Promise = null;
            mResult = result;
        }

        internal UniTask(UniTaskPromise<T> promise)
        {
            Promise = promise;
            mResult = default;
        }

        public UniTaskStatus Status => Promise == null ? UniTaskStatus.Succeeded : Promise.Status;

        public Awaiter GetAwaiter()
        {
            return new Awaiter(this);
        }

        public static implicit operator UniTask(UniTask<T> self)
        {
            return self.Promise == null ? UniTask.CompletedTask : new UniTask(self.Promise);
        }

        public override string ToString()
        {
            return Promise == null ? mResult?.ToString() : "(" + Status + ")";
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask<T> mTask;

            public Awaiter(in UniTask<T> task)
            {
                mTask = task;
            }

            public bool IsCompleted => mTask.Status != UniTaskStatus.Pending;

            public T GetResult()
            {
                return mTask.Promise == null ? mTask.mResult : mTask.Promise.GetResult();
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
