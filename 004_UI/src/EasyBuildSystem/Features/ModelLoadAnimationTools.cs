/*
 * Wraps animation control for one model, preferring its IPlayableCtrl component and falling back
 * to a child Animator. SetModel has to be called first. PlayAnim remembers the last animation it
 * started successfully, and ResetAnimation and IsInPlay work from that name. End events from
 * playable states are re-raised through OnAnimEnd.
 */
using System;
using Map;
using Render.Anim;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class ModelLoadAnimationTools
    {
        private GameObject mCurModel;
        private Animator mAnimator;
        private IPlayableCtrl mPlayableCtrl;
        /// <summary>
        /// Name of the last animation PlayAnim started; Clear leaves it unchanged.
        /// </summary>
        private string mCurrentAnimationName = null;
        
        public void SetModel(GameObject model)
        {
            mCurModel = model;
            mPlayableCtrl = model?.GetComponent<IPlayableCtrl>();
            mAnimator = model?.GetComponentInChildren<Animator>();
        }
        public void Clear()
        {
            mCurModel = null;
            mPlayableCtrl = null;
            mAnimator = null;
        }
        /// <summary>
        /// With a playable controller, restarts the remembered animation by stopping and replaying
        /// it at normalizedTime, and does nothing if none has been played. Only when there is no
        /// controller does it replay the Animator's current layer-0 state from normalizedTime.
        /// </summary>
        public void ResetAnimation(float normalizedTime = 0)
        {
            if (mPlayableCtrl != null)
            {
                
                if (!string.IsNullOrEmpty(mCurrentAnimationName))
                {
                    StopAnim(mCurrentAnimationName);
                    PlayAnim(mCurrentAnimationName, normalizedTime);
                }
            }
            else
            if (mAnimator != null && mAnimator.enabled)
            {
                var state = mAnimator.GetCurrentAnimatorStateInfo(0);
                mAnimator.Play(state.fullPathHash, 0, normalizedTime);
                return;
            }
        }
        
        /// <summary>
        /// animName is filled even when false is returned; true needs a remembered name whose state
        /// the controller reports as playing.
        /// </summary>
        public bool IsInPlay(out string animName)
        {
            animName = mCurrentAnimationName;
            if (string.IsNullOrEmpty(mCurrentAnimationName))
            {
                return false;
            }
            var state = mPlayableCtrl?.GetState(animName);
            return state != null && state.IsPlaying;
        }
        
        public IPlayableState PlayAnim(string animName,float normalizedTime = 0)
        {
            var state = mPlayableCtrl?.Play(animName);
            if (state != null)
            {
                // The name is recorded only when Play returned a state, so a failed call keeps the
                // previous name.
                mCurrentAnimationName = animName;
                state.NormalizedTime = normalizedTime;
                if (state.OnEndEventIsUsable)
                {
                    // Removing the handler before adding it keeps FireAnimEnd subscribed at most
                    // once when the same state is played again.
                    state.OnEndOnceWithName -= FireAnimEnd;
                    state.OnEndOnceWithName += FireAnimEnd;
                }
            }

            return state;
        }

        public void PauseAnim()
        {
            mPlayableCtrl?.Pause();
        }
        
        public void UnpauseAnim()
        {
            mPlayableCtrl?.Unpause();
        }


        public void StopAnim(string animationName)
        {
            var state = mPlayableCtrl?.GetState(animationName);
            // Stop is only issued for a state that is currently playing.
            if (state!=null &&state.IsPlaying)
            {
                mPlayableCtrl.Stop(animationName);
            }
        }

        public IPlayableState GetPlayableState(string stateName)
        {
            return mPlayableCtrl?.GetState(stateName);
        }
        
        public event Action<string> OnAnimEnd;

        private void FireAnimEnd(string animName)
        {
            OnAnimEnd?.Invoke(animName);
        }

        public string GetAnimationName(UnitAnimationState state)
        {
            return UnitAnimationHelper.GetAnimationName(mCurModel, state);
        }
    }
}
