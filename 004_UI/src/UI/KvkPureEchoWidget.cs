/*
 * Shows the season research resource: its icon, the combined amount of the main resource and its
 * bound item, a capacity slider for the main resource that tweens toward full, and a countdown
 * until capacity is reached. Every handler follows the same chain from the expedition season id to
 * the season template and then its stage config, and does nothing when that config is missing.
 * Resource and storage events redraw only when the changed id is the main resource or the bound
 * item. OnHide stops the tween and timer that RefreshView starts.
 */
using System;
using Cysharp.Text;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI {

    [UINodeDescribe(typeof(GameObject), "Assets/Res/UI/Prefab/Research/KVKResearch/KvkPureEchoWidget.prefab")]
    public class KvkPureEchoWidget : UIWidget
    {
        #region Auto Generate
        
        private GameObject mGoBubble;
        private GARBEZOImage mImagePureIcon;
        private GARBEZOText mTextPureNum;
        private Slider mSliderPureTime;
        private GARBEZOText mTextSliderPure;
        private GARBEZOText mTextBindNum;
        private GARBEZOText mTextTimeTik;
        private GARBEZOText mTextAllNeedTime;
        private GameObject mBtnInfo;
        private GameObject mBtnAdd;
        private GameObject mBtnTouchBubble;

        public KvkPureEchoWidget() {}

        public KvkPureEchoWidget(GameObject go) {
            GameObject = go;
        }
        
        /// <summary>
        /// Runs once from OnLoad and binds the info, add and bubble-touch clicks. The bubble opens
        /// from the info button and closes from its own touch area.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBubble = mGo.FindByFullPath("Bubble");
            mImagePureIcon = mGo.GetComponent<GARBEZOImage>("PureInfo/BtnInfo/Icon");
            mTextPureNum = mGo.GetComponent<GARBEZOText>("PureInfo/BtnInfo/Num");
            mSliderPureTime = mGo.GetComponent<Slider>("PureInfo/PureEchoInfo/TimeSlider");
            mTextSliderPure = mGo.GetComponent<GARBEZOText>("PureInfo/PureEchoInfo/TimeSlider/PureEchoNum");
            mTextBindNum = mGo.GetComponent<GARBEZOText>("PureInfo/PureEchoInfo/Num");
            mTextTimeTik = mGo.GetComponent<GARBEZOText>("Bubble/BubbleInfo/TimeTik");
            mTextAllNeedTime = mGo.GetComponent<GARBEZOText>("Bubble/BubbleInfo/AllNeedTime");
            mBtnInfo = mGo.FindByFullPath("PureInfo/BtnInfo");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnInfo, OnBtnInfoTrigger);
            mBtnAdd = mGo.FindByFullPath("PureInfo/PureEchoInfo/BtnAdd");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnAdd, OnBtnAddTrigger);
            mBtnTouchBubble = mGo.FindByFullPath("Bubble/Touch");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTouchBubble, OnBtnTouchBubbleTrigger);
        }
        
        #endregion

        protected override void OnLoad ()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Stops the slider tween and the countdown so they do not keep running while hidden.
        /// RefreshView restarts both the next time the widget is shown.
        /// </summary>
        protected override void OnHide()
        {
            mSliderPureTime.DOKill();
            UIHelper.StopTiming(mTextAllNeedTime);
        }

        protected override void RegisterEvent ()
        {
            EventMgr.I.RegisterEvent<int,long,string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<System.Collections.Generic.HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent ()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Activates the widget if needed, then redraws from current storage and growth data.
        /// </summary>
        public void ShowPure()
        {
            if (!IsActive)
            {
                Show();
            }

            RefreshView();
        }

        private void RefreshView()
        {
            // When the season template is missing, config id 0 is passed to the stage lookup.
            var cfgKvk = CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            var kvkStageInfoCfg = CKVKResearchStageInfo.I(cfgKvk?.SeasonTech ?? 0);
            if (kvkStageInfoCfg != null)
            {
                var resourceID = kvkStageInfoCfg.ResourceID;
                var itemCfg = CItem.I(resourceID);
                if (itemCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImagePureIcon,itemCfg.DKIcon);
                }

                // The large number includes bound items, but the slider and its fraction text
                // count only the main resource against its capacity. Example: 250 main and 40
                // bound with capacity 1000 show 290, 40, a slider at 0.25 and 250/1000.
                var storageMeta = G.Player.GetMeta<StorageMeta>();
                var curNum = storageMeta.GetItemNum(resourceID, alteria.ItemQualityType.White);
                var bindNum = storageMeta.GetItemNum(kvkStageInfoCfg.BindItem, alteria.ItemQualityType.White);
                UIHelper.SetLongText(mTextPureNum, curNum + bindNum);
                UIHelper.SetLongText(mTextBindNum, bindNum);
                
                var maxCapacity = storageMeta.GetMaxCapacityByCfgID(resourceID);
                mSliderPureTime.value = curNum / (float)maxCapacity;
                mTextSliderPure.text = ZString.Concat(UIHelper.ThreeDigitsCommaSeparated(curNum) , "/" , UIHelper.ThreeDigitsCommaSeparated(maxCapacity));
                
                // The rate label shows the ceiling of the reciprocal of the growth speed; for
                // example, a speed of 0.25 displays 4.
                var growthSpeed = G.Player.GetMeta<ResMeta>().GetResGrowthSpeed(resourceID);
                var perSecond = (float)Math.Ceiling(1 / growthSpeed);
                // Any earlier tween is killed before a new one starts, so repeated refreshes do
                // not stack animations on the slider.
                mSliderPureTime.DOKill();
                var lastTimes = maxCapacity - curNum;
                float timeS = 0;
                // The slider animates to 1 only when the resource is growing and below capacity.
                // timeS, used as the tween duration, is the ceiling of remaining amount over
                // speed, times 60. Example: 750 left at speed 3 gives 250, so timeS is 15000.
                if (growthSpeed > 0 && lastTimes > 0)
                {
                    timeS = (float)Math.Ceiling(lastTimes / growthSpeed) * 60;
                    mSliderPureTime.DOValue(1,timeS);
                }
                mTextTimeTik.text = LocalizationMgr.Format("Text_KVK_Research_Resource_Get_Speed",perSecond,1);
                
                // The full-capacity stamp is the growth start time plus timeS scaled by 1000. When
                // timeS stayed 0, the stamp equals the start time.
                var timeStamp = G.Player.GetMeta<ResMeta>().GetResGrowthStartTime(resourceID) + (long)(timeS * 1000f);
                // The text first shows a zero duration and any previous timer is stopped. A
                // countdown replaces it only while the stamp is still ahead of GameTime.Time.
                mTextAllNeedTime.text = LocalizationMgr.Format("Text_KVK_Research_Resource_All_Need",UIHelper.GetFormatTime(0,true,true,true));
                UIHelper.StopTiming(mTextAllNeedTime);
                if (timeStamp > GameTime.Time)
                {
                    UIHelper.StartTiming<GARBEZOText>(mTextAllNeedTime,timeStamp,"Text_KVK_Research_Resource_All_Need");
                }
            }
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            var cfgKvk = CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            var kvkStageInfoCfg = CKVKResearchStageInfo.I(cfgKvk?.SeasonTech ?? 0);
            if (kvkStageInfoCfg != null)
            {
                // Changes to any other resource are ignored; only the main resource or the bound
                // item triggers a redraw.
                if (resID == kvkStageInfoCfg.ResourceID || resID == kvkStageInfoCfg.BindItem)
                {
                    RefreshView();
                }
            }
        }

        private void OnStorageChanged(System.Collections.Generic.HashSet<int> itemIDs)
        {
            var cfgKvk = CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            var kvkStageInfoCfg = CKVKResearchStageInfo.I(cfgKvk?.SeasonTech ?? 0);
            if (kvkStageInfoCfg != null)
            {
                // A storage batch is checked for either id, so one redraw covers a batch that
                // contains both.
                if (itemIDs.Contains(kvkStageInfoCfg.ResourceID) || itemIDs.Contains(kvkStageInfoCfg.BindItem))
                {
                    RefreshView();
                }
            }
        }

        private void OnBtnInfoTrigger(GameObject go,PointerEventData data)
        {
            mGoBubble.SetActive(true);
        }

        private void OnBtnTouchBubbleTrigger(GameObject go,PointerEventData data)
        {
            mGoBubble.SetActive(false);
        }

        private void OnBtnAddTrigger(GameObject go,PointerEventData data)
        {
            var cfgKvk = CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            var kvkStageInfoCfg = CKVKResearchStageInfo.I(cfgKvk?.SeasonTech ?? 0);
            if (kvkStageInfoCfg != null)
            {
                // Opens the obtain view for the bound item, not for the main resource.
                UIHelper.ShowItemObtain(kvkStageInfoCfg.BindItem, 0);
            }
        }
    }
}
