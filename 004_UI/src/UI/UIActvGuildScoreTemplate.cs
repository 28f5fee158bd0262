/*
 * Shows a guild score activity window: the header with timer, gift, daily gift and rank widgets,
 * the player's union score and rank, and, for union members, a list of sub-activity tasks. Rank
 * display has two sources: a direct self-rank request answered by OnGetSelfRankSlot, and the rank
 * meta's cached rank read after any rank list pull. Sub-activity refresh events for this activity
 * rebuild the view, and the view asks for a new rank only when the union score has changed since
 * the last refresh. Players without a union see a join button instead of the task list, and the
 * rank text is given -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UnityEngine;

namespace UI
{
    [Identifier(935871068)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvGuildScoreTemplate.prefab", "Window", UILabel.Window)]
    public class UIActvGuildScoreTemplate : UIBase<UIActivityData>
    {
        #region auto generate
        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoList;
        protected GameObject mGoBtnJoinUnion;
        protected GameObject mGoTemplateQuest;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoPage;
        protected GameObject mGoDailyGift;
        protected GameObject mGoActvRank;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtRank;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtScore;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnTask;
        protected GameObject mBtnBtnJoinUnion;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            // Task rows are recycled by the loop list and filled by BindTaskUnitData from
            // mSubActivityDatas.
            LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoTemplateQuest, BindTaskUnitData, WidgetContainer);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mActvRank = WidgetContainer.AddSingle<ActvRank>(mGoActvRank);
        }

        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoBtnInfo = GameObject.FindByFullPath("Root/Animation/Top/btn_info");
            mGoList = GameObject.FindByFullPath("Root/Animation/Page/List");
            mGoBtnJoinUnion = GameObject.FindByFullPath("Root/Animation/btn_JoinUnion");
            mGoTemplateQuest = GameObject.FindByFullPath("Root/Animation/Page/List/View/TemplateQuest");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoPage = GameObject.FindByFullPath("Root/Animation/Page");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoActvRank = GameObject.FindByFullPath("Root/Animation/Top/ActvRank");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxtRank = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_rank");
            mGARBEZOTextTxtScore = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_score");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
            mLoopVerticalScrollRectList = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Page/List");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_task", OnBtnBtnTaskTrigger, out mBtnBtnTask);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/btn_JoinUnion", OnBtnBtnJoinUnionTrigger, out mBtnBtnJoinUnion);
        }
        #endregion

        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// The activity's content id, used as the key into the score-guild config when the task
        /// button builds its task list.
        /// </summary>
        private int mGroupID;
        private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();
        private int mRankType;
        /// <summary>
        /// Last union score seen by RefreshView. It is reset to 0 on each show so the first refresh
        /// compares against zero.
        /// </summary>
        private long mOldScore = 0;

        UIBtnGift mUIBtnGift;
        private bool mShowEnd;
        DailyGift mDailyGift;
        ActvRank mActvRank;

        /// <summary>
        /// The ids must be set before ReqGetSelfRankSlot, which needs the rank type and activity
        /// id. A forced request is sent even if a cached rank exists.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            mGroupID = CActvOnline.I(mActivityCfgId).ContentID;
            mRankType = CActvOnline.I(mActivityCfgId).RankID;
            mOldScore = 0;

            ReqGetSelfRankSlot(true);
            RefreshView();
        }

        /// <summary>
        /// Stops the header countdown and hides the gift and rank widgets that RefreshView showed.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mGARBEZOTextTxt.StopTiming();
            mUIBtnGift.Hide();
            mActvRank.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<alteria.GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
            EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Events for other activities are ignored, so only this window's activity rebuilds the
        /// view.
        /// </summary>
        void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshView();
        }

        /// <summary>
        /// Fills the header widgets and hides the task page once the activity is in its end-show
        /// state. It formats the union score, then branches on membership. Members get a rebuilt
        /// sub-activity list and a rank request when the score moved; non-members get the join
        /// button and a rank of -1.
        /// </summary>
        void RefreshView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mActvRank.ShowRank(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTxt, mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime,
                null, mEffectDisplayRole);

            mShowEnd = Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            mGoPage.SetActive(!mShowEnd);

            var score = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityProgressScore(mActivityId);
            mGARBEZOTextTxtScore.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_My_Union_Scoe", UIHelper.ThreeDigitsCommaSeparated(score));

            if (Logic.G.Player.GetMeta<Logic.UnionMeta>().HaveUnion)
            {
                mGoList.SetActive(true);
                mBtnBtnJoinUnion.SetActive(false);

                mSubActivityDatas.Clear();

                // A changed score may mean a changed rank, so a new rank is requested. For
                // example, an old score of 0 and a new score of 1500 sends a request and stores
                // 1500, and a later refresh that still reads 1500 sends none.
                if (score != mOldScore)
                {
                    ReqGetSelfRankSlot(true);
                }
                mOldScore = score;

                // The list is cleared above, then refilled by reference from the activity meta
                // before totalCount is set to its new size.
                Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
                mLoopVerticalScrollRectList.totalCount = mSubActivityDatas.Count;
                mLoopVerticalScrollRectList.RefreshCells();
            }
            else
            {
                mGoList.SetActive(false);
                mBtnBtnJoinUnion.SetActive(true);
                ShowSelfRank(-1);
            }
        }

        /// <summary>
        /// Answers for other activities are dropped. A missing slot item turns into rank -1, the
        /// same value shown when the player has no union.
        /// </summary>
        void OnGetSelfRankSlot(alteria.GetSelfRankSlotAck ack)
        {
            if (ack.key.ID != mActivityId)
            {
                return;
            }

            int rank = ack.selfRankSlotItemData?.rank ?? -1;
            ShowSelfRank(rank);
        }

        void ShowSelfRank(int rank)
        {
            UIHelper.ShowUnionRankText(rank, mGARBEZOTextTxtRank);
        }

        /// <summary>
        /// The ack's contents are not read. After any pull, the rank meta's stored rank for this
        /// rank type and activity is shown if it has one, and the text is left unchanged otherwise.
        /// </summary>
        void OnPullRankList(alteria.PullRankListAck ack)
        {
            if (Logic.G.Player.GetMeta<Logic.RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
            }
        }


        /// <summary>
        /// Without force, a cached rank is shown and no request is sent. Both calls in this window
        /// pass true, so they always send a request.
        /// </summary>
        void ReqGetSelfRankSlot(bool force = false)
        {
            if (!force)
            {
                if (Logic.G.Player.GetMeta<Logic.RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
                {
                    ShowSelfRank(rank);
                    return;
                }
            }
            Logic.G.Player.GetMeta<Logic.RankMeta>().ReqGetSelfRankSlot(mRankType, mActivityId);
        }

        /// <summary>
        /// Indexes outside the current sub-activity list are ignored.
        /// </summary>
        void BindTaskUnitData(ActvTaskTemplate unit, int index)
        {
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }
            unit.BindData(mSubActivityDatas[index]);
        }

        void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            if (mRankType > 0)
            {
                UIHelper.ShowActivityRank(mActivityId);
            }
        }

        /// <summary>
        /// Builds one task id list with the guild tasks first and the personal tasks after them,
        /// taken from the score-guild config for this window's content id.
        /// </summary>
        void OnBtnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            var taskList1 = new List<int>();
            var cfg = CActvScoreGuild.I(mGroupID);
            taskList1.AddRange(cfg.GuildTaskID);
            taskList1.AddRange(cfg.PersonalTaskID);
            UIHelper.ShowActivityScoreTask(taskList1);
        }

        void OnBtnBtnJoinUnionTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceList>();
        }
    }
}
