/*
 * Window that lists alliance pirate rewards in two tabs, tasks and stronghold-battle levels, over
 * one looping vertical scroll list. OnLoad binds UIAlliancePirateRewardUnit rows to ProvideData,
 * which passes each row its index, mStartIndex and the active tab type. Switching tabs sets
 * mAlliancePirateRewardType and resizes the list to the task count or the round count. UnionMeta
 * events rerun the refresh that matches the active tab. Refresh also runs the reward expiry
 * countdown, which requests a new pull when it ends. Claim-all sends the request for the active
 * tab and shows an error tip on failure.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using Red;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Logic;
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using GARBEZO.Localization;

namespace UI
{
    [IdentifierAttribute(-1396228591)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAlliancePirateReward.prefab")]
    public partial class UIAlliancePirateReward : UIBase
    {
        /// <summary>
        /// Only RefreshReward updates it, from StartPirateLevel. ProvideData passes it to every
        /// row, and Pirate rows add it to their index.
        /// </summary>
        private int mStartIndex = 0;//据点战每轮开始的起始值，主要用于ui表现有所区别
        /// <summary>
        /// OnShown switches to the tab this value names rather than resetting it.
        /// </summary>
        private UIAlliancePirateRewardType mAlliancePirateRewardType; //据点战相关的奖励类型

        protected GameObject mGoUIAlliancePirateRewardUnit;
        protected GameObject mGoTabTask;
        protected GameObject mGoTabLevel;
        protected GARBEZOText mTimeText;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected TabGroupController mTabGroupControllerTabs;
        protected GameObject mBtnBtnClaimAll;
        protected GameObject mBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Rows are created from the template node, and ProvideData fills each row the list
            // asks for.
            LoopScrollFactory.Create<UIAlliancePirateRewardUnit>(mLoopVerticalScrollRectList, mGoUIAlliancePirateRewardUnit, ProvideData);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            // Task is the tab selected the first time the window is shown.
            mAlliancePirateRewardType = UIAlliancePirateRewardType.Task;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Tab indices equal the enum's numeric values, so the stored type converts directly to
            // a tab index.
            mTabGroupControllerTabs.SwitchTab((int)mAlliancePirateRewardType, true);
            RedPointComponentHelper.AddRedPoint(mGoTabTask, RedPointType.PirateRewardTaskReward);
            RedPointComponentHelper.AddRedPoint(mGoTabLevel, RedPointType.PirateRewardLevelReward);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.PullUnionPirateRewards, OnPullUnionPirateRewards, this);
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.ReceiveUnionPirateReward, OnReceiveUnionPirateReward, this);
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.ReceiveUnionPirateTaskReward, OnReceiveUnionPirateTaskReward, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshUnionPirateLevel, OnRefreshUnionPirateLevel, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.RefreshUnionPirateTask, OnRefreshUnionPirateTask, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshUnionPirateAllTask, OnRefreshUnionPirateAllTask, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event this window registered, since all six use this as the owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnPullUnionPirateRewards()
        {
            // After a pull, the Task tab refreshes at the top, while the level tab scrolls to the
            // first claimable level.
            if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Task)
            {
                Refresh();
            }
            else
            {
                RefreshToCanReceive();
            }
        }

        private void OnReceiveUnionPirateTaskReward(List<int> level)
        {
            // Events for the tab that is not showing are ignored, so the list is never rebuilt
            // with the wrong row type.
            if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Pirate) return;
            RefreshTaskReward(false);
        }

        private void OnReceiveUnionPirateReward(List<int> level)
        {
            if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Task) return;
            RefreshReward(false);
        }

        private void OnClickTab(int index)
        {
            // A new pull is requested only when UnionShipId is positive. The tab still switches
            // and draws from current data either way.
            if (Logic.G.Player.GetMeta<UnionMeta>().UnionShipId > 0)
            {
                Logic.G.Player.GetMeta<UnionMeta>().ReqPullUnionPirateRewards();
            }

            if (index == 0)
            {
                mAlliancePirateRewardType = UIAlliancePirateRewardType.Task;
                RefreshTaskReward(false);
            }
            else
            {
                mAlliancePirateRewardType = UIAlliancePirateRewardType.Pirate;
                // With no ship ID, no pull will arrive, so the list is positioned on a claimable
                // level right away.
                if (Logic.G.Player.GetMeta<UnionMeta>().UnionShipId <= 0) RefreshToCanReceive();
                RefreshReward(false);
            }
        }

        private void OnRefreshUnionPirateTask(int taskCfgID)
        {
            Refresh(true, taskCfgID);
        }

        private void OnRefreshUnionPirateAllTask()
        {
            Refresh(false);
        }

        private void OnRefreshUnionPirateLevel()
        {
            RefreshReward(false);
        }
        
        /// <summary>
        /// 定位到第一个已通关但未领取的关卡
        /// </summary>
        private void RefreshToCanReceive()
        {
            UnionMeta meta = Logic.G.Player.GetMeta<UnionMeta>();
            // Scans the current round's levels, StartPirateLevel through StartPirateLevel +
            // ActvGuildPirateTotalRound - 1. With start 20 and 10 rounds, that is 20..29, and a
            // claimable level 23 scrolls the list to row 3.
            for (int i = meta.StartPirateLevel; i < CConstCfg.Instance.ActvGuildPirateTotalRound + meta.StartPirateLevel; i++)
            {
                if (meta.IsFinishPirateLevel(i) && !meta.IsPirateRewardReceived(i))
                {
                    Refresh(true, i - meta.StartPirateLevel);
                    return;
                }
            }
            // If no level is claimable, the list refills from the top.
            Refresh(true, 0);
        }

        private void Refresh(bool refill = true, int refreshIndex = 0)
        {
            UnionMeta meta = Logic.G.Player.GetMeta<UnionMeta>();
            // The timer text has three states: cleared with no ship ID, the expiry key text once
            // GameTime passes PirateRewardExpireTime, and a running countdown otherwise.
            if (meta.UnionShipId == 0)
            {
                UIHelper.StopTiming(mTimeText);
                mTimeText.text = string.Empty;
            }
            else if (GameTime.Time > meta.PirateRewardExpireTime)
            {
                UIHelper.StopTiming(mTimeText);
                mTimeText.text = "Text_ErrCodeUnionPirateRewardExpired";
            }
            else
            {
                // When the countdown completes, a new pull of the reward data is requested.
                UIHelper.StartTiming(mTimeText, meta.PirateRewardExpireTime, "Text_PirateShip_per_round_time_2", null, true, () =>
                {
                    Logic.G.Player.GetMeta<UnionMeta>().ReqPullUnionPirateRewards();
                });
            }

            if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Task)
            {
                RefreshTaskReward(refill, refreshIndex);
            }
            else
            {
                RefreshReward(refill, refreshIndex);
            }
        }

        /// <summary>
        /// 刷新任务奖励
        /// </summary>
        private void RefreshTaskReward(bool refill = true, int refreshIndex = 0)
        {
            UnionMeta meta = Logic.G.Player.GetMeta<UnionMeta>();
            // The row count equals the number of task configs. Each row maps its index through
            // CUnionPirateTask IDS.
            mLoopVerticalScrollRectList.totalCount = CUnionPirateTask.Instance.Configs.Count;
            // The event handlers pass refill as false, so -1 is sent instead of a row index.
            mLoopVerticalScrollRectList.RefreshCells(refill ? refreshIndex : -1);

            // Claim-all responds to clicks only while UnionMeta reports a claimable task reward.
            UIHelper.SetEventEnabled(mBtnBtnClaimAll, meta.CanReceivePirateTaskReward());
        }

        /// <summary>
        /// 刷新关卡奖励
        /// </summary>
        private void RefreshReward(bool refill = true, int refreshIndex = 0)
        {
            UnionMeta meta = Logic.G.Player.GetMeta<UnionMeta>();
            // Must be set before RefreshCells, because each row reads it through ProvideData
            // during the refresh.
            mStartIndex = meta.StartPirateLevel;
            // One row per round. Row i shows level StartPirateLevel + i.
            mLoopVerticalScrollRectList.totalCount = CConstCfg.Instance.ActvGuildPirateTotalRound;
            mLoopVerticalScrollRectList.RefreshCells(refill ? refreshIndex : -1);

            UIHelper.SetEventEnabled(mBtnBtnClaimAll, meta.CanReceivePirateReward());
        }

        private void ProvideData(UIAlliancePirateRewardUnit unit, int index)
        {
            // The active tab type decides whether the row treats index as a task table position or
            // a level offset.
            unit.Refresh(index, mStartIndex, mAlliancePirateRewardType);
        }
        private void OnBtnBtnClaimAllTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Only the active tab's rewards are claimed. A result other than ErrCodeSuccess pops
            // an error tip.
            if (mAlliancePirateRewardType == UIAlliancePirateRewardType.Task)
            {
                var err1 = Logic.G.Player.GetMeta<UnionMeta>().ReqReceiveAllUnionPirateTaskReward();
                if (err1 != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err1);
                }
            }
            else
            {
                var err1 = Logic.G.Player.GetMeta<UnionMeta>().ReqReceiveAllUnionPirateReward();
                if (err1 != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err1);
                }
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            // Resolves nodes by path and wires claim-all and close. It runs at the start of
            // OnLoad, before the list and tabs are set up.
            mGoUIAlliancePirateRewardUnit = GameObject.FindByFullPath("Root/Animation/Page/List/View/UIAlliancePirateRewardUnit");
            mGoTabTask = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Task");
            mGoTabLevel = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Battle");
            mTimeText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Time/Text");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/List");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/btn_ClaimAll", OnBtnBtnClaimAllTrigger, out mBtnBtnClaimAll);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BG/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
