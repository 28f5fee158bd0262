// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UnityAsyncExtensions: awaiting the engine's AsyncOperation and UnityWebRequestAsyncOperation.
using System;
using System.Threading;
using Cysharp.Threading.Tasks.Internal;
using UnityEngine;
using UnityEngine.Networking;

namespace Cysharp.Threading.Tasks
{
    public static class UnityAsyncExtensions
    {
        public static UniTask.Awaiter GetAwaiter(this AsyncOperation asyncOperation)
        {
            return asyncOperation.ToUniTask().GetAwaiter();
        }

        // Completes at the given timing of the first frame in which the operation is done.
        public static UniTask ToUniTask(this AsyncOperation asyncOperation, IProgress<float> progress = null,
            PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            if (cancellationToken.IsCancellationRequested) return UniTask.FromCanceled(cancellationToken);
            if (asyncOperation.isDone) return UniTask.CompletedTask;
            return UniTask.Wait(timing, cancellationToken, cancelImmediately, () =>
            {
                progress?.Report(asyncOperation.progress);
                return asyncOperation.isDone;
            });
        }

        // The request, once its response has come; a request that failed throws.
        public static UniTask<UnityWebRequest>.Awaiter GetAwaiter(this UnityWebRequestAsyncOperation asyncOperation)
        {
            return WaitRequest(asyncOperation).GetAwaiter();
        }

        static async UniTask<UnityWebRequest> WaitRequest(UnityWebRequestAsyncOperation asyncOperation)
        {
            await ((AsyncOperation)asyncOperation).ToUniTask();
            var request = asyncOperation.webRequest;
            if (request.result != UnityWebRequest.Result.Success)
                throw new Exception(request.url + ": " + request.error);
            return request;
        }
    }
}
