// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.SwitchToThreadPoolAwaitable: resumes on a thread-pool thread.
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    public readonly struct SwitchToThreadPoolAwaitable
    {
        public Awaiter GetAwaiter()
        {
            return new Awaiter();
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            public bool IsCompleted => false;

            public void GetResult()
            {
            }

            public void OnCompleted(Action continuation)
            {
                ThreadPool.QueueUserWorkItem(state => ((Action)state)(), continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                ThreadPool.UnsafeQueueUserWorkItem(state => ((Action)state)(), continuation);
            }
        }
    }
}
