/*
 * Shows a scoring activity: a task list, the player's and the alliance's rank and score, and a
 * paid button that rerolls the tasks. RefreshUI reads the activity data and stores the activity
 * id, the two rank types and the rank board id, which every other method depends on. Activity
 * events rebuild the view, and server rank replies are filtered by board id and rank type before
 * drawing. A change in progress score triggers fresh rank requests. The union and sign-up state
 * decides which panel is visible.
 */
namespace UI
{
    using GameEvent;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using Logic;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine.EventSystems;
    using Red;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Activity;
    using GARBEZO.Localization;
    using alteria;

    /// <summary>
    /// 王之战计分
    /// </summary>
    [Identifier(948522644)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderScore.prefab", "Window", UILabel.Title2)]
    public class UIActvWonderScore : UIBase<UIActivityData>
    {
        /// <summary>
        /// Filled from Data in RefreshUI. The event handlers compare against it so that updates for
        /// other activities are ignored.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentId;
        private int mIndex;

        /// <summary>
        /// Rank type ids from the activity's basic data, or 0 when the data is missing. An mRank
        /// above 0 enables the rank button.
        /// </summary>
        private int mRank;
        private int mUnionRank;

        private List<int> mTaskDatas = new List<int>();
        /// <summary>
        /// The last progress score seen. Starting at -1 means the first RefreshUI that has activity
        /// data forces new rank requests, unless the score is exactly -1. After that, requests go
        /// out only when the score changes.
        /// </summary>
        private long mOldScore = -1;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        /// <summary>
        /// The related activity id when it is above 0, otherwise this activity's id. Rank replies
        /// carrying another board id are dropped.
        /// </summary>
        private long mRankID;
        private UIBtnGemUnlock mBtnGemUnlock;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The widgets are added to the container so that they share this window's lifecycle.
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mBtnGemUnlock = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGemRefresh);

            // One task unit is drawn per id in mTaskDatas through BindItemData.
            LoopScrollFactory.Create<UIActvWonderScoreTaskUnit>(mLoopVerticalScrollRectTaskList, mGoUIActvWonderScoreTaskUnit, BindItemData, WidgetContainer);

        }

        /// <summary>
        /// The rank line is drawn at once with rank -1 as a placeholder until a server answer
        /// arrives. The alliance rank request is sent on every show, and the personal rank is
        /// taken from the cache when present, otherwise requested.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            RefreshUI();
            RefreshBtn();
            ShowSelfRank(-1);
            // RefreshUI has already run at this point, so these requests use the rank types and
            // board id it set.
            ReqGetSelfRankSlot();

            ReqGetSelfUnionRankSlot();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Sub-activity updates rebuild the view but leave the refresh button untouched.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subId)
        {
            if (activityId != mActivityId)
                return;

            RefreshUI();
        }

        /// <summary>
        /// Task data changes also change the used reroll count, so the button is redrawn too.
        /// </summary>
        private void OnRefreshActivityWonderPlayerTaskData(long activityId)
        {
            if (activityId != mActivityId)
                return;

            RefreshUI();
            RefreshBtn();
        }

        /// <summary>
        /// The union rank type is checked first. If both rank types are equal, for example both 0
        /// from missing data, the reply is treated as the union rank. A reply with no slot shows
        /// rank -1.
        /// </summary>
        private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            if (ack.key.ID != mRankID)
                return;

            if (ack.key.rankType == mUnionRank)
            {
                RefreshSelfUnionRank(ack.selfRankSlotItemData);
                return;
            }

            if (ack.key.rankType == mRank)
            {
                int ranking = ack.selfRankSlotItemData?.rank ?? -1;
                ShowSelfRank(ranking);
            }

        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityWonderPlayerTaskData, OnRefreshActivityWonderPlayerTaskData, this);
            EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);

        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshUI()
        {
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            var actvMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            mContentId = actvMeta.GetContentId(mActivityId);

            var activityData = actvMeta.GetActivityData(mActivityId);
            // Every step tolerates missing data: the rank types fall back to 0 and the board id
            // falls back to this activity.
            var basicData = activityData?.wonderScoreData?.basicData;

            mUnionRank = basicData?.unionRankType ?? 0;
            mRank = basicData?.playerRankType ?? 0;

            var relationId = basicData?.relationActivityID ?? 0;
            mRankID = relationId > 0 ? relationId : mActivityId;

            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG,
                                        mBtnBtnInfo,
                                        null, mGoTime, null, null, mGoDailyGift);

            mBtnBtnRank.SetActive(mRank > 0);
            // A red-point dot on the reward button tracks this activity's id.
            RedPointComponentHelper.AddRedPoint(mBtnReward, RedPointType.Activity, mActivityId, redPointMode: RedPointMode.Point);


            CheckUnionInfo();
            RefreshTaskList();

            // A score change means the cached rank is stale. For that reason the personal request
            // is forced past the cache, and the union request is resent.
            if (activityData != null && mOldScore != activityData.progressScore)
            {
                mOldScore = activityData.progressScore;

                ReqGetSelfRankSlot(true);
                ReqGetSelfUnionRankSlot();
            }
        }

        /// <summary>
        /// There are three states. Without a union, only the no-alliance panel is shown. With a
        /// union but no sign-up, only the not-signed panel is shown. With both, the bottom bar, the
        /// task list and the rank panel are shown.
        /// </summary>
        private void CheckUnionInfo()
        {
            var actvMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            bool haveUnion = Logic.G.Player.GetMeta<UnionMeta>().HaveUnion;
            bool unionSignUp = false;
            if (haveUnion)
            {
                unionSignUp = actvMeta.CheckActivityWonderScoreUnionSignUp(mActivityId);
            }
            mGoNoAlliance.SetActive(!haveUnion);
                
            mGoDown.SetActive(haveUnion && unionSignUp);
            mLoopVerticalScrollRectTaskList.gameObject.SetActive(haveUnion && unionSignUp);
            mGoActvRank.SetActive(haveUnion && unionSignUp);
            mGoNotSign.SetActive(haveUnion && !unionSignUp);
        }


        private void RefreshTaskList()
        {
            // When the activity data is missing, the list stays cleared and the method returns
            // before the scroll is redrawn.
            mTaskDatas.Clear();
            var wonderData = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId)?.wonderScoreData;
            if (wonderData == null)
                return;

            mTaskDatas.AddRange(wonderData.taskIds);
            mLoopVerticalScrollRectTaskList.totalCount = mTaskDatas.Count;
            mLoopVerticalScrollRectTaskList.RefreshCells();
        }

        private alteria.ActivityWonderScoreData WonderScoreDataGet()
        {
            return Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId)?.wonderScoreData;
        }

        private void BindItemData(UIActvWonderScoreTaskUnit model, int index)
        {
            // Indexes past the current task count are skipped, because the scroll may ask for a
            // row after the list has shrunk.
            if (index < 0 || index >= mTaskDatas.Count)
                return;

            model.SetData(Data.ActivityId, mTaskDatas[index]);
        }

        /// <summary>
        /// The remaining rerolls are the configured maximum minus the used count, floored at 0. For
        /// example, a maximum of 5 with 2 used leaves 3; with 6 used it stays 0, and the button's
        /// events are disabled.
        /// </summary>
        private void RefreshBtn()
        {
            var wonderData = WonderScoreDataGet();

            var refreshTimes = wonderData?.playerRewardRefreshTime ?? 0;

            var maxTimes = CConstCfg.Instance.ActvWonderRefreshCount;

            float leftTime = Mathf.Max(maxTimes - refreshTimes, 0f);

            mGARBEZOTextCountTip.text = LocalizationMgr.Format("Text_refresh_count", leftTime, maxTimes);

            // Cost entries 0 and 1 of ActvWonderRefreshCost are passed as the button's two cost
            // arguments.
            mBtnGemUnlock.Show(CConstCfg.Instance.ActvWonderRefreshCost[0], CConstCfg.Instance.ActvWonderRefreshCost[1], OnClickRefreshBtn);
            UIHelper.SetEventEnabled(mGoUIBtnGemRefresh, leftTime > 0);
        }

        private void ShowSelfRank(int rank)
        {
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtMyRank);
            // The score is read from the current activity data, so it can change even while the
            // rank shows the -1 placeholder.
            var score = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityData(mActivityId)?.progressScore ?? 0;

            mGARBEZOTextTxtMyScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(score));
        }

        #region 收到协议回调 哪里刷新使用哪个

        /// <summary>
        /// Any rank list reply triggers this, but a rank is drawn only when the cache now holds an
        /// entry for this rank type and board.
        /// </summary>
        private void OnPullRankList(PullRankListAck ack)
        {
            if (Logic.G.Player.GetMeta<Logic.RankMeta>().GetSelfRank(mRank, mRankID, out var selfRank))
            {
                ShowSelfRank(selfRank);
            }
        }

        /// <summary>
        /// Without force, a cached rank is drawn and no request is sent. With force, a request is
        /// always sent, and the reply arrives through OnGetSelfRankSlot.
        /// </summary>
        private void ReqGetSelfRankSlot(bool force = false)
        {
            if (!force && Logic.G.Player.GetMeta<RankMeta>().GetSelfRank(mRank, mRankID, out var selfRank))
            {
                ShowSelfRank(selfRank);
                return;
            }
            Logic.G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRank, mRankID);
        }

        /// <summary>
        /// Nothing is drawn without a union. A reply with no slot shows rank -1 and a score of 0.
        /// </summary>
        private void RefreshSelfUnionRank(RankSlotItemData slotData)
        {

            if (!Logic.G.Player.GetMeta<Logic.UnionMeta>().HaveUnion)
                return;

            UIHelper.ShowUnionRankText(slotData?.rank ?? -1, mGARBEZOTextTxtGuildRank);
            mGARBEZOTextTxtGuildScore.text = LocalizationMgr.Format("Text_Actv_My_Union_Scoe", UIHelper.ThreeDigitsCommaSeparated(slotData?.score ?? 0));
        }

        /// <summary>
        /// The request is always sent to the server, with no cache check, and the reply is routed
        /// by rank type in OnGetSelfRankSlot.
        /// </summary>
        private void ReqGetSelfUnionRankSlot()
        {
            Logic.G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mUnionRank, mRankID);
        }

        #endregion
        #region 点击回调

        private void OnClickRefreshBtn()
        {
            // The count is checked again against the current data. With no rerolls left, a tip is
            // shown and no request is sent.
            var wonderData = WonderScoreDataGet();
            if (wonderData == null)
                return;

            var refreshTimes = wonderData.playerRewardRefreshTime;
            var maxTimes = CConstCfg.Instance.ActvWonderRefreshCount;

            long leftTime = Math.Max(maxTimes - refreshTimes, 0);
            if (leftTime <= 0)
            {
                UIHelper.PopTips("Text_No_Refresh_Chance");
                return;
            }

            // The returned code goes to the error checker, which reports any failure. The new
            // tasks arrive through the task-data event.
            var code = G.Player.GetMeta<ActivityMeta>().ReqActivityWonderRandomPlayerTask(Data.ActivityId);
            UIHelper.CheckErrorCode(code, true);
        }

        #endregion


        #region Auto
        /// <summary>
        /// Auto generated code by tool
        /// </summary>
        protected GameObject mGoNoAlliance;
        protected GameObject mGoActvRank;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoTime;
        protected GameObject mGoUIActvWonderScoreTaskUnit;
        protected GameObject mGoNotSign;
        protected GameObject mGoUIBtnGemRefresh;
        protected GameObject mGoDown;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtGuildRank;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectTaskList;
        protected GARBEZOText mGARBEZOTextTxtMyScore;
        protected GARBEZOText mGARBEZOTextTxtMyRank;
        protected GARBEZOText mGARBEZOTextTxtGuildScore;
        protected GARBEZOText mGARBEZOTextNotSign;
        protected GARBEZOText mGARBEZOTextCountTip;
        protected GARBEZOImage mGARBEZOImageBG;
        
        protected GameObject mBtnReward;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnRank;
        protected GameObject mBtnUIBtnGoToGuild;
        
        private void OnAutoLoad()
        {
            mGoNoAlliance = GameObject.FindByFullPath("Root/Animation/NoAlliance");
            mGoActvRank = GameObject.FindByFullPath("Root/Animation/ActvRank");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIActvWonderScoreTaskUnit = GameObject.FindByFullPath("Root/Animation/TaskList/Viewport/UIActvWonderScoreTaskUnit");
            mGoNotSign = GameObject.FindByFullPath("Root/Animation/NotSign");
            mGoUIBtnGemRefresh = GameObject.FindByFullPath("Root/Animation/Down/UIBtnGemRefresh");
            mGoDown = GameObject.FindByFullPath("Root/Animation/Down");
            
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtGuildRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvRank/txt_GuildRank");
            mLoopVerticalScrollRectTaskList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/TaskList");
            mGARBEZOTextTxtMyScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvRank/txt_MyScore");
            mGARBEZOTextTxtMyRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvRank/txt_MyRank");
            mGARBEZOTextTxtGuildScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/ActvRank/txt_GuildScore");
            mGARBEZOTextNotSign = GameObject.GetComponent<GARBEZOText>("Root/Animation/NotSign");
            mGARBEZOTextCountTip = GameObject.GetComponent<GARBEZOText>("Root/Animation/Down/CountTip");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Reward", OnBtnRewardTrigger, out mBtnReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/ActvRank/BtnRank", OnBtnBtnRankTrigger, out mBtnBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/NoAlliance/UIBtnGoToGuild", OnBtnUIBtnGoToGuildTrigger, out mBtnUIBtnGoToGuild);
        }
        
        private void OnBtnRewardTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // 奖励
            WndMgr.Show<UIExpdBountyReward>(Data);
        }

        private void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnBtnRankTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // 排行榜
            var openOk = Logic.G.Player.GetMeta<UnionMeta>().HaveUnion;
            if (!openOk)
            {
                UIHelper.PopTips("Text_Need_Join_Alliance");
                return;
            }

            if (mRank > 0)
                UIHelper.ShowActivityRank(mActivityId, mRank);
        }

        private void OnBtnUIBtnGoToGuildTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // 联盟列表
            WndMgr.Show<UIAllianceList>();
        }
        #endregion Auto
    }

}
