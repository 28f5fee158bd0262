// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.SwitchToMainThreadAwaitable: resumes on the stand-in engine's main thread, in a frame.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    public readonly struct SwitchToMainThreadAwaitable
    {
        readonly PlayerLoopTiming mTiming;
        readonly CancellationToken mCancellationToken;

        public SwitchToMainThreadAwaitable(PlayerLoopTiming timing, CancellationToken cancellationToken)
        {
            mTiming = timing;
            mCancellationToken = cancellationToken;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(mTiming, mCancellationToken);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly PlayerLoopTiming mTiming;
            readonly CancellationToken mCancellationToken;

            public Awaiter(PlayerLoopTiming timing, CancellationToken cancellationToken)
            {
                mTiming = timing;
                mCancellationToken = cancellationToken;
            }

            public bool IsCompleted => PlayerLoopRunner.IsMainThread;

            public void GetResult()
            {
                mCancellationToken.ThrowIfCancellationRequested();
            }

            public void OnCompleted(Action continuation)
            {
                PlayerLoopRunner.Add(mTiming, () =>
                {
                    continuation();
                    return false;
                });
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                OnCompleted(continuation);
            }
        }
    }
}
