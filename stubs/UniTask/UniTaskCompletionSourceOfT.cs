// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTaskCompletionSource<T>: a UniTask<T> completed by hand; it may be awaited many times.
using System;
using System.Threading;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    public class UniTaskCompletionSource<T>
    {
        readonly UniTaskPromise<T> mPromise = new UniTaskPromise<T>();

        public UniTask<T> Task => new UniTask<T>(mPromise);

        public bool TrySetResult(T result)
        {
            return mPromise.TrySetResult(result);
        }

        public bool TrySetException(Exception exception)
        {
            return mPromise.TrySetException(exception);
        }

        public bool TrySetCanceled(CancellationToken cancellationToken = default)
        {
            return mPromise.TrySetCanceled(cancellationToken);
        }
    }
}
