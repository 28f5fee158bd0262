// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTaskCompletionSource: a UniTask completed by hand; it may be awaited many times.
using System;
using System.Threading;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    public class UniTaskCompletionSource
    {
        readonly UniTaskPromise<object> mPromise = new UniTaskPromise<object>();

        public UniTask Task => new UniTask(mPromise);

        public bool TrySetResult()
        {
            return mPromise.TrySetResult(null);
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
