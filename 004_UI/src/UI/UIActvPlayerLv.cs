/*
 * Shows a level-growth activity window: a header with title, description, countdown, gift and
 * property buttons, and a recycled vertical list with one cell per growth node. On show it reads
 * the activity id from the window data, fills the header and rebuilds the node list. Two events
 * rebuild the list again when that activity's data or one of its nodes changes. The list is built
 * into mSubActivityDatas, with unclaimed nodes first and claimed ones last, each part ordered by
 * node id. ProvideData reads that list to work out, for each cell, whether the node has begun and
 * when its limited-time countdown ends, with mStartTime as the base of every end time.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using GARBEZO.Localization;

namespace UI
{
    [Identifier(1231539822)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvPlayerLv.prefab", "Window", UILabel.UIActvPlayerLv)]
    public class UIActvPlayerLv : UIBase<UIActivityData>
    {
        /// <summary>
        /// Activity whose data fills this window; it is set from Data on each show and used to
        /// ignore events for other activities.
        /// </summary>
        private long mActivityId;

        private UIBtnGift mUIBtnGift;

        private UIBtnProperty mUIBtnProperty;

        /// <summary>
        /// Rows behind the loop scroll, in display order; ShowLevelInfo rebuilds it and ProvideData
        /// indexes it, so totalCount must be reset after each rebuild.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new();
        
        /// <summary>
        /// Node ids that the activity data lists as finished by extra means; a cell whose node is
        /// here gets true as the finished flag passed to BindData.
        /// </summary>
        private HashSet<int> mExtraFinishSubIds = new();

        /// <summary>
        /// Start time of the level-growth data, or 0 when there is none; node countdowns end at
        /// this value plus the node's LimitedTime.
        /// </summary>
        private long mStartTime;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The gift and property buttons are wrapped once here and only pointed at the current
            // activity in OnShown.
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            
            // Each visible cell is filled by ProvideData from mSubActivityDatas at the cell's
            // index.
            LoopScrollFactory.Create<UIActvPlayerLvUnit>(mLoopScroll, mGoTemplateQuest, ProvideData,
                WidgetContainer);
        }


        protected override void OnShown()
        {
            base.OnShown();
            // Stops any countdown left from an earlier show before SetActivityBaseInfo sets up the
            // header time text for the new activity.
            UIHelper.StopTiming(mGARBEZOTextTimeTxt);
            mActivityId = Data.ActivityId;
            //领奖中心入口按钮
            mUIBtnGift.ShowGift(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTimeTxt, mGARBEZOImageBg, null, null,  mGoTime,  null, mEffectDisplayRole, null, null);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            UIHelper.StopTiming(mGARBEZOTextTimeTxt);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityData, OnRefreshActivityData, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            var ac = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // Refreshed here but not in OnRefreshSubActivityUI, so only a full activity refresh
            // moves the countdown base.
            mStartTime = ac?.levelGrowthData?.startTime ?? 0;
            var contentId = G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            // A content id with no configured node list leaves the current list and scroll as they
            // were.
            if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var subActivityIdsCfg))
            {
                return;
            }
            
            ShowLevelInfo(subActivityIdsCfg.Vals);
        }

        private void ShowLevelInfo(IReadOnlyList<int> subActivityIds)
        {
            // Cleared before the null check; if the activity is missing, ProvideData's index check
            // gives cells no data until a later rebuild.
            mSubActivityDatas.Clear();

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(mActivityId);
            if (activityData == null)
            {
                return;
            }
            
            mExtraFinishSubIds.Clear();
            if (activityData.levelGrowthData != null)
            {
                mExtraFinishSubIds.UnionWith(activityData.levelGrowthData.extraFinishSubIds);
            }
            // Nodes whose configured Level is below this floor are left out; with no level-growth
            // data the floor is 0.
            var minLimitLevel = activityData.levelGrowthData?.minLimitLevel ?? 0;
            var claimedList = new List<UISubActivityData>();
            foreach (var subId in subActivityIds)
            {
                //限制活动节点
                var growthCfg = CActvGrowth.I(subId);
                if (growthCfg.Level < minLimitLevel)
                {
                    continue;
                }

                // Received is only asked for finished nodes, so a node counts as claimed only when
                // it is both finished and received.
                var finished = activityMeta.CheckSubActivityFinished(mActivityId, subId);
                var got = false;
                if (finished)
                {
                    got = activityMeta.CheckSubActivityReceived(mActivityId, subId);
                }
                var data = new UISubActivityData()
                {
                    ActivityId = mActivityId,
                    SubActivityId = subId,
                    Finished = finished,
                    Received = got,
                    Rewards = new List<int>() { growthCfg.Reward },
                };
                // Claimed nodes are held apart so they can be appended after all unclaimed ones.
                if (got)
                {
                    claimedList.Add(data);
                }
                else
                {
                    mSubActivityDatas.Add(data);
                }
            }

            //节点按ID排序
            mSubActivityDatas.Sort((a, b) => a.SubActivityId.CompareTo(b.SubActivityId));
            // Example: nodes 3, 1 and 2, with node 2 claimed, end up in the order 1, 3, 2.
            claimedList.Sort((a, b) => a.SubActivityId.CompareTo(b.SubActivityId));
            //已领取放到列表末尾
            mSubActivityDatas.AddRange(claimedList);
            
            // The count must match the rebuilt list before RefreshCells, so cells are asked only
            // for valid indexes.
            mLoopScroll.totalCount = mSubActivityDatas.Count;
            mLoopScroll.RefreshCells();
        }

        private void ProvideData(UIActvPlayerLvUnit model, int index)
        {
            // Guards against the scroll asking for a row beyond the current list.
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }

            var subActivityData = mSubActivityDatas[index];
            // Passed to the cell as its finished flag, separate from the node's own Finished.
            var finishedByItem = mExtraFinishSubIds.Contains(subActivityData.SubActivityId);
            var beginned = subActivityData.Finished;
            // Stays -1 for finished nodes; the cell treats an end time before now as expired.
            long endTime = -1;
            //当前进度，依次从小到大检查节点
            if (!subActivityData.Finished)
            {
                var cfgId = -1;
                var minFinishedSubId = -1;
                // One pass does two jobs. It takes the countdown end from the lowest-id unfinished
                // node with a positive LimitedTime, and it finds the nearest node with a smaller
                // id than this one, whose Finished decides whether this node has begun.
                foreach (var t in mSubActivityDatas)
                {
                    //未完成节点倒计时按最小 subid 计算
                    if (!t.Finished)
                    {
                        // Claimed nodes are all finished and unclaimed ones come first in
                        // ascending id, so the first unfinished node with a positive limit sets
                        // endTime and later ones never replace it.
                        if (minFinishedSubId == -1 || t.SubActivityId < minFinishedSubId)
                        {
                            var timeLimit = CActvGrowth.I(t.SubActivityId)?.LimitedTime ?? 0;
                            if (timeLimit > 0)
                            {
                                minFinishedSubId = t.SubActivityId;
                                endTime = mStartTime + timeLimit;
                            }
                        }
                    }

                    // Skips nodes at or above this id and nodes not above the best predecessor so
                    // far, which leaves cfgId as the largest smaller id.
                    if (t.SubActivityId >= subActivityData.SubActivityId ||
                        t.SubActivityId <= cfgId)
                    {
                        continue;
                    }

                    beginned = t.Finished;
                    cfgId = t.SubActivityId;
                }

                //列表中没有更小的节点, 当前节点视为已开始
                if (cfgId == -1)
                {
                    // Example: with node 1 finished and nodes 2 and 3 unfinished, node 3 sees node
                    // 2 as its predecessor and has not begun, node 2 sees node 1 and has begun,
                    // and only a node with no smaller id lands here. Here the end time is replaced
                    // by the node's own limit; if its config lookup is null, the nullable sum
                    // becomes 0 rather than mStartTime.
                    beginned = true;
                    //倒计时使用当前节点的限时时间
                    endTime = mStartTime + CActvGrowth.I(subActivityData.SubActivityId)?.LimitedTime ?? 0;
                }
            }

            model.BindData(subActivityData, endTime, finishedByItem, beginned);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // Events for other activities are ignored.
            if (activityId != mActivityId)
            {
                return;
            }

            // Rebuilds only the node list; mStartTime and the header keep their values from the
            // last full refresh.
            var contentId = G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var subActivityIdsCfg))
            {
                return;
            }
            
            ShowLevelInfo(subActivityIdsCfg.Vals);
        }
        
        private void OnRefreshActivityData(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            // A full refresh, which also reloads mStartTime.
            RefreshView();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
        }

        [SerializeField]
        protected GameObject mGoTemplateQuest = null;

        [SerializeField]
        protected GameObject mGoUIBtnGift = null;

        [SerializeField]
        protected GameObject mGoUIBtnProperty = null;

        [SerializeField]
        protected GameObject mGoTime = null;

        [SerializeField]
        protected LoopVerticalScrollRect mLoopScroll = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTextTimeTxt = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTextTxtTitle = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTextTxtDesc = null;

        [SerializeField]
        protected GARBEZOImage mGARBEZOImageBg = null;

        [SerializeField]
        protected Utils.EffectDisplay mEffectDisplayRole = null;

        [SerializeField]
        protected GameObject mBtnClose = null;

        /// <summary>
        /// Binds the serialized fields by child path under the window root and registers the close
        /// button click, storing the button object in mBtnClose. OnLoad calls it first so the
        /// fields exist before the widgets and the list are created.
        /// </summary>
        private void OnAutoLoad()
        {
            // field
            mGoTemplateQuest = GameObject.FindByFullPath("Panel/List/View/TemplateQuest");
            mGoUIBtnGift = GameObject.FindByFullPath("Panel/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Panel/Top/UIBtnProperty");
            mGoTime = GameObject.FindByFullPath("Panel/Top/Time");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Panel/List");
            mGARBEZOTextTimeTxt = GameObject.GetComponent<GARBEZOText>("Panel/Top/Time/time");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Panel/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Panel/Top/txt_desc");
            mGARBEZOImageBg = GameObject.GetComponent<GARBEZOImage>("bg");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Panel/Role");
            // logic code
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Panel/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
