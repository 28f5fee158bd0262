// Stand-in for the UniTask plug-in's task source contract: what a UniTask awaits (internal to the stand-in).
using System;

namespace Cysharp.Threading.Tasks.Internal
{
    internal interface IUniTaskPromise
    {
        UniTaskStatus Status { get; }

        // Runs the continuation once the promise completes (at once if it already has).
        void OnCompleted(Action continuation);

        // Throws the exception, or the OperationCanceledException, that the promise ended with.
        void ThrowIfNotSucceeded();
    }
}
