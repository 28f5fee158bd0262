/*
 * Runs a countdown widget: a time text, plus a slider that fills toward 1 as the finish time
 * approaches, with an icon or a soldier head beside it. Each public Set method shows the widget,
 * stores the finish time, total duration and callback, picks the icon and fill images, and calls
 * RefreshUI. RefreshUI starts a linear slider tween and UIHelper's text timer, and the timer hands
 * control to OnTimeEnd at the finish. OnTimeEnd fills the bar, runs the callback and clears it.
 * Hiding stops the timer and the tween and drops the callback.
 */
using System;

using DG.Tweening;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Public/UILevelUpTime.prefab")]
    public class UILevelUpTime : UIWidget
    {
        private GameObject mGoSoldierHead;
        private Slider mSliderProgress;
        private GARBEZOText mTextTime;
        private Image mImgIcon;
        private Image mImgSliderFill;

        private int mLevelTo;
        /// <summary>
        /// The finish timestamp on the GameTime.Time clock; RefreshUI subtracts the current time
        /// from it.
        /// </summary>
        private long mFinishedTime;
        /// <summary>
        /// The full duration, used to set where the bar starts.
        /// </summary>
        private long mTotalTime;
        private Action mFinishCallback;
        private SoldierHeadTemplate mSoldierHead;
        /// <summary>
        /// The slider tween toward 1. It is killed before any restart so that two tweens never
        /// drive the slider at once.
        /// </summary>
        private Tweener mSliderProgressTween;

        public UILevelUpTime() { }
        public UILevelUpTime(GameObject go) { this.GameObject = go; }
        private void OnAutoLoad()
        {
            mGoSoldierHead = mGo.FindByFullPath("Root/Frame/SoldierHeadTemplate");
            mSliderProgress = mGo.GetComponent<Slider>("Root/SliderProgress");
            mTextTime = mGo.GetComponent<GARBEZOText>("Root/TextTime");
            mImgIcon = mGo.GetComponent<Image>("Root/Frame/Icon");
            mImgSliderFill = mGo.GetComponent<Image>("Root/SliderProgress/Fill Area/Fill");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShow()
        {
            // When a parent carries ChangeMaterialDepth, this widget gets its own component with
            // the same render queue offset and render flag.
            var compParent = mGo.GetComponentInParent<ChangeMaterialDepth>();
            if (compParent != null)
            {
                var comp = mGo.CheckAddComponent<ChangeMaterialDepth>();
                comp.OffsetRenderQueue = compParent.OffsetRenderQueue;
                comp.NeedRender = compParent.NeedRender;
            }
        }

        protected override void OnHide()
        {
            UIHelper.StopTiming(mTextTime);
            ReleaseTween();
            // Dropping the callback stops a hidden widget from running it until a Set method
            // supplies a new one.
            mFinishCallback = null;
            base.OnHide();
        }

        public void SetAsFirstSibling()
        {
            mGo.transform.SetAsFirstSibling();
        }

        public void SetLevelUpInfo(int levelTo, long finishedTime, long totalTime, Action finishCallback = null)
        {
            this.Show();
            mLevelTo = levelTo;
            SetTimingInfo(finishedTime, totalTime, "DK_img_cm_shengjijiantou", "DK_bg_jindutiao_green", finishCallback);
        }

        public void SetCureSoldierInfo(long finishedTime, long totalTime, Action finishCallback = null)
        {
            this.Show();
            SetTimingInfo(finishedTime, totalTime, "DK_img_Main_icon_treat", "DK_bg_jindutiao_blue", finishCallback);
        }

        public void SetRecruitSoldierInfo(int soldierID, long finishedTime, long totalTime, Action finishCallback = null)
        {
            this.Show();
            mFinishedTime = finishedTime;
            mTotalTime = totalTime;
            mFinishCallback = finishCallback;
            mImgIcon.enabled = false;
            mGoSoldierHead.SetActive(true);

            // The head template is built the first time a recruitment is shown and reused after
            // that. The icon is disabled because the head replaces it.
            mSoldierHead ??= new SoldierHeadTemplate(mGoSoldierHead);
            mSoldierHead.Refresh(soldierID);
            UIHelper.SetImageWithDisplayKey(mImgSliderFill, "DK_bg_jindutiao_blue");
            RefreshUI();
        }

        public void SetTechResearchInfo(long finishedTime, long totalTime, Action finishCallback = null)
        {
            this.Show();
            SetTimingInfo(finishedTime, totalTime, "DK_scienceexperiment", "DK_bg_jindutiao_blue", finishCallback);
        }

        private void SetTimingInfo(long finishedTime, long totalTime, string iconDisplayKey, string sliderFillDisplayKey, Action finishCallback = null)
        {
            mFinishedTime = finishedTime;
            mTotalTime = totalTime;
            mFinishCallback = finishCallback;
            mImgIcon.enabled = true;
            UIHelper.SetImageWithDisplayKey(mImgIcon, iconDisplayKey);
            UIHelper.SetImageWithDisplayKey(mImgSliderFill, sliderFillDisplayKey);

            // Hides the soldier head, since an earlier recruitment call on the same widget may
            // have shown it.
            mGoSoldierHead.SetActive(false);
            RefreshUI();
        }

        private void RefreshUI()
        {
            ReleaseTween();
            UIHelper.StopTiming(mTextTime);

            // A finish time at or before now ends the countdown at once: the bar fills and the
            // callback runs without starting a timer.
            var leftTime = mFinishedTime - GameTime.Time;
            if (leftTime <= 0)
            {
                OnTimeEnd();
                return;
            }

            mTextTime.text = UIHelper.FormatTimeStr(leftTime);

            // Computes the elapsed fraction. With mTotalTime 60000 and leftTime 15000, the bar
            // starts at 0.75, and the tween then fills it to 1 over 15 seconds. Dividing by 1000
            // turns the remaining milliseconds into the seconds DOTween expects.
            float value = 1f - ((float)leftTime / (float)(mTotalTime));

            mSliderProgress.value = value;
            mSliderProgressTween = mSliderProgress.DOValue(1, (leftTime) / 1000.0f, false).SetEase(Ease.Linear);

            // UIHelper drives the label until mFinishedTime. It is given OnTimeEnd as the end
            // callback and OnUpdateFormat to format each remaining time.
            UIHelper.StartTiming(mTextTime
            , mFinishedTime
            , null
            , "Text_CountDown_Finish"
            , true
            , OnTimeEnd
            , OnUpdateFormat);
        }

        private void OnTimeEnd()
        {
            ReleaseTween();
            UIHelper.StopTiming(mTextTime);
            mTextTime.text = "Text_CountDown_Finish";
            mSliderProgress.value = 1;
            // The callback is cleared after it runs, so it fires at most once per Set call.
            mFinishCallback?.Invoke();

            mFinishCallback = null;
        }

        private string OnUpdateFormat(long leftTime)
        {
            return UIHelper.GetFormatTime(leftTime);
        }

        private void ReleaseTween()
        {
            if (mSliderProgressTween is not null)
            {
                mSliderProgressTween.Kill();
                mSliderProgressTween = null;
            }
        }
    }
}
