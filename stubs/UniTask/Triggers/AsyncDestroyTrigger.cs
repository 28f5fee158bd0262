// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.Triggers.AsyncDestroyTrigger: cancels its token when its GameObject is destroyed.
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks.Triggers
{
    public sealed class AsyncDestroyTrigger : MonoBehaviour
    {
        CancellationTokenSource mCancellationTokenSource;
        bool mCalledDestroy;

        /// <summary>
        /// This stub relies on OnDestroy alone, unlike UniTask, which also checks from the player
        /// loop for an object whose Awake never ran.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get
            {
                if (mCalledDestroy) return new CancellationToken(true);
                mCancellationTokenSource ??= new CancellationTokenSource();
                return mCancellationTokenSource.Token;
            }
        }

        void OnDestroy()
        {
            if (mCalledDestroy) return;
            mCalledDestroy = true;
            mCancellationTokenSource?.Cancel();
            mCancellationTokenSource?.Dispose();
        }
    }
}
