/*
 * Shows the black market weekly task window: a top section with the final weekly reward and a
 * count slider, and a loop scroll list with one TaskItem per task ID. Both halves read the group
 * config named by BlackMarketMeta.GroupCfgId. The list is rebuilt into mTaskCfgIDs, which
 * ProvideData indexes as cells are filled. A full refresh runs on show and on BmTaskRefresh, while
 * week-claim and task-update events redraw only the top, because each TaskItem listens for task
 * updates itself. The claim buttons call into BlackMarketMeta and show an error tip when the call
 * returns false.
 */
namespace UI
{
    using System.Collections.Generic;
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameEvent;
    using Logic;
    using GARBEZO;
    using GARBEZO.Localization;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [Identifier(1094159500)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketWeekTask.prefab", "Window", UILabel.Window)]
    public class UIBlackMarketWeekTask : UIBase
    {
        protected GameObject mGoUITaskTemplate;
        protected GameObject mGoWeekClaimed;
        protected GameObject mGoFinalTask;
        protected GameObject mGoTask;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected ItemUnitView mItemUnitViewWeekRewar;
        protected GARBEZOText mTextWeekTaskDesc;
        protected Slider mSliderTask;
        protected GARBEZOText mTextSlider;
        protected GameObject mBtnClose;
        protected GameObject mBtnWeekLocked;
        protected GameObject mBtnWeekClaim;

        /// <summary>
        /// Sorted task IDs for the list; its Count sets the scroll's cell count, so the two must
        /// change together.
        /// </summary>
        private List<int> mTaskCfgIDs = new List<int>();

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Each list cell is a TaskItem made from the template and filled through ProvideData.
            LoopScrollFactory.Create<TaskItem>(this.mLoopScrollContent, this.mGoUITaskTemplate, ProvideData, this.WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Refreshes after base.OnShown so each opening shows current data.
            this.RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // BmTaskRefresh rebuilds the list as well as the top.
            EventMgr.I.RegisterEvent(TEventType.BmTaskRefresh, this.OnRefresh, this);
            EventMgr.I.RegisterEvent(TEventType.BmTaskWeekClaim, this.OnBmTaskWeekClaim, this);
            // Task updates redraw only the top here; visible cells redraw through their own
            // handler.
            EventMgr.I.RegisterEvent(TEventType.BmTaskUpdateTasks, this.OnBmTaskUpdateTasks, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefresh()
        {
            this.RefreshView();
        }

        private void OnBmTaskWeekClaim()
        {
            this.RefreshTopView();
        }

        private void OnBmTaskUpdateTasks()
        {
            this.RefreshTopView();
        }

        private void RefreshView()
        {
            this.RefreshTopView();
            this.RefreshContentView();
        }

        private void RefreshTopView()
        {
            var meta = G.Player.GetMeta<BlackMarketMeta>();
            var cfg = CBlackMarketWeekTask.I(meta.GroupCfgId);
            // A missing config logs the ID and returns before the layout rebuild.
            if (cfg == null)
            {
                D.I?.ErrorFormat("BlackMarketWeekTask:{0} not found", meta.GroupCfgId);
                return;
            }

            // The final section is shown only when the config has a weekly reward.
            this.mGoFinalTask.SetActive(cfg.WeekTaskReward > 0);
            if (cfg.WeekTaskReward > 0)
            {
                // Example: with 3 of 5 done, the locked button shows with "3/5" and the slider at
                // 0.6. At 5 of 5, the claim button replaces it until WeekRewardClaimed, then the
                // claimed label shows and neither button does.
                var canClaim = meta.CompleteTaskCount >= cfg.WeekTaskCount;

                this.mBtnWeekLocked.SetActive(!canClaim);
                this.mBtnWeekClaim.SetActive(canClaim && !meta.WeekRewardClaimed);
                this.mGoWeekClaimed.SetActive(meta.WeekRewardClaimed);
                this.mItemUnitViewWeekRewar.Refresh(cfg.WeekTaskReward);
                this.mTextSlider.text = string.Format("{0}/{1}", meta.CompleteTaskCount, cfg.WeekTaskCount);
                this.mSliderTask.value = (float)meta.CompleteTaskCount / cfg.WeekTaskCount;
                this.mTextWeekTaskDesc.text = LocalizationMgr.Format("Text_BlackMarketWeekTask_FinalRewardDes", cfg.WeekTaskCount);
            }

            // Toggling these children changes sizes, so the Task layout is rebuilt now instead of
            // at Unity's next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.mGoTask.transform as RectTransform);
        }

        private void RefreshContentView()
        {
            // Cleared first so repeated refreshes don't stack IDs. With no config or no task
            // group, the list ends empty and shows no cells.
            this.mTaskCfgIDs.Clear();
            var weekTaskCfg = CBlackMarketWeekTask.I(G.Player.GetMeta<BlackMarketMeta>().GroupCfgId);
            if (null != weekTaskCfg
                && CBlackMarketTask.Instance.ContentIndexIds.TryGetValue(weekTaskCfg.TaskGroup, out var contentInnerMsg))
            {
                this.mTaskCfgIDs.AddRange(contentInnerMsg.Vals);
            }

            // Sorted with BlackMarketMeta.TaskIDComparer, so the display order comes from there
            // and not from the config.
            mTaskCfgIDs.Sort(BlackMarketMeta.TaskIDComparer);
            this.mLoopScrollContent.totalCount = mTaskCfgIDs.Count;
            // RefreshCells rebinds the visible cells through ProvideData with the new IDs.
            this.mLoopScrollContent.RefreshCells();
        }

        private void ProvideData(TaskItem model, int index)
        {
            // The index stays in range because totalCount was set from this list's Count.
            model.BindData(mTaskCfgIDs[index]);
        }

        private void OnBtnWeekLockedTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.PopTips("Text_BlackMarketTask_TaskNoComplete");
        }

        private void OnBtnWeekClaimTrigger(GameObject go, PointerEventData data)
        {
            // A false result is passed to PopErrCodeTips. This handler doesn't redraw; the top
            // refreshes through the events registered above.
            var error = G.Player.GetMeta<BlackMarketMeta>().ClaimWeekTaskReward();
            if (!error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            this.mGoUITaskTemplate = this.GameObject.FindByFullPath("Root/Pages/Task/TaskList/View/Content/UITaskTemplate");
            this.mGoWeekClaimed = this.GameObject.FindByFullPath("Root/Pages/Task/FinalTask/txt_Claimed");
            this.mGoFinalTask = this.GameObject.FindByFullPath("Root/Pages/Task/FinalTask");
            this.mGoTask = this.GameObject.FindByFullPath("Root/Pages/Task");
            this.mLoopScrollContent = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Pages/Task/TaskList");
            this.mItemUnitViewWeekRewar = this.GameObject.GetComponent<ItemUnitView>("Root/Pages/Task/FinalTask/UIItemTemplate");
            this.mTextWeekTaskDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/Task/FinalTask/txt_title");
            this.mSliderTask = this.GameObject.GetComponent<Slider>("Root/Pages/Task/FinalTask/Slider_Count");
            this.mTextSlider = this.GameObject.GetComponent<GARBEZOText>("Root/Pages/Task/FinalTask/Slider_Count/text_count");
            // The close, locked and claim buttons are each found and wired in one call, and the
            // found objects go into the fields RefreshTopView toggles.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/btn_close", this.OnBtnCloseTrigger, out this.mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/Task/FinalTask/btn_locked", this.OnBtnWeekLockedTrigger, out this.mBtnWeekLocked);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Pages/Task/FinalTask/btn_Claim", this.OnBtnWeekClaimTrigger, out this.mBtnWeekClaim);
        }

        /// <summary>
        /// One list cell. BindData sets its task ID and draws it, and the cell redraws itself on
        /// BmTaskUpdateTasks with the last bound ID.
        /// </summary>
        private class TaskItem : UIWidget
        {
            private int mTaskCfgID;

            // 子节点缓存
            private GameObject mGoClaimed;
            private ItemUnitView mItemUnitView;
            private GARBEZOText mTextProgress;
            private EmojiText mEmojiTextDesc;
            private GameObject mBtnLocked;
            private GameObject mBtnClaim;

            public TaskItem()
            {
            }

            public TaskItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoClaimed => this.mGoClaimed;

            public ItemUnitView ItemUnitView => this.mItemUnitView;

            public GARBEZOText TextProgress => this.mTextProgress;

            public EmojiText EmojiTextDesc => this.mEmojiTextDesc;

            public GameObject BtnLocked => this.mBtnLocked;

            public GameObject BtnClaim => this.mBtnClaim;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                // Each cell subscribes with itself as owner, so its UnregisterEvent removes only
                // that cell's handler.
                EventMgr.I.RegisterEvent(TEventType.BmTaskUpdateTasks, this.OnBmTaskUpdateTasks, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnBmTaskUpdateTasks()
            {
                this.RefreshView();
            }

            public void BindData(int taskCfgID)
            {
                this.mTaskCfgID = taskCfgID;
                this.RefreshView();
            }

            private void RefreshView()
            {
                // All three state widgets start hidden, so any state other than the three below
                // leaves them all hidden.
                this.mBtnLocked.SetActive(false);
                this.mBtnClaim.SetActive(false);
                this.mGoClaimed.SetActive(false);

                // The config lookup below uses the ID stored in the returned data.
                var data = G.Player.GetMeta<BlackMarketMeta>().GetOrCreateTaskData(this.mTaskCfgID);
                switch (data.state)
                {
                    case BmTaskState.InProgress:
                        this.mBtnLocked.SetActive(true);
                        break;
                    case BmTaskState.CanClaim:
                        this.mBtnClaim.SetActive(true);
                        break;
                    case BmTaskState.Claimed:
                        this.mGoClaimed.SetActive(true);
                        break;
                }

                var cfg = CBlackMarketTask.I(data.taskCfgID);
                // Without a config, the buttons are already set, but the description, progress and
                // reward keep their earlier values.
                if (cfg == null)
                {
                    D.I?.ErrorFormat("BlackMarketTask:{0} not found", data.taskCfgID);
                    return;
                }

                this.mEmojiTextDesc.text = UIHelper.GetTaskDesc(cfg);
                // In-progress tasks use the Text_Actv_Wonder_Task_Red format and all other states
                // the Green one. Both are filled with progress and the config Count, for example 2
                // and 5.
                var textId = data.state == BmTaskState.InProgress ? "Text_Actv_Wonder_Task_Red" : "Text_Actv_Wonder_Task_Green";
                this.mTextProgress.text = LocalizationMgr.Format(textId, data.progress, cfg.Count);
                this.mItemUnitView.Refresh(cfg.Reward);
            }

            private void OnBtnLockedTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.PopTips("Text_BlackMarketTask_TaskNoComplete");
            }

            private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
            {
                // Claims this cell's task, and a false result shows an error tip; the cell redraws
                // when BmTaskUpdateTasks fires.
                var error = G.Player.GetMeta<BlackMarketMeta>().ClaimTaskReward(this.mTaskCfgID);
                if (!error)
                {
                    UIHelper.PopErrCodeTips(error);
                }
            }

            private void OnAutoLoad()
            {
                // Paths are relative to the cell root, and the two buttons get their click
                // listeners once, at load.
                this.mGoClaimed = this.mGo.FindByFullPath("txt_Claimed");
                this.mItemUnitView = this.mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                this.mTextProgress = this.mGo.GetComponent<GARBEZOText>("Slider_Count/text_count");
                this.mEmojiTextDesc = this.mGo.GetComponent<EmojiText>("Des/txt_title");
                this.mBtnLocked = this.mGo.FindByFullPath("btn_locked");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnLocked, this.OnBtnLockedTrigger, false);
                this.mBtnClaim = this.mGo.FindByFullPath("btn_Claim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnClaim, this.OnBtnClaimTrigger, false);
            }
        }
    }
}
