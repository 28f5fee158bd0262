/*
 * Drives a row of stage tabs for one activity on top of a TabGroupController. Either Show overload
 * fills mSubActivityIDs and mStageList, resizes the tab group to that count, then selects the
 * requested stage. The tab group calls back into this class to collect each tab's Select
 * highlight, bind its slot, decide its Lock style and report clicks. OnClickTab toggles the
 * highlights and raises OnStageTabsChange, and Stage reads the entry behind the active tab.
 */
using GameCommon;
using GameCommon.Activity;
using Logic;
using Red;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public partial class StageTabs : UIWidget
    {
        /// <summary>
        /// Receives the mSubActivityIDs entry and the tab index; the entry is a sub-activity ID
        /// after the config-driven Show and a stage ID after the explicit-stage Show.
        /// </summary>
        public Action<int, int> OnStageTabsChange;
        private long mActivityID;
        private int mActivityCfgID;
        /// <summary>
        /// One entry per tab, indexed by tab position; every callback below uses tab indexes into
        /// this list.
        /// </summary>
        private List<int> mSubActivityIDs = new List<int>();
        /// <summary>
        /// Select highlight per tab index, filled as the tab group creates tabs and cleared only in
        /// OnLoad.
        /// </summary>
        private Dictionary<int, GameObject> mSelects = new Dictionary<int, GameObject>();
        /// <summary>
        /// End times keyed by stage; ButtonTabCheck uses a stage's end time as the unlock time of
        /// the next stage and caches computed values here.
        /// </summary>
        private Dictionary<int, long> mEndTimes = new Dictionary<int, long>();
        /// <summary>
        /// Stage IDs in tab order; ButtonTabCheck treats its last entry as the final stage.
        /// </summary>
        private IReadOnlyList<int> mStageList;
        protected TabGroupController mTabGroupControllerTabs;
        private bool mShowRedPoint = false;
        /// <summary>
        /// Set by whichever Show overload ran last; selects the slot bind method and whether a
        /// locked tab may open the score task panel.
        /// </summary>
        private bool mIsActvKingRoad;
        private bool mLockShowScoreInfo = false;


        protected override void OnLoad()
        {
            OnAutoLoad();
            mSelects.Clear();
            mTabGroupControllerTabs = mGo.GetComponent<TabGroupController>();
            // Each callback gets a tab index that must line up with positions in mSubActivityIDs
            // and mStageList.
            mTabGroupControllerTabs.AddRefreshBarEvent<UIStageTabSlotItem>(BindTabItemData);
            // ButtonTabCheck decides both the Lock style and whether a tab may be selected.
            mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Lock, ButtonTabCheck, false);
            mTabGroupControllerTabs.AddInitItemEvent(InitTagBarFunc);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
        }

        /// <summary>
        /// When true, tapping a locked tab still runs OnClickTab, moving the highlight and raising
        /// OnStageTabsChange although the check returns false.
        /// </summary>
        public bool CanSelected { get; set; }

        /// <summary>
        /// When true, ButtonTabCheck reports every tab as unlocked without tips.
        /// </summary>
        public bool IgnoreCheck { get; set; }

        public void Show(long activityID, int cfgID, int selectStage, bool showRedPoint = false,
            bool lockShowScoreInfo = false)
        {
            if (!IsActive)
            {
                Show();
            }

            mIsActvKingRoad = true;

            mActivityID = activityID;
            mActivityCfgID = cfgID;
            mSubActivityIDs.Clear();
            mShowRedPoint = showRedPoint;
            mLockShowScoreInfo = lockShowScoreInfo;

            int contentId = GameCommon.Cfg.CActvOnline.I(cfgID).ContentID;
            // Sid2IDs maps each stage to its sub-activity ID, which becomes the tab entry.
            var scoreStageInfo = GameCommon.Cfg.CActvScoreMulti.Instance.MultiActvScoreStageInfos[contentId];


            int showStart = 0;
            // Stays 0 when selectStage is not in the list, so the first tab is selected.
            int stageTargetIndex = 0;
            mStageList = scoreStageInfo.StageList;
            // Example: StageList [1, 2, 3] with selectStage 2 gives entries for all three stages
            // and stageTargetIndex 1.
            foreach (int stage in scoreStageInfo.StageList)
            {
                int subID = scoreStageInfo.Sid2IDs[stage];
                mSubActivityIDs.Add(subID);
                if (stage == selectStage)
                {
                    stageTargetIndex = showStart;
                }

                showStart++;
            }

            // Resizing first makes the target index exist; OnClickTab is then called directly so
            // highlights and OnStageTabsChange follow the chosen tab.
            mTabGroupControllerTabs.RefreshChildCount(mSubActivityIDs.Count, false);
            mTabGroupControllerTabs.SwitchTab(stageTargetIndex, true);
            OnClickTab(stageTargetIndex);
        }

        public void Show(long activityID, int cfgID, int selectStage, IReadOnlyList<int> stageIDs,
            Dictionary<int, long> endTimes, bool showRedPoint = false)
        {
            if (!IsActive)
            {
                Show();
            }

            mIsActvKingRoad = false;
            mActivityID = activityID;
            mActivityCfgID = cfgID;
            mSubActivityIDs.Clear();
            mShowRedPoint = showRedPoint;
            int showStart = 0;
            int stageTargetIndex = 0;
            // The caller's end times are copied, so cache writes in ButtonTabCheck land in this
            // dictionary only.
            mEndTimes.Clear();
            foreach (var item in endTimes)
            {
                mEndTimes[item.Key] = item.Value;
            }

            mStageList = new List<int>(stageIDs);
            foreach (int stage in stageIDs)
            {
                // Here the stage IDs themselves are the tab entries, so Stage and
                // OnStageTabsChange report stage IDs.
                mSubActivityIDs.Add(stage);
                if (stage == selectStage)
                {
                    stageTargetIndex = showStart;
                }

                showStart++;
            }

            mTabGroupControllerTabs.RefreshChildCount(mSubActivityIDs.Count, false);
            mTabGroupControllerTabs.SwitchTab(stageTargetIndex, true);
            OnClickTab(stageTargetIndex);
        }

        private void InitTagBarFunc(int index, GameObject obj)
        {
            var goSelect = obj.FindByFullPath("Select");
            mSelects[index] = goSelect;
        }

        private bool ButtonTabCheck(int index, bool tips)
        {
            if (IgnoreCheck)
            {
                return true;
            }

            // With no stages every tab counts as locked.
            if (mStageList == null || mStageList.Count == 0)
            {
                return false;
            }

            //判断当前活动是否已经全部解锁，如果已经解锁，则返回true
            if (G.Player.GetMeta<ActivityMeta>().GetActivityStage(mActivityID) >= mStageList.Last())
            {
                return true;
            }

            // Example: tabs for stages [1, 2, 3] and index 2 check stage 3.
            int stage = mStageList[index];
            bool unlocked = G.Player.GetMeta<ActivityMeta>().IsUnlockStage(mActivityID, stage);
            if (tips && !unlocked)
            {
                // A locked stage opens when the previous stage ends, so locked stage 3 looks up
                // stage 2's end time, computing and caching it from the activity start when
                // missing.
                int preStage = stage - 1;
                if (!mEndTimes.TryGetValue(preStage, out long endTime))
                {
                    long startTime = G.Player.GetMeta<ActivityMeta>().GetActivityStartTime(mActivityID);
                    endTime = ActivityUtils.GetActvScoreStageEndTime(mActivityCfgID, startTime, preStage);
                    mEndTimes[preStage] = endTime;
                }

                // The tip shows the time left until that end time, measured from the current game
                // time.
                string timeStr = UIHelper.GetFormatTime(endTime - GameTime.Time, true, true, true);
                UIHelper.PopTips(LocalizationMgr.Format("Text_Actv_Stage_State_3", timeStr));

                // Only after the config-driven Show, and only when the caller asked for it, does a
                // locked tab also open the stage's score task list.
                if (mLockShowScoreInfo && mIsActvKingRoad)
                {
                    int contenID = GameCommon.Cfg.CActvOnline.I(mActivityCfgID).ContentID;
                    var scoreStageConfig =
                        GameCommon.Cfg.CActvScoreMulti.I(
                            GameCommon.Cfg.CActvScoreMulti.Instance.MultiActvScoreStageInfos[contenID].Sid2IDs[stage]);
                    var scoreStageTaskIDs = scoreStageConfig?.TaskID;
                    if (scoreStageTaskIDs != null && scoreStageTaskIDs.Count > 0)
                    {
                        UIHelper.ShowActivityScoreTask(scoreStageTaskIDs);
                    }
                }
            }

            if (!unlocked && CanSelected)
            {
                OnClickTab(index);
            }

            return unlocked;
        }

        private void BindTabItemData(int index, UIStageTabSlotItem slot)
        {
            if (index >= mSubActivityIDs.Count || index < 0)
            {
                return;
            }
            // The config-driven path stores sub-activity IDs and binds through the config; the
            // other stores stage IDs and binds them directly.
            if (mIsActvKingRoad)
            {
                slot.BindData(mSubActivityIDs[index], mShowRedPoint, mActivityID);
            }
            else
            {
                slot.BindDataByStage(mSubActivityIDs[index], mShowRedPoint, mActivityID);
            }
        }

        private void OnClickTab(int obj)
        {
            foreach (var item in mSelects)
            {
                var goSelect = item.Value;
                if (goSelect == null)
                {
                    continue;
                }

                goSelect.SetActive(item.Key == obj);
            }

            // Highlights are updated before the range check, so an out-of-range index clears every
            // highlight without notifying.
            if (obj < 0 || obj >= mSubActivityIDs.Count)
            {
                return;
            }

            OnStageTabsChange?.Invoke(mSubActivityIDs[obj], obj);
        }

        public int Stage
        {
            get
            {
                int tabIndex = mTabGroupControllerTabs.ActivaIndexGet();
                // Returns -1 when no tab is active or the active index falls outside the current
                // entries.
                if (tabIndex < 0 || tabIndex >= mSubActivityIDs.Count)
                {
                    return -1;
                }

                return mSubActivityIDs[tabIndex];
            }
        }
    }
}
