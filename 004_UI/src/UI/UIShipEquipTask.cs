/*
 * Builds a window with three pages, for chapter tasks, branch tasks and total-star rewards, and a
 * tab bar that shows one page at a time. The outer window finds its nodes, attaches one part per
 * page and wires the tab callbacks in OnLoad. On each show it reads whether the chapter tasks are
 * done and uses that to pick the starting tab. Each page part re-reads ShipMeta when it is shown
 * and when the ship-task events it registers fire, then refreshes its looping scroll lists. The
 * cells of those lists take their data by index from the id lists the parts hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Extensions;
using GameCommon.Cfg;
using Logic;
using GameEvent;
using Red;
using GARBEZO;
using GameCommon;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Const = GameCommon.Const;


namespace UI
{
/// <summary>船上配件 1457212178 界面 (根节点类型:UI.Window)</summary>
[GameCommon.Identifier(1457212178)]
[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipTask.prefab", UILabel.Window)]
public class UIShipEquipTask : UIBase
{
    #region Auto Generated Code [2024/09/04 20:06:30]
    // Generated at 2024/09/04 20:06:27 by GARBEZO.UITemplate.Scripts.Editor.UICodeGeneratorUtility.GenerateCodeForPrefab()

    protected GameObject mGoMain;
    protected GameObject mGoBranch;
    protected GameObject mGoShipAllStars;
    protected TabGroupController mTabGroupControllerTabs;
    protected GameObject mBtnBtnClose;

    /// <summary>
    /// Looks up the three page roots, the tab controller and the close button by path under the
    /// window's GameObject, and hooks the close button's click to CloseSelf.
    /// </summary>
    private void OnAutoLoad()
    {
        mGoMain = GameObject.FindByFullPath("Root/Pages/Main");
        mGoBranch = GameObject.FindByFullPath("Root/Pages/Branch");
        mGoShipAllStars = GameObject.FindByFullPath("Root/Pages/ShipAllStars");
        mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Pages/Tabs");
        UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
    }

    /// <summary>
    /// 加载，创建时仅执行一次。
    /// </summary>
    protected override void OnLoad()
    {
        // The nodes must be resolved before the parts are attached to them and before tab
        // callbacks are added to the controller.
        OnAutoLoad();
        AddPartImmediately<ShipEquipMainTaskPanel>(mGoMain);
        AddPartImmediately<ShipEquipBranchTaskPanel>(mGoBranch);
        AddPartImmediately<ShipStarsTaskPanel>(mGoShipAllStars);
        mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
        mTabGroupControllerTabs.AddInitItemEvent(InitShipEquipTaskTab);
        mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Hide, OnCheckTab, false);
    }
    #endregion
    
    /// <summary>
    /// Maps a tab position to a page key. Entries 1 and 2 are compared against the Chapter and
    /// Branch task-type constants, and 99 picks the all-stars page, so the order here must match
    /// the order of the tab buttons.
    /// </summary>
    List<int> mTabIndex = new List<int>() {1, 2 , 99};

    /// <summary>
    /// Cached in OnShown. The tab checks and the red point setup read this cached value, not
    /// ShipMeta.
    /// </summary>
    private bool mChapterTaskCompleted;
    
    /// <summary>
    /// Used as the Hide-style check for each tab. The chapter tab's result flips once all chapter
    /// tasks are done, the star tab depends on the ShipPartsModification unlock, and every other
    /// tab returns true.
    /// </summary>
    private bool OnCheckTab(int index,bool tips)
    {
        switch (mTabIndex[index])
        {
            //主线任务用的章节解锁
            case (int)Const.ShipEquipTaskType.Chapter:
                return !mChapterTaskCompleted;
            case 99:
                return UIHelper.IsUnlock(Const.FunctionType.ShipPartsModification);
            default:
                return true;
            
        }
    }

    /// <summary>
    /// Adds a red point to each tab button as it is created. The chapter point is given
    /// !mChapterTaskCompleted, and the other two are given true.
    /// </summary>
    private void InitShipEquipTaskTab(int index, GameObject obj)
    {
        switch (mTabIndex[index])
        {
            case (int)Const.ShipEquipTaskType.Chapter:
                RedPointComponentHelper.AddRedPoint(obj, RedPointType.ShipEquipTask,mTabIndex[index],RedPointMode.Point, !mChapterTaskCompleted);
                break;
            case (int)Const.ShipEquipTaskType.Branch:
                RedPointComponentHelper.AddRedPoint(obj, RedPointType.ShipEquipTask,mTabIndex[index],RedPointMode.Point, true);
                break;
            case 99:
                RedPointComponentHelper.AddRedPoint(obj, RedPointType.ShipStarTask,RedPointMode.Point,true);
                break;   
        }
    }
    
    
    /// <summary>
    /// Shows the page for the clicked tab and hides the other two. An index whose key matches no
    /// case leaves every page unchanged.
    /// </summary>
    private void OnClickTab(int index)
    {
        switch (mTabIndex[index])
        {
            case (int)Const.ShipEquipTaskType.Chapter:
                ShowPart<ShipEquipMainTaskPanel>();
                HidePart<ShipEquipBranchTaskPanel>();
                HidePart<ShipStarsTaskPanel>();
                break;
            case 2:
                ShowPart<ShipEquipBranchTaskPanel>();
                HidePart<ShipEquipMainTaskPanel>();
                HidePart<ShipStarsTaskPanel>();
                break;
            case 99:
                ShowPart<ShipStarsTaskPanel>();
                HidePart<ShipEquipMainTaskPanel>();
                HidePart<ShipEquipBranchTaskPanel>();
                break;  
        }
        
    }

    /// <summary>
    /// 界面显示
    /// </summary>
    protected override  void OnShown()
    {
        base.OnShown();
        // Must be set before RefreshButtonVisible, because OnCheckTab reads this field when the
        // visibility is re-evaluated.
        mChapterTaskCompleted = G.Player.GetMeta<ShipMeta>().ChapterTaskCompleted();
        mTabGroupControllerTabs.RefreshButtonVisible();
        // Starts on tab position 1 when the chapter tasks are complete and on position 0 when they
        // are not. For example, with everything complete the window opens on key 2.
        mTabGroupControllerTabs.SwitchTab(G.Player.GetMeta<ShipMeta>().ChapterTaskCompleted() ? 1 : 0, true);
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
        // Passes this window as the key for EventMgr. The window registers no handlers of its own.
        EventMgr.I.UnregisterEvent(this);
    }

    private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData eventData)
    {
        CloseSelf();
    }

    #region ShipEquipMainTaskPanel Part

    [UINodeDescribe(typeof(UIShipEquipTask), "Root/Pages/Main")]
    class ShipEquipMainTaskPanel : UIPart
    {
        #region Auto Generated Code [2024/08/02 18:07:08]
        // Generated at 2024/08/02 18:07:05 by UICodeGeneratorUtility.GenerateCodeForPart()

        protected GameObject mGoUITaskTemplate;
        protected GameObject mGoChapterCanreceive;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtProgress;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectTaskList;
        protected ItemUnitView mItemUnitViewChapterItemTemplate;
        /// <summary>
        /// The chapter task ids, reloaded by every Refresh. RefreshBar indexes into this list, so
        /// it has to be set before the cells are refreshed.
        /// </summary>
        IReadOnlyList<int> taskIds;
        private void OnAutoLoad()
        {
            mGoUITaskTemplate = GameObject.FindByFullPath("Task/TaskList/View/Content/UITaskTemplate");
            mGoChapterCanreceive = GameObject.FindByFullPath("Task/FinalTask/ChapterReward/ChapterCanreceive");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Task/FinalTask/Txt_title");
            mGARBEZOTextTxtProgress = GameObject.GetComponent<GARBEZOText>("Task/FinalTask/Txt_Progress");
            mLoopVerticalScrollRectTaskList = GameObject.GetComponent<LoopVerticalScrollRect>("Task/TaskList");
            mItemUnitViewChapterItemTemplate = GameObject.GetComponent<ItemUnitView>("Task/FinalTask/ChapterReward/ChapterItemTemplate");
        }

        /// <summary>
        /// 加载，创建时仅执行一次。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Wires the vertical task list so that each visible cell is filled by RefreshBar with
            // its row index.
            LoopScrollFactory.Create<UIShipEquipTaskTemplate>(mLoopVerticalScrollRectTaskList, mGoUITaskTemplate, RefreshBar);
        }
        #endregion

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        
        /// <summary>
        /// The order matters: taskIds is reloaded first, because the count, reward and list steps
        /// all read it. Event handlers pass false to update the cells without a full refill.
        /// </summary>
        void Refresh(bool refill = true)
        {
            taskIds = G.Player.GetMeta<ShipMeta>().GetTaskIds((int)Const.ShipEquipTaskType.Chapter);
            RefreshCompleteCount();
            RefreshChapterReward();
            RefreshTaskList(refill);
        }

        /// <summary>
        /// Fills the title with finished and total task counts. Once the whole chapter set is
        /// complete, every task is counted as finished without asking about each one. For example,
        /// 3 finished out of 5 gives the format arguments (3, 5).
        /// </summary>
        void RefreshCompleteCount()
        {
            int count = 0;
            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();
            if (shipMeta.ChapterTaskCompleted())
            {
                count = taskIds?.Count ?? 0;
            }
            else
            {
                foreach (int taskId in taskIds)
                {
                    if (shipMeta.IsTaskFinished(taskId))
                    {
                        count++;
                    }
                }
            }
            // When taskIds is null, the total shown falls back to 0.
            mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_ShipEquipTask_ChapterProgress", count,taskIds?.Count ?? 0);
        }

        /// <summary>
        /// Shows the reward for the chapter in CurShowChapterCfgID. The item view takes its
        /// received mark and tips flag from two flags, and the "can receive" marker follows
        /// canReceive.
        /// </summary>
        void RefreshChapterReward()
        {
            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();
            int curShowChapterCfgID = shipMeta.CurShowChapterCfgID;
            CShipEquipMainTaskChapterTaskCfg chapterTask = CShipEquipMainTaskChapterTask.I(curShowChapterCfgID);
            bool canReceive = shipMeta.IsChapterCanReceive(curShowChapterCfgID);
            
            bool hasRece = shipMeta.IsChapterRewardReceived(curShowChapterCfgID);
            // After the whole chapter set is complete, the reward is always drawn as received and
            // never as claimable, whatever the per-chapter flags say.
            if (shipMeta.ChapterTaskCompleted())
            {
                hasRece = true;
                canReceive = false;
            }

            mItemUnitViewChapterItemTemplate.Refresh(chapterTask.ChapterTaskReward);
            // Tips appear only in the locked state, when the reward is neither received nor
            // claimable. In the other states a click goes to OnClickChapterReward.
            mItemUnitViewChapterItemTemplate.showTips = !hasRece && !canReceive;
            mItemUnitViewChapterItemTemplate.SetReceived(hasRece);
            mItemUnitViewChapterItemTemplate.onClick = OnClickChapterReward;
            
            mGoChapterCanreceive.SetActive(canReceive);
        }

        void RefreshTaskList(bool refill = true)
        {
            // A null id list gives an empty list of rows.
            int taskCount = taskIds?.Count ?? 0;
            mLoopVerticalScrollRectTaskList.totalCount = taskCount;
            mLoopVerticalScrollRectTaskList.RefreshCells(refill);
        }

        /// <summary>
        /// Fills one row. The bounds check ignores indexes that are outside the current id list,
        /// which can happen while totalCount and taskIds are out of step.
        /// </summary>
        private void RefreshBar(UIShipEquipTaskTemplate unit, int index)
        {
            if (taskIds == null || index >= taskIds.Count)
            {
                return;
            }

            var taskId = taskIds[index];
            unit.RefreshMianTask(taskId);
        }

        /// <summary>
        /// All three ship-task events lead to the same non-refill refresh of the whole page.
        /// </summary>
        private void OnRefreshShipTasks(int taskId)
        {
            Refresh(false);
        }

        private void OnRefreshShipTaskProgress(int arg1, long arg2)
        {
            Refresh(false);
        }

        private void OnRefreshShipTaskStatus(int arg1)
        {
            Refresh(false);
        }
        
        /// <summary>
        /// The three handlers are registered with this part as their owner, and UnregisterEvent
        /// passes the same part to EventMgr.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshShipTasks, OnRefreshShipTasks, this);
            EventMgr.I.RegisterEvent<int, long>(TEventType.RefreshShipTaskProgress, OnRefreshShipTaskProgress, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshShipTaskStatus, OnRefreshShipTaskStatus, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Sends a claim request only when the chapter set is not complete, this chapter's reward
        /// has not been received and it is claimable. The result code from the request is passed to
        /// UIHelper.CheckErrorCode.
        /// </summary>
        private void OnClickChapterReward(ItemUnitView itemUnitView)
        {
            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();
            if (shipMeta.ChapterTaskCompleted())
            {
                return;
            }
            int curShowChapterCfgID = G.Player.GetMeta<ShipMeta>().CurShowChapterCfgID;
            if (shipMeta.IsChapterRewardReceived(curShowChapterCfgID))
            {
                return;
            }

            if (shipMeta.IsChapterCanReceive(curShowChapterCfgID))
            {
                UIHelper.CheckErrorCode(shipMeta.ReqReceiveShipChapterReward(curShowChapterCfgID));
            }
            
        }
    }

    #endregion

    #region ShipEquipBranchTaskPanel Part

    /// <summary>
    /// The branch page has two sub-tabs of task types, a horizontal reward track driven by the
    /// collect score, and a floating "big prize" preview for the next large reward that is not yet
    /// in view.
    /// </summary>
    [UINodeDescribe(typeof(UIShipEquipTask), "Root/Pages/Branch")]
    class ShipEquipBranchTaskPanel : UIPart, IUpdate
    {
        #region Auto Generated Code [2024/08/02 18:07:16]
        // Generated at 2024/08/02 18:07:14 by UICodeGeneratorUtility.GenerateCodeForPart()

        protected GameObject mGoUIBranchRewardUnit;
        protected GameObject mGoUITaskTemplate;
        protected GameObject mGoStageBigPrize;
        protected GARBEZOText mGARBEZOTextCurrentPoint;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectTaskList;
        protected TabGroupController mTabGroupControllerBranchTabs;
        protected LoopVerticalScrollRect mBranchTaskList;
        private void OnAutoLoad()
        {
            mGoUIBranchRewardUnit = GameObject.FindByFullPath("PointAndReward/TaskList/View/Content/UIBranchRewardUnit");
            mGoUITaskTemplate = GameObject.FindByFullPath("BranchTaskList/View/Content/UITaskTemplate");
            mGoStageBigPrize = GameObject.FindByFullPath("PointAndReward/StageBigPrize");
            mGARBEZOTextCurrentPoint = GameObject.GetComponent<GARBEZOText>("PointAndReward/CurrentPoint/CurrentPoint");
            mLoopHorizontalScrollRectTaskList = GameObject.GetComponent<LoopHorizontalScrollRect>("PointAndReward/TaskList");
            mTabGroupControllerBranchTabs = GameObject.GetComponent<TabGroupController>("BranchTabs");
            mBranchTaskList = GameObject.GetComponent<LoopVerticalScrollRect>("BranchTaskList");
        }

        /// <summary>
        /// 加载，创建时仅执行一次。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mTabGroupControllerBranchTabs.AddAnyButtonClickEvent(OnClickBranchTab);
            mTabGroupControllerBranchTabs.AddStyleEvent(ButtonStyle.Hide, OnCheckBranchTab, false);

            // There are two loop lists: the vertical one for the branch tasks of the active
            // sub-tab, and the horizontal one with one cell per CShipEquipCollect config id.
            LoopScrollFactory.Create<UIShipEquipTaskTemplate>(mBranchTaskList, mGoUITaskTemplate, RefreshBar);
            LoopScrollFactory.Create<UIBranchRewardUnit>(mLoopHorizontalScrollRectTaskList, mGoUIBranchRewardUnit, RefreshBattlePassRewardBar);
            // Both helpers are created once here. mBigRewardUnit wraps the fixed StageBigPrize
            // node and is reused for whichever big reward needs to be shown.
            mCurrentPointRollUnit = new UITextNumberRollUnit(mGARBEZOTextCurrentPoint);
            mBigRewardUnit = new UIBranchRewardUnit(mGoStageBigPrize);

            // When the reward track is dragged, the big-prize preview is checked again. That check
            // does nothing unless the first visible cell has changed.
            mLoopHorizontalScrollRectTaskList.onDrag = OnDrag;
        }
        #endregion

        /// <summary>
        /// The task-type key for each sub-tab position. OnCheckBranchTab treats key 3 specially.
        /// </summary>
        List<int> mTabIndes = new List<int>() {2, 3};

        protected override void OnShown()
        {
            base.OnShown();
            // The big-reward index table is rebuilt before any refresh, because CheckShowBigReward
            // reads it during RefreshBattlePassList.
            ReadBigReward();
            mTabGroupControllerBranchTabs.SwitchTab(0,true);
            Refresh(true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        #region UpdateLogic
        
        /// <summary>
        /// Called each frame through IUpdate. It moves the current-point number toward its target,
        /// so the roll set by RefreshCurrentPoint can animate.
        /// </summary>
        public void Update(float deltaTime)
        {
            mCurrentPointRollUnit?.Update(deltaTime);
        }

        #endregion

        /// <summary>
        /// isPlay lets the score animate toward its new value. isRefill is passed on to both lists.
        /// </summary>
        private void Refresh(bool isRefill = false, bool isPlay = false)
        {
            RefreshCurrentPoint(isPlay);
            RefreshBattlePassList(isRefill);
            RefreshTaskList(isRefill);
        }

        private void RefreshCurrentPoint(bool isPlay = false)
        {
            long curValue = G.Player.GetMeta<ShipMeta>().EquipCollectScore;
            mCurrentPointRollUnit.Set(curValue, isPlay);
        }
        
        /// <summary>
        /// Returns false only for the tab whose key is 3, so in the Hide-style check that tab is
        /// treated differently from tab 2.
        /// </summary>
        private bool OnCheckBranchTab(int index,bool tips)
        {
            return mTabIndes[index] != 3;
        }
        
        /// <summary>
        /// On a full refill the reward track redraws itself. In the other case it moves to the
        /// position of CollectRewardReceivedIndex within AllIDs. Either way the big-prize preview
        /// is forced to update afterwards.
        /// </summary>
        private void RefreshBattlePassList(bool isRefill = false)
        {
            mLoopHorizontalScrollRectTaskList.totalCount = CShipEquipCollect.Instance.AllIDs.Count;
            if (isRefill)
            {
                mLoopHorizontalScrollRectTaskList.RefreshCells();
            }
            else
            {
                int index = G.Player.GetMeta<ShipMeta>().CollectRewardReceivedIndex;
                int i = CShipEquipCollect.Instance.AllIDs.IndexOf(index);
                // IndexOf gives -1 when the value is not in AllIDs. That is clamped to 0 so the
                // track starts at the first cell.
                i = i < 0 ? 0 : i;
                mLoopHorizontalScrollRectTaskList.RefreshCells(i);
            }

            CheckShowBigReward(true);
        }

        /// <summary>
        /// Each reward cell shows the config id at the same position in AllIDs.
        /// </summary>
        private void RefreshBattlePassRewardBar(UIBranchRewardUnit unit, int index)
        {
            int collectCfgId = CShipEquipCollect.Instance.AllIDs[index];
            unit.Refresh(collectCfgId);
        }
        
        /// <summary>
        /// Row count comes from the task ids of the active sub-tab, and a null list means zero
        /// rows.
        /// </summary>
        void RefreshTaskList(bool isRefill = false)
        {
            int taskCount = taskIds?.Count ?? 0;
            mBranchTaskList.totalCount = taskCount;
            mBranchTaskList.RefreshCells(isRefill);
        }

        private void RefreshBar(UIShipEquipTaskTemplate unit, int index)
        {
            if (taskIds == null || index >= taskIds.Count)
            {
                return;
            }

            var taskId = taskIds[index];
            unit.RefreshBranchTask(taskId);
        }

        /// <summary>
        /// Holds the first visible cell index from the last check. -1 ensures the first unforced
        /// check still runs.
        /// </summary>
        private int mShowChildIndex = -1;

        /// <summary>
        /// Holds positions in AllIDs of the entries whose RewardType is 1. The map turns such a
        /// position back into its config id for the preview.
        /// </summary>
        private List<int> mBigRewardIndex = new List<int>();
        private Dictionary<int, int> mBigRewardMap = new Dictionary<int, int>();

        IReadOnlyList<int> taskIds;

        private UITextNumberRollUnit mCurrentPointRollUnit;
        private UIBranchRewardUnit mBigRewardUnit;

        /// <summary>
        /// The preview only considers big rewards that lie beyond the first visible cell plus this
        /// offset.
        /// </summary>
        private const int SHOW_CHILD_INDEX_OFFSET = 2;
        /// <summary>
        /// Picks the first big reward, in list order, that lies beyond the visible window and
        /// beyond the received position. For example, with the first visible cell 3, toIndex is 5.
        /// With big rewards at [4, 9, 14] and received position 6, position 4 fails 4 &gt; 5 and
        /// position 9 passes, so the preview shows the config id at 9. If no entry qualifies, the
        /// preview is hidden.
        /// </summary>
        private void CheckShowBigReward(bool force = true)
        {
            int itemTypeStart = mLoopHorizontalScrollRectTaskList.ItemTypeStart;
            // Without force, the check is skipped when the first visible cell has not changed
            // since the last check.
            if (itemTypeStart == mShowChildIndex && !force)
            {
                return;
            }

            int index = G.Player.GetMeta<ShipMeta>().CollectRewardReceivedIndex;
            // When the received id is not found this gives -1, and then any big reward past
            // toIndex can be chosen.
            int i = CShipEquipCollect.Instance.AllIDs.IndexOf(index);
            mShowChildIndex = itemTypeStart;
            int count = CShipEquipCollect.Instance.AllIDs.Count;
            int toIndex = itemTypeStart + SHOW_CHILD_INDEX_OFFSET;
            // toIndex is capped at the entry count. A big reward must have a position strictly
            // greater than toIndex, so after the cap nothing can be chosen.
            toIndex = toIndex >= count ? count : toIndex;
            int needShowBigIndex = -1;
            foreach (int curIndex in mBigRewardIndex)
            {
                if (curIndex > toIndex && i < curIndex)
                {
                    needShowBigIndex = curIndex;
                    break;
                }
            }
            mGoStageBigPrize.SetActive(needShowBigIndex >= 0);
            if (needShowBigIndex >= 0)
            {
                mBigRewardUnit.Refresh(mBigRewardMap[needShowBigIndex]);
            }
        }
        
        private void OnRefreshShipTasks(int taskId)
        {
            Refresh(false, true);
        }

        private void OnRefreshShipTaskProgress(int arg1, long arg2)
        {
            Refresh(false, true);
        }

        /// <summary>
        /// Unlike the other handlers, this one first reloads taskIds for the active sub-tab, then
        /// fully refills the reward track while updating the task rows in place. An out-of-range
        /// active index stops it before anything changes.
        /// </summary>
        private void OnRefreshShipTaskStatus(int arg1)
        {
            int index = mTabGroupControllerBranchTabs.ActivaIndexGet();
            if (index < 0 || index >= mTabIndes.Count)
            {
                return;
            }
            int taskType = mTabIndes[index];
            taskIds = G.Player.GetMeta<ShipMeta>().GetTaskIds(taskType);
            
            RefreshCurrentPoint(true);
            RefreshBattlePassList(true);
            RefreshTaskList(false);
        }

        private void OnShipEquipCollectReceive(int obj)
        {
            Refresh(false, true);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshShipTasks, OnRefreshShipTasks, this);
            EventMgr.I.RegisterEvent<int, long>(TEventType.RefreshShipTaskProgress, OnRefreshShipTaskProgress, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshShipTaskStatus, OnRefreshShipTaskStatus, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ShipEquipCollectReceive, OnShipEquipCollectReceive, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Switching sub-tabs reloads the task ids for that tab's type and refills only the task
        /// list.
        /// </summary>
        private void OnClickBranchTab(int index)
        {
            int taskType = mTabIndes[index];
            taskIds = G.Player.GetMeta<ShipMeta>().GetTaskIds(taskType);
            RefreshTaskList(true);
        }
        
        void OnDrag(PointerEventData arg0)
        {
            CheckShowBigReward(false);
        }
        /// <summary>
        /// Scans every collect config in AllIDs order and records the position and id of each entry
        /// whose RewardType is 1. Null configs are skipped. The tables are cleared first, so
        /// calling this on every show does not add duplicate keys to the map.
        /// </summary>
        void ReadBigReward()
        {
            mBigRewardIndex.Clear();
            mBigRewardMap.Clear();
            IReadOnlyList<int> allConfigID = CShipEquipCollect.Instance.AllIDs;
            for (int i = 0; i < allConfigID.Count; i++)
            {
                int id = allConfigID[i];
                var cfg = CShipEquipCollect.I(id);
                if (cfg != null && cfg.RewardType == 1)
                {
                    mBigRewardIndex.Add(i);
                    mBigRewardMap.Add(i, id);
                }
            }
        }
    }

    #endregion

    #region ShipStarsTaskPanel Part

    /// <summary>
    /// Lists every CShipALLStarsReward entry under a label with the player's total assembly star
    /// level, and updates after a reward is claimed.
    /// </summary>
    [UINodeDescribe(typeof(UIShipEquipTask), "Root/Pages/ShipAllStars")]
    class ShipStarsTaskPanel : UIPart
    {
        #region Auto Generated Code [2024/08/02 18:07:16]
        // Generated at 2024/08/02 18:07:14 by UICodeGeneratorUtility.GenerateCodeForPart()

        protected GameObject mGoUIShipTaskStarsUnit;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
        protected GARBEZOText mGARBEZOTextStarTips;
        private void OnAutoLoad()
        {
            mGoUIShipTaskStarsUnit = GameObject.FindByFullPath("Content/Loop Vertical Scroll Rect/Viewport/Content/UIShipTaskStarsUnit");
            mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Content/Loop Vertical Scroll Rect");
            mGARBEZOTextStarTips = GameObject.GetComponent<GARBEZOText>("Content/StarTips");
        }

        /// <summary>
        /// 加载，创建时仅执行一次。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            LoopScrollFactory.Create<UIShipTaskStarsUnit>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoUIShipTaskStarsUnit, RefreshBar);
        }
        #endregion

        protected override void OnShown()
        {
            base.OnShown();
            ShipMeta shipMeta =  G.Player.GetMeta<ShipMeta>();
            int maxIndex = 0;
            // Counts how many rewards, starting from the first, have been received in a row,
            // stopping at the first one that has not. For example, if the first two are received
            // and the third is not, maxIndex is 2 and the list opens at index 1, the last received
            // entry. If none are received, Max clamps the index to 0.
            foreach (int id in CShipALLStarsReward.Instance.AllIDs)
            {
                if (!shipMeta.IsReceivedShipAssemblyStarReward(id))
                {
                    break;
                }
                maxIndex++;
            }
            RefreshTaskList(true,   Mathf.Max(0,maxIndex-1));
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Refreshes the star total text and the row count. With refill the list is refreshed at
        /// the given index, and without it -1 is passed to RefreshCells.
        /// </summary>
        void RefreshTaskList(bool refill,int index = 0)
        {
            ShipMeta shipMeta =  G.Player.GetMeta<ShipMeta>();
            mGARBEZOTextStarTips.text = LocalizationMgr.Format("Text_Ship_AllStars", shipMeta.GetTotalAssemblyStarLevel());
            var count = CShipALLStarsReward.Instance.AllIDs.Count;
            mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = count;
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells(refill ? index:-1);
        }

        private void RefreshBar(UIShipTaskStarsUnit unit, int index)
        {
            int id = CShipALLStarsReward.Instance.AllIDs[index];
            unit.Refresh(id);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.OnReceivedShipAssemblyStarReward, OnReceivedShipAssemblyStarReward, this);
        }

        /// <summary>
        /// After a claim the rows are redrawn at index -1, because refill is false, so the index
        /// argument 0 has no effect.
        /// </summary>
        private void OnReceivedShipAssemblyStarReward(int obj)
        {
            RefreshTaskList(false, 0);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
    }

    #endregion

#region UIShipTaskStarsUnit Part

    /// <summary>
    /// One row of the star reward list. It shows the rewards and the star level needed for one
    /// config entry, and a receive button whose state comes from ShipMeta.
    /// </summary>
    [UINodeDescribe(typeof(UIShipEquipTask), "Root/Pages/ShipAllStars/Content/Loop Vertical Scroll Rect/Viewport/Content/UIShipTaskStarsUnit")]
    class UIShipTaskStarsUnit : UIWidget
    {
        #region Auto Generated Code [2024/08/02 18:07:22]
        // Generated at 2024/08/02 18:07:20 by UICodeGeneratorUtility.GenerateCodeForWidget()
    
        GameObject mGoUIItemTemplate;
        GameObject mGoReceived;
        GARBEZOText mGARBEZOTextLevel;
        LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        GameObject mBtnUIBtnReceive;
    
        public UIShipTaskStarsUnit(){}
        public UIShipTaskStarsUnit(GameObject go){ GameObject = go; }
        public GameObject GoUIItemTemplate => mGoUIItemTemplate;
        public GameObject GoReceived => mGoReceived;
        public GARBEZOText GARBEZOTextLevel => mGARBEZOTextLevel;
        public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList => mLoopHorizontalScrollRectRewardList;
        public GameObject BtnUIBtnReceive => mBtnUIBtnReceive;
    
        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObject.FindByFullPath("RewardList/View/UIItemTemplate");
            mGoReceived = GameObject.FindByFullPath("Btn/Received");
            mGARBEZOTextLevel = GameObject.GetComponent<GARBEZOText>("NeedLevel/Level");
            mLoopHorizontalScrollRectRewardList = GameObject.GetComponent<LoopHorizontalScrollRect>("RewardList");
            mBtnUIBtnReceive = GameObject.FindByFullPath("Btn/Available/UIBtnReceive");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUIBtnReceive, OnBtnUIBtnReceiveTrigger);
        }
    
        /// <summary>
        /// UI被加载，创建时仅执行一次。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #endregion

        /// <summary>
        /// The config id this row was last filled with. The receive button sends its claim request
        /// with this id.
        /// </summary>
        public int Id { get; private set; }

        public void Refresh(int cfgId)
        {
            // Id is stored before the null check, so a row with a missing config still keeps this
            // id but its visuals stay as they were.
            Id = cfgId;
            var starRewardCfg = CShipALLStarsReward.I(cfgId);
            if (starRewardCfg == null)
            {
                return;
            }
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectRewardList.gameObject, starRewardCfg.StarsReward);
            UIHelper.SetLongText(mGARBEZOTextLevel, starRewardCfg.ALLStarsCondition);
            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();

            bool received = G.Player.GetMeta<ShipMeta>().IsReceivedShipAssemblyStarReward(cfgId);
            // The reward counts as reached when the player's total assembly star level is at least
            // the config's ALLStarsCondition. For example, a total of 30 against a condition of 30
            // is reached.
            bool reached = shipMeta.GetTotalAssemblyStarLevel() >= starRewardCfg.ALLStarsCondition;
            
            
            // There are three states. A received reward hides the button and shows the received
            // mark. A reached reward shows an enabled button. Otherwise the button is visible but
            // its click events are turned off.
            if (received)
            {
                mBtnUIBtnReceive.SetActive(false);
                mGoReceived.SetActive(true);
                UIHelper.SetEventEnabled(mBtnUIBtnReceive, false);
            }
            else if (reached)
            {
                mBtnUIBtnReceive.SetActive(true);
                mGoReceived.SetActive(false);
                UIHelper.SetEventEnabled(mBtnUIBtnReceive, true);
            }
            else
            {
                mBtnUIBtnReceive.SetActive(true);
                mGoReceived.SetActive(false);
                UIHelper.SetEventEnabled(mBtnUIBtnReceive, false);
            }
        }

        /// <summary>
        /// Sends a claim request for the row's Id, and the returned code is passed to
        /// UIHelper.CheckErrorCode. The list updates when the OnReceivedShipAssemblyStarReward
        /// event arrives.
        /// </summary>
        private void OnBtnUIBtnReceiveTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().ReqReceiveShipAssemblyStarReward(Id));
        }
    }

    #endregion
}
}
