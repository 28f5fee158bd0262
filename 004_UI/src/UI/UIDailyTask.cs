/*
 * Drives the daily task window: a score bar with reward boxes along it, a reward preview for one
 * box, and a recycled scrolling list of tasks, all read from the player's DailyTaskMeta and the
 * CDailyTaskReward and CDailyTask tables. OnLoad binds the nested widgets to prefab nodes. OnShown
 * and the DailyTaskRefresh event redraw everything, while narrower events redraw only the tasks,
 * the boxes or the preview. Claiming is two-step: a button calls a Request method on the meta, and
 * the matching Ack event triggers the redraw. For task claims, the score label position recorded
 * at request time is used when the ack succeeds to fly the points into the score bar, which then
 * animates to its new fill.
 */
#region Prelude
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using alteria;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using GameCommon.Endow;
using GameEvent;

using Game.Extensions;


#endregion

namespace UI
{
    [GameCommon.Identifier(1872241049)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Task/UIDailyTask.prefab", "Window", UILabel.DragBG)]
    public class UIDailyTask : UIBase
    {
        #region Foreach Widget
        /// <summary>
        /// One reward box on the score bar. Refresh sets its locked, claimable or opened look for a
        /// reward config ID, and a click anywhere on the box reports that ID through onClick.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UI.UIDailyTask), "Root/BG/DailyTask/TopBox/BoxGroup/Box1")]
        class BoxReward : UIWidget
        {
            #region Members
            public Action<int> onClick;

            int mBoxCfgID;

            GameObject mGoEffect;
            GameObject mGoLock;
            GameObject mGoOpen;
            DOTweenAnimation mCanClaimAnim;
            GARBEZOText mTextScore0;
            #endregion

            #region Properties
            public GameObject GoEffect => mGoEffect;
            public GameObject GoLock => mGoLock;
            public GameObject GoOpen => mGoOpen;
            public DOTweenAnimation CanClaimAnim => mCanClaimAnim;
            public GARBEZOText TextScore0 => mTextScore0;
            #endregion

            #region Constructors
            public BoxReward()
            {
            }

            public BoxReward(GameObject go)
            {
                base.GameObject = go;
            }
            #endregion

            #region Methods

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            /// <summary>
            /// Claimed boxes show the open image, with the animation stopped and rewound to its
            /// start. Unclaimed boxes show the lock, and the effect and animation run only when the
            /// score has reached RequiredScore: a score of 45 against 40 plays it, and 35 does not.
            /// A missing config logs an error and keeps the previous look, but mBoxCfgID already
            /// holds the new ID.
            /// </summary>
            public void Refresh(int boxCfgID)
            {
                mBoxCfgID = boxCfgID;
                
                var taskReward = CDailyTaskReward.I(boxCfgID);
                if (taskReward == null)
                {
                  D.I?.ErrorFormat("DailyTaskReward:{0} not found", boxCfgID);
                  return;
                }
                
                mTextScore0.text = $"{taskReward.RequiredScore}";

                bool claimed = G.Player.GetMeta<DailyTaskMeta>().IsBoxRewardClaimed(boxCfgID);
                mGoLock.SetActive(!claimed);
                mGoOpen.SetActive(claimed);

                if (claimed)
                {
                    mGoEffect.SetActive(false);
                    
                    mCanClaimAnim.enabled = false;
                    mCanClaimAnim.DOPause();
                    mCanClaimAnim.DORewind();
                }
                else
                {
                    bool canClaim = G.Player.GetMeta<DailyTaskMeta>().Score >= taskReward.RequiredScore;
                
                    mGoEffect.SetActive(canClaim);

                    mCanClaimAnim.enabled = canClaim;
                    if (canClaim)
                    {
                        // CreateTween builds the tween from the component's settings so DOPlay has
                        // one to start.
                        mCanClaimAnim.CreateTween();
                        mCanClaimAnim.DOPlay();
                    }
                }
            }

            void OnBtnBoxTrigger(GameObject gameObject, PointerEventData pointerEventData)
            {
                onClick?.Invoke(mBoxCfgID);
            }

            void OnAutoLoad()
            {
                mGoEffect = mGo.FindByFullPath("Effect");
                mGoLock = mGo.FindByFullPath("Img_Lock");
                mGoOpen = mGo.FindByFullPath("Img_Open");
                // The claim animation sits on the Img_Lock node, so it is the lock image that
                // animates.
                mCanClaimAnim = mGo.GetComponent<DOTweenAnimation>("Img_Lock");
                mTextScore0 = mGo.GetComponent<GARBEZOText>("ScoreStage/txt");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, OnBtnBoxTrigger, false);
            }
            
            #endregion
        }
        /// <summary>
        /// Shows the reward items of one box and points an arrow at that box's slot on the bar.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UI.UIDailyTask), "Root/BG/DailyTask/TopBox/RewardList")]
        class BoxRewardPreview : UIWidget
        {
            #region Fields
            List<ItemUnitView> mItemUnitViews = new List<ItemUnitView>();

            List<GameObject> mArrows;

            IReadOnlyList<EndowItemData> mEndowItemDatas;

            GameObject mGoArrow1;
            GameObject mGoArrow2;
            GameObject mGoArrow3;
            GameObject mGoArrow4;
            GameObject mGoArrow5;
            ChildGroupController mItemGroup;
            #endregion

            #region Properties
            public GameObject GoArrow1 => mGoArrow1;
            public GameObject GoArrow2 => mGoArrow2;
            public GameObject GoArrow3 => mGoArrow3;
            public GameObject GoArrow4 => mGoArrow4;
            public GameObject GoArrow5 => mGoArrow5;
            public ChildGroupController ItemGroup => mItemGroup;
            #endregion

            #region Constructors
            public BoxRewardPreview()
            {
            }

            public BoxRewardPreview(GameObject go)
            {
                base.GameObject = go;
            }
            #endregion

            #region Methods

            protected override void OnLoad()
            {
                OnAutoLoad();

                // Arrow order matches positions in SortedIDs, so arrow i belongs to the box at
                // index i.
                mArrows = new List<GameObject>
                {
                    mGoArrow1,
                    mGoArrow2,
                    mGoArrow3,
                    mGoArrow4,
                    mGoArrow5,
                };
        
                // Item views are gathered through the group's init-item callback, not looked up
                // here.
                mItemGroup.AddInitItemEvent(OnItemRefresh);
            }

            public void Refresh(int boxCfgID)
            {
                // The box's index in SortedIDs chooses the arrow. An unknown ID logs an error and
                // leaves the preview unchanged, and an index of 5 or more hides every arrow.
                int iBoxCfgID = CDailyTaskReward.Instance.SortedIDs.IndexOf(boxCfgID);
                if (iBoxCfgID < 0)
                {
                  D.I?.ErrorFormat("DailyTaskReward:{0} not found", boxCfgID);
                  return;
                }
              
                for (int i = 0; i < mArrows.Count; i++)
                {
                    mArrows[i].SetActive(i == iBoxCfgID);
                }

                var taskReward = CDailyTaskReward.I(boxCfgID);

                // A null preview list counts as zero items. After RefreshChildCount, the loop
                // expects mItemUnitViews, filled by OnItemRefresh, to hold a view for each index
                // below count.
                mEndowItemDatas = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(taskReward.Reward);
                int count = mEndowItemDatas?.Count ?? 0;
                mItemGroup.RefreshChildCount(count);

                for (int i = 0; i < count; i++)
                {
                    var endowItemData = mEndowItemDatas[i];
                    mItemUnitViews[i].Refresh(endowItemData);
                }
            }

            /// <summary>
            /// Stores each item's ItemUnitView at the index the group reports, which Refresh later
            /// uses to pair views with reward data.
            /// </summary>
            private void OnItemRefresh(int index, GameObject go)
            {
                var widget = go.GetComponent<ItemUnitView>();
                
                mItemUnitViews.Insert(index, widget);
            }

            void OnAutoLoad()
            {
                mGoArrow1 = mGo.FindByFullPath("Arrow1");
                mGoArrow2 = mGo.FindByFullPath("Arrow2");
                mGoArrow3 = mGo.FindByFullPath("Arrow3");
                mGoArrow4 = mGo.FindByFullPath("Arrow4");
                mGoArrow5 = mGo.FindByFullPath("Arrow5");
                mItemGroup = mGo.GetComponent<ChildGroupController>("Viewport/Content");
            }
            #endregion
        }
        /// <summary>
        /// One row of the task list, reused by the loop scroll for different tasks. Refresh redraws
        /// it from a DailyTaskData and its CDailyTask config, and the claim button reports back
        /// through onClaim.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UI.UIDailyTask), "Root/BG/DailyTask/TaskBranch/ItemGroup/Viewpoint/Content/item_template")]
        class TaskWidget : UIWidget
        {
            #region Members
            public Action<TaskWidget, int> onClaim;
            
            int mTaskCfgID;

            GameObject mGoBgComplished;
            GameObject mGoClaimed;
            GARBEZOText mTextScore00;
            GARBEZOText mTextTitle;
            Slider mSliderProgress;
            GARBEZOText mTextProgress;
            GARBEZOImage mImageIcon;
            GameObject mBtnLock;
            GameObject mBtnClaim;
            GameObject mBtnGo;
            #endregion

            #region Properties
            public GameObject GoBgComplished => mGoBgComplished;
            public GameObject GoClaimed => mGoClaimed;
            public GARBEZOText TextScore00 => mTextScore00;
            public GARBEZOText TextTitle => mTextTitle;
            public Slider SliderProgress => mSliderProgress;
            public GARBEZOText TextProgress => mTextProgress;
            public GARBEZOImage ImageIcon => mImageIcon;
            public GameObject BtnLock => mBtnLock;
            public GameObject BtnClaim => mBtnClaim;
            public GameObject BtnGo => mBtnGo;
            #endregion

            #region Constructors
            public TaskWidget()
            {
            }

            public TaskWidget(GameObject go)
            {
                base.GameObject = go;
            }
            #endregion

            #region Methods

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            public void Refresh(DailyTaskData taskData)
            {
                mTaskCfgID = taskData.taskCfgID;
                
                var task = CDailyTask.I(taskData.taskCfgID);
                if (task == null)
                {
                    D.I?.ErrorFormat("DailyTask:{0} not found", taskData.taskCfgID);
                    return;
                }
                
                // The row is renamed after the task config ID, so a recycled row's name follows
                // the task it currently shows.
                mGo.name = $"DailyTask_{mTaskCfgID}";

                UIHelper.SetImageWithDisplayKey(mImageIcon, task.DisplayKey);

                mTextTitle.text = UIHelper.GetTaskDesc(task);
                mTextScore00.text = $"{task.Score}";

                // Each case sets the state-dependent nodes again because a recycled row may still
                // show another task's state. A state not listed here leaves the previous look in
                // place.
                switch (taskData.state)
                {
                    case DailyTaskState.InProgress:
                    {
                        mGoBgComplished.SetActive(false);
                        mGoClaimed.SetActive(false);
                        mBtnClaim.SetActive(false);

                        // Fill is a float division of progress by Count: 3 of 5 gives 0.6 and the
                        // text 3/5.
                        mSliderProgress.value = (float)taskData.progress / task.Count;
                        mTextProgress.text = $"{taskData.progress}/{task.Count}";

                        // When the task cannot be jumped to, the lock button replaces the go
                        // button, and clicking the lock does nothing.
                        bool jumpable = UIHelper.CheckTaskJump(task);
                        mBtnGo.SetActive(jumpable);
                        mBtnLock.SetActive(!jumpable);
                    }
                        break;
                    case DailyTaskState.CanClaim:
                    {
                        mGoBgComplished.SetActive(false);
                        mGoClaimed.SetActive(false);
                        mBtnLock.SetActive(false);
                        mBtnClaim.SetActive(true);

                        // Claimable and claimed tasks show a full bar and Count/Count whatever
                        // progress holds.
                        mSliderProgress.value = 1;
                        mTextProgress.text = $"{task.Count}/{task.Count}";

                        mBtnGo.SetActive(false);
                    }
                        break;
                    case DailyTaskState.Claimed:
                    {
                        mGoBgComplished.SetActive(true);
                        mGoClaimed.SetActive(true);
                        mBtnLock.SetActive(false);
                        mBtnClaim.SetActive(false);

                        mSliderProgress.value = 1;
                        mTextProgress.text = $"{task.Count}/{task.Count}";

                        mBtnGo.SetActive(false);
                    }
                        break;
                }
            }

            /// <summary>
            /// World position of the score label, recorded on claim as the start point of the score
            /// fly effect.
            /// </summary>
            public Vector3 GetScorePosition() => mTextScore00.transform.position;

            void OnBtnLockTrigger(GameObject go, PointerEventData data)
            {
            }

            void OnBtnClaimTrigger(GameObject go, PointerEventData data)
            {
                onClaim?.Invoke(this, mTaskCfgID);
            }

            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Hide<UITaskMain>();
                GameApp.I.GetModule<FunctionJump>().TaskJump(CDailyTask.I(mTaskCfgID));
            }

            void OnAutoLoad()
            {
                mGoBgComplished = mGo.FindByFullPath("BG/bg_complished");
                mGoClaimed = mGo.FindByFullPath("Img_Received");
                mTextScore00 = mGo.GetComponent<GARBEZOText>("icon/text_num");
                mTextTitle = mGo.GetComponent<GARBEZOText>("text_title");
                mSliderProgress = mGo.GetComponent<Slider>("Slider_Count");
                mTextProgress = mGo.GetComponent<GARBEZOText>("Slider_Count/text_count");
                mImageIcon = mGo.GetComponent<GARBEZOImage>("icon");
                mBtnLock = mGo.FindByFullPath("Btn_Lock");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnLock, OnBtnLockTrigger, false);
                mBtnClaim = mGo.FindByFullPath("Btn_Claim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnClaim, OnBtnClaimTrigger, false);
                mBtnGo = mGo.FindByFullPath("Btn_Go");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnGo, OnBtnGoTrigger, false);
            }
            #endregion
        }
        #endregion
        #region Members

        BoxRewardPreview mBoxRewardPreview;
        List<BoxReward> mBoxRewards;

        /// <summary>
        /// Running slider fill tween, kept so a later score refresh or hiding the window can kill
        /// it before it ends.
        /// </summary>
        Tweener mSliderScoreTweener;
        
        // <配表ID,Score小红点WorldPos>
        readonly Dictionary<int, Vector3> TaskScorePositions = new Dictionary<int, Vector3>();


        /// <summary>
        /// Duration in seconds of the fill tween when RefreshScore animates.
        /// </summary>
        const float SCORE_SLIDER_ANIM_DURATION = 0.5f;

        protected GameObject mGoBoxGroup;
        protected GameObject mGoBox1;
        protected GameObject mGoTaskTemplate;
        protected GameObject mGoBoxRewardPreview;
        protected GameObject mGoScoreSliderBg;
        protected GARBEZOText mTextScore;
        protected GARBEZOText mTextRefreshTime;
        protected Slider mSliderScore;
        protected LoopVerticalScrollRect mTaskLoopScrollRect;

        #endregion

        #region Methods

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The preview wraps an existing node directly, while task rows are made by the loop
            // scroll from the template and filled by ProvideTask.
            mBoxRewardPreview = new BoxRewardPreview(mGoBoxRewardPreview);

            //task列表
            LoopScrollFactory.Create<TaskWidget>(mTaskLoopScrollRect, mGoTaskTemplate, ProvideTask, WidgetContainer);

            // One BoxReward per child of the box group, in child order. RefreshBoxRewards pairs
            // child i with SortedIDs[i], so the group needs at least as many children as there are
            // reward configs.
            var bgTr = mGoBoxGroup.transform;
            mBoxRewards = new List<BoxReward>(bgTr.childCount);
            for (int i = 0; i < bgTr.childCount; ++i)
            {
                var itemTr = bgTr.GetChild(i);

                BoxReward box = new BoxReward(itemTr.gameObject) { onClick = OnClickBox };
                mBoxRewards.Add(box);
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // The score bar is set without animation when the window opens.
            RefreshScore(false);
            RefreshBoxRewardPreview();
            RefreshBoxRewards();
            RefreshTasks();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            // Pending fly positions are dropped and the tween is killed without completing, so
            // nothing from this showing carries into the next.
            TaskScorePositions.Clear();
            mSliderScoreTweener?.Kill(false);
            mSliderScoreTweener = null;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // 刷新
            EventMgr.I.RegisterEvent(TEventType.DailyTaskRefresh, OnRefresh, this);
            
            // 领取任务分数成功
            EventMgr.I.RegisterEvent<int, ErrorCode>(TEventType.DailyTaskClaimScoreAck, OnClaimScoreAck, this);
            
            // 领取宝箱奖励成功
            EventMgr.I.RegisterEvent<IReadOnlyList<int>, ErrorCode>(TEventType.DailyTaskClaimBoxRewardAck, OnClaimBoxRewardAck, this);
            
            // 刷新任务
            EventMgr.I.RegisterEvent(TEventType.DailyTaskUpdateTasks, OnUpdateTasks, this);
            
            // 宝箱奖励状态有变化
            EventMgr.I.RegisterEvent(TEventType.DailyTaskUpdateBoxRewardClaimStates, 
                OnUpdateBoxRewardClaimStates, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner in one call.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        #region Trigger

        /// <summary>
        /// A claimable box sends a claim request, and the redraw waits for the ack and state
        /// events. ErrorCode is tested as a bool, with false taken as failure, which shows the
        /// error tip. A box that cannot be claimed only switches the preview to its rewards.
        /// </summary>
        private void OnClickBox(int boxCfgID)
        {
            var meta = G.Player.GetMeta<DailyTaskMeta>();
            if (meta.CheckClaimBoxReward(boxCfgID))
            {
                ErrorCode err = meta.RequestClaimBoxReward(boxCfgID);
                if (!err)
                {
                    UIHelper.PopErrCodeTips(err);
                }
            }
            else
            {
                mBoxRewardPreview.Refresh(boxCfgID);
            }
        }

        /// <summary>
        /// On an accepted request, the row's score label position is stored under the task ID.
        /// OnClaimScoreAck later uses it for the fly effect, or drops it on failure. Only a
        /// rejected request shows a tip here.
        /// </summary>
        void OnClaimTask(TaskWidget taskWidget, int taskCfgID)
        {
            ErrorCode err = G.Player.GetMeta<DailyTaskMeta>().RequestClaimScore(taskCfgID);
            if (err)
            {
                TaskScorePositions[taskCfgID] = taskWidget.GetScorePosition();
            }
            else
            {
                UIHelper.PopErrCodeTips(err);
            }            
        }

        #endregion
        

        /// <summary>
        /// Picks the box to preview: the first in SortedIDs that CheckClaimBoxReward allows, else
        /// the first whose RequiredScore is above the score, else the last box. With thresholds 20,
        /// 40, 60 and score 45, a claimable box 40 is chosen. Once 20 and 40 are claimed, 60 is
        /// chosen. With score 70 and all claimed, the last box, 60, is chosen.
        /// </summary>
        void RefreshBoxRewardPreview()
        {
            var taskMeta = G.Player.GetMeta<DailyTaskMeta>();

            int? targetBoxCfgID = null;
            int? firstUnclaimedBoxCfgID = null;
            foreach (var boxCfgID in CDailyTaskReward.Instance.SortedIDs)
            {
                if (targetBoxCfgID.HasValue)
                {
                    break;
                }
                if (taskMeta.CheckClaimBoxReward(boxCfgID))
                {
                    targetBoxCfgID = boxCfgID;
                    break;
                }
                
                // Once an unreached box is found, later boxes are only checked for being
                // claimable.
                if (firstUnclaimedBoxCfgID.HasValue)
                {
                    continue;
                }
                
                var taskReward = CDailyTaskReward.I(boxCfgID);
                if (taskMeta.Score < taskReward.RequiredScore)
                {
                    firstUnclaimedBoxCfgID = boxCfgID;
                }
            }

            if (!targetBoxCfgID.HasValue)
            {
                // The fallback to the last ID requires SortedIDs to be non-empty.
                targetBoxCfgID = firstUnclaimedBoxCfgID ?? CDailyTaskReward.Instance.SortedIDs[^1];
            }
            
            mBoxRewardPreview.Refresh(targetBoxCfgID.Value);
        }

        void RefreshTasks()
        {
            var taskDatas = G.Player.GetMeta<DailyTaskMeta>().TaskDatas;

            // Setting totalCount before RefreshCells lets the visible rows be filled again through
            // ProvideTask with the current task list.
            mTaskLoopScrollRect.totalCount = taskDatas.Count;
            mTaskLoopScrollRect.RefreshCells();
        }

        /// <summary>
        /// Called by the loop scroll with a row and its data index. onClaim is assigned rather than
        /// added, so a reused row keeps a single handler.
        /// </summary>
        private void ProvideTask(TaskWidget widget, int index)
        {
            DailyTaskData taskData = G.Player.GetMeta<DailyTaskMeta>().TaskDatas[index];
            widget.Refresh(taskData);
            widget.onClaim = OnClaimTask;
        }

        void RefreshBoxRewards()
        {
            // Box i on the bar shows SortedIDs[i], and boxes past the config count are left as
            // they are.
            for (int i = 0; i < CDailyTaskReward.Instance.SortedIDs.Count; i++)
            {
                var boxCfgID = CDailyTaskReward.Instance.SortedIDs[i];
                mBoxRewards[i].Refresh(boxCfgID);
            }
        }

        /// <summary>
        /// The text caps the score at the last box's RequiredScore, so 130 against 100 shows
        /// 100/100. Any running fill tween is killed first so it cannot overwrite the new value.
        /// With tweenSlider the fill animates, otherwise it is set at once.
        /// </summary>
        void RefreshScore(bool tweenSlider)
        {
            var sortedIDs = CDailyTaskReward.Instance.SortedIDs;
            CDailyTaskRewardCfg lastStage = CDailyTaskReward.I(sortedIDs[^1]);
            
            var taskMeta = G.Player.GetMeta<DailyTaskMeta>();
            var score = taskMeta.Score;
            
            mTextScore.text = $"{Mathf.Min(score, lastStage.RequiredScore)}/{lastStage.RequiredScore}";

            mSliderScoreTweener?.Kill(false);
            mSliderScoreTweener = null;

            var percent = GetScorePercent();
            if (tweenSlider)
            {
                mSliderScoreTweener = mSliderScore.DOValue(percent, SCORE_SLIDER_ANIM_DURATION);
                
            }
            else
            {
                mSliderScore.value = percent;
            }
        }

        /// <summary>
        /// Maps the score to a fill in which every box owns an equal share of the bar, whatever the
        /// gap between thresholds. With five boxes at 20, 40, 60, 80, 100 and score 50, the walk
        /// stops at index 2 with previous threshold 40 and next 60. That gives 0.2 × 2 + (50 − 40)
        /// / (60 − 40) × 0.2 = 0.5. A score at or above the last threshold returns 1 before the
        /// walk.
        /// </summary>
        float GetScorePercent()
        {
            var taskMeta = G.Player.GetMeta<DailyTaskMeta>();
            var score = taskMeta.Score;
            
            var sortedIDs = CDailyTaskReward.Instance.SortedIDs;
            var lastStage = CDailyTaskReward.I(sortedIDs[^1]);
            if (score >= lastStage.RequiredScore)
            {
                return 1;
            }
            
            //获取当前积分节点
            int iCurrStage = 0;
            // Before the first box the previous threshold is 0, so score 10 against 20 gives 0.1
            // in the example above. The walk gives these results only when RequiredScore rises
            // along SortedIDs.
            int prevThreshold = 0;
            int nextThreshold = 0;
            for (int i = 0; i < CDailyTaskReward.Instance.SortedIDs.Count; i++)
            {
                var taskRewardConfig = CDailyTaskReward.I(CDailyTaskReward.Instance.SortedIDs[i]);
                if (score < taskRewardConfig.RequiredScore)
                {
                    iCurrStage = i;
                    nextThreshold = taskRewardConfig.RequiredScore;
                    break;
                }

                prevThreshold = taskRewardConfig.RequiredScore;
            }

            // 单个节点所占区间
            var sectionLength = 1f / CDailyTaskReward.Instance.SortedIDs.Count;
            
            return sectionLength * iCurrStage + (score - prevThreshold) * 1f / (nextThreshold - prevThreshold) * sectionLength;
        }

        void OnRefresh()
        {
            // Full redraw, in the same order as OnShown.
            RefreshScore(false);
            RefreshBoxRewardPreview();
            RefreshBoxRewards();
            RefreshTasks();
        }

        void OnClaimScoreAck(int taskCfgID, ErrorCode errorCode)
        {
            // On success the boxes and preview are redrawn and the fly effect starts. The score
            // text and slider are updated only from the effect's completion callback. On failure,
            // the stored position for this task is dropped so no fly plays for it.
            if (errorCode)
            {
                RefreshBoxRewards();
                RefreshBoxRewardPreview();

                PlayClaimScoreEffect();
            }
            else
            {
                TaskScorePositions.Remove(taskCfgID);
            }
        }

        void OnClaimBoxRewardAck(IReadOnlyList<int> boxCfgIDs, ErrorCode errorCode)
        {
            // Only the preview is redrawn here; the boxes' own look follows the
            // DailyTaskUpdateBoxRewardClaimStates event.
            if (errorCode)
            {
                RefreshBoxRewardPreview();
            }
        }

        void OnUpdateTasks()
        {
            RefreshTasks();
        }

        void OnUpdateBoxRewardClaimStates()
        {
            RefreshBoxRewards();
        }

        void PlayClaimScoreEffect()
        {
            // With no recorded position this returns at once, and the score bar is left unchanged.
            if (TaskScorePositions.Count == 0)
            {
                return;
            }
            
            var scoreSliderBgRect = mGoScoreSliderBg.GetComponent<RectTransform>();
            var flyScorePosition = new UIResourceFly.FlyPositionData
            {
                pos = scoreSliderBgRect.position,
                isWorldSpace = false,
            };
            // Target x is placed along the background's horizontal bounds by the current fill, so
            // 0.5 lands halfway between minX and maxX.
            scoreSliderBgRect.GetXBounds(out var minX, out var maxX);
            var currPercentPct = GetScorePercent();
            flyScorePosition.pos.x = Mathf.Lerp(minX, maxX, currPercentPct);

            // Shared by every fly callback so only the first one to finish refreshes the score
            // with a tween.
            bool playScoreEffect = true;
            foreach (var pair in TaskScorePositions)
            {
                var taskCfg = CDailyTask.I(pair.Key);

                var flyTaskScorePosition = new UIResourceFly.FlyPositionData
                {
                    pos = pair.Value,
                    isWorldSpace = false,
                };
                // Each recorded task flies its configured Score from its row's label to the shared
                // target on the slider background.
                UIResourceFly.FlyDailyTaskScore(taskCfg.Score, flyTaskScorePosition, flyScorePosition, () =>
                {
                    if (playScoreEffect)
                    {
                        playScoreEffect = false;
                        //奖杯动画播完前面板可能被隐藏，需检查激活状态
                        if (IsActive)
                        {
                            RefreshScore(true);
                        }
                    }
                });
            }

            // Cleared once all flies have started, since the callbacks do not read the dictionary.
            TaskScorePositions.Clear();
        }

        void OnAutoLoad()
        {
            // Nodes are bound by full path from the window root, so these paths must match the
            // prefab named in UIDescribeAttribute.
            mGoBoxGroup = base.GameObject.FindByFullPath("Root/BG/DailyTask/TopBox/BoxGroup");
            mGoBox1 = base.GameObject.FindByFullPath("Root/BG/DailyTask/TopBox/BoxGroup/Box1");
            mGoTaskTemplate = base.GameObject.FindByFullPath("Root/BG/DailyTask/TaskBranch/ItemGroup/Viewpoint/Content/item_template");
            mGoBoxRewardPreview = base.GameObject.FindByFullPath("Root/BG/DailyTask/TopBox/RewardList");
            mGoScoreSliderBg = base.GameObject.FindByFullPath("Root/BG/DailyTask/TopBox/Slider/Background");
            mTextScore = base.GameObject.GetComponent<GARBEZOText>("Root/BG/DailyTask/TopBox/Score/txt_time");
            mTextRefreshTime = base.GameObject.GetComponent<GARBEZOText>("Root/BG/DailyTask/Time/txt_time");
            mSliderScore = base.GameObject.GetComponent<Slider>("Root/BG/DailyTask/TopBox/Slider");
            mTaskLoopScrollRect = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/BG/DailyTask/TaskBranch/ItemGroup");
        }
        #endregion
    }
}
