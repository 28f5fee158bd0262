/*
 * Runs an activity window with three parts: a pack the player can buy, an invitation item that can
 * be claimed once a day, and a row of milestone boxes placed along a progress slider. OnLoad binds
 * prefab nodes by path, attaches the header and purchase widgets, and registers a per-box fill
 * callback with the box group. Each time the window is shown it redraws all sections from the
 * player's activity and gift metadata. Purchase, daily-claim and sub-activity events redraw only
 * the sections they affect, and only when their activity id matches this window's. Milestone boxes
 * are child widgets whose clicks go to the window, which decides whether to send a claim or let
 * the box show item tips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using static GARBEZO.Common;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    /// <summary>
    /// Window bound to UIActivityData; Data.ActivityId is the key for every metadata lookup and
    /// event filter below.
    /// </summary>
    [Identifier(-1020269503)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvVisitPack.prefab", "Window", UILabel.Window)]
    public class UIActvVisitPack : UIBase<UIActivityData>
    {
        /// <summary>
        /// One milestone box in the reward box group. The ChildGroupController creates these boxes,
        /// and RefreshBarItem fills each one through Show and sets its click handler.
        /// </summary>
        [UINodeDescribe(typeof(UIActvVisitPack), "Root/Animation/Content/Reward/Detailed/BoxGroup/UIActvVisitPackRewardItem")]
        private class UIActvVisitPackRewardItem : UIWidget
        {
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // Removes every EventMgr handler registered with this item as owner, in one call.
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Makes the box visible and then fills it from one sub-activity entry; the entry is
            /// stored so the click path can read its activity and sub-activity ids later.
            /// </summary>
            public void Show(UISubActivityData subActivityData)
            {
                Show();
                SubActivityData = subActivityData;
                // The Receive marker is visible only after this milestone's reward has been
                // claimed.
                mGoReceive.SetActive(subActivityData.Received);
                // The number shown is the milestone threshold (TotalProgress), not the player's
                // current progress.
                UIHelper.SetLongText(mGARBEZOTextNum, subActivityData.TotalProgress);
                // Only the first reward of the milestone is displayed; Rewards must hold at least
                // one entry, because LINQ First throws InvalidOperationException on an empty
                // sequence.
                ItemUnitViewUIItemTemplate.Refresh(subActivityData.Rewards.First());
                // The red point is keyed by both activity id and sub-activity id, so each box
                // tracks its own claimable state.
                mGoRed.AddRedPoint(Red.RedPointType.Activity, subActivityData.ActivityId, subActivityData.SubActivityId, redPointMode: Red.RedPointMode.Point);
            }

            /// <summary>
            /// The window's handler gets the click first; if it returns false (no claim was sent or
            /// the claim failed), the click falls back to showing the item's tips. OnBtnRootClick
            /// must already be set by RefreshBarItem, or invoking it throws.
            /// </summary>
            private void OnBtnRootTrigger(GameObject go, PointerEventData data)
            {
                if (!OnBtnRootClick(this))
                {
                    mItemUnitViewUIItemTemplate.ShowTips();
                }
            }

            public UISubActivityData SubActivityData { get; private set; }

            public UIActvVisitPackRewardItem() { }
            public UIActvVisitPackRewardItem(GameObject go) { GameObject = go; }

            /// <summary>Get the component of "[name=UIItemTemplate]"</summary>
            public GameObject GoUIItemTemplate { get { return mGoUIItemTemplate; } }
            /// <summary>Get the component of "[name=Receive]"</summary>
            public GameObject GoReceive { get { return mGoReceive; } }
            /// <summary>Get the component of "[name=Red]"</summary>
            public GameObject GoRed { get { return mGoRed; } }
            /// <summary>Get the component of "[name=UIItemTemplate]"</summary>
            public ItemUnitView ItemUnitViewUIItemTemplate { get { return mItemUnitViewUIItemTemplate; } }
            /// <summary>Get the component of "[name=Num]"</summary>
            public GARBEZOText GARBEZOTextNum { get { return mGARBEZOTextNum; } }
            /// <summary>Get the component of "[name=Root]"</summary>
            public GameObject BtnRoot { get { return mBtnRoot; } }

            /// <summary>
            /// Set by the window; returns true when the click was used for a claim and the box
            /// should not open tips.
            /// </summary>
            public System.Func<UIActvVisitPackRewardItem, bool> OnBtnRootClick;

            private GameObject mGoUIItemTemplate;
            private GameObject mGoReceive;
            private GameObject mGoRed;
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZOText mGARBEZOTextNum;
            private GameObject mBtnRoot;


            /// <summary>
            /// Binds children by path relative to this box. The Root node is both the container and
            /// the click target.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("Root/UIItemTemplate");
                mGoReceive = mGo.FindByFullPath("Root/Receive");
                mGoRed = mGo.FindByFullPath("Root/Red");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Root/UIItemTemplate");
                mGARBEZOTextNum = mGo.GetComponent<GARBEZOText>("Root/Num");

                mBtnRoot = mGo.FindByFullPath("Root");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
            }

        }

        /// <summary>
        /// Child widgets created once in OnLoad through WidgetContainer.AddSingle and reused on
        /// every show.
        /// </summary>
        private UIBtnGift mUIBtnGift;

        private UIBtnProperty mUIBtnProperty;

        private DailyGift mDailyGift;

        private UIBtnPurchase mUIBtnPurchase;


        /// <summary>Get the component of "Root/Animation/Top/Time"</summary>
        protected GameObject mGoTime;
        /// <summary>Get the component of "Root/Animation/Top/UIBtnGift"</summary>
        protected GameObject mGoUIBtnGift;
        /// <summary>Get the component of "Root/Animation/Top/UIBtnProperty"</summary>
        protected GameObject mGoUIBtnProperty;
        /// <summary>Get the component of "Root/Animation/Top/DailyGift"</summary>
        protected GameObject mGoDailyGift;
        /// <summary>Get the component of "Root/Animation/Content/BtnInvitation"</summary>
        protected GameObject mGoBtnInvitation;
        /// <summary>Get the component of "Root/Animation/Content/Reward"</summary>
        protected GameObject mGoReward;
        /// <summary>Get the component of "Root/Animation/Content/Pack"</summary>
        protected GameObject mGoPack;
        /// <summary>Get the component of "Root/Animation/Content/BtnInvitation/Item/Receive"</summary>
        protected GameObject mGoReceive;
        /// <summary>Get the component of "Root/Animation/Content/BtnInvitation/Item/Effect"</summary>
        protected GameObject mGoCanReceiveEffect;
        /// <summary>Get the component of "Root/Animation/Content/Pack/Discount"</summary>
        protected GameObject mGoDiscount;
        /// <summary>Get the component of "Root/Animation/Content/Pack/Btn/UIBtnPurchase"</summary>
        protected GameObject mGoUIBtnPurchase;
        /// <summary>Get the component of "Root/Animation/Content/Reward/Detailed/BoxGroup/UIActvVisitPackRewardItem"</summary>
        protected GameObject mGoUIActvVisitPackRewardItem;
        /// <summary>Get the component of "Root/Animation/Content/Pack/Packsp_reward/PackRewardBg"</summary>
        protected GameObject mGoPackRewardBg;
        /// <summary>Get the component of "Root/Animation/BG"</summary>
        protected GARBEZOImage mGARBEZOImageBG;
        /// <summary>Get the component of "Root/Animation/Top/txt_title"</summary>
        protected GARBEZOText mGARBEZOTextTxtTitle;
        /// <summary>Get the component of "Root/Animation/Top/txt_desc"</summary>
        protected GARBEZOText mGARBEZOTextTxtDesc;
        /// <summary>Get the component of "Root/Animation/Content/Reward/Detailed/RewardSlider"</summary>
        protected Slider mSliderRewardSlider;
        /// <summary>Get the component of "Root/Animation/Content/Reward/Detailed/BoxGroup"</summary>
        protected ChildGroupController mChildGroupControllerBoxGroup;
        /// <summary>Get the component of "Root/Animation/Content/Reward/Rewardtitle"</summary>
        protected GARBEZOText mGARBEZOTextRewardtitle;
        /// <summary>Get the component of "Root/Animation/Content/Reward/Rewardcondition"</summary>
        protected GARBEZOText mGARBEZOTextRewardcondition;
        /// <summary>Get the component of "Root/Animation/Top/Time/txt"</summary>
        protected GARBEZOText mGARBEZOTextTxtTime;
        /// <summary>Get the component of "Root/Animation/Content/BtnInvitation/InvitationDesc"</summary>
        protected GARBEZOText mGARBEZOTextInvitationDesc;
        /// <summary>Get the component of "Root/Animation/Content/BtnInvitation/Item/InvitationItem"</summary>
        protected ItemUnitView mItemUnitViewInvitationItem;
        /// <summary>Get the component of "Root/Animation/Content/Pack/Packsp_reward"</summary>
        protected GARBEZOImage mGARBEZOImagePackspReward;
        /// <summary>Get the component of "Root/Animation/Content/Pack/PackName"</summary>
        protected GARBEZOText mGARBEZOTextPackName;
        /// <summary>Get the component of "Root/Animation/Content/Pack/PackDesc"</summary>
        protected GARBEZOText mGARBEZOTextPackDesc;
        /// <summary>Get the component of "Root/Animation/Content/Pack/PackRewardList"</summary>
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectPackRewardList;
        /// <summary>Get the component of "Root/Animation/Top/Role"</summary>
        protected EffectDisplay mEffectDisplayRole;
        /// <summary>Get the component of "Root/Animation/Content/Pack/Packsp_reward/PackRewardBg"</summary>
        protected GARBEZOImage mGARBEZOImagePackRewardBg;
        /// <summary>Get the component of "Root/Animation/Top/Info"</summary>
        protected GameObject mBtnInfo;
        /// <summary>Get the component of "Root/Animation/Content/Btn/ThumbsUp"</summary>
        protected GameObject mBtnThumbsUp;
        /// <summary>Get the component of "Root/Animation/Content/Btn/Btn_InviteVisit"</summary>
        protected GameObject mBtnBtnInviteVisit;

        /// <summary>
        /// OnAutoLoad must run first, because AddSingle and AddRefreshBarEvent read the node fields
        /// it assigns. Registering RefreshBarItem here lets later RefreshChildCount calls fill each
        /// box by index.
        /// </summary>
        protected override void OnLoad()
        { 
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mChildGroupControllerBoxGroup.AddRefreshBarEvent<UIActvVisitPackRewardItem>(RefreshBarItem);
        }
        
        /// <summary>
        /// The whole window is redrawn every time it is shown, not only on first load.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            RefreshUI();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// A purchase only changes the pack section, so only that section is redrawn, and only for
        /// this window's activity.
        /// </summary>
        private void OnSdkBuySuccess(long activityId, int cfgId)
        {
            if (activityId == Data.ActivityId)
                RefreshPack();
        }

        /// <summary>
        /// Claiming the daily invitation reward redraws both the invitation item and the milestone
        /// row, since the milestone progress can change too.
        /// </summary>
        private void OnVisitPackReceiveDailyReward(long activityId)
        {
            if (activityId != Data.ActivityId)
                return;
            RefreshDailyReward();
            RefreshVisitStageList();
        }

        /// <summary>
        /// A claimed milestone is redrawn once the server acknowledges the claim.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId == Data.ActivityId)
                RefreshVisitStageList();
        }

        #region Method of Event
        /// <summary>
        /// All three handlers are registered with this window as owner, so UnregisterEvent(this)
        /// below removes them together.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.SdkBuySucess,OnSdkBuySuccess, this);
            EventMgr.I.RegisterEvent<long>(TEventType.VisitPackReceiveDailyReward,OnVisitPackReceiveDailyReward, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        /// <summary>
        /// Full redraw of header, pack, daily invitation and milestones; each section reads
        /// metadata on its own and does not depend on the others.
        /// </summary>
        private void RefreshUI()
        {
            RefreshTopInfo();
            RefreshPack();
            RefreshDailyReward();
            RefreshVisitStageList();
        }

        private void RefreshTopInfo()
        {
            mUIBtnGift.ShowGift(Data.ActivityId);
            mUIBtnProperty.ShowProperty(Data.ActivityId, ArrowDir.Left);
            mDailyGift.Show(Data.ActivityId);
            // A shared helper fills the header widgets (title, description, timer, background,
            // info button, role display) from the activity id.
            UIHelper.SetActivityBaseInfo(Data.ActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTxtTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime, null, mEffectDisplayRole, mGoUIBtnGift);
        }

        private void RefreshPack()
        {
            // The pack is looked up in the gift metadata by activity id; when no gift info exists,
            // the method returns and the pack section keeps whatever it showed before.
            var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(Data.ActivityId);
            if (giftInfo == null)
                return;
            mUIBtnPurchase.Show(giftInfo.cfgID);
            UIHelper.SetPackBasicInfo(giftInfo.cfgID, 0, mGARBEZOTextPackName, mGARBEZOTextPackDesc, null, null,mGoDiscount, null);
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectPackRewardList.gameObject, giftInfo.cfgID);
            CPackCfg cPackCfg = CPack.I(giftInfo.cfgID);
            // The reward-condition line uses the same localized message, with the pack's name,
            // that OnBtnVisitBoxRewardClick pops up when a milestone is clicked before the pack
            // has been bought.
            mGARBEZOTextRewardcondition.text = LocalizationMgr.Format("Text_Actv_Visit_Stage_Reward_tip", LocalizationMgr.Get(cPackCfg.Name));
            // The visit-pack config is resolved from the activity's content id, with 0 used when
            // the activity metadata is missing. The pack background node is shown only when the
            // config gives a DKPackIcon, and the image is set only in that case.
            var actvPackCfg = CActvVisitPack.I(G.Player.GetMeta<ActivityMeta>()?.GetContentId(Data.ActivityId)??0);
            mGoPackRewardBg.SetActive(!string.IsNullOrEmpty(actvPackCfg.DKPackIcon));
            if (!string.IsNullOrEmpty(actvPackCfg.DKPackIcon))
                UIHelper.SetImageWithDisplayKey(mGARBEZOImagePackRewardBg, actvPackCfg.DKPackIcon);
        }

        /// <summary>
        /// Draws the daily invitation item from the visit-pack config: item id and count,
        /// description text, and claimed state.
        /// </summary>
        private void RefreshDailyReward()
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var cVisitPackCfg = CActvVisitPack.I(actvMeta?.GetContentId(Data.ActivityId)??0);
            mItemUnitViewInvitationItem.Refresh(cVisitPackCfg.InvationItem, cVisitPackCfg.InvationNmu);
            mGARBEZOTextInvitationDesc.text = cVisitPackCfg.DailyRewardDesc;
            var received = actvMeta.VisitDailyRewardIsReceived(Data.ActivityId);
            // Exactly one of the two nodes is visible: the Receive marker once the reward is
            // claimed, the claim effect before that.
            mGoReceive.SetActive(received);
            mGoCanReceiveEffect.SetActive(!received);
            // Tips are enabled only after the claim. The click always goes to
            // OnClickInvitationItem, which does nothing once the reward has been received.
            mItemUnitViewInvitationItem.showTips = received;
            mItemUnitViewInvitationItem.onClick = OnClickInvitationItem;
        }

        /// <summary>
        /// Rebuilds the milestone row from the shared mSubActivityDatas list. The list is cleared
        /// and refilled before RefreshChildCount because RefreshBarItem reads it by index.
        /// </summary>
        private void RefreshVisitStageList()
        {
            mSubActivityDatas.Clear();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(Data.ActivityId, ref mSubActivityDatas);
            int num = mSubActivityDatas.Count;
            mChildGroupControllerBoxGroup.RefreshChildCount(num);
            // With no milestones, all boxes are removed and the slider and title are left
            // unchanged.
            if (num <= 0)
                return;
            // Boxes are placed in proportion to their thresholds, with the last entry's
            // TotalProgress as the full width. The group is centred, so x runs from -w/2 to +w/2.
            // Example: w=600 and thresholds 5, 10, 20 give pre=30 and x = -150, 0, 300.
            float w = mChildGroupControllerBoxGroup.transform.AsRectTransform().rect.width;
            UISubActivityData uiSubActivityData = mSubActivityDatas[^1];
            float pre = w / uiSubActivityData.TotalProgress;
            for (int i = 0; i < num; i++)
            {
                long log10 = mSubActivityDatas[i].TotalProgress;
                mChildGroupControllerBoxGroup.GetChildGameObject(i).transform.AsRectTransform().anchoredPosition3D = new Vector3(pre * log10 - w/2, 0, 0);
            }
            // Slider fraction comes from the last entry's Progress over its TotalProgress, e.g.
            // 12/20 gives 0.6; the float casts keep integer division from truncating the result to
            // 0.
            mSliderRewardSlider.value = (float)uiSubActivityData.Progress/(float)uiSubActivityData.TotalProgress;
            // The title shows the raw progress count of the last entry.
            mGARBEZOTextRewardtitle.text = LocalizationMgr.Format("Text_Actv_Visit_Count", uiSubActivityData.Progress);
        }

        /// <summary>
        /// Called for each box index. The click handler is set again each time, so a reused box
        /// always calls back into this window.
        /// </summary>
        private void RefreshBarItem(int index, UIActvVisitPackRewardItem unit)
        {
            unit.Show(mSubActivityDatas[index]);
            unit.OnBtnRootClick = OnBtnVisitBoxRewardClick;
        }

        /// <summary>
        /// Returns true only when a claim request was sent and CheckErrorCode accepted its result.
        /// Checks run in this order: gift info exists, the pack has been bought at least once, the
        /// milestone is finished. Any false return lets the box fall back to showing item tips.
        /// </summary>
        private bool OnBtnVisitBoxRewardClick(UIActvVisitPackRewardItem unit)
        {
            var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(Data.ActivityId);
            if (giftInfo == null)
                return false;
            var activityMeta = G.Player.GetMeta<ActivityMeta>(); 
            var purchaseNum = G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(giftInfo.cfgID);
            // While the pack has not been bought, the purchase hint is popped up and the function
            // still returns false, so the box's item tips also open.
            if (purchaseNum <= 0)
            {
                CPackCfg cPackCfg = CPack.I(giftInfo.cfgID);
                if (cPackCfg == null)
                    return false;
                UIHelper.PopTips(LocalizationMgr.Format("Text_Actv_Visit_Stage_Reward_tip", LocalizationMgr.Get(cPackCfg.Name)));
                return false;
            }
            if (!activityMeta.CheckSubActivityFinished(unit.SubActivityData.ActivityId, unit.SubActivityData.SubActivityId))
                return false;
            return UIHelper.CheckErrorCode(G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(unit.SubActivityData.ActivityId, unit.SubActivityData.SubActivityId));
        }

        /// <summary>
        /// Sends the daily-claim request only if today's reward is not yet received. No redraw
        /// happens here; the section redraws when OnVisitPackReceiveDailyReward gets its event for
        /// this activity.
        /// </summary>
        private void OnClickInvitationItem(ItemUnitView itemUnitView)
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var received = actvMeta.VisitDailyRewardIsReceived(Data.ActivityId);
            if (received)
                return;
            UIHelper.CheckErrorCode(actvMeta.OnVisitPackReceiveDailyRewardReq(Data.ActivityId));
        }

        private void OnBtnThumbsUpTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIVisitLike>();
        }

        /// <summary>
        /// Opens the share popup; the room the player picks is passed to OnClickShareToRoom.
        /// </summary>
        private void OnBtnBtnInviteVisitTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UISharePopup>(new UISharePopupData()
            {
                onClick = OnClickShareToRoom
            });
        }

        private void OnClickShareToRoom(ChatRoomName roomName)
        {
            // Shares the local player's visit to the chosen chat room. The UniTask is started with
            // Forget, so this handler does not wait for it to finish.
            UIHelper.ShareVisitToChat(roomName, G.PlayerID).Forget();
        }

        /// <summary>
        /// Shows the rule text for the activity's config id; if the activity data cannot be found,
        /// nothing happens.
        /// </summary>
        private void OnBtnInfoTrigger(GameObject arg0, PointerEventData arg1)
        {
            var act = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            if (act == null)
                return;
            UIHelper.ShowActivityRuleInfo(act.cfgID);
        }
        
        /// <summary>
        /// Binds every window node by its full path from the window root; these paths must match
        /// the prefab named in UIDescribe.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoBtnInvitation = GameObject.FindByFullPath("Root/Animation/Content/BtnInvitation");
            mGoReward = GameObject.FindByFullPath("Root/Animation/Content/Reward");
            mGoPack = GameObject.FindByFullPath("Root/Animation/Content/Pack");
            mGoReceive = GameObject.FindByFullPath("Root/Animation/Content/BtnInvitation/Item/Receive");
            mGoCanReceiveEffect = GameObject.FindByFullPath("Root/Animation/Content/BtnInvitation/Item/Effect");
            mGoDiscount = GameObject.FindByFullPath("Root/Animation/Content/Pack/Discount");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Animation/Content/Pack/Btn/UIBtnPurchase");
            mGoUIActvVisitPackRewardItem = GameObject.FindByFullPath("Root/Animation/Content/Reward/Detailed/BoxGroup/UIActvVisitPackRewardItem");
            mGoPackRewardBg = GameObject.FindByFullPath("Root/Animation/Content/Pack/Packsp_reward/PackRewardBg");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mSliderRewardSlider = GameObject.GetComponent<Slider>("Root/Animation/Content/Reward/Detailed/RewardSlider");
            mChildGroupControllerBoxGroup = GameObject.GetComponent<ChildGroupController>("Root/Animation/Content/Reward/Detailed/BoxGroup");
            mGARBEZOTextRewardtitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reward/Rewardtitle");
            mGARBEZOTextRewardcondition = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reward/Rewardcondition");
            mGARBEZOTextTxtTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextInvitationDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/BtnInvitation/InvitationDesc");
            mItemUnitViewInvitationItem = GameObject.GetComponent<ItemUnitView>("Root/Animation/Content/BtnInvitation/Item/InvitationItem");
            mGARBEZOImagePackspReward = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Content/Pack/Packsp_reward");
            mGARBEZOTextPackName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Pack/PackName");
            mGARBEZOTextPackDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Pack/PackDesc");
            mLoopHorizontalScrollRectPackRewardList = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Content/Pack/PackRewardList");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Animation/Top/Role");
            mGARBEZOImagePackRewardBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Content/Pack/Packsp_reward/PackRewardBg");

            // Each call finds the node at the path, attaches a pointer-click listener, and returns
            // the node through the out field.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Btn/ThumbsUp", OnBtnThumbsUpTrigger, out mBtnThumbsUp);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Btn/Btn_InviteVisit", OnBtnBtnInviteVisitTrigger, out mBtnBtnInviteVisit);


        }

        private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();
        /// <summary>
        /// Shared buffer: RefreshVisitStageList clears it and fills it by ref, and RefreshBarItem
        /// reads entries by box index; the last entry sets the row's scale, the slider and the
        /// title.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
    }
}
