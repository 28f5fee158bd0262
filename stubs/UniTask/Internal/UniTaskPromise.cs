// Stand-in for the UniTask plug-in's completion core: the promise behind UniTask, UniTask<T> and UniTaskCompletionSource (internal to the stand-in).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks.Internal
{
    internal sealed class UniTaskPromise<T> : IUniTaskPromise
    {
        readonly object mGate = new object();
        UniTaskStatus mStatus;
        T mResult;
        ExceptionDispatchInfo mError;
        List<Action> mContinuations;

        public UniTaskStatus Status
        {
            get { lock (mGate) return mStatus; }
        }

        public bool TrySetResult(T result)
        {
            return TryComplete(UniTaskStatus.Succeeded, result, null);
        }

        public bool TrySetException(Exception exception)
        {
            if (exception is OperationCanceledException)
                return TryComplete(UniTaskStatus.Canceled, default, ExceptionDispatchInfo.Capture(exception));
            return TryComplete(UniTaskStatus.Faulted, default, ExceptionDispatchInfo.Capture(exception));
        }

        public bool TrySetCanceled(CancellationToken cancellationToken = default)
        {
            return TryComplete(UniTaskStatus.Canceled, default,
                ExceptionDispatchInfo.Capture(new OperationCanceledException(cancellationToken)));
        }

        bool TryComplete(UniTaskStatus status, T result, ExceptionDispatchInfo error)
        {
            List<Action> continuations;
            lock (mGate)
            {
                if (mStatus != UniTaskStatus.Pending) return false;
                mResult = result;
                mError = error;
                mStatus = status;
                continuations = mContinuations;
                mContinuations = null;
            }
            if (continuations != null)
            {
                foreach (var continuation in continuations)
                    Invoke(continuation);
            }
            return true;
        }

        public void OnCompleted(Action continuation)
        {
            lock (mGate)
            {
                if (mStatus == UniTaskStatus.Pending)
                {
                    (mContinuations ??= new List<Action>(1)).Add(continuation);
                    return;
                }
            }
            Invoke(continuation);
        }

        static void Invoke(Action continuation)
        {
            try
            {
                continuation();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        public void ThrowIfNotSucceeded()
        {
            ExceptionDispatchInfo error;
            lock (mGate)
            {
                if (mStatus == UniTaskStatus.Pending)
                    throw new InvalidOperationException("The UniTask has not completed yet.");
                error = mError;
            }
            error?.Throw();
        }

        public T GetResult()
        {
            ThrowIfNotSucceeded();
            return mResult;
        }
    }
}
