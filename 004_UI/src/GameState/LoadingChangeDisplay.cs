/*
 * Shows the UILoading window during a state change and feeds it the state's prepare progress.
 * StartAsync subscribes to the state's progress, hands WndMgr a set of types to skip, and
 * completes once the window has been shown. Finish unsubscribes and sends the last progress with
 * the done flag set.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UI;

namespace GameState
{
    public class LoadingChangeDisplay : ILoadingProgressProvider, IChangeDisplay
    {
        private IGState mState;

        /// <summary>
        /// Raised with the progress and whether loading has finished; only Finish passes true.
        /// </summary>
        public event Action<float, bool> OnProgressChanged;

        public float Progress { get; private set; }

        private readonly HashSet<Type> HideAllSkipOnceTypes = new()
        {
            typeof(UILoading),
        };

        public async UniTask StartAsync(IGState state)
        {
            mState = state;
            // With no state, nothing needs preparing, so progress starts at 1.
            if (mState != null)
            {
                Progress = 0;
                mState.OnPrepareProgressChanged += OnStateProgressChanged;
            }
            else
            {
                Progress = 1;
            }

            WndMgr.HideAllSkipOnceTypes = HideAllSkipOnceTypes;

            var tcs = new UniTaskCompletionSource();
            var loadingData = new UILoadingData()
            {
                loadingProgressProvider = this,
                stateID = mState?.ID ?? 0,
            };
            // The show callback completes the task, so StartAsync returns only after the loading
            // window is up.
            WndMgr.Show<UILoading>(loadingData, false, (_, _) => tcs.TrySetResult());
            await tcs.Task;
        }

        private void OnStateProgressChanged(float progress)
        {
            Progress = progress;
            OnProgressChanged?.Invoke(progress, false);
        }

        public void Finish()
        {
            if (mState != null)
            {
                mState.OnPrepareProgressChanged -= OnStateProgressChanged;
                mState = null;
            }

            OnProgressChanged?.Invoke(Progress, true);
        }
    }
}
