/*
 * Drives the main window of a Kvk activity. On show it reads the online and content config, fills
 * in the matched server names, the score and the rank, and then picks which panels and buttons
 * appear from the battle state. ShowKvkState is the central refresh: it resets every toggled
 * element to a default and then turns on what the current state needs. It reruns on focus, on
 * state events and whenever one of its countdowns ends. Rank and detail data arrive
 * asynchronously: requests go out through ActivityMeta and RankMeta, and the acks registered in
 * RegisterEvent write the results back into the same text fields.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(1022671798)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvKvkMain.prefab")]
    public class UIActvKvkMain : UIBase<UIActivityData>
    {
        /// <summary>
        /// Set from Data on every show; the ack handlers compare against it so only replies for
        /// this activity update the window.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentId;
        /// <summary>
        /// Last score shown by RefreshView. It is reset to 0 in OnShown, so any non-zero score
        /// triggers a rank re-request on the first refresh.
        /// </summary>
        private long mOldScore;
        private bool mShowEnd = false;
        /// <summary>
        /// Winner taken from the activity's kvk data, 0 when any link in that chain is null; passed
        /// unchanged to the result part.
        /// </summary>
        private long mWinnerPlayerID;

        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        /// <summary>
        /// Third entry of the content config's Rank list; it is the key for every self-rank request
        /// and cache lookup in this window.
        /// </summary>
        private int mRankType;
        private IReadOnlyList<int> mRankIds;
        private UIPlayerAvatar mPlayerAvatar;
        private UIKvkRankTemplate mUIKvkRankTemplate;

        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoLordInfo;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoUIActvKvkResultContent;
        protected GameObject mGoResult;
        protected GameObject mGoStageTime;
        protected GameObject mGoTextTxtBattleCD;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxtWorld;
        protected GARBEZOText mGARBEZOTextTxtScore;
        protected GARBEZOText mGARBEZOTextTxtRank;
        protected GARBEZOText mGARBEZOTextTxtName;
        protected GARBEZOText mGARBEZOTextTxtScore1;
        protected GARBEZOText mGARBEZOTextTxtScore2;
        protected GARBEZOText mGARBEZOTextTxtRankScore1;
        protected GARBEZOText mGARBEZOTextTxtRankScore2;
        protected GARBEZOText mGARBEZOTextTxtStageTitle;
        protected GARBEZOText mGARBEZOTextTxtStageTime;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtBattleCD;
        protected GARBEZOImage mGARBEZOImageFrame;
        protected EffectDisplay mEffectDisplayMainEffect;
        protected GameObject mBtnInfo;
        protected GameObject mBtnRankScore;
        protected GameObject mBtnRank;
        protected GameObject mBtnBtnLord;
        protected GameObject mBtnBtnShop;
        protected GameObject mBtnBtnTask;
        protected GameObject mBtnBtnBattle;
        protected GameObject mBtnBtnReturn;
        protected GameObject mBtnBtnJoinGuild;
        protected GameObject mBtnGuide;
        protected GameObject mBtnVote;

        /// <summary>
        /// OnAutoLoad must run first: the part and widgets below attach to the GameObjects it
        /// resolves, and those fields are null before it runs.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // 奖励预览
            AddPartImmediately<UIActvKvkResultContent>(mGoUIActvKvkResultContent);

            // 礼包按钮
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);

            // 属性按钮
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);

            // 领主头像显示
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);

            // 排行榜
            mUIKvkRankTemplate = (UIKvkRankTemplate)WidgetContainer.AddSingle<UIKvkRankTemplate>(mGoResult);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;

            // 活动配置
            mActivityCfgId = Data.CfgId;

            // 读独自显示的内容配置
            CActvOnlineCfg config = CActvOnline.I(mActivityCfgId);
            // Two-step lookup: the online config's ContentID selects the CActvKvk row, and the
            // same id feeds the lord reward, score tasks and result part.
            mContentId = config.ContentID;

            CActvKvkCfg activityTemplate = CActvKvk.I(mContentId);
            mRankIds = activityTemplate.Rank;
            // Index 2 needs the Rank list to hold at least three entries, otherwise this line
            // throws.
            mRankType = mRankIds[2];

            mOldScore = 0;

            // Server ids matched for this activity. Each id becomes a display name, and the names
            // are joined with the "、" separator into one formatted line.
            var serverList = G.Player.GetMeta<ActivityMeta>().GetKvkMatchServers(mActivityId);

            RedPointComponentHelper.AddRedPoint(mBtnBtnTask, RedPointType.ActivitySubItem, mActivityId, redPointMode: RedPointMode.Point);
            RedPointComponentHelper.AddRedPoint(mBtnGuide, RedPointType.ActivityGuideReward, mActivityId, redPointMode: RedPointMode.Point);
            // 匹配的服务器
            if (serverList.Count>0)
            {
                var tmpList = new List<string>(serverList.Count);
                foreach (int i in serverList)
                {
                    tmpList.Add(UIHelper.GetServerName(i));
                }
                var serverNames = string.Join("、",tmpList);
                mGARBEZOTextTxtWorld.text =  LocalizationMgr.Format("Text_Actv_Kvk_Server_Group",serverNames);
            }
            else
            {
                mGARBEZOTextTxtWorld.text =   "Text_Actv_Kvk_Server_Group_All";
            }
            // Forced, so the cached rank is ignored; the reply arrives later through
            // OnGetSelfRankSlot.
            ReqGetSelfRankSlot(true);

            // 刷新
            RefreshView();
            // Runs last and starts the stage and rejoin countdowns that OnHidden stops.
            ShowKvkState();
        }

        /// <summary>
        /// Stops the three countdown texts so none keeps ticking while the window is hidden; the
        /// widgets are hidden alongside.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            mUIKvkRankTemplate.Hide();

            UIHelper.StopTiming(mGARBEZOTextTime);
            UIHelper.StopTiming(mGARBEZOTextTxtStageTime);
            UIHelper.StopTiming(mGARBEZOTextTxtBattleCD);

        }

        /// <summary>
        /// Every handler is registered against this instance, which lets UnregisterEvent remove
        /// them all with one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);

            EventMgr.I.RegisterEvent(TEventType.KvKStateChanged, OnKvKStateChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUpdateKvkStatus, OnUpdateKvkStatus, this);
            EventMgr.I.RegisterEvent<PullCrossKvkActivityDetailInfoAck>(TEventType.OnPullCrossKvkActivityDetailInfo,OnPullCrossKvkActivityDetailInfo,this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Rebuilds the state panels each time focus returns to this window.
        /// </summary>
        protected override void OnGetFocus()
        {
            base.OnGetFocus();

            ShowKvkState();
        }

        #region UI事件

        /// <summary>
        /// Refreshes the top area from ActivityMeta. A score that differs from the last one shown
        /// forces a new rank request: a score of 0 followed by 1250 sends one request, while a
        /// repeat of 1250 sends none.
        /// </summary>
        private void RefreshView()
        {
            // 礼包按钮
            mUIBtnGift.ShowGift(mActivityId);

            // 显示基础数据
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, null,   mGoTime, mBtnGuide, null, null,mBtnBtnShop,mEffectDisplayMainEffect);

            // 活动积分
            long activityProgressScore = G.Player.GetMeta<ActivityMeta>().GetActivityProgressScore(mActivityId);
            mGARBEZOTextTxtScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(activityProgressScore));
            if (activityProgressScore != mOldScore) ReqGetSelfRankSlot(true);
            mOldScore = activityProgressScore;

            mShowEnd = G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(mActivityId);

            // 属性
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
        }
        private void OnKvKStateChanged()
        {
            ShowKvkState();
        }



        /// <summary>
        /// Ignores status updates for other activity ids.
        /// </summary>
        private void OnUpdateKvkStatus(long activityID)
        {
            if (activityID == mActivityId)
            {
                ShowKvkState();
            }
        }

        /// <summary>
        /// Stops both countdowns first so a rerun never stacks timers. It then derives the state,
        /// resets every toggled element to its default, and lets the switch turn on what that state
        /// needs; a state not listed keeps the defaults.
        /// </summary>
        void ShowKvkState()
        {
            UIHelper.StopTiming(mGARBEZOTextTxtStageTime);
            UIHelper.StopTiming(mGARBEZOTextTxtBattleCD);

            // With no player loaded it returns after stopping the timers, leaving the panels as
            // they were.
            if (null == G.Player)
            {
                return;
            }

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            ActivityItem activityItem = activityMeta.GetActivityData(mActivityId);
            // The time returned alongside the state is the target of the stage countdown below.
            KvkBattleState state = ActivityUtils.GetKvkActivityState(activityItem, out long targetTime);
            mBtnVote.SetActive(false);
            KvkBattleState kvkStatus = activityMeta.GetKvkStatus(mActivityId);
            // Keeps the greater of the two states by enum order. If the state computed from the
            // item ranks below the meta's stored status, the stored status is shown.
            if (state < kvkStatus)
            {
                state = kvkStatus;
            }
            mWinnerPlayerID = activityItem?.kvkData?.basicData?.winnerPlayerID ?? 0;

            // Counts down only while the target lies in the future; when it ends, ShowKvkState
            // reruns and picks up the next state.
            if (GameTime.Time < targetTime)
            {
                UIHelper.StartTiming(mGARBEZOTextTxtStageTime, targetTime, null, onEnd:ShowKvkState);
            }

            // Default layout for all states; each case below switches on only what it needs.
            mGoLordInfo.SetActive(false);
            mUIKvkRankTemplate.Hide();
            mBtnBtnBattle.SetActive(false);
            mBtnBtnReturn.SetActive(false);
            mBtnBtnJoinGuild.SetActive(false);
            mGoStageTime.SetActive(true);
            mGoTextTxtBattleCD.SetActive(false);

            var haveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
            // Hides the result part by default; Finish, Destroyed and ActivityEnd show it again.
            ShowResult(false);
            // Empty for union members, otherwise a localized hint appended to the stage title in
            // the first four cases.
            var haveUnionTip = haveUnion ? "" :  LocalizationMgr.Get("Text_Actv_Kvk_Stage_desc_5");

            switch (state)
            {
                // The lord panel shows the empty-name key, and its frame uses the icon of the
                // title set by the content config's PlayerTitleID.
                case KvkBattleState.Preview:
                    {
                        mGoLordInfo.SetActive(true);
                        mGARBEZOTextTxtName.text = "Text_Actv_Kvk_Lord_Empty";

                        mBtnBtnJoinGuild.SetActive(!haveUnion);

                        var playerTitle = CPlayerTitle.I(CActvKvk.I(mContentId).PlayerTitleID);

                        UIHelper.SetImageWithDisplayKey(mGARBEZOImageFrame, playerTitle.DKIcon, false);

                        mGARBEZOTextTxtStageTitle.text = LocalizationMgr.Get("Text_Actv_Kvk_Stage_desc_1") + haveUnionTip;

                        break;
                    }
                // ShowBattleBtn has already sent a detail pull; passing false here only clears the
                // four result texts again.
                case KvkBattleState.Prepare:
                    {
                        ShowBattleBtn();

                        ShowBattleResult(false);
                        mGARBEZOTextTxtStageTitle.text = LocalizationMgr.Format("Text_Actv_Kvk_Stage_desc_2", ActivityUtils.GetActivityKvkTempleName(mContentId)) + haveUnionTip;

                        break;
                    }
                // Battle also pulls detail info, so the self rank and score fill in when the ack
                // arrives.
                case KvkBattleState.Battle:
                    {
                        ShowBattleBtn();

                        ShowBattleResult(true);
                        mGARBEZOTextTxtStageTitle.text = LocalizationMgr.Format("Text_Actv_Kvk_Stage_desc_3", ActivityUtils.GetActivityKvkTempleName(mContentId)) + haveUnionTip;
                        break;
                    }
                // Only the Return button can appear here, for a player who is still crossing; the
                // stage time block is hidden and the result part shown.
                case KvkBattleState.Finish:
                    {
                        var meta = G.Player.GetMeta<SceneMeta>();
                        bool inKvk = meta.IsCrossing;
                        mBtnBtnReturn.SetActive(inKvk);

                        ShowBattleResult(true);
                        mGARBEZOTextTxtStageTitle.text = LocalizationMgr.Get("Text_Actv_Kvk_Stage_desc_4") + haveUnionTip;
                        mGoStageTime.SetActive(false);

                        ShowResult(true);

                        mGoStageTime.SetActive(false);

                        break;
                    }
                // Both end states only hide the stage time and show the result part, with no
                // battle buttons and no detail pull.
                case KvkBattleState.Destroyed:
                case KvkBattleState.ActivityEnd:
                    {
                        mGoStageTime.SetActive(false);

                        ShowResult(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Join Guild appears without a union. With a union, Return shows while crossing; otherwise
        /// Battle shows, disabled with a countdown until the rejoin cooldown has passed.
        /// </summary>
        private void ShowBattleBtn()
        {
            bool haveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;

            mBtnBtnJoinGuild.SetActive(!haveUnion);

            mUIKvkRankTemplate.ShowRank(mActivityId);

            var meta = G.Player.GetMeta<SceneMeta>();
            bool inKvk = meta.IsCrossing;
            // Requests detail info every time the battle buttons are laid out, Prepare included.
            ShowBattleResult(true);

            if (haveUnion)
            {
                mBtnBtnReturn.SetActive(inKvk);
                if (!inKvk)
                {
                    mBtnBtnBattle.SetActive(true);

                    // Rejoin time is the last cross exit plus the configured cooldown. For
                    // example, an exit at 1000 with a cooldown of 300 keeps the button disabled
                    // until 1300; the countdown then reruns ShowKvkState, which takes the else
                    // branch and enables it.
                    var reEnterTime = meta.CrossExitTime + CConstCfg.Instance.KVKRejoinCD;
                    if (GameTime.Time < reEnterTime)
                    {
                        mGoTextTxtBattleCD.SetActive(true);
                        UIHelper.SetEventEnabled(mBtnBtnBattle, false);
                        UIHelper.StartTiming(mGARBEZOTextTxtBattleCD, reEnterTime, "Text_Actv_Kvk_Btn_Goto_tip", onEnd:ShowKvkState);
                    }
                    else
                    {
                        UIHelper.SetEventEnabled(mBtnBtnBattle, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the result texts to 0 before any reply, so numbers from an earlier view are not
        /// left showing while the optional request is pending.
        /// </summary>
        void ShowBattleResult(bool pull)
        {
            ShowEmptyBattleResult();

            if (pull)
            {
                G.Player.GetMeta<ActivityMeta>().ReqPullCrossKvkActivityDetailInfo(mActivityId);
            }
        }

        private void ShowEmptyBattleResult()
        {
            mGARBEZOTextTxtScore1.text = "0";
            mGARBEZOTextTxtScore2.text = "0";

            mGARBEZOTextTxtRankScore1.text = "0";
            mGARBEZOTextTxtRankScore2.text = "0";
        }

        /// <summary>
        /// Drops acks for other activities. Without self rank data it shows rank -1 and score 0;
        /// the score overwrites the text RefreshView wrote, using a different localization key.
        /// </summary>
        void OnPullCrossKvkActivityDetailInfo(PullCrossKvkActivityDetailInfoAck ack)
        {
            if (ack.activityID != mActivityId)
            {
                return;
            }
            int rank = ack.selfRankData?.rank ?? -1;
            long score = ack.selfRankData?.score ?? 0;
            ShowSelfRank(rank);
            mGARBEZOTextTxtScore.text = LocalizationMgr.Format("Text_Actv_Kvk_My_Score", UIHelper.ThreeDigitsCommaSeparated(score));

        }

        /// <summary>
        /// Showing passes the winner id, the activity and the content id to the result part; hiding
        /// removes it.
        /// </summary>
        private void ShowResult(bool show)
        {
            if (show)
            {
                ShowPart<UIActvKvkResultContent>(new UIActvKvkResultContentData()
                {
                    playerID = mWinnerPlayerID,
                    activityID = mActivityId,
                    actvKvkCfgID = mContentId
                });
            }
            else
            {
                HidePart<UIActvKvkResultContent>();
            }
        }

        /// 获取自己排行
        /// <param name="force">true时强制拉取,否则先从本地找,没有再拉</param>
        private void ReqGetSelfRankSlot(bool force = false)
        {
            // Without force, the cached rank is shown if RankMeta has one. Forcing, or a cache
            // miss, sends a request that OnGetSelfRankSlot answers.
            if (!force &&
                G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
            }
            else
            {
                G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mActivityId);
            }
        }

        /// <summary>
        /// The ack's contents are not read. Any rank list pull rechecks RankMeta's cache for this
        /// rank type and activity, and shows the rank only when one is found.
        /// </summary>
        private void OnPullRankList(PullRankListAck ack)
        {
            if (G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
            }
        }

        private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            // A null key makes the lifted comparison true, so such acks are dropped like those for
            // other activities.
            if (ack.key?.ID != mActivityId) return;

            // A missing slot item is shown as rank -1.
            int rank = ack.selfRankSlotItemData?.rank ?? -1;

            ShowSelfRank(rank);
        }

        /// 更新自己的排名
        private void ShowSelfRank(int rank)
        {
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtRank);
        }

        #endregion

        #region 事件相关

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }


        /// <summary>
        /// Does nothing when the content config row is missing.
        /// </summary>
        void OnBtnRankScoreTrigger(GameObject go, PointerEventData data)
        {
            CActvKvkCfg ageActivityKvkTemplate = CActvKvk.I(mContentId);
            if (ageActivityKvkTemplate != null)
            {
                UIHelper.ShowActivityScoreTask(ageActivityKvkTemplate.ScoreGroup);
            }
        }

        void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            int defaultSwitchIndex = 2;
            UIHelper.ShowActivityRank(mActivityId, defaultSwitchIndex);
        }

        void OnBtnBtnLordTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvLordReward>(new UIActvLordRewardData{actvKvkCfgID = mContentId});
        }

        void OnBtnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityShop(mActivityCfgId);
        }

        /// <summary>
        /// Hands this window's own data object to the task window.
        /// </summary>
        void OnBtnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvKvkTask>(Data);
        }

        /// <summary>
        /// Any result code other than success only pops an error tip.
        /// </summary>
        void OnBtnBtnBattleTrigger(GameObject go, PointerEventData data)
        {
            var res = G.Player.GetMeta<ActivityMeta>().ReqStartKvkCrossActivity(mActivityId);
            if (res != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(res);
            }
        }

        void OnBtnGuideTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityGuide(mActivityCfgId, mActivityId);
        }

        void OnBtnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.RecallKvkCrossActivity(mActivityId);
        }

        /// <summary>
        /// Membership is checked again on click, because the button's visibility was set when
        /// ShowKvkState last ran.
        /// </summary>
        void OnBtnBtnJoinGuildTrigger(GameObject go, PointerEventData data)
        {
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                WndMgr.Show<UIAllianceList>();
            }
        }

        void OnBtnVoteTrigger(GameObject go, PointerEventData data)
        {
        }
        #endregion

        /// <summary>
        /// Resolves nodes by full path inside the prefab, so moving or renaming a node leaves its
        /// field unresolved. Listeners are attached here once per load, and their out parameters
        /// fill the button fields.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoLordInfo = GameObject.FindByFullPath("Root/Animation/Page/LordInfo");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Animation/Page/LordInfo/UIPlayerAvatar");
            mGoUIActvKvkResultContent = GameObject.FindByFullPath("Root/Animation/Page/UIActvKvkResultContent");
            mGoResult = GameObject.FindByFullPath("Root/Animation/Page/Result");
            mGoStageTime = GameObject.FindByFullPath("Root/Animation/Page/Time");
            mGoTextTxtBattleCD = GameObject.FindByFullPath("Root/Animation/Page/Btn/txt");

            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxtWorld = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_world");
            mGARBEZOTextTxtScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Rank/Score/txt_rank");
            mGARBEZOTextTxtRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Rank/Rank/txt_rank");
            mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/LordInfo/bg_name/txt_Name");
            mGARBEZOTextTxtScore1 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Result/Score/txt_score1");
            mGARBEZOTextTxtScore2 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Result/Score/txt_score2");
            mGARBEZOTextTxtRankScore1 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Result/Rank/txt_score1");
            mGARBEZOTextTxtRankScore2 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Result/Rank/txt_score2");
            mGARBEZOTextTxtStageTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Time/txt_title");
            mGARBEZOTextTxtStageTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Time/txt_time");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG");
            // Same node as mGoTextTxtBattleCD: that GameObject toggles visibility, and this text
            // shows the rejoin countdown.
            mGARBEZOTextTxtBattleCD = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Btn/txt");
            // The frame image sits inside the avatar widget's hierarchy; Preview sets its icon
            // directly.
            mGARBEZOImageFrame = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Page/LordInfo/UIPlayerAvatar/Root/Frame");
            mEffectDisplayMainEffect = GameObject.GetComponent<EffectDisplay>("Root/Animation/BG/MainEffect");

            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Rank/Score/Btn", OnBtnRankScoreTrigger, out mBtnRankScore);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Rank/Rank/Btn", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/BtnLord", OnBtnBtnLordTrigger, out mBtnBtnLord);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/BtnShop", OnBtnBtnShopTrigger, out mBtnBtnShop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/BtnTask", OnBtnBtnTaskTrigger, out mBtnBtnTask);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/Btn/BtnBattle", OnBtnBtnBattleTrigger, out mBtnBtnBattle);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/Btn/BtnReturn", OnBtnBtnReturnTrigger, out mBtnBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/Btn/BtnJoinGuild", OnBtnBtnJoinGuildTrigger, out mBtnBtnJoinGuild);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/BtnGuide", OnBtnGuideTrigger, out mBtnGuide);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/Btn/BtnVote", OnBtnVoteTrigger, out mBtnVote);
        }
    }
}
