/*
 * Times a guide camera animation and calls onAnimationComplete once when the configured duration
 * has passed.
 */
using System;
using UnityEngine;

namespace Render.Scene
{
    public class CameraControllerGuideAnimation : CameraControllerBase
    {
        public Action onAnimationComplete;
        private readonly GuideAnimationBindData mGuideBindData;
        
        /// <summary>
        /// Starts huge, so Update does not fire before PlayAnimation arms the countdown.
        /// </summary>
        private float mCalculateDuration = long.MaxValue;
        
        public CameraControllerGuideAnimation(CameraBindDataBase dataBase, SceneCameraManager mgr) : base(dataBase, mgr)
        {
            mGuideBindData = dataBase as GuideAnimationBindData;
        }
        
        public void PlayAnimation()
        {
            // Without guide bind data the duration is 0, so the completion fires on the next
            // Update.
            mCalculateDuration = mGuideBindData != null ? mGuideBindData.duration : 0;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            mCalculateDuration -= deltaTime;
            if (mCalculateDuration <= 0)
            {
                // Disarms the countdown so the callback runs only once per PlayAnimation.
                mCalculateDuration = float.MaxValue;
                StopAnimation();
            }
        }

        private void StopAnimation()
        {
            onAnimationComplete?.Invoke();
        }
    }
}
