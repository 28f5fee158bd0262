/*
 * Drives a login-reward activity window. OnShown takes the activity id and config id from the
 * window data and resolves a content id through the CActvOnline config, stopping early when it is
 * zero. Otherwise it fills the header, gift, property, daily-gift and purchase widgets, then
 * builds one UISubActivityData per day of the configured reward group. A looping vertical scroll
 * list turns those rows into slot items through ProviderData. The window-level mIsPurchased flag
 * is shared with every slot and must be set by ShowBtnPurchase before ShowSignInfos rebinds the
 * rows. Gift-purchase and sub-activity refresh events for this activity rebuild the same state.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using GameCommon;
    using Utils;
    using GameCommon.Cfg;
    using GameEvent;
    using Logic;
    using Red;
    using GARBEZO.UI;
    using UnityEngine.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using alteria;
    using GameCommon.Endow;
    using GARBEZO;
    using GARBEZO.Localization;

    [Identifier(1758198822)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvLogin.prefab", "Window", UILabel.None)]
    public class UIActvLogin : UIBase<UIActivityData>
    {
        /// <summary>
        /// One row of the looping day list, built from the DayItem template node. It shows one
        /// day's reward and lets the player claim it only once the activity's pack has been bought.
        /// </summary>
        [UINodeDescribe(typeof(UIActvLogin), "Root/Animation/Content/List/View/DayItem")]
        private class UIActvLoginSlotItem : UIWidget
        {
            /// <summary>
            /// Copied from the bound row so the claim handler knows which activity to claim for.
            /// </summary>
            private long mActivityID;
            /// <summary>
            /// Snapshot of the window's purchase flag at bind time; it gates the claim click until
            /// the row is bound again.
            /// </summary>
            private bool mIsPurchased;
            private GameObject mGoBgClaim;
            private GameObject mGoClaim;
            private GameObject mGoLock;
            private GameObject mGoReceived;
            private GameObject mGoClaimBg;
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDay;
            private GameObject mBtnClaim;

            public UIActvLoginSlotItem()
            {
            }

            public UIActvLoginSlotItem(GameObject go)
            {
                base.GameObject = go;
            }

            public GameObject GoBgClaim => mGoBgClaim;
            public GameObject GoClaim => mGoClaim;
            public GameObject GoLock => mGoLock;
            public GameObject GoReceived => mGoReceived;
            public GameObject GoClaimBg => mGoClaimBg;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtDay => mGARBEZOTextTxtDay;
            public GameObject BtnClaim => mBtnClaim;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Called by the scroll list through ProviderData whenever a cell is reused, so every
            /// visible child is set on each call rather than only toggled on. Only the first
            /// preview item is shown, so the reward list must yield at least one entry.
            /// </summary>
            public void BindData(UISubActivityData data, bool isPurchased)
            {
                this.mIsPurchased = isPurchased;
                this.mActivityID = data.ActivityId;
                var rewardCfg = CActvLoginRewardGroup.I(data.SubActivityId);
                IReadOnlyList<EndowItemData> showEndowItems = EndowHelper.GetPreviewEndowItems(data.Rewards);
                this.mItemUnitViewUIItemTemplate.Refresh(showEndowItems[0]);
                this.mGARBEZOTextTxtDay.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", rewardCfg.Day);
                mGoReceived.SetActive(data.Received);

                // The lock stays on unless the pack is bought and the day is finished. For
                // example, not purchased, finished and not received gives lock on, the claim node
                // on and its background off.
                if (!isPurchased || !data.Finished)
                {
                    mGoLock.SetActive(true);
                }
                else
                {
                    mGoLock.SetActive(false);
                }

                if (data.Finished && !data.Received)
                {
                    mGoBgClaim.SetActive(true);
                    mGoClaim.SetActive(true);
                    // Within the claimable branch the claim background appears only for buyers, so
                    // non-buyers see the claim button without it.
                    mGoClaimBg.SetActive(isPurchased);
                }
                else
                {
                    mGoBgClaim.SetActive(false);
                    mGoClaim.SetActive(false);
                }
            }
            /// <summary>
            /// A click before purchase only pops the not-bought error code. After purchase it asks
            /// ActivityMeta to receive all rewards for the whole activity id, not for this row's
            /// sub-activity, and pops any non-success code.
            /// </summary>
            private void OnBtnClaimTrigger(GameObject go,PointerEventData data)
            {
                if (!this.mIsPurchased) {
                    UIHelper.PopErrCodeTips(ErrCode.ActvGiftNotBuy);
                    return;
                }
                ErrorCode code = G.Player.GetMeta<ActivityMeta>().ReceiveActivityAllReward(this.mActivityID);
                if (code != ErrCodeCommon.ErrCodeSuccess) {
                    UIHelper.PopErrCodeTips(code);
                }
            }

            private void OnAutoLoad()
            {
                mGoBgClaim = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "bg_Claim");
                mGoClaim = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Claim");
                mGoLock = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Lock");
                mGoReceived = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Received");
                mGoClaimBg = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Claim/bg");
                mItemUnitViewUIItemTemplate = GARBEZO.GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "UIItemTemplate");
                mGARBEZOTextTxtDay = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "txt_day");
                // Resolves to the same "Claim" node as mGoClaim, so hiding the claim node also
                // hides the clickable area.
                mBtnClaim = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Claim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnClaim, OnBtnClaimTrigger, false);
            }
        }

        /// <summary>
        /// Runtime id of the shown activity. It filters incoming events and keys every ActivityMeta
        /// and GiftMeta query.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content id from the CActvOnline config. Zero means no config, and OnShown then leaves
        /// the window unpopulated.
        /// </summary>
        private int mContentId;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private UIBtnPurchase mUIBtnPurchase;
        private DailyGift mDailyGift;

        /// <summary>
        /// Row source for the scroll list, rebuilt in config order by ShowSignInfos and indexed by
        /// ProviderData.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas;
        private bool mIsPurchased;

        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoDayItem;
        protected GameObject mGoDailyGift;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDiscount;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GameObject mBtnBtnInfo;

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Registers ProviderData as the cell-binding callback, with the DayItem node as the
            // template for cells.
            LoopScrollFactory.Create<UIActvLoginSlotItem>(mLoopVerticalScrollRectList as LoopScrollRect, this.mGoDayItem, ProviderData, WidgetContainer);
            this.mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            this.mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            this.mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = base.Data.ActivityId;
            this.mActivityCfgId = base.Data.CfgId;
            // A missing CActvOnline entry collapses to 0 through the null-conditional and the
            // null-coalescing operator, so the early return covers it.
            this.mContentId = CActvOnline.I(this.mActivityCfgId)?.ContentID ?? 0;
            if (this.mContentId == 0) {
                return;
            }

            var packId = CActvLoginPurchase.I(this.mContentId).Pack;
            // The discount label shows the Tag of the pack referenced by this content's purchase
            // config.
            mGARBEZOTextDiscount.text = CPack.I(packId).Tag;
            
            //show activity baseinfo
            UIHelper.SetActivityBaseInfo(
                base.Data.ActivityId,
                mGARBEZOTextTxtTitle,
                mGARBEZOTextTxtDesc,
                mGARBEZOTextTime,
                mGARBEZOImageBG,
                mBtnBtnInfo,
                null,
                mGoTime,
                null,
                mEffectDisplayRole);
            this.mUIBtnGift.ShowGift(base.Data.ActivityId);
            this.mUIBtnProperty.ShowProperty(
                base.Data.ActivityId,
                ArrowDir.Top);
            mDailyGift.Show(base.Data.ActivityId);
            // Order matters: ShowBtnPurchase refreshes mIsPurchased, which ShowSignInfos then
            // passes to every bound row.
            this.ShowBtnPurchase();
            this.ShowSignInfos();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnPurchase.Hide();
            this.mUIBtnGift.Hide();
            this.mUIBtnProperty.Hide();
            // Stops the countdown started on the time text through SetActivityBaseInfo.
            UIHelper.StopTiming(this.mGARBEZOTextTime);
        }

        private void ShowBtnPurchase()
        {
            // Counts as purchased once the gift purchase count for this activity is above zero.
            // The buy button is then hidden; otherwise it is shown for the activity.
            mIsPurchased = G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(this.mActivityId) > 0;
            if (this.mIsPurchased) {
                mUIBtnPurchase.Hide();
                return;
            }

            mUIBtnPurchase.Show(this.mActivityId);
        }
        /// <summary>
        /// Rebuilds every day row from the reward group named by the content's purchase config,
        /// then tells the scroll list to rebind. If ActivityMeta has no data for the activity, it
        /// returns and the previous rows stay.
        /// </summary>
        private void ShowSignInfos()
        {
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(this.mActivityId);
            if (activityData == null)
            {
                return;
            }

            var group = CActvLoginPurchase.I(this.mContentId).Group;
            var subActivityIds = CActvLoginRewardGroup.Instance.ContentIndexIds[group].Vals;

            this.mSubActivityDatas = new List<UISubActivityData>(subActivityIds.Count);
            foreach (var subActivityId in subActivityIds)
            {
                bool hasFinished = activityMeta.CheckSubActivityFinished(this.mActivityId, subActivityId);
                bool hasReceived = false;
                bool isSelected = false;
                // Received is queried only for finished days, so an unfinished day always reads
                // Received false. Selected marks days that are finished but not yet received.
                if (hasFinished)
                {
                    hasReceived = activityMeta.CheckSubActivityReceived(this.mActivityId, subActivityId);

                    if (!hasReceived)
                    {
                        isSelected = true;
                    }
                }

                var subActivityCfg = CActvLoginRewardGroup.I(subActivityId);
                this.mSubActivityDatas.Add(new UISubActivityData
                {
                    ActivityId = this.mActivityId,
                    SubActivityId = subActivityId,
                    Finished = hasFinished,
                    Received = hasReceived,
                    Rewards = new List<int>() { subActivityCfg.Reward },
                    Selected = isSelected
                });
            }
            // Setting the count first lets RefreshCells rebind the visible cells through
            // ProviderData with the new list.
            mLoopVerticalScrollRectList.totalCount = subActivityIds.Count;
            mLoopVerticalScrollRectList.RefreshCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Both handlers are registered with this window as owner, so the single
            // UnregisterEvent(this) call removes them together.
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, this.OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, this.OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The first argument is compared with this activity's id, and gifts for other activities
        /// are ignored. A match fires a red-point refresh for activities and then re-runs the
        /// purchase step before the rows, so unlocked days update at once.
        /// </summary>
        private void OnBuyGiftSuccess(long giftID, int gitCfgID)
        {
            if (this.mActivityId != giftID)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
            ShowBtnPurchase();
            ShowSignInfos();
        }
        /// <summary>
        /// Any sub-activity change within this activity rebuilds all rows; the sub-activity id
        /// itself is not used.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != this.mActivityId)
            {
                return;
            }
            this.ShowSignInfos();
        }

        private void ProviderData(UIActvLoginSlotItem unit, int index)
        {
            // Guards against the scroll list asking for an index outside the current rows, for
            // example while the count and the list briefly disagree.
            if (index < 0 || index >= this.mSubActivityDatas.Count)
            {
                return;
            }
            unit.BindData(this.mSubActivityDatas[index],this.mIsPurchased);
        }

        private void OnBtnBtnInfoTrigger(GameObject go,PointerEventData data)
        {
            // Opens the rules for the activity's config id, not its runtime id.
            UIHelper.ShowActivityRuleInfo(base.Data.CfgId);
        }

        private void OnAutoLoad()
        {
            mGoTime = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Top/Time");
            mGoUIBtnGift = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Top/UIBtnProperty");
            mGoUIBtnPurchase = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Top/UIBtnPurchase");
            mGoDayItem = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Content/List/View/DayItem");
            mGoDailyGift = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Top/DailyGift");
            mEffectDisplayRole = GARBEZO.GameObjectExtensions.GetComponent<EffectDisplay>(base.GameObject, "Root/Role");
            mGARBEZOImageBG = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(base.GameObject, "Root/BG");
            mGARBEZOTextDiscount = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Animation/Top/Discount/Txt");
            mGARBEZOTextTxtTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Animation/Top/Time/txt");
            mLoopVerticalScrollRectList = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(base.GameObject, "Root/Animation/Content/List");
            // Also outputs the info button node into mBtnBtnInfo, which OnShown passes to
            // SetActivityBaseInfo.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
        }
    }
}
