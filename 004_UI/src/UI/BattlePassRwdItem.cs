/*
 * Shows one reward slot on a reward track and handles clicks on it, in three modes: activity
 * sub-rewards, growth fund rewards and battle pass score rewards. Each public Bind method stores
 * its inputs in fields, sets mFromType and calls the matching refresh method. That method toggles
 * the received, lock and claimable-effect overlays (and, in score mode, the double overlay) and
 * redraws the item view. Clicks on the Lock and Effect objects go through OnBtnLockTrigger and
 * OnBtnEffectTrigger, which dispatch on mFromType, so a Bind call must come before any click.
 * Claim paths check local state first and open a purchase popup when the paid tier is not bought;
 * otherwise they send a claim request and show an error tip on failure.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(uiPath= "Assets/Res/UI/Prefab/Activity/BattlePassRwdItem.prefab")]
    public class BattlePassRwdItem : UIWidget
    {
        private long mActivityId;
        private UISubActivityData mSubActivityData;
        private int mGrowthFundID;
        private long mGiftID;
        private alteria.EndowItemData mEndowItemData;
        /// <summary>
        /// Free or Pack tier; it decides which received flag of the sub-activity data is read and
        /// which purchase check guards a claim.
        /// </summary>
        private BattlePassRwdItemType mRwdItemType;
        /// <summary>
        /// Only read in normal mode; when false, the three status overlays stay hidden and only the
        /// item is drawn.
        /// </summary>
        private bool mNeedStatus;
        private alteria.ActivityBattlePassScoreRewardType mRewardType;
        /// <summary>
        /// Set by every Bind method and read by both click dispatchers. Fields that belong to other
        /// modes are not cleared on rebind, so they keep their old values.
        /// </summary>
        private BattlePassRwdItemFromType mFromType;
        private GameObject mGoReceive;
        private GameObject mGoLock;
        private GameObject mGoEffect;
        private GameObject mGoDouble;
        private ItemUnitView mItemUnitView;
        private GameObject mBtnLock;
        private GameObject mBtnEffect;
        protected override void OnLoad()
        {
            // Resolves the child objects and wires the click listeners; every refresh method
            // depends on these fields, so this must run before any Bind.
            OnAutoLoad();
        }

        public void BindData(long activityId, UISubActivityData subActivityData, alteria.EndowItemData endowItem,BattlePassRwdItemType iType,bool needStatus = true)
        {
            mFromType = BattlePassRwdItemFromType.Normal;
            
            mActivityId = activityId;
            mSubActivityData = subActivityData;
            mEndowItemData = endowItem;
            mRwdItemType = iType;
            mNeedStatus = needStatus;
            RefreshView();
        }

        private void RefreshView()
        {
            // Free reads Received and Pack reads BattlePassReceived; any other item type counts as
            // not received.
            var received = mRwdItemType switch
            {
                BattlePassRwdItemType.Free => mSubActivityData.Received,
                BattlePassRwdItemType.Pack => mSubActivityData.BattlePassReceived,
                _ => false
            };

            // Example: Finished true and received false hides the lock and receive marks and shows
            // the claim effect. With mNeedStatus false, all three stay hidden whatever the data
            // says.
            mGoReceive.SetActive(mNeedStatus && received);
            mGoLock.SetActive(mNeedStatus && !mSubActivityData.Finished);
            mGoEffect.SetActive(mNeedStatus && mSubActivityData.Finished && !received);
            //UI 按道具ID创建
            mItemUnitView.Refresh(mEndowItemData);
        }

        /// <summary>
        /// Acts only for DwarfSave activities; a lock click on any other activity type does
        /// nothing.
        /// </summary>
        private void OnBtnLockTriggerNormal()
        {
            //跳转活动礼包界面
            var actCfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(mActivityId);
            if (actCfg == null)
            {
                return;
            }
            //英雄救援，永久礼包界面
            if (actCfg.ActvType == (int)alteria.ActivityType.ActivityTypeDwarfSave)
            {
                var cfg = CActvSaveDwarves.I(mSubActivityData.SubActivityId);
                // ClaimCondition above zero is checked as a skin id the player must own. When it
                // is missing, the pack built from the activity content id and that condition is
                // opened.
                if (cfg != null && cfg.ClaimCondition > 0 && !G.Player.GetMeta<HeroMeta>().IsHaveSkin(cfg.ClaimCondition))
                {
                    UIHelper.ShowPackCommon(GiftUtils.GetDwarfPackID(actCfg.ContentID,cfg.ClaimCondition));
                }
            }
        }
        
        private void OnBtnEffectTriggerNormal()
        {
            // Unfinished rows ignore the effect click.
            if (!mSubActivityData.Finished)
            {
                return;
            }

            var activityCfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(mActivityId);
            if (activityCfg == null)
            {
                return;
            }
            // KvK battle pass and DwarfSave have their own claim paths; every other activity type
            // uses the plain battle pass claim.
            switch (activityCfg.ActvType)
            {
                case (int)alteria.ActivityType.ActivityTypeKvKBattlePass:
                {
                    ClaimKvkBattlePassReward();
                    break;
                }
                case (int)alteria.ActivityType.ActivityTypeDwarfSave:
                {
                    ClaimDwarfReward();
                    break;
                }
                default:
                {
                    ClaimBattlePassReward();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns early when this tier is already received. The Pack tier also needs the battle
        /// pass bought, or the buy popup opens instead.
        /// </summary>
        private void ClaimBattlePassReward()
        {
            switch (mRwdItemType)
            {
                case BattlePassRwdItemType.Free:
                {
                    if (mSubActivityData.Received)
                    {
                        return;
                    }

                    break;
                }
                case BattlePassRwdItemType.Pack:
                {
                    if (mSubActivityData.BattlePassReceived)
                    {
                        return;
                    }

                    var battlePassData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                    // The comparison with true covers missing activity data, missing
                    // battlePassData and an unbought pass in one test.
                    if (battlePassData?.battlePassData?.purchased != true)
                    {
                        WndMgr.Show<UIActvBattlePassPop>(new UIActvBattlePassPopData { activityId = mActivityId });
                        return;
                    }
                    break;
                }
            }
            // The request takes only the activity id, not this row's sub-activity. The result is
            // treated as failure when it converts to false.
            var ret = G.Player.GetMeta<ActivityMeta>().ReceiveActivityAllBattlePassRewardReq(mActivityId);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }

        /// <summary>
        /// Same flow as ClaimBattlePassReward, but it reads kvkBpData, opens the
        /// UIExpdBattlePassPop popup and sends the KvK claim request.
        /// </summary>
        private void ClaimKvkBattlePassReward()
        {
            switch (mRwdItemType)
            {
                case BattlePassRwdItemType.Free:
                {
                    if (mSubActivityData.Received)
                    {
                        return;
                    }
                    break;
                }
                case BattlePassRwdItemType.Pack:
                {
                    if (mSubActivityData.BattlePassReceived)
                    {
                        return;
                    }

                    var battlePassData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                    if (battlePassData?.kvkBpData?.purchased != true)
                    {
                        WndMgr.Show<UIExpdBattlePassPop>(new UIExpdBattlePassPopData { ActivityId = mActivityId });
                        return;
                    }
                    break;
                }
            }

            var ret = G.Player.GetMeta<ActivityMeta>().ReqReceiveActivityAllKvkBattlePassReward(mActivityId);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }
        
        private void ClaimDwarfReward()
        {
            switch (mRwdItemType)
            {
                case BattlePassRwdItemType.Free:
                    if (mSubActivityData.Received)
                    {
                        return;
                    }
                    // The claim is wrapped in a delegate so it can run at once or as the callback
                    // after a dialogue.
                    Action act = () =>
                    {
                        var errReceive = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, mSubActivityData.SubActivityId);
                        if (!errReceive)
                        {
                            UIHelper.PopErrCodeTips(errReceive);
                        }
                    };
                    // A dialogue is shown first only when the claim check passes and the config
                    // has a DialogueID above zero. In every other case the claim runs directly and
                    // reports its own error.
                    if (G.Player.GetMeta<ActivityMeta>().CheckCanReceiveActivityReward(mActivityId, mSubActivityData.SubActivityId))
                    {
                        var cfg = CActvSaveDwarves.I(mSubActivityData.SubActivityId);
                        if (cfg != null && cfg.DialogueID > 0)
                        {
                            UIHelper.ShowDialogue(cfg.DialogueID,true,true, act);
                            return;
                        }
                    }
                    act.Invoke();
                    break;
                case BattlePassRwdItemType.Pack:
                {
                    if (mSubActivityData.BattlePassReceived)
                    {
                        return;
                    }
                    // The config supplies ClaimCondition and DialogueID; without it, the click is
                    // dropped silently.
                    var cfg = CActvSaveDwarves.I(mSubActivityData.SubActivityId);
                    if (cfg == null)
                    {
                        return;
                    }

                    Action action = () =>
                    {
                        var errReceive = G.Player.GetMeta<ActivityMeta>().ReceiveDwarfSpecialReward(mActivityId, mSubActivityData.SubActivityId);
                        if (!errReceive)
                        {
                            UIHelper.PopErrCodeTips(errReceive);
                        }
                    };
                    var errCode = G.Player.GetMeta<ActivityMeta>().CheckCanReceiveDwarfSpecialReward(mActivityId, mSubActivityData.SubActivityId);
                    // An unmet claim condition opens the pack for that condition instead of
                    // showing an error tip.
                    if (errCode == ErrCode.ErrCodeActivityDwarfSpecialRewardClaimConditionNotMet)
                    {
                        UIHelper.ShowPackCommon(GiftUtils.GetDwarfPackID(G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId),cfg.ClaimCondition));
                        return;
                    }
                    // errCode is used as a bool here. When it converts to true and a dialogue
                    // exists, the claim runs after the dialogue. Any other error code still goes
                    // to the claim, which shows the server's error.
                    if (errCode && cfg.DialogueID > 0)
                    {
                        UIHelper.ShowDialogue(cfg.DialogueID, true, true, action);
                    }
                    else
                    {
                        action.Invoke();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Growth fund mode does not read mNeedStatus, so its overlays always reflect the reward
        /// state.
        /// </summary>
        public void BindDataGrowthFund(long giftID,int growthFundID, alteria.EndowItemData endowItem,BattlePassRwdItemType iType)
        {
            mFromType = BattlePassRwdItemFromType.GrowthFund;
            mGiftID = giftID;
            mGrowthFundID = growthFundID;
            mEndowItemData = endowItem;
            mRwdItemType = iType;
            RefreshViewGrowthFund();
        }

        private void RefreshViewGrowthFund()
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            // The null-conditional chain leaves rewardInfo null when the gift extra info, the
            // growth fund info or the entry for mGrowthFundID is missing. finished and the Pack
            // received flag then read false, so the row shows as locked.
            var growthFoundInfo = giftMeta.GetGiftExtraInfo(mGiftID)?.growthFoundInfo;
            var rewardInfo = growthFoundInfo?.rewardItems.GetValueOrDefault(mGrowthFundID);
            var finished = rewardInfo?.finished ?? false;
            var received = mRwdItemType switch
            {
                BattlePassRwdItemType.Free => giftMeta.CheckReceivedFreeGrowthFoundReward(mGrowthFundID),
                BattlePassRwdItemType.Pack => rewardInfo?.received ?? false,
                _ => false
            };

            mGoReceive.SetActive(received);
            mGoLock.SetActive(!finished);
            mGoEffect.SetActive(finished && !received);
            //UI 按道具ID创建
            mItemUnitView.Refresh(mEndowItemData);
        }

        /// <summary>
        /// Recomputes the fund state at click time instead of relying on the last refresh.
        /// </summary>
        private void OnBtnEffectTriggerGrowthFund()
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            var growthFoundInfo = giftMeta.GetGiftExtraInfo(mGiftID)?.growthFoundInfo;
            var rewardInfo = growthFoundInfo?.rewardItems.GetValueOrDefault(mGrowthFundID);
            var finished = rewardInfo?.finished ?? false;
            if (!finished)
            {
                return;
            }

            switch (mRwdItemType)
            {
                case BattlePassRwdItemType.Free:
                {
                    if (giftMeta.CheckReceivedFreeGrowthFoundReward(mGrowthFundID))
                    {
                        return;
                    }
                    // The claim request takes no fund id; a non-success code is shown as a tip.
                    var ret = G.Player.GetMeta<GiftMeta>().OnReceiveAllGrowthFoundRewardReq();
                    if (ret != ErrCodeCommon.ErrCodeSuccess)
                    {
                        UIHelper.PopErrCodeTips(ret);
                    }
                    break;
                }
                case BattlePassRwdItemType.Pack:
                {
                    // A purchase count of zero for the gift opens the growth fund recharge popup
                    // instead of claiming.
                    if (G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(mGiftID) == 0)
                    {
                        WndMgr.Show<UIRechargeGrowthFundPop>();
                        return;
                    }
                    if (rewardInfo?.received ?? false)
                    {
                        return;
                    }
                    var ret = G.Player.GetMeta<GiftMeta>().OnReceiveAllGrowthFoundRewardReq();
                    if (ret != ErrCodeCommon.ErrCodeSuccess)
                    {
                        // A level-too-low result gets a specific tip, formatted with the Level of
                        // the CGrowthFund entry keyed by mGrowthFundID. Every other failure uses
                        // the generic error tip.
                        if (ret == ErrCode.ErrCodeLevelNotEnough)
                        {
                            UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_GrowthFund_Need_Level_Tips", new object[] { GameCommon.Cfg.CGrowthFund.I(mGrowthFundID).Level }));
                            return;
                        }
                        UIHelper.PopErrCodeTips(ret);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Score mode uses mRewardType and leaves mRwdItemType and mNeedStatus as they were.
        /// </summary>
        public void BindDataBattlePassScore(long activityId,UISubActivityData subActivityData,alteria.EndowItemData endowItem,alteria.ActivityBattlePassScoreRewardType rewardType)
        {
            mFromType = BattlePassRwdItemFromType.BattlePassScore;
            
            mSubActivityData = subActivityData;
            mRewardType = rewardType;
            mActivityId = activityId;
            mEndowItemData = endowItem;

            RefreshViewBattlePassScore();
        }

        private void RefreshViewBattlePassScore()
        {
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // When the activity has no score data, a default with purchased = 1 is written into
            // activityData, so later reads see that same object.
            activityData.battlePassScoreData ??= new alteria.ActivityBattlePassScoreData { purchased = 1 };
            var purchased = activityData.battlePassScoreData.purchased;
            // purchased and the reward type are bit masks. Example: purchased 3 and reward type 2
            // give needDouble 2, so the row is received when BattlePassScoreReceived has bit 2. An
            // unbought reward type 4 gives needDouble 0, so received is false.
            var needDouble = purchased & (long)mRewardType;
            var received = (mSubActivityData.BattlePassScoreReceived & needDouble) > 0;
            
            mGoDouble.SetActive(GameCommon.Activity.ActivityUtils.CheckNeedDouble(activityData.battlePassScoreData.purchased, mRewardType));
            mGoReceive.SetActive(received);
            // Lock and effect ignore purchase state; an unbought paid tier still shows the effect
            // once finished, and the click then opens the buy popup.
            mGoLock.SetActive(!mSubActivityData.Finished);
            mGoEffect.SetActive(mSubActivityData.Finished && !received);
            //UI 按道具ID创建
            mItemUnitView.Refresh(mEndowItemData);
        }

        private void OnBtnEffectTriggerBattlePassScore()
        {
            if (!mSubActivityData.Finished)
            {
                return;
            }
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            activityData.battlePassScoreData ??= new alteria.ActivityBattlePassScoreData { purchased = 1 };
            
            // The click reads receivedIds keyed by sub-activity id; a missing id gives 0, which
            // counts as not received.
            var received = (activityData.battlePassScoreData.receivedIds.GetValueOrDefault(mSubActivityData.SubActivityId,0) & (long)mRewardType) > 0;
            if (received)
            {
                return;
            }

            var purchased = activityData.battlePassScoreData.purchased;
            // AdvancePack and SuperPack need their own bit in purchased, or the battle pass popup
            // opens with the score source and reward type. Other reward types skip the purchase
            // check.
            switch ( mRewardType )
            {
                case alteria.ActivityBattlePassScoreRewardType.AdvancePack:
                case alteria.ActivityBattlePassScoreRewardType.SuperPack:
                {
                    if ((purchased & (long)mRewardType) <= 0)
                    {
                        WndMgr.Show<UIActvBattlePassPop>(new UIActvBattlePassPopData { activityId = mActivityId, FromType = UIActvBattlePassPopFromType.BattlePassScore,rewardType = mRewardType});
                        return;
                    }
                    break;
                }
            }
            // The request takes only the activity id; the result is treated as failure when it
            // converts to false.
            var ret = G.Player.GetMeta<ActivityMeta>().ReqReceiveActivityAllBattlePassScoreReward(mActivityId);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }

        private void OnBtnLockTrigger(GameObject go,PointerEventData data)
        {
            // Only normal mode has a lock action; lock clicks in growth fund and score modes do
            // nothing.
            switch (mFromType)
            {
                case BattlePassRwdItemFromType.Normal:
                {
                    OnBtnLockTriggerNormal();
                    break;
                }
            }
        }

        private void OnBtnEffectTrigger(GameObject go,PointerEventData data)
        {
            // Each mode has its own effect-click handler; an unmatched mFromType does nothing.
            switch (mFromType)
            {
                case BattlePassRwdItemFromType.Normal:
                {
                    OnBtnEffectTriggerNormal();
                    break;
                }
                case BattlePassRwdItemFromType.GrowthFund:
                {
                    OnBtnEffectTriggerGrowthFund();
                    break;
                }
                case BattlePassRwdItemFromType.BattlePassScore:
                {
                    OnBtnEffectTriggerBattlePassScore();
                    break;
                }
            }
        }

        public BattlePassRwdItem()
        {
        }

        /// <summary>
        /// Wraps an existing GameObject instead of loading the prefab named in the attribute.
        /// </summary>
        public BattlePassRwdItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoReceive = mGo.FindByFullPath("Receive");
            mGoLock = mGo.FindByFullPath("Lock");
            mGoEffect = mGo.FindByFullPath("Effect");
            mGoDouble = mGo.FindByFullPath("Double");
            mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            // Resolves the same "Lock" path as mGoLock, so the click target is the lock overlay
            // itself; the Effect button likewise shares mGoEffect's path.
            mBtnLock = mGo.FindByFullPath("Lock");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnLock, OnBtnLockTrigger, false);
            mBtnEffect = mGo.FindByFullPath("Effect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnEffect, OnBtnEffectTrigger, false);
        }
    }
}// namespace UI
