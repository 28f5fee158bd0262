/*
 * Builds a calendar of activities over a window of days around now, grouped under title rows and
 * sorted by state and time. RefreshShowActivityList gathers entries from three sources: running
 * activities, ark activities, and time-cycle configs checked for their current, last and next
 * runs. It sorts them with ActivityCalendarDataComparer, buckets them by group in order of group
 * Order, and flattens them into one row list. A title row goes before each group. The vertical
 * loop scroll reads that list through ProvideData, and a click on a non-title row opens a bubble.
 * The list is rebuilt on show, on player level change, and when a function unlocks.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // 活动日历排序
    public struct ActivityCalendarData
    {
        public ActivityCalendarType acType;
        public long activityID;
        public long startTime;
        public long endTime;
        public int state; // 1：活动中（排在最前面）；2：即将开始；3：已经结束
        public int cfgID;
        public int groupID;    // 阶段活动的分组 

        /// <summary>
        /// State is fixed at construction from GameTime.Time. A start equal to now counts as
        /// running, and an end equal to now counts as ended. A title row built with start and end
        /// both 0 therefore gets state 3.
        /// </summary>
        public ActivityCalendarData(ActivityCalendarType type, long id, int activityCfgID, long start, long end, int groupId)
        {
            acType = type;
            activityID = id;
            startTime = start;
            endTime = end;
            cfgID = activityCfgID;
            groupID = groupId;
            long curTime = GameTime.Time;
            if (curTime >= startTime && curTime < endTime)
            {
                state = 1;
            }
            else if (curTime < startTime)
            {
                state = 2;
            }
            else
            {
                state = 3;
            }
        }
    }

    public class ActivityCalendarDataComparer : IComparer<ActivityCalendarData>
    {
        public static ActivityCalendarDataComparer Default = new ActivityCalendarDataComparer();
        /// <summary>
        /// Orders by state ascending, so running entries come before upcoming ones and upcoming
        /// before ended. Ties fall to the earlier start, then the earlier end. For example, two
        /// running entries starting at 100 with ends 300 and 200 give the end-200 entry first.
        /// </summary>
        public int Compare(ActivityCalendarData x, ActivityCalendarData y)
        {
            if (x.state == y.state)
            {
                if (x.startTime != y.startTime)
                {
                    return x.startTime.CompareTo(y.startTime);
                }
                else
                {
                    return x.endTime.CompareTo(y.endTime);
                }
            }
            return x.state.CompareTo(y.state);
        }
    }

    [Identifier(-826058399)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvCalendar.prefab", "Window", UILabel.Normal)]
    public class UIActvCalendar : UIBase
    {
        private List<ActivityCalendarData> mShowActivityList = new List<ActivityCalendarData>();
        /// <summary>
        /// Groups are ordered by descending CActvGroup Order, and a missing group counts as 0. Two
        /// groups with equal Order are ordered by ascending group id, so each keeps its own key.
        /// </summary>
        private SortedDictionary<int, List<ActivityCalendarData>> mShowActivityGroup = new SortedDictionary<int, List<ActivityCalendarData>>(Comparer<int>.Create((a, b) =>
        {
            var aA = CActvGroup.I(a)?.Order ?? 0;
            var aB = CActvGroup.I(b)?.Order ?? 0;
            // Subtracting b's Order from a's puts the higher Order first. For example, Order 5
            // against Order 2 gives 2 - 5 = -3, so the Order 5 group sorts before the other.
            return aB != aA ? aB - aA : a.CompareTo(b);
        }));
        
        /// <summary>
        /// Calendar window bounds. Title columns count days from mShowStartTime, and each unit
        /// receives both bounds.
        /// </summary>
        private long mShowStartTime;
        private long mShowEndTime;

        protected GameObject mGoUIActivityCalendarUnit;
        protected GameObject mGoUIActivityCalendarTitle;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtTime;
        protected ChildGroupController mChildGroupControllerDataRoot;

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIActivityCalendarUnit>(mLoopVerticalScrollRectScrollView, mGoUIActivityCalendarUnit, ProvideData);
            mChildGroupControllerDataRoot.AddRefreshBarEvent<UIActivityCalendarTitle>(BindTitleData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshShowActivityList();
            RefreshTimeTitle();
            // Called once directly, so the time label is filled on show instead of waiting for the
            // first per-second tick.
            PerSecondUpdate(0.0f);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            FrameUpdateRegistry.RegisterPerSecondUpdate(this, PerSecondUpdate);
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            FrameUpdateRegistry.UnregisterPerSecondUpdate(this);
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void PerSecondUpdate(float obj)
        {
            mGARBEZOTextTxtTime.text = LocalizationMgr.Format("Text_UTC_Time",
                UIHelper.FormatTimestamp(GameTime.Time));
        }

        private void RefreshTimeTitle()
        {
            // Seven title cells. BindTitleData labels each one with the day that starts index days
            // after mShowStartTime.
            mChildGroupControllerDataRoot.RefreshChildCount(7);
        }

        private void BindTitleData(int index, UIActivityCalendarTitle unit)
        {
            unit.Refresh(mShowStartTime + index * GameTime.ONE_DAY);
        }

        private void RefreshShowActivityList()
        {
            mShowActivityList.Clear();
            (mShowStartTime, mShowEndTime) = UIHelper.GetStartAndEndTimeWithDuration(-2, 7);
            var timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();

            var curTime = GameTime.Time;
            var originSeaArea = (int)G.Player.GetMeta<BasicMeta>().OriginSeaArea;
            // Activities that open by the time-cycle sea area use the first sea area of the
            // current sea area's index. All others use the original sea area.
            var firstSeaArea = SeaAreaConst.GetSeaAreaIndexFirstSeaArea((int)G.Player.GetMeta<BasicMeta>().SeaArea);
            var actMeta = G.Player.GetMeta<ActivityMeta>();
            var configIdSet = new HashSet<int>();
            // 活动从ActivityMeta里获取
            HashSet<long> activityIdSet = new HashSet<long>();
            foreach (var actInfo in actMeta.EnumerateActivityInfos(true))
            {
                var cfg = actMeta.GetActivityCfg(actInfo.activityId);
                if (cfg != null && cfg.Calendar)
                {
                    activityIdSet.Add(actInfo.activityId);
                    mShowActivityList.Add(new ActivityCalendarData(ActivityCalendarType.Activity, actInfo.activityId, cfg.ID,
                        actInfo.startTime, actInfo.endTime, actInfo.RealGroupID));
                    configIdSet.Add(cfg.ID);
                }
            }
            foreach (var actInfo in actMeta.EnumerateArkActivityInfos())
            {
                var cfg = actMeta.GetActivityCfg(actInfo.activityId);
                // Ark activities are skipped when the first loop already added the same activity
                // id, so one activity cannot appear twice.
                if (cfg != null && cfg.Calendar && !activityIdSet.Contains(actInfo.activityId))
                {
                    mShowActivityList.Add(new ActivityCalendarData(ActivityCalendarType.Activity, actInfo.activityId, cfg.ID,
                        actInfo.startTime, actInfo.endTime, actInfo.RealGroupID));
                    configIdSet.Add(cfg.ID);
                }
            }
            foreach (var cfg in CActvOnline.Instance.Configs.Values)
            {
                // Configs that already produced a live entry are skipped. This pass covers only
                // calendar configs with no live activity instance, and it uses the config id as
                // the activity id.
                if (configIdSet.Contains(cfg.ID) || !cfg.Calendar)
                {
                    continue;
                }
                var ret = actMeta.CheckCanShowActivityErr(cfg.ID, true);
                // Failing only on player level still lets an activity be listed, so the calendar
                // can show activities the player cannot join yet.
                if (ret != ErrCodeCommon.ErrCodeSuccess && ret != ErrCode.ErrCodeActivityLevelNotEnough)
                {
                    continue;
                }
                var seaArea = originSeaArea;
                if (actMeta.IsTimeCycleSeaAreaOpenActivity(cfg.ID))
                {
                    seaArea = firstSeaArea;
                }
                var isOpen = timeCycleMeta.IsTimeCycleOpen(cfg.TimeController, seaArea);
                long beginTime = 0, endTime = 0;
                if (isOpen)
                {
                    // 活动已经开始，则开始时间在起始时间之前
                    beginTime = timeCycleMeta.GetStartTime(cfg.TimeController, seaArea);
                    endTime = timeCycleMeta.GetEndTime(cfg.TimeController, seaArea);
                    mShowActivityList.Add(new ActivityCalendarData(ActivityCalendarType.Activity, cfg.ID, cfg.ID,
                        beginTime, endTime, cfg.GroupId));
                }
                // The last run is checked when nothing is running or the current run began after
                // the window start. A previous run that still ends inside the window can then
                // appear beside it.
                if (beginTime == 0 || beginTime > mShowStartTime)
                {
                    var lastStartTime = timeCycleMeta.GetLastFireStartTime(cfg.TimeController, -1, seaArea);
                    var lastEndTime = timeCycleMeta.GetLastFireEndTime(cfg.TimeController, -1, seaArea);
                    if (lastStartTime > 0 && lastEndTime > 0 && lastEndTime > mShowStartTime && lastEndTime < curTime)
                    {
                        // 活动已经结束，结束时间小于当前时间，结束时间必须大于范围起始，不一定小于范围结束，如果超过范围结束则是即将开始的活动
                        mShowActivityList.Add(new ActivityCalendarData(ActivityCalendarType.Activity, cfg.ID, cfg.ID,
                            lastStartTime, lastEndTime, cfg.GroupId));
                    }
                }
                // The next run is checked when nothing is running or the current run ends before
                // the window end, and it is added only if it starts between now and the window
                // end. One config can thus yield up to three entries.
                if (endTime == 0 || endTime < mShowEndTime)
                {
                    var nextStartTime = timeCycleMeta.GetNextFireStartTime(cfg.TimeController, -1, seaArea);
                    var nextEndTime = timeCycleMeta.GetNextFireEndTime(cfg.TimeController, -1, seaArea);
                    if (nextStartTime > 0 && nextEndTime > 0 && nextStartTime >= curTime && nextStartTime < mShowEndTime)
                    {
                        // 活动未开始，开始时间大于当前时间，也必须小于范围结束时间 显示
                        mShowActivityList.Add(new ActivityCalendarData(ActivityCalendarType.Activity, cfg.ID, cfg.ID,
                            nextStartTime, nextEndTime, cfg.GroupId));
                    }
                }
            }
            mShowActivityList.Sort(ActivityCalendarDataComparer.Default);
            
            // 将列表数据按group分类
            mShowActivityGroup.Clear();
            // Rows are added in sorted order, so each group's list keeps the comparer's order.
            foreach (var data in mShowActivityList)
            {
                int groupId = data.groupID;
                if (!mShowActivityGroup.TryGetValue(groupId, out var tList))
                {
                    tList = new List<ActivityCalendarData>();
                    mShowActivityGroup.Add(groupId, tList);
                }
                tList.Add(data);
            }
            mShowActivityList.Clear();
            foreach (var kvp in mShowActivityGroup)
            {
                // Title rows carry the group id in the cfgID slot, with activity id and times all
                // 0.
                ActivityCalendarData data = new ActivityCalendarData(ActivityCalendarType.Title, 0, kvp.Key, 0, 0, 0);
                mShowActivityList.Add(data);
                mShowActivityList.AddRange(kvp.Value);
            }
            mLoopVerticalScrollRectScrollView.totalCount = mShowActivityList.Count;
            mLoopVerticalScrollRectScrollView.RefreshCells(true);
        }

        private void ProvideData(UIActivityCalendarUnit unit, int index)
        {
            unit.Refresh(mShowActivityList[index], mShowStartTime, mShowEndTime);
            // The callback is assigned on every bind because scroll cells are reused for different
            // rows.
            unit.onClick = OnActivityClick;
        }

        private void OnActivityClick(GameObject clickObj, ActivityCalendarData data)
        {
            // Title (group) rows open no bubble.
            if (data.acType == ActivityCalendarType.Title)
            {
                return;
            }
            var pos = clickObj.transform.position;
            var uiData = new UIActvBubbleData()
            {
                calendarData = data,
                pos = pos,
                rectTransform = clickObj.transform as RectTransform,
                arrowDir = ArrowDir.Down,
            };
            // The bubble is placed at the clicked row's world position and RectTransform, with its
            // arrow pointing down.
            WndMgr.Show<UIActvBubble>(uiData);
        }

        private void OnPlayerLevelChanged(int oldLevel, int level)
        {
            RefreshShowActivityList();
        }

        private void OnFunctionStateChange(int functionID, bool unlock)
        {
            // Only unlocks rebuild the list. A function being locked again leaves the current list
            // in place.
            if (!unlock)
            {
                return;
            }
            RefreshShowActivityList();
        }

        private void OnAutoLoad()
        {
            mGoUIActivityCalendarUnit = GameObjectExtensions.FindByFullPath(GameObject, "CalendarTiles/ScrollView/ViewPort/Content/UIActivityCalendarUnit");
            mGoUIActivityCalendarTitle = GameObjectExtensions.FindByFullPath(GameObject, "CalendarTiles/Title/DataRoot/UIActivityCalendarTitle");
            mLoopVerticalScrollRectScrollView = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "CalendarTiles/ScrollView");
            mGARBEZOTextTxtTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "CalendarTiles/Time/txt_title");
            mGARBEZOTextTxtTime = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "CalendarTiles/Time/txt_time");
            // Title day cells live under this controller, and RefreshTimeTitle sets their count.
            mChildGroupControllerDataRoot = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "CalendarTiles/Title/DataRoot");
        }
    }
}
