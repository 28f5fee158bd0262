/*
 * Drives a loading screen whose slider eases toward a target progress reported by
 * Data.loadingProgressProvider. OnShown resets the slider, reads the provider's current progress
 * and a start time, and picks a background and tip. The provider's OnProgressChanged event,
 * subscribed in RegisterEvent, raises the target and recomputes the fill speed. Each Update moves
 * the slider toward the target, nudges the target forward while waiting, and closes the window
 * once the slider has caught up after a finished report. The FPS alarm is switched off while the
 * screen is shown and restored when it hides.
 */
using System.Linq;
using GARBEZO;
using GARBEZO.Optimization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/UILogin/UILoading.prefab", "Loading", (UILabel)11)]
    [GameCommon.Identifier(1362632712)]
    public class UILoading : UIBase<UILoadingData>, GameCommon.IUpdate
    {
        /// <summary>
        /// When the slider catches up with an unfinished target below 0.95, the target is nudged
        /// 0.1 higher, capped at 0.95, so the bar keeps moving between reports; for example, target
        /// 0.5 becomes 0.6. Going through OnProgressChanged also resets the speed to progress
        /// divided by elapsed time.
        /// </summary>
        void GameCommon.IUpdate.Update(float deltaTime)
        {
            if (mSliderProgress.value >= mTargetProgress)
            {
                if (mIsFinished)
                {
                    CloseSelf();
                    return;
                }
                if (mTargetProgress < 0.95f)
                {
                    var progress = Mathf.Min(mTargetProgress + 0.1f, 0.95f);
                    OnProgressChanged(progress, false);
                }
            }
            // Capping at mTargetProgress keeps the slider from overshooting. The close check above
            // fires only on a later frame, once value has reached the target.
            mSliderProgress.value = Mathf.Min(mSliderProgress.value + mSpeed * deltaTime, mTargetProgress);
        }

        private void OnAutoLoad()
        {
            mGoText = GameObject.FindByFullPath("content/Logging/text");
            mSliderProgress = GameObject.GetComponent<UnityEngine.UI.Slider>("content/Logging/Slider");
            mTextTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("content/Logging/text");
            mBackground = GameObject.GetComponent<UnityEngine.UI.RawImage>("Mask");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            // The previous alarm state is kept so OnHidden can restore it.
            mFpsAlarmEnable = FPSAlarm.Enable;
            FPSAlarm.Enable = false;

            //每次重置上一次的进度
            mSliderProgress.value = 0f;
            mIsFinished = false;
            mStartTime = Time.realtimeSinceStartup;
            mSpeed = 0.5f;
            mTargetProgress = Data.loadingProgressProvider.Progress;
            string backgroundKey = "DK_city_night_portrait";
            // Crossing players get the invasion background and a tip chosen by stateID and the
            // scene's IsInvading flag. Other players get a rotating game tip, or a fallback when
            // the helper returns an empty one.
            if (Logic.G.IsCrossing)
            {
                var sceneMeta = Logic.G.Player.GetMeta<Logic.SceneMeta>();
                var isInvading = sceneMeta.IsInvading;
                var isKill = Data.stateID == 1001;
                backgroundKey = "DK_img_Activity_bg_invasion";
                if (isKill)
                {
                    mTextTips.text = isInvading ? "Text_Invasion_loading_tip_1" : "Text_kvk_Loading_tip_1";
                }
                else
                {
                    mTextTips.text = isInvading ? "Text_Invasion_loading_tip_2" : "Text_kvk_Loading_tip_2";
                }
            }
            else
            {
                var tempStr = UIHelper.GetGameTipsAndChangeIndex();
                mTextTips.text = string.IsNullOrEmpty(tempStr) ? "Text_System_Loading" : tempStr;
            }

            UIHelper.SetRawImageWithDisplayKey(mBackground, backgroundKey, false);
        }

        protected override void OnHidden()
        {
            FPSAlarm.Enable = mFpsAlarmEnable;
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            Data.loadingProgressProvider.OnProgressChanged += OnProgressChanged;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            Data.loadingProgressProvider.OnProgressChanged -= OnProgressChanged;
        }

        private void OnProgressChanged(float progress, bool isFinished)
        {
            // The target only moves forward and stays within 0 to 1, so a late, lower report
            // cannot pull the bar back.
            mTargetProgress = Mathf.Clamp01(Mathf.Max(mTargetProgress, progress));
            mIsFinished = isFinished;
            if (isFinished)
            {
                float extraTime = 0.1f;
                float leftProgress = mTargetProgress - mSliderProgress.value;
                // This is the speed needed to cover the remaining gap in 0.1 seconds; with 0.4
                // left, that is 4 per second. A faster current speed is kept.
                float minSpeed = leftProgress / extraTime;
                mSpeed = Mathf.Max(mSpeed, minSpeed);
            }
            else
            {
                // Average rate since OnShown; for example, 0.3 reported after 2 seconds gives 0.15
                // per second.
                mSpeed = progress / (Time.realtimeSinceStartup - mStartTime);
            }
        }

        #region UI Node Declaration

        protected GameObject mGoText;
        protected Slider mSliderProgress;
        protected GARBEZOText mTextTips;
        protected RawImage mBackground;

        #endregion
        private float mStartTime;
        private float mSpeed;
        private float mTargetProgress;
        private bool mIsFinished;
        private bool mFpsAlarmEnable;
    }
}
