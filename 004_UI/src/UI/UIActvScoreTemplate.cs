/*
 * Drives the score activity window. On show it resolves the activity id, config id, score group
 * and rank type, and asks for the player's own rank. RefreshView then fills the header widgets,
 * the score text and a looping list of sub-activity tasks from ActivityMeta. The task list draws
 * its cells lazily through BindTaskUnitData, which reads the shared mSubActivityDatas list that
 * RefreshView rebuilds. The own-rank text arrives later, either from the self-rank reply event or
 * from RankMeta's cache after a rank list pull. Sub-activity refresh events for the same activity
 * rerun RefreshView. OnLoad has to run before OnShown, because every refresh uses the widgets it
 * creates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GameEvent;
using Utils;
using GARBEZO.UI;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GARBEZO.Localization;
using Logic;
using UnityEngine.EventSystems;
using System;
using GameCommon.Activity;
using GameCommon.Const;



namespace UI
{
    [GameCommon.Identifier(-1293828887)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Activity/UIActvScoreTemplate.prefab", nameof(UILayer.Window), UILabel.None)]
    public class UIActvScoreTemplate : UIBase<UIActivityData>
    {
        /// <summary>
        /// Reused backing list for the task scroll: each RefreshView clears it and
        /// ActivityMeta.GetSubActivityData refills it by ref. BindTaskUnitData indexes into it, so
        /// its count must match the scroll's totalCount.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        // 活动Id
        long mActivityId;
        // 活动配置Id
        int mActivityCfgId;
        /// <summary>
        /// Score group looked up from the activity config id; it is used only to find the task id
        /// opened by the task button.
        /// </summary>
        int mGroupID;
        /// <summary>
        /// RankID from the activity's CActvOnline row. It is the key for every RankMeta query and
        /// request, and a value of zero or less disables the rank button.
        /// </summary>
        int mRankType;
        /// <summary>
        /// Score shown at the previous refresh; a change triggers a forced own-rank request, so the
        /// rank is fetched again whenever the score moves.
        /// </summary>
        long mOldScore;
        /// <summary>
        /// True while the activity is in its end-display phase; the task page is hidden in that
        /// state.
        /// </summary>
        bool mShowEnd;
        UIBtnGift mUIBtnGift;
        UIBtnProperty mUIBtnProperty;
        DailyGift mDailyGift;
        ActvRank mActvRank;
        //自动生成文件,请在这个函数上写逻辑
        protected override void OnLoad()
        {
            // Node lookups must come first, because the widgets below are created on the
            // GameObjects that OnAutoLoad finds.
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            // Uses the TemplateQuest node as the cell template of the vertical list;
            // BindTaskUnitData fills each visible cell by its index.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoTemplateQuest, BindTaskUnitData, WidgetContainer);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mActvRank = (ActvRank)WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
        }
        // UI显示
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Set after the ids because both the group and the rank type derive from the config
            // id, and RefreshView and the rank request below depend on them.
            mGroupID = SingleStageScoreRankCondition.GetActvScoreSingleGroupID(mActivityCfgId);
            mRankType = Cfg.CActvOnline.I(mActivityCfgId).RankID;
            // Reset so that RefreshView treats the current score as new. With a nonzero score,
            // RefreshView issues its own forced request in addition to the one below.
            mOldScore = 0;
            // Forced, so the request is sent even when RankMeta already holds a cached rank; the
            // answer arrives through OnGetSelfRankSlot.
            ReqGetSelfRankSlot(true);
            RefreshView();
        }

        // UI隐藏
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mActvRank.Hide();
            
            // Stops any timing running on the time text while the window is hidden.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        // 注册事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long,int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<alteria.GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
            EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        // 取消注册事件
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Passing this removes the handlers registered above, all of which used this as their
            // owner.
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnRefreshSubActivityUI(long activityId,int subActivityId)
        {
            // The event is raised for any activity; only refreshes for the activity this window
            // shows are handled, and the sub-activity id is ignored.
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }
        
        private void RefreshView()
        {
            // The header widgets are bound to the current activity again on every refresh.
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mActvRank.ShowRank(mActivityId);

            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo,
               null, mGoTime, null, mEffectDisplayRole);
            // Cleared before refilling so that rows from an earlier refresh do not remain;
            // GetSubActivityData then fills the list by ref.
            mSubActivityDatas.Clear();
            var activityScore = G.Player.GetMeta<ActivityMeta>().GetActivityProgressScore(mActivityId);
            mGARBEZOTextTxtScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(activityScore));
            // Example: after OnShown mOldScore is 0, so a score of 350 sends a forced rank
            // request, and a later refresh still at 350 sends none.
            if (activityScore != mOldScore)
            {
                ReqGetSelfRankSlot(true);
            }
            mOldScore = activityScore;
            mShowEnd = G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            // In the end-display phase the task page is hidden, although the list below is still
            // filled.
            mGoPage.SetActive(!mShowEnd);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            // totalCount is set from the refilled list before RefreshCells, so the redraw calls
            // BindTaskUnitData for exactly these rows.
            mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectList.RefreshCells();
        }
        
        private void OnGetSelfRankSlot(alteria.GetSelfRankSlotAck ack)
        {
            // Replies for other activities arrive on the same event and are ignored.
            if (ack.key.ID!= mActivityId)
            {
                return;
            }
            // A missing slot or a missing rank yields -1, which is passed on to ShowSelfRankText
            // unchanged.
            var rank = ack.selfRankSlotItemData?.rank?? -1;
            ShowSelfRank(rank);
        }

        private void ShowSelfRank(int rank)
        {
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtRank);
        }

        private void OnPullRankList(alteria.PullRankListAck ack)
        {
            int rank;
            // The rank-list reply itself is not checked against this activity. Instead the cached
            // own rank for this rank type and activity is read from RankMeta, and the text changes
            // only if a rank is found.
            if (G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out rank))
            {
                ShowSelfRank(rank);
            }
        }

        /// <summary>
        /// Without force, a rank already cached in RankMeta is shown at once and no request is
        /// sent. With force, a request is always sent and the text updates later from
        /// OnGetSelfRankSlot.
        /// </summary>
        void ReqGetSelfRankSlot(bool force = false)
        {
            int selfRank;
            if (!force && G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out selfRank))
            {
                ShowSelfRank(selfRank);
                return;
            }
            G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mActivityId);
        }

        private void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            // Indices outside the current list are ignored, and the cell keeps whatever data it
            // had before.
            if (index<0 || index>= mSubActivityDatas.Count)
            {
                return;
            }
            unit.BindData(mSubActivityDatas[index]);
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            // Opens the ranking only when the config assigns a positive rank type.
            if (mRankType>0)
            {
                UIHelper.ShowActivityRank(mActivityId);
            }
        }

        private void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            // The task id comes from the CActvScore row of the score group resolved in OnShown.
            UIHelper.ShowActivityScoreTask(Cfg.CActvScore.I(mGroupID).TaskID);
        }


        //自动生成文件,请在需要的函数上写逻辑
        private void OnAutoLoad()
        {
            // Each path has to match the prefab hierarchy exactly for its field to be found.
            mGoTemplateQuest = GameObject.FindByFullPath("Root/Animation/Page/List/View/TemplateQuest");
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Page/List/View/TemplateQuest/RewardList/View/UIItemTemplate");
            mGoImgReceived = GameObject.FindByFullPath("Root/Animation/Page/List/View/TemplateQuest/Img_Received");
            mGoRole = GameObject.FindByFullPath("Root/Role");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoPage = GameObject.FindByFullPath("Root/Animation/Page");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoActvRank = GameObject.FindByFullPath("Root/Animation/Top/ActvRank");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxtRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_rank");
            mGARBEZOTextTxtScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_score");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/List");
            mGARBEZOTextTxtTitle0 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/List/View/TemplateQuest/txt_title");
            mGARBEZOTextTextCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/List/View/TemplateQuest/text_count");
            mLoopHorizontalScrollRectRewardList = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Page/List/View/TemplateQuest/RewardList");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            // The info button object returned here is also passed to SetActivityBaseInfo in
            // RefreshView.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_task", OnBtnTaskTrigger, out mBtnTask);
        }
        
        protected GameObject mGoTemplateQuest;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoImgReceived;
        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoPage;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvRank;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxtRank;
        protected GARBEZOText mGARBEZOTextTxtScore;
        protected GARBEZOText mGARBEZOTextTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZOText mGARBEZOTextTxtTitle0;
        protected GARBEZOText mGARBEZOTextTextCount;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnInfo;
        protected GameObject mBtnTask;

        /// <summary>
        /// Widget over a single quest cell; every lookup in its OnAutoLoad is relative to that
        /// cell's own GameObject, not to the window root.
        /// </summary>
        private class UIActvScoreTemplateSlotItem : UIWidget
        {
            private GameObject mGoUIItemTemplate;
            private GameObject mGoImgReceived;
            private GARBEZOText mGARBEZOTextTxtTitle0;
            private GARBEZOText mGARBEZOTextTextCount;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
            private GameObject mBtnBtnLocked;
            private GameObject mBtnBtnClaim;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnBtnBtnLockedTrigger(GameObject go, PointerEventData data)
            {

            }

            private void OnBtnBtnClaimTrigger(GameObject go, PointerEventData data)
            {

            }
            public UIActvScoreTemplateSlotItem()
            {

            }
            public UIActvScoreTemplateSlotItem(GameObject go)
            {
                GameObject = go;
            }
            /// <summary>
            /// Read-only accessors expose the nodes found in OnAutoLoad to the code that owns the
            /// cell.
            /// </summary>
            public GameObject GoUIItemTemplate { get { return mGoUIItemTemplate; } }
            public GameObject GoImgReceived { get { return mGoImgReceived; } }
            public GARBEZOText GARBEZOTextTxtTitle0 { get { return mGARBEZOTextTxtTitle0; } }
            public GARBEZOText GARBEZOTextTextCount { get { return mGARBEZOTextTextCount; } }
            public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList { get { return mLoopHorizontalScrollRectRewardList; } }
            public GameObject BtnBtnLocked { get { return mBtnBtnLocked; } }
            public GameObject BtnBtnClaim { get { return mBtnBtnClaim; } }
            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("RewardList/View/UIItemTemplate");
                mGoImgReceived = mGo.FindByFullPath("Img_Received");
                mGARBEZOTextTxtTitle0 = mGo.GetComponent<GARBEZOText>("txt_title");
                mGARBEZOTextTextCount = mGo.GetComponent<GARBEZOText>("text_count");
                mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
                mBtnBtnLocked = mGo.FindByFullPath("btn_locked");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnLocked, OnBtnBtnLockedTrigger, false);
                mBtnBtnClaim = mGo.FindByFullPath("btn_Claim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnClaim, OnBtnBtnClaimTrigger, false);
            }
        }
    }
}
