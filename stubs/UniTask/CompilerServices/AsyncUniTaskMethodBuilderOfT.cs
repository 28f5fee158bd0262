// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.CompilerServices.AsyncUniTaskMethodBuilder<T> (builds `async UniTask<T>` methods).
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public struct AsyncUniTaskMethodBuilder<T>
    {
        // Both are set before the state machine is boxed, so every copy of the builder shares them.
        UniTaskPromise<T> mPromise;
        Action mMoveNext;
        T mResult;

        public static AsyncUniTaskMethodBuilder<T> Create()
        {
            return default;
        }

        /// <summary>
        /// Awaiting this stub's task more than once is allowed, since its promise keeps a list of
        /// continuations, unlike UniTask, where an async UniTask&lt;T&gt; method's task may be
        /// awaited only once.
        /// </summary>
        public UniTask<T> Task => mPromise == null ? new UniTask<T>(mResult) : new UniTask<T>(mPromise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result)
        {
            if (mPromise == null) mResult = result;
            else mPromise.TrySetResult(result);
        }

        public void SetException(Exception exception)
        {
            mPromise ??= new UniTaskPromise<T>();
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
                mPromise ??= new UniTaskPromise<T>();
                var box = new StateMachineBox();
                mMoveNext = box.MoveNext;
                box.StateMachine = stateMachine;
            }
            return mMoveNext;
        }
    }
}
