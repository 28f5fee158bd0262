/*
 * Shows a scrolling list of score tasks passed in through UIActvScoreTaskData. On each show,
 * PrefixData groups the task IDs by their config Group, sorts the groups ascending, flattens them
 * into mTaskIDs and records each group's first task in mShowTitleIDs. ShowTaskInfos then sets the
 * scroll count and refreshes the cells, and BindTaskUnitData binds each recycled row, asking for a
 * header when its task starts a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameEvent;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{

    public class UIActvScoreTaskData : UIData
    {
        /// <summary>
        /// Must be non-null when the window shows, because PrefixData calls GroupBy on it directly.
        /// </summary>
        public IReadOnlyList<int> TaskIds;
    }

    /// <summary>
    /// UIActvScoreTask
    /// </summary>
    [GameCommon.Identifier(-770919052)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvScoreTask.prefab", nameof(UILayer.Window), UILabel.None)]
    public partial class UIActvScoreTask : UIBase<UIActvScoreTaskData>
    {
        #region member properties

        private int mGroupId;
        protected GameObject mGoSlotItem = null;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollView = null;
        protected GameObject mBtnBtnClose = null;
        private List<int> mTaskIDs = new List<int>();
        private List<int> mShowTitleIDs = new List<int>();

        #endregion


        #region member methods
        protected override void OnLoad()
        {
            OnAutoLoad(); 
            // Rows are cloned from the SlotItem template, and BindTaskUnitData is the binder for
            // each cell.
            LoopScrollFactory.Create<UIActvScoreTaskSlotItem>(mLoopVerticalScrollRectScrollView, mGoSlotItem, BindTaskUnitData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            PrefixData();
            ShowTaskInfos();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }


        private void PrefixData()
        {
            // Both lists are cleared first, so reopening the window does not append to the
            // previous contents.
            mTaskIDs.Clear();
            mShowTitleIDs.Clear();

            // IDs 7, 3 and 9 with groups 2, 1 and 2 give mTaskIDs 3, 7, 9 and headers on 3 and 7;
            // within a group the input order is kept.
            var tasks = Data.TaskIds.GroupBy(t => CActvScoreTask.I(t).Group).OrderBy(g => g.Key);
            foreach (var task in tasks)
            {
                mShowTitleIDs.Add(task.First());
                mTaskIDs.AddRange(task);
            }
        }
        
        private void ShowTaskInfos()
        {
            // The count must be set before RefreshCells so the scroll requests exactly one cell
            // per task.
            mLoopVerticalScrollRectScrollView.totalCount = mTaskIDs.Count;
            mLoopVerticalScrollRectScrollView.RefreshCells();
        }
        
        private void BindTaskUnitData(UIActvScoreTaskSlotItem unit, int index)
        {
            if (index < 0 || index >= mTaskIDs.Count)
                return;
            
            // The header is chosen by ID, so a task ID listed twice gets a header on both rows
            // when its first occurrence leads a group.
            var showTitle = mShowTitleIDs.Contains(mTaskIDs[index]);
            unit.BindData(mTaskIDs[index], showTitle);
        }
        #endregion


        #region UI event handlers
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion


        #region auto load
        private void OnAutoLoad()
        {
            mGoSlotItem = GameObject.FindByFullPath("Animation/Pages/Scroll View/Viewport/ScoreGroupTemplate/SlotItem");
            mLoopVerticalScrollRectScrollView = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Pages/Scroll View");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
        #endregion

    }
}
