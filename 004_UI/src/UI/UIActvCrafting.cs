/*
 * Runs a crafting activity window. OnShown reads the activity id and config id from Data, follows
 * CActvOnline's ContentID to the CActvCrafting config, asks the server for best records and fills
 * the view. The craft buttons check stock and call ReqStartActivityCrafting, and mGoSpMask blocks
 * input while the request and its animation run. The CraftingPlayFinish event then plays an open
 * or skip animation sized to the best reward colour and flies the rewards to the bag button. Other
 * events refresh counts, milestones and the best-record log and marquee, and the skip-animation
 * toggle is saved per role on hide.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Red;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using alteria;

namespace UI
{
    /// <summary>
    /// Window tied to the prefab path in UIDescribe and shown through WndMgr; its UIActivityData
    /// supplies the ActivityId and CfgId that OnShown reads.
    /// </summary>
    [Identifier(1062789093)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvCrafting.prefab", "Window", UILabel.WndMgr)]
    public class UIActvCrafting : UIBase<UIActivityData>
    {
        /// <summary>
        /// Widget on the FlyRoot/FlyItem node that plays a "fly" animation with an effect chosen
        /// from the activity's online config, then reports its GameObject instance id.
        /// </summary>
        [UINodeDescribe(typeof(UIActvCrafting), "Root/Animation/Middle/FlyRoot/FlyItem")]
        private class FlyItem : UIWidget
        {
            /// <summary>
            /// Stored by PlayFly so OnAnimEnd can call it once the async animation reaches its end
            /// callback.
            /// </summary>
            Action<int> mCompleteAction;
            /// <summary>
            /// Token for the running fly animation; it is replaced on every PlayFly and cancelled
            /// on hide.
            /// </summary>
            CancellationTokenSource mAnimToken;

            private EffectDisplay mEffectDisplay;
            private UIAnimation mUIAnimation;

            public FlyItem()
            {
            }

            /// <summary>
            /// Wraps an already existing GameObject instead of loading one.
            /// </summary>
            public FlyItem(GameObject go)
            {
                GameObject = go;
            }

            public EffectDisplay EffectDisplay => mEffectDisplay;

            public UIAnimation UIAnimation => mUIAnimation;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Cancels any running fly animation before the base hide logic runs.
            /// </summary>
            protected override void OnHide()
            {
                CancelAnimToken();
                base.OnHide();
            }

            /// <summary>
            /// Removes whatever effect objects were spawned as children of the effect display.
            /// </summary>
            protected override void OnDestroyed()
            {
                EffectDisplay.gameObject.DestroyChildren();
            }

            /// <summary>
            /// Cancel, dispose, then null, so a later call finds nothing to cancel; used by both
            /// PlayFly and OnHide.
            /// </summary>
            private void CancelAnimToken()
            {
                if (mAnimToken != null)
                {
                    mAnimToken.Cancel();
                    mAnimToken.Dispose();
                    mAnimToken = null;
                }
            }

            /// <summary>
            /// Sets the effect key only when the online config exists, otherwise the previous key
            /// stays; any earlier animation is cancelled so at most one completion callback is
            /// pending.
            /// </summary>
            public void PlayFly(int cfgID, Action<int> completeAction)
            {
                var onlineCfg = CActvOnline.I(cfgID);
                if(onlineCfg!=null)
                {
                    // Takes the first entry of ActvPrefab, so that list must have at least one
                    // item.
                    EffectDisplay.DisplayKey = onlineCfg.ActvPrefab[0];
                }
                mCompleteAction = completeAction;

                CancelAnimToken();
                mAnimToken = new CancellationTokenSource();
                UIAnimation.PlayAnimAsync("fly", mAnimToken.Token, OnAnimEnd).Forget();
            }

            private void OnAnimEnd()
            {
                // The instance id lets the caller tell which fly item finished.
                mCompleteAction?.Invoke(mGo.GetInstanceID());
            }

            private void OnAutoLoad()
            {
                mEffectDisplay = mGo.GetComponent<EffectDisplay>("");
                mUIAnimation = mGo.GetComponent<UIAnimation>("");
            }
        }

        /// <summary>
        /// One row of the best-record list, filled through BindLogItemData when the log child group
        /// refreshes.
        /// </summary>
        [UINodeDescribe(typeof(UIActvCrafting), "Root/Animation/Middle/Log/BtnLogList/TipDesc/FloatDesc/BG/Content/LogItem")]
        private class LogItem : UIWidget
        {
            private GARBEZOText mTextLog;
            private GARBEZOText mTextLogName;

            public LogItem()
            {
            }

            public LogItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextLog => mTextLog;

            public GARBEZOText TextLogName => mTextLogName;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The player name is loaded async into mTextLogName; only in the callback is the line
            /// built from that name, the item's localized name and the quantity with thousands
            /// separators, e.g. 12345 becomes "12,345". With no item config the log text keeps
            /// whatever it held.
            /// </summary>
            public void BindData(ServerActivityCraftingBestRecordItem serverBestRecord)
            {
                UIHelper.ShowPlayerBasicCacheInfo(serverBestRecord.playerId, mTextLogName,null,null,null,"",true, cache => {                
                    var item = CItem.I(serverBestRecord.itemCfgId);
                    if (item != null)
                    {
                        var itemName = LocalizationMgr.Get(item.Name);
                        // Reads mTextLogName.text, so it must stay inside the callback that runs
                        // after the name is filled in.
                        mTextLog.text = LocalizationMgr.Format("Text_Actv_Super_Reward_tips", mTextLogName.text, itemName, serverBestRecord.num.ThreeDigitsCommaSeparated());
                    }             

                });
             

            }

            private void OnAutoLoad()
            {
                mTextLog = mGo.GetComponent<GARBEZOText>("");
                mTextLogName = mGo.GetComponent<GARBEZOText>("LogName");
            }
        }

        /// <summary>
        /// One milestone reward slot: it shows the reward, how many crafts it needs and whether it
        /// was received, and clicking either claims it or shows its contents.
        /// </summary>
        [UINodeDescribe(typeof(UIActvCrafting), "Root/Animation/OtherReward/Detailed/BoxGroup/Item")]
        private class UIActvCraftingBoxSlotItem : UIWidget
        {
            /// <summary>
            /// The activity and sub-activity ids are kept so the refresh event handler can ignore
            /// other slots.
            /// </summary>
            long mActivityID;
            int mSubActivityID;

            private GameObject mGoReceive;
            private GARBEZOText mGARBEZOTextNum;
            private ItemUnitView mItemUnitViewUIItemTemplate;

            public UIActvCraftingBoxSlotItem()
            {
            }

            public UIActvCraftingBoxSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoReceive => mGoReceive;

            public GARBEZOText GARBEZOTextNum => mGARBEZOTextNum;

            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            protected override void OnLoad()
            {
                OnAutoLoad();
                // Routes the item icon's click to the claim-or-tip logic.
                mItemUnitViewUIItemTemplate.onClick = OnBtnIconTrigger;
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();

                // Registered with this as owner so the single UnregisterEvent(this) call removes
                // it.
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Adds a red point keyed by activity and sub-activity, draws the reward by RewardID,
            /// sets the received marker from ActivityMeta and shows NeedTime, the craft count the
            /// milestone requires.
            /// </summary>
            public void BindData(long activityID, int subActivityID)
            {
                mGo.AddRedPoint(RedPointType.Activity, activityID, subActivityID, redPointMode: RedPointMode.Point);

                mActivityID = activityID;
                mSubActivityID = subActivityID;

                // The config is used without a null check, so every bound sub-activity id must
                // exist in CActvCraftingOtherReward.
                var craftingOtherRewardCfg = CActvCraftingOtherReward.I(mSubActivityID);
                mItemUnitViewUIItemTemplate.Refresh(craftingOtherRewardCfg.RewardID);

                mGoReceive.SetActive(G.Player.GetMeta<ActivityMeta>().GetSubActivityReceived(mActivityID, mSubActivityID));

                mGARBEZOTextNum.text = craftingOtherRewardCfg.NeedTime.ThreeDigitsCommaSeparated();
            }

            /// <summary>
            /// The event carries any sub-activity, so only the matching activity and sub-activity
            /// pair updates this slot's received marker.
            /// </summary>
            private void OnRefreshSubActivityUI(long activityID, int subActivityID)
            {
                if (activityID != mActivityID || mSubActivityID != subActivityID)
                {
                    return;
                }

                mGoReceive.SetActive(G.Player.GetMeta<ActivityMeta>().GetSubActivityReceived(mActivityID, mSubActivityID));
            }

            /// <summary>
            /// If the claim check succeeds the reward is requested and any returned code goes
            /// through CheckErrorCode; otherwise a bubble tip anchored above the icon lists the
            /// reward.
            /// </summary>
            private void OnBtnIconTrigger(ItemUnitView itemUnitView)
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                if (activityMeta.CheckCanReceiveActivityReward(mActivityID, mSubActivityID) ==GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.CheckErrorCode(activityMeta.ReceiveActivityReward(mActivityID, mSubActivityID));                   
                }
                else
                {
                    var craftingOtherRewardCfg = CActvCraftingOtherReward.I(mSubActivityID);
                    var itemIconRectTransform = itemUnitView.iconImage.transform as RectTransform;
                    WndMgr.Show<UIBubbleTip>(new BubbleTipData()
                    {
                        title = "",
                        arrowDir = ArrowDir.Down,
                        rectTransform = itemIconRectTransform,
                        rewardID = craftingOtherRewardCfg.RewardID,
                    });
                }                
            }

            private void OnAutoLoad()
            {
                mGoReceive = mGo.FindByFullPath("Receive");
                mGARBEZOTextNum = mGo.GetComponent<GARBEZOText>("Num");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            }
        }

        /// <summary>
        /// mActivityId is the runtime activity id; mActivityCfgId is the CActvOnline config id used
        /// for rules and lookups.
        /// </summary>
        long mActivityId;
        int mActivityCfgId;
        /// <summary>
        /// Key into CActvCrafting, taken from the online config's ContentID.
        /// </summary>
        int mContentID;
        /// <summary>
        /// From the online config's RankID; the rank button only opens a rank when this is above
        /// zero.
        /// </summary>
        int mRankType;
        /// <summary>
        /// Reward ids from the crafting config's RewardGroup, used to build the probability list.
        /// </summary>
        IReadOnlyList<int> mCraftingCfgIDs;
        /// <summary>
        /// Milestone ids from OtherRewardGroup, set by ShowBoxItemInfos and read by
        /// ShowCraftingInfo and BindBoxItemData.
        /// </summary>
        IReadOnlyList<int> mCraftingOtherCfgIDs;
        /// <summary>
        /// Lazily built probability tuples (item id, count, weight text), reset to null on every
        /// show.
        /// </summary>
        IReadOnlyList<(int, int, string)> mCraftingProbs;

        /// <summary>
        /// Best records in reverse of the order the meta returns them; index 0 feeds the marquee.
        /// </summary>
        private List<ServerActivityCraftingBestRecordItem> mServerBestRecords = new List<ServerActivityCraftingBestRecordItem>();

        /// <summary>
        /// Craft count recorded by the last ShowCraftingInfo, reset to zero on show.
        /// </summary>
        long mOldScore;
        UIBtnGift mUIBtnGift;
        ActvRank mActvRank;
        ActvRank mLocalServerActvRank;
        UIBtnProperty mUIBtnProperty;
        DailyGift mDailyGift;

        /// <summary>
        /// Animation names passed to UIAnimation; Open and SkipOpen also select the effect key in
        /// PlayAnim, Reset selects none.
        /// </summary>
        private const string ACTV_CRAFTING_ANIM_OPEN = "Open";
        private const string ACTV_CRAFTING_ANIM_RESET = "Reset";
        private const string ACTV_CRAFTING_ANIM_SKIP = "SkipOpen";

        /// <summary>
        /// Player-pref key, stored per role, for the skip-animation toggle.
        /// </summary>
        private const string ACTV_CRAFTING_JUMP_ANIM_STATE = "Actv_Crafting_Jump";
        /// <summary>
        /// mJumpAnim is the live toggle; mOriJumpAnim is the value loaded on show, compared on hide
        /// so the pref is written only when it changed.
        /// </summary>
        private bool mJumpAnim = false;
        private bool mOriJumpAnim = false;

        /// <summary>
        /// Token for the main crafting animation; cancelled before a new one and on hide.
        /// </summary>
        CancellationTokenSource mAnimToken;

        protected GameObject mGoTime;
        protected GameObject mGoInfo;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoItem;
        protected GameObject mGoFlyContent;
        protected GameObject mGoBtnRandomReward;
        protected GameObject mGoTipDesc;
        protected GameObject mGoLogItem;
        protected GameObject mGoLog;
        protected GameObject mGoLogViewport;
        protected GameObject mGoOtherReward;
        protected GameObject mGoMiddle;
        protected GameObject mGoBottom;
        protected GameObject mGoJumpState;
        protected GameObject mGoSpMask;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvRank;
        protected GameObject mGoActvRankLocal;
        protected GARBEZOImage mGARBEZOImageBG;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtNum;
        protected Slider mSliderSlider;
        protected ChildGroupController mChildGroupControllerBoxGroup;
        protected GARBEZOText mTextCostNum;
        protected GARBEZOText mTextHaveNum;
        protected UIAnimation mUIAnimationBag;
        protected ChildGroupController mChildGroupLog;
        protected GARBEZOText mTextMarqueeText;
        protected GARBEZOText mTextMarqueeName;
        protected UIAnimation mUIAnimation;
        protected EffectDisplay mEffectDisplay;
        protected GARBEZOImage mImageConsumeIcon;
        protected GARBEZOImage mImageBottomBg;
        protected GARBEZOImage mImageBox1;
        protected GARBEZOImage mImageBox2;
        protected GameObject mBtnInfo;
        protected GameObject mBtnProb;
        protected GameObject mBtnBtnCraft;
        protected GameObject mBtnRandomReward;
        protected GameObject mBtnLogList;
        protected GameObject mBtnJump;
        protected GameObject mBtnOpenAll;

        /// <summary>
        /// Resolves nodes first, because the widget wrappers and child group callbacks need them;
        /// each RefreshChildCount later calls the bind callbacks per index.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mActvRank = (ActvRank)WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
            mLocalServerActvRank = (ActvRank)WidgetContainer.AddSingle<ActvRank>(mGoActvRankLocal);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mChildGroupControllerBoxGroup.AddRefreshBarEvent<UIActvCraftingBoxSlotItem>(BindBoxItemData);
            mChildGroupLog.AddRefreshBarEvent<LogItem>(BindLogItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;

            // Log and tip stay hidden until the best-record event shows the log for a non-empty
            // result.
            mGoLog.SetActive(false);

            mGoTipDesc.SetActive(false);

            // Async request; results arrive through OnPullServerCraftingBestRecords.
            G.Player.GetMeta<ActivityMeta>().ReqPullServerActivityCraftingBestRecords(mActivityId);

            mActivityCfgId = Data.CfgId;
            var cfg = CActvOnline.I(mActivityCfgId);
            mContentID = cfg.ContentID; ;
            mRankType = cfg.RankID;
            // These lookups are unchecked, so the online config and crafting config must exist for
            // the activity.
            var gachaCfg = CActvCrafting.I(mContentID);
            var craftingRewardIndxID = gachaCfg.RewardGroup;
            mCraftingCfgIDs = CActvCraftingReward.Instance.ContentIndexIds[craftingRewardIndxID].Vals;
            // Clears the probability cache because this show may be for a different activity.
            mCraftingProbs = null;
            mOldScore = 0;

            // Defaults to false, meaning full animations, when the role has no stored value.
            mOriJumpAnim = GamePlayerPrefs.GetBoolByRole(ACTV_CRAFTING_JUMP_ANIM_STATE, false);
            mJumpAnim = mOriJumpAnim;

            // Plays the reset animation before the view is filled, which also clears the effect
            // key.
            PlayAnim(ACTV_CRAFTING_ANIM_RESET);
            RefreshView();

            //红点处理
            mBtnBtnCraft.AddRedPoint(RedPointType.ActivityCrafting, mActivityId, redPointMode: RedPointMode.Point);
            mBtnOpenAll.AddRedPoint(RedPointType.ActivityCrafting, mActivityId, redPointMode: RedPointMode.Point);

        }
       
        /// <summary>
        /// Hides the child widgets, stops the countdown, kills marquee tweens, saves the toggle and
        /// cancels the animation so nothing keeps running on a hidden window.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mActvRank.Hide();
            UIHelper.StopTiming(mGARBEZOTextTime);
            mTextMarqueeText.transform.DOKill();
            // Writes the pref only if the player flipped the toggle during this show.
            if (mJumpAnim != mOriJumpAnim)
            {
                GamePlayerPrefs.SetByRole(ACTV_CRAFTING_JUMP_ANIM_STATE, mJumpAnim);
            }

            CancelAnimToken();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Global click hook used to close the record tip when the player clicks elsewhere.
            EventTriggerListener.onClickAny.AddListener(OnClickAny);

            // Events from ActivityMeta and storage; each handler filters on the activity id or the
            // consume item id.
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityCraftingUI, OnRefreshActivityCraftingUI, this);
            EventMgr.I.RegisterEvent<long, List<int>>(TEventType.CraftingPlayFinish, OnCraftingFinish, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnPullServerCraftingBestRecords, OnPullServerCraftingBestRecords, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, long,string>(TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Only refreshes the count text when the crafting consume item is among the changed ids.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            var gachaCfg = CActvCrafting.I(mContentID);
            if (gachaCfg != null)
            {
                if (updateItemCfgIDs.Contains(gachaCfg.Consume))
                {
                    ShowCraftingItemNum();
                }
            }
        }

       /// <summary>
       /// Same check for resource changes, since the consume id may be tracked as a resource rather
       /// than a stored item.
       /// </summary>
       private void OnResChanged(int resID, long count,string reason)
        {
            var gachaCfg = CActvCrafting.I(mContentID);
            if (gachaCfg != null)
            {
                if (resID == gachaCfg.Consume)
                {
                    ShowCraftingItemNum();
                }
            }
        }

        /// <summary>
        /// Fills base info, gift, daily gift and ranks; when the activity has ended for the player
        /// the middle, milestone, random reward and bottom areas are hidden. Optional images are
        /// hidden when their display key is empty.
        /// </summary>
        private void RefreshView()
        {
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime, null, mEffectDisplayRole);
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mActvRank.ShowRank(mActivityId);
            var isMyActivityEnd = G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            mGoMiddle.SetActive(!isMyActivityEnd);
            mGoOtherReward.SetActive(!isMyActivityEnd);
            mGoBtnRandomReward.SetActive(!isMyActivityEnd);
            mGoBottom.SetActive(!isMyActivityEnd);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
            var gachaItemCfg = CActvCrafting.I(mContentID);

            if (gachaItemCfg != null)
            {
                // activeSelf right after SetActive holds the value just set, so it doubles as the
                // "key present" test.
                mImageBottomBg.gameObject.SetActive(!string.IsNullOrEmpty(gachaItemCfg.DKBottomBg));
                if (mImageBottomBg.gameObject.activeSelf)
                {
                    UIHelper.SetImageWithDisplayKey(mImageBottomBg, gachaItemCfg.DKBottomBg);
                }

                mImageBox1.gameObject.SetActive(!string.IsNullOrEmpty(gachaItemCfg.DKBoxImgClose));
                if (mImageBox1.gameObject.activeSelf)
                {
                    UIHelper.SetImageWithDisplayKey(mImageBox1, gachaItemCfg.DKBoxImgClose);
                }

                mImageBox2.gameObject.SetActive(!string.IsNullOrEmpty(gachaItemCfg.DKBoxImgOpen));
                if (mImageBox2.gameObject.activeSelf)
                {
                    UIHelper.SetImageWithDisplayKey(mImageBox2, gachaItemCfg.DKBoxImgOpen);
                }

                var itemCfg = CItem.I(gachaItemCfg.Consume);
                if (itemCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageConsumeIcon, itemCfg.DKIcon);
                }

                // Second rank widget, given the config's ServerRank as an extra argument.
                mLocalServerActvRank.ShowRank(mActivityId, gachaItemCfg.ServerRank);
            }

            // ShowBoxItemInfos must run before ShowCraftingInfo, because the latter loops over
            // mCraftingOtherCfgIDs.
            ShowBoxItemInfos();
            ShowCraftingInfo();
            RefreshJumpState();
        }

        private void RefreshJumpState()
        {
            // The checkmark image is visible when animations are set to be skipped.
            mGoJumpState.SetActive(mJumpAnim);
        }

        private void OnRefreshActivityCraftingUI(long activityId)
        {
            // The event is raised for any activity, so only this window's activity refreshes it.
            if (activityId != mActivityId)
            {
                return;
            }

            ShowCraftingInfo();
        }

        /// <summary>
        /// Picks the highest RewardColor among results, counting missing configs as 0 and an empty
        /// list as 0; e.g. colours 2, 4 and 3 give 4. Skip or full animation follows the toggle,
        /// and the rewards fly only from the animation's completion callback.
        /// </summary>
        private void OnCraftingFinish(long activityId, List<int> cfgIDs)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            int maxColor = cfgIDs.Count > 0 ? cfgIDs.Max(cfgID => CActvCraftingReward.I(cfgID)?.RewardColor ?? 0) : 0;
            PlayAnim(mJumpAnim ? ACTV_CRAFTING_ANIM_SKIP : ACTV_CRAFTING_ANIM_OPEN, maxColor, () =>
            {
                FlyRewardItems(cfgIDs);
            });
        }

        /// <summary>
        /// 刷新充能值相关信息显示
        /// </summary>
        private void ShowCraftingInfo()
        {
            // Without activity data the counts, slider and text keep their previous values.
            ActivityItem activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem == null)
            {
                return;
            }

            ShowCraftingItemNum();

            var gachaCfg = CActvCrafting.I(mContentID);
            // Milestone total for the group from ContentIndexMaxNum; craftData missing counts as
            // zero crafts.
            int totalCount = CActvCraftingOtherReward.Instance.ContentIndexMaxNum[gachaCfg.OtherRewardGroup];
            var craftTimes = activityItem.craftData?.totalCount ?? 0;
            var craftTimesStr = craftTimes.ThreeDigitsCommaSeparated();

            // At or past the total the slider is full and the text shows the real count, e.g. 120
            // crafts with a total of 100 shows "120/100".
            if (craftTimes >= totalCount)
            {
                var countStr = totalCount.ThreeDigitsCommaSeparated();
                mSliderSlider.value = 1;
                mGARBEZOTextTxtNum.text = craftTimesStr + "/" + countStr;
            }
            else
            {
             
                var totalCountStr = totalCount.ThreeDigitsCommaSeparated();
                mGARBEZOTextTxtNum.text = craftTimesStr + "/" + totalCountStr;

                // The pooled list goes back to the pool when listObj is disposed at the end of
                // this block.
                using var listObj = ListPool<int>.Get(out var rangeList);
                for (int i = 0; i < mCraftingOtherCfgIDs.Count; i++)
                {
                    var craftingCfg = CActvCraftingOtherReward.I(mCraftingOtherCfgIDs[i]);
                    rangeList.Add(craftingCfg.NeedTime);
                }

                // The fill comes from the helper, given the NeedTime thresholds in group order, so
                // uneven milestone gaps can map to even slider segments.
                mSliderSlider.value = UIHelper.CalculateStageFillAmount(craftTimes, rangeList);
            }
            mOldScore = craftTimes;
        }

        private void ShowCraftingItemNum()
        {
            var gachaCfg = CActvCrafting.I(mContentID);
            if (gachaCfg != null)
            {
                // Counts only white-quality stock of the consume item; the text shows stock owned
                // and the cost of one craft.
                var itemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(gachaCfg.Consume, ItemQualityType.White, true);
                mTextHaveNum.text = LocalizationMgr.Format("Text_Count", UIHelper.ThreeDigitsCommaSeparated(itemNum));
                mTextCostNum.text = LocalizationMgr.Format("Text_Actv_Need_Item_Count", UIHelper.ThreeDigitsCommaSeparated(gachaCfg.ItemNum));
            }
        }

        /// <summary>
        /// Adds up what each result yields per item id: the reward's ItemNum plus one Product per
        /// result with a config. E.g. two results both giving 5 of item 10 produce {10: 10,
        /// Product: 2}.
        /// </summary>
        private void FlyRewardItems(List<int> cfgIDs)
        {
            // The items fly out from the random-reward button's world position.
            UIResourceFly.FlyPositionData start = new UIResourceFly.FlyPositionData { pos = mBtnRandomReward.transform.position };

            var counts = new Dictionary<int, long>();
            foreach (var id in cfgIDs)
            {
                var rewardCfg = CActvCraftingReward.I(id);
                if (rewardCfg != null)
                {
                    counts[rewardCfg.ItemID] = counts.GetValueOrDefault(rewardCfg.ItemID, 0) + rewardCfg.ItemNum;

                    var actvCfg = CActvCrafting.I(mContentID);
                    if (actvCfg != null)
                    {
                        counts[actvCfg.Product] = counts.GetValueOrDefault(actvCfg.Product, 0) + 1;
                    }
                }
            }

            // After the flight the bag icon plays its "bag" animation, if the node was found.
            UIResourceFly.FlyGroupItem(counts.Select(kv => (kv.Key, kv.Value)).ToList(), default, start, () =>
            {
                if (mUIAnimationBag != null)
                {
                    mUIAnimationBag.PlayAnimAsync("bag").Forget();
                }
            }, null, "Actv");
        }

        /// <summary>
        /// 刷新箱子奖励项显示
        /// </summary>
        private void ShowBoxItemInfos()
        {
            // Stores the milestone ids and sets the slot count; the controller then calls
            // BindBoxItemData for each index.
            var gachaCfg = CActvCrafting.I(mContentID);
            var otherRewardGroupID = gachaCfg.OtherRewardGroup;
            mCraftingOtherCfgIDs = CActvCraftingOtherReward.Instance.ContentIndexIds[otherRewardGroupID].Vals;
            mChildGroupControllerBoxGroup.RefreshChildCount(mCraftingOtherCfgIDs.Count);
        }

        private void BindBoxItemData(int index, UIActvCraftingBoxSlotItem model)
        {
            // Guards against indexes outside the current id list.
            if (index < 0 || index >= mCraftingOtherCfgIDs.Count)
            {
                return;
            }

            model.BindData(mActivityId, mCraftingOtherCfgIDs[index]);
        }

        private void BindLogItemData(int index, LogItem model)
        {
            // Same guard for the log list, which may shrink when records are reloaded.
            if (index < 0 || index >= mServerBestRecords.Count)
            {
                return;
            }
            
            model.BindData(mServerBestRecords[index]);            
        }


        /// <summary>
        /// Returns the first NeedTime greater than count, in group order, or the group maximum when
        /// none is; e.g. thresholds 10, 30, 50 with count 30 give 50, and count 60 gives the
        /// maximum.
        /// </summary>
        private int GetNextOtherRewardCount(int groupID, int count)
        {
            foreach (int id in CActvCraftingOtherReward.Instance.ContentIndexIds[groupID].Vals)
            {
                var craftingOtherRewardCfg = CActvCraftingOtherReward.I(id);
                if (count < craftingOtherRewardCfg.NeedTime)
                {
                    return craftingOtherRewardCfg.NeedTime;
                }
            }

            return CActvCraftingOtherReward.Instance.ContentIndexMaxNum[groupID];
        }
        /// <summary>
        /// Marquee scroll speed in local units per second.
        /// </summary>
        float speed = 120;
        /// <summary>
        /// Refills the record list, shows the log only when there are records, rebuilds the rows
        /// and restarts the marquee from the first record.
        /// </summary>
        private void OnPullServerCraftingBestRecords(long acvtivityId)
        {
            if (acvtivityId != mActivityId)
            {
                return;
            }

            var records = G.Player.GetMeta<ActivityMeta>().GetCraftingServerBestRecords(acvtivityId);
            var recordsCount = records?.Count ?? 0;
            mGoLog.SetActive(recordsCount > 0);

            mServerBestRecords.Clear();
            if (records != null)
            {
                mServerBestRecords.AddRange(records);
                mServerBestRecords.Reverse();
            }
            
          
            // recordsCount equals mServerBestRecords.Count here, since both come from the same
            // records.
            mChildGroupLog.RefreshChildCount(recordsCount);

            // Kills the old tween so two marquee loops never move the same text.
            mTextMarqueeText.transform.DOKill();
            mGoLogViewport.SetActive(recordsCount > 0);
            if (mServerBestRecords.Count > 0)
            {
                var serverBestRecord = mServerBestRecords[0];
                // The marquee is set up inside the name callback because its text, and so its
                // width, depends on the loaded player name.
                UIHelper.ShowPlayerBasicCacheInfo(serverBestRecord.playerId, mTextMarqueeName,null,null,null,"",true, 
                                                  cache =>
                                                    {
                                                        var item = CItem.I(serverBestRecord.itemCfgId);
                                                        if (item != null)
                                                        {
                                                            var itemName = LocalizationMgr.Get(item.Name);
                                                            mTextMarqueeText.text = LocalizationMgr.Format("Text_Actv_Super_Reward_tips", mTextMarqueeName.text, itemName, serverBestRecord.num.ThreeDigitsCommaSeparated());

                                                            // 计算动画时间
                                                            float textWidth = mTextMarqueeText.preferredWidth; // 文本实际宽度
                                                            float viewportWidth = ((RectTransform)mGoLogViewport.transform).rect.width;   // 容器可见宽度
                                                            float startX = viewportWidth; // 起始位置
                                                            float endX = -textWidth; // 结束位置

                                                            // 重置初始位置
                                                            mTextMarqueeText.transform.localPosition = new Vector3(startX, 0, 0);

                                                            // Time to cross viewport plus text; e.g. a 600-wide
                                                            // viewport and 600-wide text at 120 give 10 seconds.
                                                            float duration = (viewportWidth + textWidth) / speed;

                                                            // Loops forever with a restart at the right edge and
                                                            // linear motion, until DOKill on hide or reload.
                                                            mTextMarqueeText.transform.DOLocalMoveX(endX, duration).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                                                        }
                                                    });
                
               
               
            }
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnProbTrigger(GameObject go, PointerEventData data)
        {
            // Built once per show from mCraftingCfgIDs, then reused on later clicks.
            if (mCraftingProbs == null)
            {
                var probList = new List<(int itemID, int count, string weightStr)>(mCraftingCfgIDs.Count);
                foreach (int id in mCraftingCfgIDs)
                {
                    CActvCraftingRewardCfg craftingRewardItemCfg = CActvCraftingReward.I(id);
                    probList.Add((craftingRewardItemCfg.ItemID, craftingRewardItemCfg.ItemNum, craftingRewardItemCfg.WeighStr));
                }
                mCraftingProbs = probList;
            }
            // The probability list is shown in the lucky-wheel probability window.
            WndMgr.Show<UIActvLuckyWheelProb>(new UIActvLuckyWheelProbData { Probs = mCraftingProbs });
        }

        private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            // Opens the rank only when the online config sets a rank id.
            if (mRankType > 0)
            {
                UIHelper.ShowActivityRank(mActivityId);
            }
        }
        
        private void OnBtnRandomRewardTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowCraftingRewardRecords(mActivityId);
        }

        private void OnBtnLogListTrigger(GameObject go, PointerEventData data)
        {
            // Toggles the record list tip.
            mGoTipDesc.SetActive(!mGoTipDesc.activeSelf);
        }

        private void OnBtnJumpTrigger(GameObject go, PointerEventData data)
        {
            // Only flips the in-memory flag; OnHidden saves it.
            mJumpAnim = !mJumpAnim;
            RefreshJumpState();
        }

        /// <summary>
        /// Requires enough items for at least one craft before working out how many crafts the
        /// whole stock covers.
        /// </summary>
        private void OnBtnOpenAllTrigger(GameObject go, PointerEventData data)
        {
            var gachaCfg = CActvCrafting.I(mContentID);
            if (!G.Player.GetMeta<StorageMeta>().CheckItemEnough(gachaCfg.Consume, gachaCfg.ItemNum))
            {
                return;
            }

            StartCrafting(true);
        }

        /// <summary>
        /// Single craft; stops silently when one craft's cost is not in stock.
        /// </summary>
        private void OnBtnBtnCraftTrigger(GameObject go, PointerEventData data)
        {
            var gachaCfg = CActvCrafting.I(mContentID);
            if (!G.Player.GetMeta<StorageMeta>().CheckItemEnough(gachaCfg.Consume, gachaCfg.ItemNum))
            {
                return;
            }

            StartCrafting(false);
        }

        /// <summary>
        /// Any click closes the tip, except a click on the log button, so that button's own toggle
        /// is not undone here.
        /// </summary>
        private void OnClickAny(GameObject go, PointerEventData data)
        {
            if (go.GetInstanceID() == mBtnLogList.gameObject.GetInstanceID())
            {
                return;
            }

            mGoTipDesc.SetActive(false);
        }

        /// <summary>
        /// count is 1, or with useAll the white stock divided by ItemNum and floored, e.g. 25 items
        /// at 10 each give 2; ItemNum must be positive. On success the mask stays up and PlayAnim
        /// clears it when the result animation ends; on failure it is cleared and the error shown.
        /// </summary>
        private void StartCrafting(bool useAll)
        {
            var cfg = CActvCrafting.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            int count = 1;
            if (useAll)
            {
                count = (int)(G.Player.GetMeta<StorageMeta>().GetItemNum(cfg.Consume, ItemQualityType.White, true) / cfg.ItemNum);
            }

            if (count <= 0)
            {
                return;
            }

            mGoSpMask.SetActive(true);
            var res = G.Player.GetMeta<ActivityMeta>().ReqStartActivityCrafting(mActivityId, count);
            if (!res)
            {
                mGoSpMask.SetActive(false);
                UIHelper.PopErrCodeTips(res);
            }
        }

        private void CancelAnimToken()
        {
            if (mAnimToken != null)
            {
                mAnimToken.Cancel();
                mAnimToken.Dispose();
                mAnimToken = null;
            }
        }

        /// <summary>
        /// Does nothing when the animation node is missing. The effect key is cleared and then set
        /// from the animation name and quality, with Reset giving no effect. The input mask stays
        /// up until either callback of PlayAnimAsync runs; the first one also runs the caller's
        /// action.
        /// </summary>
        private void PlayAnim(string animID, int quality = 0, Action action = null)
        {
            if (mUIAnimation != null)
            {
                // Blanking the key first means the next assignment always moves from an empty key.
                mEffectDisplay.DisplayKey = string.Empty;
                mEffectDisplay.DisplayKey = animID switch
                {
                    ACTV_CRAFTING_ANIM_OPEN => GameCommon.Const.ActivityConst.GetActivityCraftingEffect(quality),
                    ACTV_CRAFTING_ANIM_SKIP => GameCommon.Const.ActivityConst.GetActivityCraftingShortEffect(quality),
                    _ => string.Empty,
                };

                CancelAnimToken();
                mAnimToken = new CancellationTokenSource();
                mGoSpMask.SetActive(true);
                mUIAnimation.PlayAnimAsync(animID, mAnimToken.Token, () =>
                {
                    action?.Invoke();
                    mGoSpMask.SetActive(false);
                }, () =>
                {
                    mGoSpMask.SetActive(false);
                }).Forget();
            }
        }

        /// <summary>
        /// Binds fixed prefab paths to fields; each AddListener wires a click handler and outputs
        /// the button's GameObject for red points and click checks.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoInfo = GameObject.FindByFullPath("Root/Animation/Top/Info");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoItem = GameObject.FindByFullPath("Root/Animation/OtherReward/Detailed/BoxGroup/Item");
            mGoFlyContent = GameObject.FindByFullPath("Root/Animation/Middle/FlyRoot/FlyContent");
            mGoBtnRandomReward = GameObject.FindByFullPath("Root/Animation/BtnRandomReward");
            mGoTipDesc = GameObject.FindByFullPath("Root/Animation/Middle/Log/BtnLogList/TipDesc");
            mGoLogItem = GameObject.FindByFullPath("Root/Animation/Middle/Log/BtnLogList/TipDesc/FloatDesc/BG/Content/LogItem");
            mGoLog = GameObject.FindByFullPath("Root/Animation/Middle/Log");
            mGoLogViewport = GameObject.FindByFullPath("Root/Animation/Middle/Log/LogViewport");
            mGoOtherReward = GameObject.FindByFullPath("Root/Animation/OtherReward");
            mGoMiddle = GameObject.FindByFullPath("Root/Animation/Middle");
            mGoBottom = GameObject.FindByFullPath("Root/Animation/Bottom");
            mGoJumpState = GameObject.FindByFullPath("Root/Animation/Middle/Jump/Btn/Img");
            mGoSpMask = GameObject.FindByFullPath("Root/Sp_Mask");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoActvRank = GameObject.FindByFullPath("Root/Animation/Top/ActvRank");
            mGoActvRankLocal = GameObject.FindByFullPath("Root/Animation/Top/ActvRankLocal");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/OtherReward/txt _num");
            mSliderSlider = GameObject.GetComponent<Slider>("Root/Animation/OtherReward/Detailed/Slider");
            mChildGroupControllerBoxGroup = GameObject.GetComponent<ChildGroupController>("Root/Animation/OtherReward/Detailed/BoxGroup");
            mTextCostNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/txt_cost");
            mTextHaveNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Temp/Counts/txt ");
            mUIAnimationBag = GameObject.GetComponent<UIAnimation>("Root/Animation/BtnRandomReward/Icon");
            mChildGroupLog = GameObject.GetComponent<ChildGroupController>("Root/Animation/Middle/Log/BtnLogList/TipDesc/FloatDesc/BG/Content");
            mTextMarqueeText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Log/LogViewport/MarqueeText");
            mTextMarqueeName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Log/LogViewport/MarqueeText/MarqueeName");
            mUIAnimation = GameObject.GetComponent<UIAnimation>("Root/Animation/Middle/FlyRoot/AnimRoot");
            mEffectDisplay = GameObject.GetComponent<EffectDisplay>("Root/Animation/Middle/Effect");
            mImageConsumeIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Middle/Temp/icon");
            mImageBottomBg = GameObject.GetComponent<GARBEZOImage>("Root/BottomBg");
            mImageBox1 = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Middle/FlyRoot/FlyItem/Box1");
            mImageBox2 = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Middle/FlyRoot/FlyItem/Box2");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Prob", OnBtnProbTrigger, out mBtnProb);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnCraft", OnBtnBtnCraftTrigger, out mBtnBtnCraft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnRandomReward", OnBtnRandomRewardTrigger, out mBtnRandomReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Middle/Log/BtnLogList", OnBtnLogListTrigger, out mBtnLogList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Middle/Jump/Btn", OnBtnJumpTrigger, out mBtnJump);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnOpenAll", OnBtnOpenAllTrigger, out mBtnOpenAll);
        }
    }
}
