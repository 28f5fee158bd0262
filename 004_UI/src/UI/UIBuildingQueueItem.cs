/*
 * Shows one slot of the building upgrade queue, picked by Index, in one of four states: hidden,
 * locked, idle, or upgrading with a progress slider and countdown. RefreshUI reads BuildingMeta
 * each time and chooses the state. It runs on show and on every subscribed event: function state,
 * upgrade start or finish, speed-up, or upgrade-slot numeric change. For an upgrading slot,
 * RefreshUpgradingInfo tweens the slider linearly to full over the remaining time and starts a
 * countdown whose end calls RefreshUI again. Clicking the root opens the building popup or
 * finishes a completed upgrade, and clicking the locked cover shows the queue pack.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public class UIBuildingQueueItem : UIWidget
    {
        /// <summary>
        /// Tween that drives the slider to full. ReleaseTween kills it before a new one starts and
        /// on hide, so an old tween cannot keep writing to the slider.
        /// </summary>
        private Tweener mSliderTween;

        private GameObject  mGoEffect;
        private GameObject  mGoTextReady;
        private GameObject  mGoLocked;
        private GameObject  mGoRoot;
        private Slider      mSlider;
        private GARBEZOText     mTextTips;
        private Image       mImageIcon;
        private GameObject  mBtnLocked;
        private GameObject  mBtnRoot;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Slot position in the upgrade queue. RefreshUI compares it against the queue's max size
        /// and current size, so slots 0 up to max size minus one are visible.
        /// </summary>
        public int Index
        {
            set;
            get;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, bool>(
                TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent<int>(
                TEventType.BuildingUpgradeStarted, OnBuildingUpgradeStarted, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(
                TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
            EventMgr.I.RegisterEvent<int>(
                TEventType.BuildingSpeedUpTimeChanged, OnBuildingSpeedUpTimeChanged, this);
            EventMgr.I.RegisterEvent<long, long, long>(
                TEventType.OnNumericChanged, OnNumericChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call drops every handler registered above, because each was registered with this
            // as its owner.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnShow()
        {
            base.OnShow();
            RefreshUI();
        }

        protected override void OnHide()
        {
            // Stopping the countdown and killing the tween on hide keeps them from changing the
            // text and slider while the item is not shown.
            UIHelper.StopTiming(mTextTips);
            ReleaseTween();
            base.OnHide();
        }

        private void OnFunctionStateChange(int functionTypeInt, bool ret)
        {
            // Only the second building queue function changes what this slot shows, so other
            // function changes are ignored.
            if (functionTypeInt == (int) GameCommon.Const.FunctionType.SecondBuildingQueue)
            {
                RefreshUI();
            }
        }

        private void OnBuildingUpgradeFinished(int obj, BuildingConst.BuildingUpgradeType upgradeType)
        {
            RefreshUI();
        }

        private void OnBuildingUpgradeStarted(int obj)
        {
            RefreshUI();
        }

        private void OnBuildingSpeedUpTimeChanged(int obj)
        {
            RefreshUI();
        }

        private void OnNumericChanged(long numericType, long oldValue, long newValue)
        {
            if (numericType == GameCommon.Numeric.NumericType.BuildingUpgradeSlot)
            {
               RefreshUI(); 
            }
        }

        private void RefreshUI()
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // Example: max size 2 and current size 1 gives three cases. Index 0 shows normally,
            // Index 1 shows the locked cover, and Index 2 hides the whole item.
            if (Index >= buildingMeta.GetUpgradeQueueMaxSize())
            {
                mGo.SetActive(false);
                return;
            }
            mGo.SetActive(true);
            if (Index >= buildingMeta.GetUpgradeQueueSize())
            {
                mGoRoot.SetActive(false);
                mGoLocked.SetActive(true);
                return;
            }
            mGoRoot.SetActive(true);
            mGoLocked.SetActive(false);
            int buildingID;
            // Returns false when this slot holds no upgrade. In that case buildingID is not used.
            bool isUpgrading = buildingMeta.GetBuildingIDInUpgradeQueue(Index, out buildingID);
            if (!isUpgrading)
            {
                mSlider.gameObject.SetActive(false);
                mGoEffect.SetActive(false);
                mGoTextReady.SetActive(false);
                // An idle slot shows the generic build icon and the queue title, with no slider
                // and no ready marker.
                UIHelper.SetImageWithDisplayKey(mImageIcon, "DK_icon_build", false);
                mTextTips.gameObject.SetActive(true);
                mTextTips.text = LocalizationMgr.Get("Text_Building_Queue_Title");
                return;
            }
            RefreshUpgradingInfo(buildingID);
        }

        private void RefreshUpgradingInfo(int buildingID)
        {
            // RefreshUI can run this many times for the same upgrade, so the previous tween is
            // killed first.
            ReleaseTween();
            mGoEffect.SetActive(true);
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            DataModel.BuildingUpgradeInfo upgradeInfo = buildingMeta.GetBuildingBuildingUpgradeInfo(buildingID);
            float progress = upgradeInfo.Progress;
            mSlider.gameObject.SetActive(true);
            mSlider.value = progress;
            // LeftTime is in milliseconds. For example, 90000 gives a 90-second tween from the
            // current progress up to 1.
            float sec = upgradeInfo.LeftTime / 1000.0f;
            mSliderTween = mSlider.DOValue(1.0f, sec).SetEase(Ease.Linear);
            mGoTextReady.SetActive(progress >= 1.0f);
            CBuildingCfg buildingCfg = buildingMeta.GetBuildingCfg(buildingID);
            // The icon is the head icon of the hero named in the building config.
            UIHelper.SetImageWithDisplayKey(mImageIcon, CHero.I(buildingCfg.HeroID).DKHeadIcon, false);
            if (progress < 1.0f)
            {
                mTextTips.gameObject.SetActive(true);
                mTextTips.text = UIHelper.FormatTimeStr(upgradeInfo.LeftTime);
                // The countdown targets ActualFinishTime. OnUpdateFormat formats each tick, and
                // OnTimeEnd refreshes the slot when it ends.
                UIHelper.StartTiming(mTextTips, upgradeInfo.ActualFinishTime, null,
                    "Text_CountDown_Finish", true, OnTimeEnd, OnUpdateFormat);
                return;
            }
            // At progress 1 or more only the ready marker shows, and the tips text is hidden.
            mTextTips.gameObject.SetActive(false);
        }

        private void OnTimeEnd()
        {
            ReleaseTween();
            RefreshUI();
        }

        private string OnUpdateFormat(long leftTime)
        {
            // Once the slot no longer holds an upgrade, the countdown text becomes empty instead
            // of showing a stale time.
            if (!G.Player.GetMeta<BuildingMeta>().GetBuildingIDInUpgradeQueue(Index, out _))
            {
                return "";
            }
            return UIHelper.FormatTimeStr(leftTime);
        }

        private void ReleaseTween()
        {
            if (mSliderTween != null)
            {
                mSliderTween.Kill();
                mSliderTween = null;
            }
        }

        public void OnBtnRootTrigger(GameObject gameObject, PointerEventData pointerEventData)
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            bool isUpgrading = buildingMeta.GetBuildingIDInUpgradeQueue(Index, out int buildingID);
            if (!isUpgrading)
            {
                (int, BuildingConst.BuildingUpgradeType) typeTuple = buildingMeta.GetRecommendUpgradeBuildingID();
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData
                {
                    BuildingID = typeTuple.Item1,
                    CanSwitchUpgrade = true,
                    UpgradeQueueIdx = Index,
                    UpgradeType = typeTuple.Item2
                });
                return;
            }
            DataModel.BuildingUpgradeInfo upgradeInfo = buildingMeta.GetBuildingBuildingUpgradeInfo(buildingID);
            // An unfinished upgrade opens the popup for that building. A finished one is completed
            // directly through FinishUpgradeBuilding.
            if (upgradeInfo.Progress < 1.0f)
            {
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
                {
                    BuildingID = buildingID,
                    CanSwitchUpgrade = true,
                    UpgradeType = upgradeInfo.upgradeType,
                });
            }
            else
            {
                ErrorCode errorCode = buildingMeta.FinishUpgradeBuilding(buildingID, false);
                // When the returned ErrorCode evaluates as false, its error tip is shown.
                if (!errorCode)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
        }

        public void OnBtnLockedTrigger(GameObject gameObject, PointerEventData pointerEventData)
        {
            UIHelper.ShowBuildingQueuePack();
        }

        public UIBuildingQueueItem()
        {
        }

        public UIBuildingQueueItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoEffect = mGo.FindByFullPath("Root/Effect");
            mGoTextReady = mGo.FindByFullPath("Root/TextReady");
            // The Locked object serves both as the locked visual and, below, as the click target
            // for OnBtnLockedTrigger.
            mGoLocked = mGo.FindByFullPath("Locked");
            mGoRoot = mGo.FindByFullPath("Root");
            mSlider = mGo.GetComponent<Slider>("Root/TimeSlider");
            mTextTips = mGo.GetComponent<GARBEZOText>("Root/Tips");
            mImageIcon = mGo.GetComponent<Image>("Root/Img");
            mBtnLocked = mGo.FindByFullPath("Locked");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLocked, OnBtnLockedTrigger);
            // Root is likewise both the normal-state container and the click target for
            // OnBtnRootTrigger.
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }
    }
}
