/*
 * Drives the seven-day login activity window. On show, and on each sub-activity refresh event for
 * the same activity, the content id maps through CActvLogin.ContentIndexIds to the ordered list of
 * sub-activity ids. ShowSignInfo turns those ids into UISubActivityData rows that record finished,
 * received and selected state. All rows except the last go to the repeating day slots through the
 * ChildGroupController and BindItemData, and the last row goes to the separate Day7 widget. The
 * claim button appears when a finished day is still unreceived and claims all of the activity's
 * rewards in one call; afterwards it closes the window only in close-button mode.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GameEvent;
using GameCommon;
using Logic;
using UI;
using GARBEZO.UI;
using Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cfg = GameCommon.Cfg;
using GameCommon.Activity;
using GameCommon.Const;
using GARBEZO.Localization;

namespace UI
{    
    [GameCommon.Identifier(-830791489)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Activity/UIActvSevenLogin.prefab", nameof(UILayer.Window), UILabel.Custom)]
    public class UIActvSevenLogin : UIBase<UIActivityData>
    {
        long mActivityId;
        int mActivityCfgId;
        /// <summary>
        /// Id of a finished but unreceived day, found by ShowSignInfo. Zero means nothing is
        /// claimable: the claim button is hidden and the claim handler returns at once.
        /// </summary>
        int mSubActivityId;
        /// <summary>
        /// Replaced by a new list on every ShowSignInfo; its last entry belongs to the Day7 widget
        /// and the rest to the day slots.
        /// </summary>
        List<UISubActivityData> mSubActivityDatas;
        
        private UIActvSevenSlot1Item mSevenSlot1Item;
        private UIBtnGift mUIBtnGift;
        private DailyGift mDailyGift;

        //自动生成文件,请在这个函数上写逻辑
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            // Registers BindItemData as the fill callback for each child slot under the item
            // group.
            mChildGroupControllerItemGroup.AddRefreshBarEvent<UIActvSevenSlotItem>(BindItemData);
            // The seventh day has its own widget on the Day7 node instead of a pooled slot.
            mSevenSlot1Item = (UIActvSevenSlot1Item)WidgetContainer.AddSingle<UIActvSevenSlot1Item>(mGoDay7);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        // UI显示
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(mActivityId);
            // With no activity data nothing is bound. A window in close-button mode closes itself;
            // otherwise it returns and stays as it is.
            if (activityData == null)
            {
                if (Data.ShowCloseBtn)
                {
                    CloseSelf();
                }
                return;
            }

            mDailyGift.Show(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnBtnInfo,
               null, mGoTime, null, mEffectDisplayRole);
            var contentId = activityMeta.GetContentId(mActivityId);
            Cfg.CListInt32InnerMessage subActivityIds;
            // If there is no id list for this content id, the day slots, the tips node and the
            // close button are left untouched.
            if (!Cfg.CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId, out subActivityIds))
            {
                return;
            }
            ShowSignInfo(subActivityIds.Vals);
            // The tips node is shown only for config ids listed in
            // ActivityConst.ShowActvSevenTipIds.
            mGoTips.SetActive(ActivityConst.ShowActvSevenTipIds.Contains(Data.CfgId));
            
            // The close button follows the same ShowCloseBtn flag that decides whether the window
            // closes itself after a claim.
            mBtnClose.SetActive(Data.ShowCloseBtn);
        }

        // UI隐藏
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mSevenSlot1Item.Hide();
            
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        // 注册事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long,int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        // 取消注册事件
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }


        // UI销毁
        protected override void OnDestroyed()
        {

        }
        
        private void OnRefreshSubActivityUI(long activityId, int subactivityId)
        {
            // The event is raised for any activity; only this window's activity is rebuilt, and
            // the sub-activity id is not used.
            if (activityId != mActivityId)
            {
                return;
            }
            // Repeats the content-id lookup from OnShown without the activity-data check, which
            // ShowSignInfo performs itself.
            var contentId = G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            Cfg.CListInt32InnerMessage subActivityIds;
            if (!Cfg.CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId, out subActivityIds))
            {
                return;
            }
            ShowSignInfo(subActivityIds.Vals);
            
        }

        private void BindItemData(int index, UIActvSevenSlotItem unit)
        {
            // The upper bound is Count-1 rather than Count because the Day7 widget shows the last
            // row. With seven rows, indices 0 to 5 bind here and index 6 is rejected.
            if (index<0 || index>= mSubActivityDatas.Count-1)
            {
                return;
            }
            unit.BindData(mSubActivityDatas[index]);
        }
        
        private void ShowSignInfo(IReadOnlyList<int> subActivityIds)
        {
            // A fresh list replaces the old one, and mSubActivityId is reset so that only the
            // current state decides the claim button.
            mSubActivityDatas = new List<UISubActivityData>();
            mSubActivityId = 0;
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(mActivityId);
            // When the activity data is gone the id list is not walked, so the new list stays
            // empty and the buttons are unchanged.
            if (activityData == null)
            {
                return;
            }

            foreach (var subActivityId in subActivityIds)
            {
                var finished = activityMeta.CheckSubActivityFinished(mActivityId, subActivityId);
                bool received = false, selected = false;
                // Received is queried only for finished days; an unfinished day stays unreceived
                // and unselected.
                if (finished)
                {
                    received = activityMeta.CheckSubActivityReceived(mActivityId, subActivityId);
                    if (!received)
                    {
                        // Every finished, unclaimed day is marked selected. When there are
                        // several, the last one in list order is the one left in mSubActivityId.
                        mSubActivityId = subActivityId;
                        selected = true;
                    }
                }
                
                // Each day carries a single reward id, taken from its CActvLogin row.
                var cVal = Cfg.CActvLogin.I(subActivityId);
                mSubActivityDatas.Add(new UISubActivityData()
                {
                    ActivityId = mActivityId,
                    SubActivityId = subActivityId,
                    Finished = finished,
                    Received = received,
                    Rewards = new List<int>() { cVal.Reward },
                    Selected = selected
                });
            }

            // Example: days 1 and 2 received and day 3 finished but not received gives
            // mSubActivityId day 3's id, so the claim button shows and the received text hides. If
            // every finished day is received, the id stays zero and the reverse applies.
            if (mSubActivityId == 0)
            {
                mGoBtnClaim.SetActive(false);
                mGoTxtReveived.SetActive(true);
            }
            else
            {
                mGoBtnClaim.SetActive(true);
                mGoTxtReveived.SetActive(false);
            }

            // The slot count is one less than the row count, because the last row goes to Day7;
            // with seven ids, six slots are drawn.
            mChildGroupControllerItemGroup.RefreshChildCount(mSubActivityDatas.Count-1);
            mSevenSlot1Item.BindData(mSubActivityDatas[mSubActivityDatas.Count-1]);
        }
        
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            // Nothing is claimable, so no request is made.
            if (mSubActivityId == 0)
            {
                return;
            }

            // Claims all of the activity's pending rewards in one call, not only the day stored in
            // mSubActivityId.
            ErrorCode error = G.Player.GetMeta<ActivityMeta>().ReceiveActivityAllReward(mActivityId);
            // On failure the error tip is shown and the window stays open.
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(error);
                return;
            }
            
            // After a successful claim, only a window in close-button mode closes.
            if (Data.ShowCloseBtn)
            {
                CloseSelf();
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        // 自动生成文件,请在需要的函数上写逻辑
        private void OnAutoLoad()  
        {       
            mGoDayItem = GameObject.FindByFullPath("Root/Animation/DayItem");
            mGoDay7 = GameObject.FindByFullPath("Root/Animation/Day7");
            mGoBtnClaim = GameObject.FindByFullPath("Root/Animation/Btn_Claim");
            mGoTxtReveived = GameObject.FindByFullPath("Root/Animation/Txt_Reveived");
            mGoTips = GameObject.FindByFullPath("Root/Animation/Tips");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mChildGroupControllerItemGroup = GameObject.GetComponent<ChildGroupController>("Root/Animation/ItemGroup");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            // The Tips/Txt_Tips/btn_info node is wired to OnBtnBtnCloseTrigger and stored as
            // mBtnBtnClose. Root/Animation/BtnClose goes to OnBtnCloseTrigger, which closes the
            // window.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Tips/Txt_Tips/btn_info", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btn_Claim", OnBtnBtnClaimTrigger, out mBtnBtnClaim);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
        }
        
        protected GameObject mGoDayItem;
        protected GameObject mGoDay7;
        protected GameObject mGoBtnClaim;
        protected GameObject mGoTxtReveived;
        protected GameObject mGoTips;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoDailyGift;
        protected ChildGroupController mChildGroupControllerItemGroup;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnClaim;
        protected GameObject mBtnClose;
        protected GameObject mBtnBtnInfo;
        
    }
    
    /// <summary>
    /// Links this widget to the Day7 node under the seven-day login window.
    /// </summary>
    [UINodeDescribe(typeof(UIActvSevenLogin), @"Root/Animation/Day7")]
    public class UIActvSevenSlot1Item : UIWidget
    {
        /// <summary>
        /// Reward ids of the bound day, kept for the tips shown when the item is clicked.
        /// </summary>
        List<int> mRewards;
        
        private GameObject mGoBgSelect0;
        private GameObject mGoEffectRoot0;
        private GameObject mGoBgBP0;
        private GameObject mGoTier0;
        private GameObject mGoReceived0;
        
        private GARBEZOText mGARBEZOTextTxt0;
        
        private GARBEZOImage mGARBEZOImageIcon0;
        
        private GARBEZOText mGARBEZOTextTxtDay0;
        private GARBEZOText mGARBEZOTextTxtName0;
        private GARBEZOText mGARBEZOTextTxtNum0;
        private GARBEZOImage mGARBEZOImageBg0;

        private GameObject mGoTabDesc;
        private GARBEZOText mGARBEZOTextTxtMinidesc;
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        /// <summary>
        /// Shows the widget first if it is inactive, then stores the rewards. The UIHelper setters
        /// draw the day, name, reward and selected or received state from the same data.
        /// </summary>
        public void BindData(UISubActivityData data)
        {
            if (!IsActive)
            {
                Show();
            }
            mRewards = data.Rewards;
            UIHelper.SetServerLoginBasicInfo(data, mGARBEZOTextTxtDay0, mGARBEZOTextTxtName0, mGoEffectRoot0, mGARBEZOImageBg0);
            UIHelper.SetServerLoginRewardInfo(data, mGARBEZOImageIcon0, mGARBEZOTextTxtNum0, mGoBgBP0, mGARBEZOTextTxt0, mGoTabDesc, mGARBEZOTextTxtMinidesc);
            UIHelper.SetServerLoginState(data, mGoBgSelect0, mGoReceived0);
        }
        void OnBtnItem0Trigger(GameObject go, PointerEventData data)
        {
            // The tips are anchored to the clicked object's RectTransform, with the arrow facing
            // down.
            UIHelper.ShowEndowItemTips(mRewards, go.transform as RectTransform, ArrowDir.Down);
        }

        public UIActvSevenSlot1Item()
        {

        }

        public UIActvSevenSlot1Item(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBgSelect0 = mGo.FindByFullPath("bg_Select");
            mGoEffectRoot0 = mGo.FindByFullPath("bg/EffectRoot");
            mGoBgBP0 = mGo.FindByFullPath("bg/bg_BP");
            mGoTier0 = mGo.FindByFullPath("bg/bg_BP/Tier");
            mGoReceived0 = mGo.FindByFullPath("Received");
            mGoTabDesc = mGo.FindByFullPath("TabDesc");
            mGARBEZOTextTxt0 = mGo.GetComponent<GARBEZOText>("bg/bg_BP/Tier/txt");
            mGARBEZOImageIcon0 = mGo.GetComponent<GARBEZOImage>("mask/icon");
            mGARBEZOTextTxtDay0 = mGo.GetComponent<GARBEZOText>("txt_day");
            mGARBEZOTextTxtName0 = mGo.GetComponent<GARBEZOText>("txt_name");
            mGARBEZOTextTxtNum0 = mGo.GetComponent<GARBEZOText>("txt_num");
            mGARBEZOImageBg0 = mGo.GetComponent<GARBEZOImage>("bg");
            mGARBEZOTextTxtMinidesc = mGo.GetComponent<GARBEZOText>("TabDesc/txt_minidesc");
            // The whole item root is the click target; there is no separate button node.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnItem0Trigger, false);
        }
    }
    
}
