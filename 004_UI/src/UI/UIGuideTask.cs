/*
 * Shows the current guide-task chapter with its name, a finished/total count, a vertical list of
 * task rows, a horizontal list of reward previews and a claim button. OnLoad binds both loop lists
 * to provider callbacks. OnShown, a progress change and a reward ack each rerun RefreshChapter and
 * then RefreshTasks; these set the list counts, and the lists then call the providers for each
 * cell. Almost all state is read from the player's GuideTaskMeta; the only cached state is the
 * reward previews in mEndowItemDatas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using GameCommon;
using Logic;


namespace UI
{
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Task/UIGuideTask.prefab", nameof(UILayer.Window), UILabel.AudioDuck), Identifier(131566559)]
    public class UIGuideTask: UIBase
    {
        protected UnityEngine.GameObject mGoTaskTemplate;
        protected UnityEngine.GameObject mGoUIItemTemplate;
        protected UnityEngine.GameObject mGoEffect;
        protected UnityEngine.GameObject mGoBtnClaim;
        protected GARBEZO.UI.GARBEZOText mTextChapterName;
        protected GARBEZO.UI.GARBEZOText mTextChapterProgress;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopListItemGroup;
        protected UnityEngine.UI.LoopHorizontalScrollRect mLoopListReward;
        protected UnityEngine.GameObject mBtnReceiveReward;
        /// <summary>
        /// Reward previews for the current chapter, rebuilt by RefreshChapter and indexed by
        /// ProvideEndowItem.
        /// </summary>
        private IReadOnlyList<alteria.EndowItemData> mEndowItemDatas;
        private void OnAutoLoad()
        {
            mGoTaskTemplate = GameObject.FindByFullPath("Root/ItemGroup/Viewpoint/Content/item_template");
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Bottom/Reward/RewardList/View/UIItemTemplate");
            mGoEffect = GameObject.FindByFullPath("Root/Bottom/Btn_claim/Effect");
            mGoBtnClaim = GameObject.FindByFullPath("Root/Bottom/Btn_claim");
            mTextChapterName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Title/txt_title");
            mTextChapterProgress = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Title/txt_desc");
            mLoopListItemGroup = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/ItemGroup");
            mLoopListReward = GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Bottom/Reward/RewardList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Bottom/Btn_claim/UIBtnUse", OnBtnReceiveRewardTrigger, out mBtnReceiveReward);
        }        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Needs the references from OnAutoLoad. Each provider gets a cell and its index, below
            // the totalCount set by the refresh methods.
            LoopScrollFactory.Create<TaskWidget>(mLoopListItemGroup, mGoTaskTemplate, ProvideTaskWidget, WidgetContainer);
            LoopScrollFactory.Create(mLoopListReward, mGoUIItemTemplate, ProvideEndowItem, WidgetContainer);
        }

        /// <summary>
        /// Returns false when there is no player, no GuideTaskMeta, or the meta reports
        /// IsCompleteAll.
        /// </summary>
        protected override bool ShowCheck()
        {
            var meta = G.Player?.GetMeta<GuideTaskMeta>();
            if (meta == null) return false;

            return !meta.IsCompleteAll;
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshChapter();
            RefreshTasks();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both handlers are registered with this window as owner, so the single
            // UnregisterEvent(this) call removes them together.
            GameEvent.EventMgr.I.RegisterEvent<Dictionary<int, long>>(GameEvent.TEventType.GuideTaskProgressChanged, OnTaskProgressChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, ErrorCode>(GameEvent.TEventType.GuideTaskReceiveChapterRewardAck, OnReceiveChapterRewardAck, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshChapter()
        {
            var meta = G.Player.GetMeta<GuideTaskMeta>();

            // 更新章节信息
            var chapterCfg = GameCommon.Cfg.CGuideChapter.I(meta.CurChapterCfgID);
            // A missing chapter config returns before anything is written, so the texts, claim
            // button and reward list keep what the last refresh set.
            if (chapterCfg == null)
            {
                return;
            }

            mTextChapterName.text = chapterCfg.Name;
            var taskCfgIDs = meta.GetTaskCfgIDsOfCurChapter();
            // Counts the completed tasks of the chapter. For example, 3 done out of 5 formats the
            // progress text from 3 and 5.
            int finishedCount = 0;
            foreach (var taskCfgID in taskCfgIDs)
            {
                if (!meta.IsTaskCompleted(taskCfgID))
                {
                    continue;
                }

                finishedCount++;
            }

            mTextChapterProgress.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Task_undo", UIHelper.ThreeDigitsCommaSeparated(finishedCount), UIHelper.ThreeDigitsCommaSeparated(taskCfgIDs.Count));

            // The claim button shows only when every task is complete. A chapter with no tasks
            // also gives 0 == 0 and shows it.
            bool isComplete = finishedCount == taskCfgIDs.Count;
            mGoBtnClaim.SetActive(isComplete);

            // 更新章节奖励
            mEndowItemDatas = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(chapterCfg.Reward);
            // totalCount is set before RefreshCells so that every index the list passes to
            // ProvideEndowItem stays inside mEndowItemDatas.
            mLoopListReward.totalCount = mEndowItemDatas.Count;
            mLoopListReward.RefreshCells();
        }

        private void RefreshTasks()
        {
            var meta = G.Player.GetMeta<GuideTaskMeta>();

            // 更新列表
            var taskCfgIDs = meta.GetTaskCfgIDsOfCurChapter();
            // A null task list gives an empty list.
            mLoopListItemGroup.totalCount = taskCfgIDs?.Count ?? 0;
            mLoopListItemGroup.RefreshCells();
        }

        /// <summary>
        /// Fetches the ID list again for each cell instead of caching it. The index stays valid
        /// while the list is the same size as at the last RefreshTasks.
        /// </summary>
        private void ProvideTaskWidget(TaskWidget widget, int index)
        {
            var meta = G.Player.GetMeta<GuideTaskMeta>();
            var taskCfgIDs = meta.GetTaskCfgIDsOfCurChapter();
            int taskCfgID = taskCfgIDs[index];
            widget.Refresh(taskCfgID);
        }

        private void ProvideEndowItem(Transform trans, int index)
        {
            // Cells without an ItemUnitView are skipped and keep their old contents.
            if (trans.TryGetComponent(out ItemUnitView itemUnit))
            {
                var data = mEndowItemDatas[index];
                itemUnit.Refresh(data);
            }
        }

        /// <summary>
        /// ErrorCode is tested as a bool, and true is treated as success. On success the window
        /// closes if the meta now reports IsCompleteAll, matching ShowCheck; otherwise it redraws
        /// for the now-current chapter. On failure it shows the error tip.
        /// </summary>
        private void OnReceiveChapterRewardAck(int chapterCfgID, ErrorCode errorCode)
        {
            if (errorCode)
            {
                var meta = G.Player.GetMeta<GuideTaskMeta>();
                if (meta.IsCompleteAll)
                {
                    CloseSelf();
                }
                else
                {
                    RefreshChapter();
                    RefreshTasks();
                }
            }
            else
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        /// <summary>
        /// The dictionary is ignored; everything is redrawn from the meta.
        /// </summary>
        private void OnTaskProgressChanged(Dictionary<int, long> taskProgress)
        {
            RefreshChapter();
            RefreshTasks();
        }

        /// <summary>
        /// Only sends the request, and a failure shows its error at once. The window itself is
        /// redrawn only by the ack or a progress event.
        /// </summary>
        private void OnBtnReceiveRewardTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<GuideTaskMeta>();
            var errorCode = meta.RequestReceiveCurChapterReward();
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        /// <summary>
        /// One task row, reused by the loop list for different tasks; Refresh rebinds it.
        /// </summary>
        [UINodeDescribe(typeof(UIGuideTask), "Root/ItemGroup/Viewpoint/Content/item_template")]
        class TaskWidget : UIWidget
        {
            private GARBEZO.UI.GARBEZOImage mImageIcon;
            public GARBEZO.UI.GARBEZOImage ImageIcon => mImageIcon;

            private GARBEZO.UI.GARBEZOText mTextTitle;
            public GARBEZO.UI.GARBEZOText TextTitle => mTextTitle;

            private Slider mSliderCount;
            public Slider SliderCount => mSliderCount;

            private GARBEZO.UI.GARBEZOText mTextCount;
            public GARBEZO.UI.GARBEZOText TextCount => mTextCount;

            private GameObject mBtnFinish;
            public GameObject BtnFinish => mBtnFinish;

            private GameObject mBtnBg;
            public GameObject BtnBg => mBtnBg;

            private GameObject mBtnGo;
            public GameObject BtnGo => mBtnGo;

            // Constructors
            public TaskWidget() { }
            public TaskWidget(GameObject go)
            {
                GameObject = go;
            }
            
            private void OnAutoLoad()
            {
                mImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("icon");
                mTextTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("text_title");
                mSliderCount = mGo.GetComponent<Slider>("Slider_Count");
                mTextCount = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Slider_Count/text_count");
                mBtnFinish = mGo.FindByFullPath("Btn_Finish");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnFinish, OnBtnFinishTrigger);
                mBtnBg = mGo.FindByFullPath("BG");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBg, OnBtnBgTrigger);
                mBtnGo = mGo.FindByFullPath("Btn_Go");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
                
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Task ID last bound by Refresh and read by OnBtnGoTrigger. It changes only when the
            /// task config exists.
            /// </summary>
            private int mTaskCfgID;

            public void Refresh(int taskCfgID)
            {
                var guideTaskCfg = GameCommon.Cfg.CGuideTask.I(taskCfgID);
                if (guideTaskCfg == null)
                {
                    return;
                }

                mTaskCfgID = taskCfgID;

                UIHelper.SetImageWithDisplayKey(mImageIcon, guideTaskCfg.DisplayKey);
                mTextTitle.text = UIHelper.GetTaskDesc(guideTaskCfg);

                var meta = G.Player.GetMeta<GuideTaskMeta>();
                bool isCompleted = meta.IsTaskCompleted(taskCfgID);
                mBtnFinish.SetActive(isCompleted);
                // A completed row hides Go and shows a full bar with Count/Count whatever the
                // stored progress is; for example, Count 5 shows 5/5.
                if (isCompleted)
                {
                    mBtnGo.SetActive(false);
                    mSliderCount.value = 1;
                    mTextCount.text = $"{guideTaskCfg.Count}/{guideTaskCfg.Count}";
                }
                else
                {
                    // An unfinished row shows Go only if the task can jump. The bar is progress
                    // over Count, so progress 3 with Count 5 gives 0.6 and "3/5"; the float cast
                    // stops the division from truncating to 0.
                    var canJump = UIHelper.CheckTaskJump(guideTaskCfg);
                    mBtnGo.SetActive(canJump);
                    
                    var progress = meta.GetTaskProgress(taskCfgID);
                    mSliderCount.value = (float)progress / guideTaskCfg.Count;
                    mTextCount.text = $"{progress}/{guideTaskCfg.Count}";
                }
            }

            private void OnBtnFinishTrigger(GameObject go, PointerEventData data)
            {
            }

            private void OnBtnBgTrigger(GameObject go, PointerEventData data)
            {
            }

            /// <summary>
            /// Hides UITaskMain first, then asks FunctionJump to jump using the config of the row's
            /// bound task.
            /// </summary>
            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Hide<UITaskMain>();
                
                var moduleFuncJump = GameApp.I.GetModule<FunctionJump>();
                moduleFuncJump.TaskJump(GameCommon.Cfg.CGuideTask.I(mTaskCfgID));
            }
        }
    }
}
