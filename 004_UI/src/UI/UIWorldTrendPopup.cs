/*
 * Shows one world-trend stage at a time in a popup. For that stage it displays the title,
 * description, background, countdown, overall progress, stage or rank rewards, personal tasks and
 * previewed function unlocks. OnShown collects the opened and previewed stage ids from
 * WorldTrendMeta and finds the requested stage. ShowWorldTrendInfo then draws everything for
 * mStageID, and it runs again when the arrow buttons switch stages, when stage progress changes
 * and when the countdown helper calls back. Personal tasks and function unlocks are filled by
 * child group controllers that call back per index into two nested widget classes, and reward
 * claims go through WorldTrendMeta requests.
 */
using Framework;
using GARBEZO;
using GameCommon;
using GARBEZO.UI;
using UnityEngine.UI;
using GameEvent;
using UnityEngine;
using GARBEZO.Localization;
using Logic;
using static GameCommon.Cfg.CDailyTask;
using System.Security.Cryptography;
using UnityEngine.EventSystems;
using Cinemachine;
using DG.Tweening;
using GameCommon.Cfg;
using System.Collections.Generic;
using System.Linq;
using Red;
using System;
using Utils;
using TGS;
using GameCommon.Endow;
using static BehaviorDesigner.Runtime.BehaviorTree;

namespace UI
{
    /// <summary>
    /// The window data supplies the StageID that OnShown opens on; the user can then move to any
    /// other stage in the meta's list.
    /// </summary>
    [GameCommon.Identifier(-1393428151)]
    [UIDescribe("Assets/Res/UI/Prefab/WorldTrend/UIWorldTrendPopup.prefab", "Window", UILabel.TLWindow)]
    public class UIWorldTrendPopup : UIBase<UIWorldTrendPopupData>
    {
        //自动生成组件声明----------------------------
        [UINodeDescribe(typeof(UIWorldTrendPopup), "Root/Animation/FunctionUnlock/List/FunctionItem")]
        private class UIWorldTrendPopupFunctionItem : UIWidget
        {
            /// <summary>
            /// One entry of the function-unlock list; it shows an icon and an optional level title
            /// and opens a bubble tip when tapped.
            /// </summary>
            private GameObject mGoTitle;
            private Image mImageImg;
            private GARBEZOText mGARBEZOTextLevel;
            private (string, string, string, int) mData; //提示标题，img,提供说明，对应玩家等级
            /// <summary>
            /// Receives the tuple's first field from OnRefreshFunctionUnlockItem and is used only
            /// to look up the stage name that goes into the tip text.
            /// </summary>
            private int mStageId;
            public UIWorldTrendPopupFunctionItem() { }
            public UIWorldTrendPopupFunctionItem(GameObject go) { this.GameObject = go; }
            public GameObject GoTitle { get { return mGoTitle; } }
            public Image ImageImg { get { return mImageImg; } }
            public GARBEZOText GARBEZOTextLevel { get { return mGARBEZOTextLevel; } }

            /// <summary>
            /// Caches the child nodes and attaches the click listener to the item root itself, so a
            /// tap anywhere on the item opens the tip.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoTitle = mGo.FindByFullPath("title");
                mImageImg = mGo.GetComponent<Image>("Img");
                mGARBEZOTextLevel = mGo.GetComponent<GARBEZOText>("title/txt");
                // event
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnFunctionItemTrigger);
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            public void BindData(int stageId, (string, string, string, int) data)
            {
                this.mData = data;
                mStageId = stageId;
                // A level of 0 or below hides the whole title strip; the level text is still
                // written in either case.
                mGoTitle.SetActive(data.Item4 > 0);
                mGARBEZOTextLevel.text = LocalizationMgr.Format("Text_Player_Lv", data.Item4);
                UIHelper.SetImageWithDisplayKey(mImageImg, data.Item2);
            }

            private void OnBtnFunctionItemTrigger(GameObject go, PointerEventData data)
            {
                var rect = mGo.transform as RectTransform;
                var name = CWorldTrend.I(mStageId).StageName;
                // Item3 is treated as a localization format, not as final text: the localized name
                // of the item's stage is inserted as its argument before display.
                string dec = LocalizationMgr.Format(mData.Item3, LocalizationMgr.Get(name));
                // The tip uses Item1 as its heading, and its arrow points down at this item's
                // RectTransform.
                UIHelper.ShowUIBubbleTip(mData.Item1, dec, ArrowDir.Down, rect);
            }
        }

        [UINodeDescribe(typeof(UIWorldTrendPopup), "Root/Animation/PersonalTask/TemplateQuest")]
        private class UIWorldTrendPopupSlotItem : UIWidget
        {
            private GameObject mGoUIItemTemplate2;
            private GameObject mGoSelfTaskRewardEffect;
            private GARBEZOText mGARBEZOTextPersonalTitle;
            private GARBEZOText mGARBEZOTextSelfCount;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList0;
            private ItemUnitView mItemUnitViewUIItemTemplate2;
            private Slider mSliderSliderSelfCount;
            /// <summary>
            /// This is the same Reward/Effect node as mGoSelfTaskRewardEffect, so the effect itself
            /// is the claim button; hiding it in Refresh also removes the tap target.
            /// </summary>
            private GameObject mBtnSelfTaskReward;

            private IReadOnlyList<alteria.EndowItemData> mEndowItemDatas; //奖励列表
            private int mTaskID;
            /// <summary>
            /// Set by Refresh and read by ProvideItemData, so every reward cell of this task shows
            /// the same claimed state.
            /// </summary>
            private bool mReceived;
            /// <summary>
            /// Resolved from the task id through SelfTaskId2StageId, and 0 when the task is not in
            /// that map. The progress lookup and the claim request both use this value together
            /// with the task id.
            /// </summary>
            private int mStageID;
            public UIWorldTrendPopupSlotItem() { }
            public UIWorldTrendPopupSlotItem(GameObject go) { this.GameObject = go; }
            public GameObject GoUIItemTemplate2 { get { return mGoUIItemTemplate2; } }
            public GameObject GoSelfTaskRewardEffect { get { return mGoSelfTaskRewardEffect; } }
            public GARBEZOText GARBEZOTextPersonalTitle { get { return mGARBEZOTextPersonalTitle; } }
            public GARBEZOText GARBEZOTextSelfCount { get { return mGARBEZOTextSelfCount; } }
            public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList0 { get { return mLoopHorizontalScrollRectRewardList0; } }
            public ItemUnitView ItemUnitViewUIItemTemplate2 { get { return mItemUnitViewUIItemTemplate2; } }
            public Slider SliderSliderSelfCount { get { return mSliderSliderSelfCount; } }
            public GameObject BtnSelfTaskReward { get { return mBtnSelfTaskReward; } }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate2 = mGo.FindByFullPath("Reward/RewardList/View/Content/UIItemTemplate");
                mGoSelfTaskRewardEffect = mGo.FindByFullPath("Reward/Effect");
                mGARBEZOTextPersonalTitle = mGo.GetComponent<GARBEZOText>("txt_title");
                mGARBEZOTextSelfCount = mGo.GetComponent<GARBEZOText>("Slider_Count/text_count");
                mLoopHorizontalScrollRectRewardList0 = mGo.GetComponent<LoopHorizontalScrollRect>("Reward/RewardList");
                mItemUnitViewUIItemTemplate2 = mGo.GetComponent<ItemUnitView>("Reward/RewardList/View/Content/UIItemTemplate");
                mSliderSliderSelfCount = mGo.GetComponent<Slider>("Slider_Count");
                // event
                mBtnSelfTaskReward = mGo.FindByFullPath("Reward/Effect");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSelfTaskReward, OnBtnSelfTaskRewardTrigger);
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
                // Reward cells are built from the template under the reward list and filled on
                // demand by ProvideItemData.
                LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList0, mGoUIItemTemplate2, ProvideItemData, this.WidgetContainer);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }
            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<int>(TEventType.OnWorldTrendSelfProgressChanged, OnWorldTrendSelfProgressChanged, this);
            }

            public void BindData(int taskID)
            {
                this.mTaskID = taskID;
                mStageID = CWorldTrend.Instance.SelfTaskId2StageId.GetValueOrDefault(mTaskID, 0);
                EventMgr.I.RegisterEvent<int>(TEventType.OnWorldTrendSelfProgressChanged, OnWorldTrendSelfProgressChanged, this);
                var taskCfg = CWTPersonalTask.I(mTaskID);
                string taskDesc = UIHelper.GetTaskDesc(taskCfg);
                mGARBEZOTextPersonalTitle.text = taskDesc;
                // The task's single reward id is expanded into preview items, and this list stays
                // fixed until the next BindData.
                mEndowItemDatas = new List<int> { taskCfg.Reward }.GetPreviewEndowItems();
                Refresh();
            }

            /// <summary>
            /// Redraws the progress bar, the count text, the reward cells and the claim effect from
            /// the meta's current record for this stage and task.
            /// </summary>
            private void Refresh()
            {
                var rankCfg = CWTPersonalTask.I(mTaskID);
                var selfProgressItem = G.Player.GetMeta<WorldTrendMeta>().GetWorldTrendSelfProgressItem(mStageID, mTaskID);
                // If no progress record exists yet, the task counts as 0 progress and not
                // received.
                long curCount = selfProgressItem?.progress ?? 0;
                // This is assigned before RefreshCells below, so the redrawn cells read the new
                // claimed state.
                mReceived = selfProgressItem?.received ?? false;
                // Example: progress 30 against a required count of 120 gives a slider value of
                // 0.25.
                mSliderSliderSelfCount.value = (float)curCount / (float)rankCfg.Count;
                mLoopHorizontalScrollRectRewardList0.totalCount = mEndowItemDatas.Count;
                mLoopHorizontalScrollRectRewardList0.RefreshCells();
                mGARBEZOTextSelfCount.text = $"{UIHelper.ThreeDigitsCommaSeparated(curCount)}/{UIHelper.ThreeDigitsCommaSeparated(rankCfg.Count)}";
                // The claim effect appears only for a finished task that has not been claimed;
                // without a record it stays hidden.
                if (selfProgressItem != null)
                {
                    mBtnSelfTaskReward.SetActive(selfProgressItem.finished && !mReceived);
                }
                else
                {
                    mBtnSelfTaskReward.SetActive(false);
                }
            }

            /// <summary>
            /// Indexes outside the reward list are ignored, and the cell is left as it was.
            /// </summary>
            private void ProvideItemData(UIItemTemplate model, int index)
            {
                if (index >= mEndowItemDatas.Count || index < 0)
                {
                    return;
                }
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
                model.ItemUnitView.SetReceived(mReceived);
            }

            /// <summary>
            /// Every personal-task row listens to the same event, so each row ignores other task
            /// ids and redraws only for its own.
            /// </summary>
            private void OnWorldTrendSelfProgressChanged(int taskID)
            {
                if (taskID != mTaskID)
                {
                    return;
                }
                Refresh();
            }

            private void OnBtnSelfTaskRewardTrigger(GameObject go, PointerEventData data)
            {
                // Only a failure code is handled here. A successful claim changes the display only
                // when Refresh runs again through the progress event for this task.
                var result = G.Player.GetMeta<WorldTrendMeta>().ReqReceiveWorldTrendSelfReward(mStageID, mTaskID);
                if (result != ErrorCode.Success)
                {
                    UIHelper.PopErrCodeTips(result);
                }
            }
        }
        //声明组件----------------------------
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoStageReward;
        protected GameObject mGoTemplateQuest;
        protected GameObject mGoBtnRank;
        protected GameObject mGoFunctionItem;
        protected GameObject mGoFinish;
        protected GameObject mGoRedPointTipsLeft;
        protected GameObject mGoRightRedPointTips;
        protected GameObject mGoLeftRedNew;
        protected GameObject mGoRightRedNew;
        protected GameObject mGoLeftRedPoint;
        protected GameObject mGoRightRedPoint;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTask;
        protected Slider mSliderSliderCount;
        protected GARBEZOText mGARBEZOTextCount;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected ChildGroupController mChildGroupControllerContent;
        protected ChildGroupController mChildGroupControllerList;
        protected GARBEZOImage mGARBEZOImageBgImg;
        protected GARBEZOText mGARBEZOMaxLevelText;
        protected UIBubbleTipsBind mUIBubbleTipsBindSeaLevel;

        /// <summary>
        /// These click targets are resolved by the AddListener calls in OnAutoLoad; mBtnStageReward
        /// is the same Reward/Effect node that is also cached as mGoStageReward.
        /// </summary>
        protected GameObject mBtnStageReward;
        protected GameObject mBtnBtnRank;
        protected GameObject mBtnBtnLeft;
        protected GameObject mBtnBtnRight;
        protected GameObject mBtnReturnBtn;
        protected GameObject mBtnBtnList;
        protected GameObject mBtnBtnNews;
        //自动生成组件加载----------------------------
        private void OnAutoLoad()
        {
            mGoUIItemTemplate = mGo.FindByFullPath("Root/Animation/WorldTask/Reward/RewardList/View/UIItemTemplate");
            mGoStageReward = mGo.FindByFullPath("Root/Animation/WorldTask/Reward/Effect");
            mGoTemplateQuest = mGo.FindByFullPath("Root/Animation/PersonalTask/TemplateQuest");
            mGoBtnRank = mGo.FindByFullPath("Root/Animation/BtnRank");
            mGoFunctionItem = mGo.FindByFullPath("Root/Animation/FunctionUnlock/List/FunctionItem");
            mGoFinish = mGo.FindByFullPath("Root/Animation/Finish");
            mGoRedPointTipsLeft = mGo.FindByFullPath("Root/Animation/BottomTabs/BtnLeft/Red/RedPointTips");
            mGoRightRedPointTips = mGo.FindByFullPath("Root/Animation/BottomTabs/BtnRight/Red/RedPointTips");
            mGoLeftRedNew = mGo.FindByFullPath("Root/Animation/BottomTabs/BtnLeft/Red/RedPointTips/New");
            mGoRightRedNew = mGo.FindByFullPath("Root/Animation/BottomTabs/BtnRight/Red/RedPointTips/New");
            mGoLeftRedPoint = mGo.FindByFullPath("Root/Animation/BottomTabs/BtnLeft/Red/RedPointTips/RedPoint");
            mGoRightRedPoint = mGo.FindByFullPath("Root/Animation/BottomTabs/BtnRight/Red/RedPointTips/RedPoint");
            mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/txt_Title");
            mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTask = mGo.GetComponent<GARBEZOText>("Root/Animation/WorldTask/txt_task");
            mSliderSliderCount = mGo.GetComponent<Slider>("Root/Animation/WorldTask/Slider_Count");
            mGARBEZOTextCount = mGo.GetComponent<GARBEZOText>("Root/Animation/WorldTask/Slider_Count/text_count");
            mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("Root/Animation/WorldTask/Reward/RewardList");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Root/Animation/WorldTask/Reward/RewardList/View/UIItemTemplate");
            mChildGroupControllerContent = mGo.GetComponent<ChildGroupController>("Root/Animation/PersonalTask/Content");
            mChildGroupControllerList = mGo.GetComponent<ChildGroupController>("Root/Animation/FunctionUnlock/List");
            mGARBEZOImageBgImg = mGo.GetComponent<GARBEZOImage>("Root/Animation/Top/mask/BgImg");
            mGARBEZOMaxLevelText = mGo.GetComponent<GARBEZOText>("Root/Top/SeaLevel/MaxLevel");
            mUIBubbleTipsBindSeaLevel = mGo.GetComponent<UIBubbleTipsBind>("Root/Top/SeaLevel");
            // event
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/WorldTask/Reward/Effect", OnBtnStageRewardTrigger, out mBtnStageReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/BtnRank", OnBtnBtnRankTrigger, out mBtnBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/BottomTabs/BtnLeft", OnBtnBtnLeftTrigger, out mBtnBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/BottomTabs/BtnRight", OnBtnBtnRightTrigger, out mBtnBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Bottom/BtnList", OnBtnBtnListTrigger, out mBtnBtnList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Bottom/BtnNews", OnBtnBtnNewsTrigger, out mBtnBtnNews);
        }

        #region system
        /// <summary>
        /// The controllers below call the OnRefresh callbacks with each child's index and widget,
        /// which is how RefreshChildCount in ShowWorldTrendInfo reaches each row's BindData.
        /// </summary>
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideItemData, this.WidgetContainer);
            mChildGroupControllerContent.AddRefreshBarEvent<UIWorldTrendPopupSlotItem>(OnRefreshPersonalTask);
            mChildGroupControllerList.AddRefreshBarEvent<UIWorldTrendPopupFunctionItem>(OnRefreshFunctionUnlockItem);
        }

        /// <summary>
        /// Rebuilds the stage list every time the window is shown and positions the view on the
        /// requested stage before drawing.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mStageIDs.Clear();
            var worldTrendStageItems = new List<alteria.WorldTrendStageItem>();
            //已经开启/预览的
            G.Player.GetMeta<WorldTrendMeta>().GetWorldTrendStageItems(ref worldTrendStageItems);
            // The popup's stage order is the order the meta returns, and the left and right
            // buttons step through it.
            mStageIDs = worldTrendStageItems.Select(x => x.stageID).ToList();
            // IndexOf gives -1 when Data.StageID is not among the returned stages.
            mCurIndex = mStageIDs.IndexOf(Data.StageID);
            mStageID = Data.StageID;
            // The news button's starting visibility comes from the unlock check;
            // OnPlayerLevelChanged can only turn it on later.
            mBtnBtnNews.SetActive(G.Player.GetMeta<DailyNewsMeta>().CheckUnlockDailyNews());
            RedPointComponentHelper.AddRedPoint(mBtnBtnNews, RedPointType.DailyNews, redPointMode: RedPointMode.Point);
            ShowWorldTrendInfo();
        }

        /// <summary>
        /// Stops the countdown on the time text so it no longer updates while the window is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            UIHelper.StopTiming(mGARBEZOTextTime);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.OnReceiveWorldTrendStageReward, OnReceiveWorldTrendStageReward, this);
            // Any stage progress change redraws the whole view for the current stage, not just the
            // counts.
            EventMgr.I.RegisterEvent(TEventType.OnWorldTrendStageProgressChanged, ShowWorldTrendInfo, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Both arrows appear only when there are at least two stages, and then the first index
        /// hides the left one and the last index hides the right one. Example: with 3 stages, index
        /// 0 shows only the right arrow, index 1 shows both and index 2 shows only the left.
        /// </summary>
        private void ShowRightLeftBtn()
        {
            bool showBtn = mStageIDs.Count > 1;
            mBtnBtnLeft.SetActive(showBtn);
            mBtnBtnRight.SetActive(showBtn);
            if (mCurIndex <= 0)
            {
                mBtnBtnLeft.SetActive(false);
            }
            else if (mCurIndex >= mStageIDs.Count - 1)
            {
                mBtnBtnRight.SetActive(false);
            }

            // The left badge sums up the stages before the current one and the right badge the
            // stages after it; the current stage belongs to neither range.
            ShowRedPoint(0, mCurIndex);
            ShowRedPoint(mCurIndex + 1, mStageIDs.Count);
        }

        /// <summary>
        /// Scans stage indexes from startIndex up to endIndex (excluded). The result is 0 for no
        /// badge, 1 for a plain dot and 2 for the New mark. A stage marked isNew wins and ends the
        /// scan at once; otherwise any stage that passes CheckCanShowRedPoint gives a dot. Example:
        /// with stages A, B, C and D at index 1, the right call scans C and D, and if C has a dot
        /// but D is new, the right badge shows New.
        /// </summary>
        private void ShowRedPoint(int startIndex, int endIndex)
        {
            int redPointType = 0;
            var meta = G.Player.GetMeta<WorldTrendMeta>();
            for (var index = startIndex; index < endIndex; index++)
            {
                var id = mStageIDs[index];
                if (meta.GetWorldTrendStageItem(id).isNew)
                {
                    redPointType = 2;
                    break;
                }
                if (G.Player.GetMeta<WorldTrendMeta>().CheckCanShowRedPoint(id))
                {
                    redPointType = 1;
                }
            }
            // A startIndex of 0 marks the call for the left side. Each side is hidden first and
            // then shown either as a dot or as New, so type 0 leaves it hidden.
            if (startIndex == 0)
            {
                mGoRedPointTipsLeft.SetActive(false);
                if (redPointType == 1)
                {
                    mGoRedPointTipsLeft.SetActive(true);
                    mGoLeftRedNew.SetActive(false);
                    mGoLeftRedPoint.SetActive(true);
                }
                else if (redPointType == 2)
                {
                    mGoRedPointTipsLeft.SetActive(true);
                    mGoLeftRedNew.SetActive(true);
                    mGoLeftRedPoint.SetActive(false);
                }
            }
            else
            {
                mGoRightRedPointTips.SetActive(false);
                if (redPointType == 1)
                {
                    mGoRightRedPointTips.SetActive(true);
                    mGoRightRedNew.SetActive(false);
                    mGoRightRedPoint.SetActive(true);
                }
                else if (redPointType == 2)
                {
                    mGoRightRedPointTips.SetActive(true);
                    mGoRightRedNew.SetActive(true);
                    mGoRightRedPoint.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Turns the news button on only when this level change crosses NewsOpen from below; it
        /// never hides the button.
        /// </summary>
        private void OnPlayerLevelChanged(int oldValue, int newValue)
        {
            //开启玩家动态
            if (oldValue < CConstCfg.Instance.NewsOpen && newValue >= CConstCfg.Instance.NewsOpen)
            {
                mBtnBtnNews.SetActive(true);
            }
        }

        /// <summary>
        /// Draws every part of the popup for mStageID. The arrow handlers, the progress event and
        /// the countdown helper all call it again.
        /// </summary>
        private void ShowWorldTrendInfo()
        {
            var metaWorldTrend = G.Player.GetMeta<WorldTrendMeta>();
            metaWorldTrend.SetWorldTrendStageBeSeen(mStageID); //ui打开是已读
            ShowRightLeftBtn();
            // The earlier countdown is stopped before one starts for this stage, so a stage switch
            // does not leave the old stage's timer on the text.
            UIHelper.StopTiming(mGARBEZOTextTime);
            var worldStageCfg = CWorldTrend.I(mStageID);
            mGARBEZOTextTitle.text = worldStageCfg.StageName;
            mGARBEZOTextDesc.text = worldStageCfg.StageDesc;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBgImg, worldStageCfg.StageBg);
            //最大航海等级
            int maxLevel = metaWorldTrend.PlayerLvLimit;
            mGARBEZOMaxLevelText.text = LocalizationMgr.Format("Text_Max_Sea_Level", maxLevel);
            mUIBubbleTipsBindSeaLevel.dkDesc = LocalizationMgr.Format("Text_SeaLevel_Desc", maxLevel);

            var worldTrendStageItem = metaWorldTrend.GetWorldTrendStageItem(mStageID);
            // This method is passed to the time helper as its callback, so the helper can trigger
            // a full redraw of the same stage.
            UIHelper.ShowWorldTrendTimeInfo(worldTrendStageItem, mGARBEZOTextTime, ShowWorldTrendInfo);
            mBtnBtnRank.SetActive(worldStageCfg.RankID > 0);
            //奖励
            mEndowItemDatas = new List<alteria.EndowItemData>();
            if (worldStageCfg.RankID > 0)
            {
                // Until results are known, a rank stage previews the reward of the first slot
                // configured for its rank type.
                var rewardSlotCfg = CRankRewardSlotCfg.I(CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(worldStageCfg.RankID).Vals[0]);
                int rankRewardId = rewardSlotCfg.RewardID;
                // After the stage has ended and the player holds a rank above 0, the reward for
                // that actual rank replaces the preview.
                if (worldTrendStageItem.isEnd && worldTrendStageItem.rank > 0)
                {
                    rankRewardId = RankUtils.GetRankRewardIDByRank(worldStageCfg.RankID, worldTrendStageItem.rank);
                }
                if (rankRewardId > 0)
                {
                    mEndowItemDatas = new List<int> { rankRewardId }.GetPreviewEndowItems();
                }
            }
            else
            {
                mEndowItemDatas = new List<int> { worldStageCfg.Reward }.GetPreviewEndowItems();
            }

            // The cell count is set before the redraw, so ProvideItemData is only asked for
            // indexes that exist in the new list.
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells();
            //个人任务
            mPersonalTaskIds.Clear();
            mPersonalTaskIds.AddRange(worldStageCfg.PersonalTask);
            mChildGroupControllerContent.RefreshChildCount(mPersonalTaskIds.Count);
            //任务进度显示
            mGARBEZOTextTask.text = UIHelper.GetWorldTrendStageTaskDesc(mStageID);
            long progress = worldTrendStageItem.progress;
            int stageCount = worldStageCfg.StageCount;
            // Preview stages always show 0 progress, whatever the record holds.
            if (worldTrendStageItem.isPreview)
            {
                progress = 0;
            }
            // A stage count of 0 is raised to 1 so the slider division stays finite. Rank stages
            // are forced to a count of 1, so they show 0/1 or 1/1 depending only on finished.
            // Example: progress 100 of 400 gives 0.25, and a finished rank stage shows 1/1 with a
            // full bar.
            if (stageCount == 0 || worldStageCfg.RankID > 0)
            {
                stageCount = 1;
            }

            if (worldStageCfg.RankID > 0)
            {
                progress = worldTrendStageItem.finished ? 1 : 0;
            }
            mGARBEZOTextCount.text = $"{UIHelper.ThreeDigitsCommaSeparated(progress)}/{UIHelper.ThreeDigitsCommaSeparated(stageCount)}";
            mSliderSliderCount.value = 1f * progress / stageCount;

            // Ended stages list no function unlocks; other stages rebuild the list from every
            // previewed unlock for the current level cap.
            if (worldTrendStageItem.isEnd)
            {
                mChildGroupControllerList.RefreshChildCount(0);
            }
            else //function
            {
                mFunctionUnlockInfos = UIHelper.GetAllPreviewWorldTrendFunctionUnlockInfos(maxLevel); //function
                mChildGroupControllerList.RefreshChildCount(mFunctionUnlockInfos.Count);
            }
            // The claim effect is shown only when the meta reports that this stage's reward can be
            // received.
            mBtnStageReward.SetActive(G.Player.GetMeta<WorldTrendMeta>().CheckCanReceiveWorldTrendReward(mStageID));
            // The background turns gray for both ended and preview stages, while the Finish mark
            // appears only for ended ones.
            UIHelper.SetGray(mGARBEZOImageBgImg, worldTrendStageItem.isEnd || worldTrendStageItem.isPreview);
            mGoFinish.SetActive(worldTrendStageItem.isEnd);
        }

        /// <summary>
        /// Out-of-range indexes are skipped; otherwise the row is bound to the personal-task id at
        /// that position.
        /// </summary>
        private void OnRefreshPersonalTask(int index, UIWorldTrendPopupSlotItem unit)
        {
            if (index >= mPersonalTaskIds.Count || index < 0)
            {
                return;
            }

            unit.BindData(mPersonalTaskIds[index]);
        }

        /// <summary>
        /// Splits the five-field tuple. Item1 is passed as the item's stage id, and the other four
        /// fields become the item's own tuple, so the item's Item4 (the level it shows) is this
        /// tuple's Item5.
        /// </summary>
        private void OnRefreshFunctionUnlockItem(int index, UIWorldTrendPopupFunctionItem unit)
        {
            if (index >= mFunctionUnlockInfos.Count || index < 0)
            {
                return;
            }

            var data = mFunctionUnlockInfos[index];
            int playerLevel = data.Item1;
            unit.BindData(playerLevel, (data.Item2, data.Item3, data.Item4, data.Item5));
        }
        #endregion
        #region ui event
        /// <summary>
        /// Stages without a rank id do nothing here; ShowWorldTrendInfo already hides this button
        /// for them.
        /// </summary>
        private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            var worldTrendStageCfg = CWorldTrend.I(mStageID);
            if (worldTrendStageCfg.RankID <= 0)
            {
                return;
            }
            WndMgr.Show<UIWorldTrendRank>(new UIWorldTrendRankData()
            {
                RankType = worldTrendStageCfg.RankID,
                StageID = mStageID
            });
        }

        /// <summary>
        /// Steps back one stage, clamps the index at 0 and redraws; example: from index 0 it stays
        /// on the first stage.
        /// </summary>
        private void OnBtnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            mCurIndex--;
            if (mCurIndex <= 0)
            {
                mCurIndex = 0;
            }
            mStageID = mStageIDs[mCurIndex];
            ShowWorldTrendInfo();
        }

        /// <summary>
        /// Steps forward one stage, clamps the index at the last position and redraws; example:
        /// with 3 stages, index 2 stays at 2.
        /// </summary>
        private void OnBtnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            mCurIndex++;
            if (mCurIndex >= mStageIDs.Count - 1)
            {
                mCurIndex = (mStageIDs.Count - 1);
            }
            mStageID = mStageIDs[mCurIndex];
            ShowWorldTrendInfo();
        }

        /// <summary>
        /// Requests the whole-stage reward for the stage being shown; only a failure code is
        /// handled locally.
        /// </summary>
        private void OnBtnStageRewardTrigger(GameObject go, PointerEventData data)
        {
            var result = G.Player.GetMeta<WorldTrendMeta>().ReqReceiveWorldTrendReward(mStageID);
            if (result != ErrorCode.Success)
            {
                UIHelper.PopErrCodeTips(result);
            }
        }
        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private void OnBtnBtnListTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIWorldTrend>();
        }

        private void OnBtnBtnNewsTrigger(GameObject go, PointerEventData data)
        {
            G.Player.GetMeta<DailyNewsMeta>().ShowUI();
        }

        /// <summary>
        /// Events for other stages are ignored. For this stage, the current reward list is kept and
        /// only its cells are redrawn so that ProvideItemData picks up the new received state, and
        /// then the claim effect is hidden.
        /// </summary>
        private void OnReceiveWorldTrendStageReward(int stageID)
        {
            if (stageID != mStageID)
            {
                return;
            }
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectRewardList.RefreshCells();
            mBtnStageReward.SetActive(false);
        }
        #endregion
        /// <summary>
        /// Unlike the personal-task rows, each cell reads the stage's received state from the meta
        /// at draw time, so a redraw alone is enough to show a claim.
        /// </summary>
        private void ProvideItemData(UIItemTemplate model, int index)
        {
            if (index >= mEndowItemDatas.Count || index < 0)
            {
                return;
            }
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            bool received = G.Player.GetMeta<WorldTrendMeta>().GetWorldTrendStageRewardReceived(mStageID);
            model.ItemUnitView.SetReceived(received);
        }

        private List<int> mPersonalTaskIds = new List<int>();
        /// <summary>
        /// Each entry holds a stage id, three strings and a level, and OnRefreshFunctionUnlockItem
        /// splits it apart.
        /// </summary>
        private List<(int, string, string, string, int)> mFunctionUnlockInfos = new List<(int, string, string, string, int)>();
        /// <summary>
        /// The position of mStageID in mStageIDs; OnShown and the two arrow handlers keep the two
        /// in step.
        /// </summary>
        private int mCurIndex;
        private List<int> mStageIDs = new List<int>();
        private int mStageID;
        /// <summary>
        /// This list is replaced on every ShowWorldTrendInfo, and OnReceiveWorldTrendStageReward
        /// reuses it without rebuilding it.
        /// </summary>
        private IReadOnlyList<alteria.EndowItemData> mEndowItemDatas; //步骤奖励
    }
}
