// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.CompilerServices.AsyncUniTaskMethodBuilder (builds `async UniTask` methods).
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public struct AsyncUniTaskMethodBuilder
    {
        // Both are set before the state machine is boxed, so every copy of the builder shares them.
        UniTaskPromise<object> mPromise;
        Action mMoveNext;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return default;
        }

        /// <summary>
        /// This stub builds a fresh promise for each call, and its task may be awaited any number
        /// of times, unlike UniTask, where an async UniTask method's pooled task may be awaited
        /// only once.
        /// </summary>
        public UniTask Task => mPromise == null ? UniTask.CompletedTask : new UniTask(mPromise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            mPromise?.TrySetResult(null);
        }

        public void SetException(Exception exception)
        {
            mPromise ??= new UniTaskPromise<object>();
            mPromise.TrySetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(GetMoveNext(ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(GetMoveNext(ref stateMachine));
        }

        Action GetMoveNext<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (mMoveNext == null)
            {
                mPromise ??= new UniTaskPromise<object>();
                var box = new StateMachineBox();
                mMoveNext = box.MoveNext;
                box.StateMachine = stateMachine;
            }
            return mMoveNext;
        }
    }
}
