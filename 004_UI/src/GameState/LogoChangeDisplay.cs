/*
 * Drives the boot logo's progress bar from a state's prepare progress, and hides the logo on
 * Finish.
 */
using Cysharp.Threading.Tasks;
using GameBootInstall;

namespace GameState
{
    public class LogoChangeDisplay : IChangeDisplay
    {
        private IGState mState;

        /// <summary>
        /// With no state, the bar is jumped straight to the application phase.
        /// </summary>
        public UniTask StartAsync(IGState state)
        {
            mState = state;
            if (mState != null)
            {
                mState.OnPrepareProgressChanged += OnStateProgressChanged;
            }
            else
            {
                OnStateProgressChanged(1f);
            }

            return UniTask.CompletedTask;
        }

        /// <summary>
        /// The first 80% of progress is scaled onto the phase; for example 0.4 gives 0.5; from 0.8
        /// up, the phase is set as complete.
        /// </summary>
        private static void OnStateProgressChanged(float progress)
        {
            if (progress < 0.8f)
            {
                var progressIn0Dot8 = progress / 0.8f;
                GameBoot.UILogo.LerpProgressToPhase(GameBootPhase.LS_Application, progressIn0Dot8, 0.5f);
            }
            else
            {
                GameBoot.UILogo.SetProgressPhase(GameBootPhase.LS_Application);
            }
        }

        public void Finish()
        {
            if (mState != null)
            {
                mState.OnPrepareProgressChanged -= OnStateProgressChanged;
                mState = null;
            }

            GameBoot.UILogo.SetActive(false);
        }
    }
}
