/*
 * Shows a two-tab reward window for an exercise activity: tab 0 lists damage reward tiers and the
 * player's current damage, and tab 1 lists rank rewards, the player's own rank and a countdown to
 * the activity end. OnShown reads config and clears the cached id lists when the group or rank
 * type has changed. Both tabs share one vertical loop list, so ProviderData picks its source by
 * mIndex. The player's rank comes either from RankMeta's stored value or from a GetSelfRankSlotAck
 * event after a request.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Animancer;
using Logic;
using Network;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using GameEvent;
using GameCommon.Activity;
using GameCommon.Endow;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvExerciseReward.prefab", "Window", UILabel.None)]
    [Identifier(-1482525942)]
    public partial class UIActvExerciseReward : UIBase<UIActvExerciseRewardData>
    {
        #region VAR
        
        /// <summary>
        /// Preview items for the player's current damage tier; set by ShowDamageReward and read by
        /// ProvideItemData for the horizontal list.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        private int mRankType;
        private long mRankId;
        private int mRewardGroupID;
        //Tab
        private int mIndex;
        /// <summary>
        /// Position of the player's current tier in mDamageRewardDatas, or -1 when it is not found;
        /// ProviderData compares rows to it to mark the selected row.
        /// </summary>
        private int mRewardIndex;

        /// <summary>
        /// Both id lists are filled from config on first use and kept while the group and rank
        /// type stay the same, so later tab switches reuse them without a second lookup.
        /// </summary>
        private List<int> mRankItemDatas = new List<int>();
        private List<int> mDamageRewardDatas = new List<int>();
    
        #endregion
    
    
        #region UIBASE
    
        protected override void OnLoad()
        {
            // Binds the prefab fields first, because the lines below use the tab controller and
            // the scroll rects.
            OnAutoLoad();
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            // One vertical list serves both tabs; ProviderData reads mIndex to choose between rank
            // ids and damage tier ids.
            LoopScrollFactory.Create<UIRankAwardTemplate>(mLoopVerticalScrollRectRankList,mGoUIRankAwardTemplate,ProviderData);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.mIndex = (int)Data.selectIndex;
            CActvOnlineCfg cfg = CActvOnline.I(Data.CfgID);
            // Compares against the previous show's value before overwriting it, so the cached rank
            // ids are kept only when the rank type is unchanged.
            if (cfg.RankID != this.mRankType)
            {
                mRankItemDatas.Clear();
            }
            this.mRankType = cfg.RankID;
            this.mRankId = Data.ActivityID;
            CActvExerciseCfg actvcfg = CActvExercise.I(ActivityUtils.GetActvExerciseID(Data.CfgID));
            if (actvcfg.Group != this.mRewardGroupID)
            {
                mDamageRewardDatas.Clear();
            }
            this.mRewardGroupID = actvcfg.Group;
            // Refresh is reached only through OnClickTab, so content appears here only if
            // switching the tab raises that click event.
            mTabGroupControllerTabs.SwitchTab(mIndex, true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown so it does not keep writing to the hidden text.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Receives the answer to the request sent by ReqGetSelfRankSlot.
            EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        


        private void OnClickTab(int obj)
        {
            mIndex = obj;
            Refresh();
        }

        private void Refresh()
        {
            // Hides every section and stops the countdown first, so switching tabs leaves nothing
            // from the other tab. An index other than 0 or 1 leaves all sections hidden.
            UIHelper.StopTiming(mGARBEZOTextTime);
            mGoTitle.SetActive(false);
            mGoMiddle.SetActive(false);
            mGoMyRank.SetActive(false);
            mGoMyDmg.SetActive(false);
            
            // 伤害奖励
            switch (mIndex)
            {
                case 0:
                    mGoMyDmg.SetActive(true);
                    mGoTitle.SetActive(true);
                    ShowDamageReward();
                    break;
                case 1:
                    mGoMyRank.SetActive(true);
                    mGoMiddle.SetActive(true);
                    ShowRankRewards();
                    ReqGetSelfRankSlot();
                    ShowRefreshTime();
                    break;
            }
        }

        private void ShowDamageReward()
        {
            if (mDamageRewardDatas.Count == 0)
            {
                var ids = CActvExerciseReward.Instance.GroupIndexIds[mRewardGroupID].Vals;
                if (ids == null || ids.Count == 0)
                {
                    // With no configured ids the method returns here, and the lists, damage text
                    // and reward items keep their previous contents.
                    return;
                }
                mDamageRewardDatas.Clear();
                mDamageRewardDatas.AddRange(ids);
            }


            long dmg = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityProgressScore(Data.ActivityID);
            var rewardId = ActivityUtils.GetActvExerciseRewardID(Data.CfgID, dmg);
            // FindIndex gives -1 when the tier id is not in the group. For example, with 5 ids and
            // no match, scrollIndex becomes 0, but mRewardIndex stays -1, so no row is marked.
            this.mRewardIndex = mDamageRewardDatas.FindIndex(id => id == rewardId.Item1);
            int scrollIndex = Mathf.Clamp(mRewardIndex, 0, mDamageRewardDatas.Count - 1);
            mLoopVerticalScrollRectRankList.totalCount = mDamageRewardDatas.Count;
            mLoopVerticalScrollRectRankList.RefreshCells(scrollIndex);
            
            
            int constID = rewardId.Item2;
            mGARBEZOTextDmg.text = UIHelper.ThreeDigitsCommaSeparated(dmg);
            
            // A non-positive second tuple value means there is no reward to preview, so the
            // horizontal list is emptied instead.
            if (constID > 0)
            {
                mEndowItemDatas = EndowHelper.GetPreviewEndowItems(constID);
            }
            else
            {
                mEndowItemDatas = new List<EndowItemData>();
            }
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells(true);
        }


        private void ProviderData(UIRankAwardTemplate item, int index)
        {
            // Tab 1 binds rank reward ids; any other tab binds damage tiers from
            // mDamageRewardDatas.
            if (this.mIndex == 1)
            {
                // The bounds check skips cells beyond the cached list, for example when totalCount
                // was set for the other tab's list.
                if (index >= mRankItemDatas.Count || index < 0)
                {
                    return;
                }

                item.BindData(mRankType, mRankItemDatas[index]);
                return;
            }
            
            // 伤害奖励
            if (index >= mDamageRewardDatas.Count || index < 0)
            {
                return;
            }

            var rewardCfg = CActvExerciseReward.I(mDamageRewardDatas[index]);
            var isSelect = index == mRewardIndex;


            item.BindDamageRewardData(rewardCfg.Reward, rewardCfg.DamageMin, rewardCfg.DamageMax, isSelect);
        }


        private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            // Drops answers for another activity or rank type, since the event is shared by every
            // rank request.
            if (ack.key.ID != this.mRankId || ack.key.rankType != this.mRankType)
            {
                return;
            }
            // A missing slot is passed on as rank -1.
            var rank = ack.selfRankSlotItemData?.rank ?? -1;
            ShowSelfRank(rank);
        }

        #endregion


        private void ShowRefreshTime()
        {
            UIHelper.StopTiming(mGARBEZOTextTime);
            long endTime = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityEndTime(Data.ActivityID);
            // An end time of zero or less, or one already passed, shows no countdown.
            if (endTime <= 0 || endTime < GameCommon.GameTime.Time)
            {
                mGARBEZOTextTime.text = "";
                return;
            }
            // When the countdown finishes, showEndInfo clears the text.
            UIHelper.StartTiming(mGARBEZOTextTime, endTime, "Text_award_tally_time", null, true, showEndInfo);
        }

        private void showEndInfo()
        {
            mGARBEZOTextTime.text = "";
        }

        private void ShowRankRewards()
        {
            if (mRankItemDatas.Count == 0)
            {
                // GetValueOrDefault with ?. gives null for a rank type that has no reward entry,
                // and that case returns without changing the list.
                var rewardIds = CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType)?.Vals;
                if (rewardIds == null || rewardIds.Count == 0)
                {
                    return;
                }
                mRankItemDatas.Clear();
                mRankItemDatas.AddRange(rewardIds);
            }
            
            mLoopVerticalScrollRectRankList.totalCount = mRankItemDatas.Count;
            mLoopVerticalScrollRectRankList.RefreshCells(true);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void ReqGetSelfRankSlot()
        {
            // A rank already held by RankMeta is shown at once. Otherwise the request is sent, and
            // the rank is shown later by OnGetSelfRankSlot.
            if (Logic.G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mRankId, out int rank))
            {
                ShowSelfRank(rank);
                return;
            }

            Logic.G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mRankId, 0, 0);
        }

        private void ShowSelfRank(int rank)
        {
            // Activates the rank text, because nothing else in the window switches it on.
            mGARBEZOTextMyRank.gameObject.SetActive(true);
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextMyRank);
        }


        private void ProvideItemData(UIItemTemplate model, int index)
        {
            if (index >= mEndowItemDatas.Count || index < 0)
            {
                return;
            }
            
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }
    }
}
