/*
 * Shows a guild-versus-guild contest activity: the player's union rank stage with up to five
 * stars, and one of six stage pages chosen from the activity state. OnShown copies the activity
 * ids out of Data, asks ActivityMeta to pull fresh detail, and then calls RefreshView without
 * waiting for that request. RefreshView fills the header, rank badge and stars, then hands off to
 * ShowStageInfo. ShowStageInfo stops six countdowns, hides six pages, and picks one page. Each
 * countdown it starts with an end callback re-runs ShowStageInfo, so the page moves on as a state
 * expires. EventMgr handlers, filtered by activity id, re-pull the data, redraw, or open a battle
 * result window.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.UI;
using Utils;
using Shader= UnityEngine.Shader;
using GameEvent;
using UnityEngine.EventSystems;

namespace UI
{
    [UIDescribe( "Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContest.prefab","Window",  UILabel.GvGInfoRulesDesc)]
    public class UIActvGuildContest : UIBase<UIActivityData>
    {
        //打开参数
        private long mActivityId;
        /// <summary>
        /// Config id of the activity, used for the rule-info and shop buttons; mActivityId above is
        /// the runtime id that event payloads are compared against.
        /// </summary>
        private int mActivityCfgId;
        /// <summary>
        /// Taken from the CActvOnline row of mActivityCfgId in OnShown; it keys the CGVGBase lookup
        /// that supplies UnionMinPeople.
        /// </summary>
        private int mContentID;
        /// <summary>
        /// The state whose page is shown. ShowStageInfo sets it to End when a union missed the
        /// match but had enough sign-ups, so it can differ from the state ActivityMeta reports.
        /// </summary>
        private alteria.GvGStates mStatus;
        /// <summary>
        /// Child widgets created in OnLoad from mGoUIBtnGift and mGoUIBtnProperty; they stay null
        /// until then.
        /// </summary>
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        #region AutoCreate

        /// <summary>
        /// Node references filled by OnAutoLoad from fixed prefab paths; each stays null until
        /// OnLoad has run.
        /// </summary>
        protected GameObject mGoPageJoinGuild = null;
		protected GameObject mGoPageSignup = null;
		protected GameObject mGoTime = null;
		protected GameObject mGoUIBtnGift = null;
		protected GameObject mGoUIBtnProperty = null;
		protected GameObject mGoPagePrepare = null;
		protected GameObject mGoPageFinish = null;
		protected GameObject mGoPageSignupFail = null;
		protected GameObject mGoPageBattle = null;
		protected GameObject mGoBattleTime = null;
		protected GameObject mGoFinishTime = null;
		protected GameObject mGoStar2 = null;
		protected GameObject mGoStar3 = null;
		protected GameObject mGoStar4 = null;
		protected GameObject mGoStar5 = null;
		protected GameObject mGoStar1 = null;
		protected GameObject mGoRank = null;
		protected GARBEZO.UI.GARBEZOText mTextTitle = null;
		protected GARBEZO.UI.GARBEZOText mTextTime = null;
		protected GARBEZO.UI.GARBEZOText mTextDesc = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeJoinGuild = null;
		protected GARBEZO.UI.GARBEZOText mTextConditionSignUpFailed = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeSignupFail = null;
		protected GARBEZO.UI.GARBEZOText mTextTxtResult1 = null;
		protected GARBEZO.UI.GARBEZOText mTextTxtResult3 = null;
		protected GARBEZO.UI.GARBEZOText mTextTxtResult2 = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeFinish = null;
		protected GARBEZO.UI.GARBEZOText mTextCompetitor = null;
		protected GARBEZO.UI.GARBEZOText mTextTimePrepareTitle = null;
		protected GARBEZO.UI.GARBEZOText mTextTimePrepare = null;
		protected GARBEZO.UI.GARBEZOText mTextConditionSignup = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeSignupTitle = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeSignup = null;
		protected GARBEZO.UI.GARBEZOImage mImageBg = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeBattleTitle = null;
		protected GARBEZO.UI.GARBEZOText mTextTimeBattle = null;
		protected GARBEZO.UI.GARBEZOText mTextBtnSignTitle = null;
		protected GARBEZO.UI.GARBEZOImage mImageRankGroupIcon = null;
		protected GARBEZO.UI.GARBEZOText mTextRankStage = null;
		protected GARBEZO.UI.GARBEZOText mTextStar = null;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtCompetitor1 = null;
		/// <summary>
		/// Clickable nodes assigned through the out parameter of UIHelper.AddListener in
		/// OnAutoLoad, which also binds their click handlers.
		/// </summary>
		protected GameObject	mBtnRuleInfo = null;
		protected GameObject	mBtnRank = null;
		protected GameObject	mBtnShop = null;
		protected GameObject	mBtnReward = null;
		protected GameObject	mBtnSchedule = null;
		protected GameObject	mBtnJoinGuild = null;
		protected GameObject	mBtnCompetitorInfo = null;
		protected GameObject	mBtnDeploy = null;
		protected GameObject	mBtnSignupSign = null;
		protected GameObject	mBtnBattleInfo = null;
		protected GameObject	mBtnGuildListBtn = null;
		protected GameObject	mBtnGuildList1Btn = null;
		protected GameObject	mBtnFlagShip = null;
		protected GameObject	mBtnWheel = null;
		protected GameObject	mBtnStrengthen = null;

        #endregion
        /// <summary>
        /// One rank star slot. It holds a lit child and an unlit child, and exactly one of them is
        /// active after ShowStar.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildContest), "Root/Rankmask/StarGroup/Star1")]
        class StarUnit: UIWidget
        {
            /// <summary>
            /// Lit-star child, found by OnAutoLoad under this star's own object.
            /// </summary>
            private GameObject mGoStarLight;
            public GameObject GoStarLight
            {
                get{return mGoStarLight;}
            }

            /// <summary>
            /// Unlit-star child, the counterpart of mGoStarLight.
            /// </summary>
            private GameObject mGoStarNoLight;
            public GameObject GoStarNoLight
            {
                get{return mGoStarNoLight;}
            }


            #region refresh_ui
            /// <summary>
            /// Resolves the two children when the widget loads; ShowStar needs them to be non-null.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
      
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }
            
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent(); 
                // After the base cleanup, drops every EventMgr registration keyed to this widget.
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Makes the star slot visible if it is hidden, then activates one child and
            /// deactivates the other, so a slot never shows both states at once.
            /// </summary>
            public void ShowStar(bool isLight)
            {
                if (!IsActive)
                {
                    Show();
                }
                mGoStarLight.SetActive(isLight);
                mGoStarNoLight.SetActive(!isLight);
            }
            #endregion

            #region auto_code
            /// <summary>
            /// Binds the widget to an existing star object; the parameterless form below leaves the
            /// binding to the container.
            /// </summary>
            public StarUnit(GameObject go)
            {
                GameObject = go;
            }

            public StarUnit()
            {}

            private void OnAutoLoad()
            {
                // Paths are relative to the star object itself, so the same names work under Star1
                // through Star5.
                mGoStarLight = mGo.FindByFullPath("StarLight");
                mGoStarNoLight = mGo.FindByFullPath("StarNoLight");
            }
            #endregion
        }

        /// <summary>
        /// Holds the star widgets in display order Star1..Star5, so index i is star i+1.
        /// ShowStar(int) depends on that order to light stars from the first one on.
        /// </summary>
        private List<StarUnit> mStarUnits = new List<StarUnit>();
        
        #region UnityStandards
        /// <summary>
        /// OnAutoLoad must run first, because every AddSingle call below uses a GameObject that it
        /// looks up.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            //星星
            mStarUnits.Clear();
            // Added in Star1..Star5 order even though OnAutoLoad finds Star2 first; the list
            // order, not the lookup order, decides which star lights first.
            mStarUnits.Add(WidgetContainer.AddSingle<StarUnit>(mGoStar1));
            mStarUnits.Add(WidgetContainer.AddSingle<StarUnit>(mGoStar2));
            mStarUnits.Add(WidgetContainer.AddSingle<StarUnit>(mGoStar3));
            mStarUnits.Add(WidgetContainer.AddSingle<StarUnit>(mGoStar4));
            mStarUnits.Add(WidgetContainer.AddSingle<StarUnit>(mGoStar5));
        }

        /// <summary>
        /// The activity ids and content id have to be set before RefreshView, which reads them
        /// through ShowStageInfo.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).ContentID;
            // The pull does not block. RefreshView draws from what ActivityMeta holds right now,
            // and it only checks for union membership after the pull method does.
            ReqPullGvGActivityDetailInfo();
            
            RefreshView();
        }

        /// <summary>
        /// Stops the same six countdowns that ShowStageInfo may start; a running one could
        /// otherwise fire its ShowStageInfo callback after the window is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(mTextTimeSignup);
            UIHelper.StopTiming(mTextTimePrepare);
            UIHelper.StopTiming(mTextTimeFinish);
            UIHelper.StopTiming(mTextTimeSignupFail);
            UIHelper.StopTiming(mTextTimeJoinGuild);
            UIHelper.StopTiming(mTextTimeBattle);
        }
        
        /// <summary>
        /// The three long-payload events carry an id. The union handler ignores it, and the two GvG
        /// handlers compare it with mActivityId.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnUnionChanged, OnUnionChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshGvGUI, OnRefreshGvGUI, this);
            GameEvent.EventMgr.I.RegisterEvent<alteria.NotifyGvGActivityUnionBattleResultNtf>(GameEvent.TEventType.OnGvGActivityUnionBattleResult, OnGvGActivityUnionBattleResult, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.GvGInfoChanged, OnGvGInfoChanged, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent(); 
            // Removes every registration owned by this window in one call, so each handler added
            // in RegisterEvent goes away.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        /// <summary>
        /// Redraws the parts of the window that do not depend on the contest state, then the stage
        /// page. It can run many times while shown, from OnShown, union changes and refresh events.
        /// </summary>
        private void RefreshView()
        {
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Auto);
            mBtnWheel.AddRedPoint(Red.RedPointType.ActivityGvGLottery, mActivityId, redPointMode: Red.RedPointMode.Point);
            // Fills title, description, time, background, rule button, time node and shop button
            // for this activity; the null arguments are slots this window does not use.
            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mImageBg, mBtnRuleInfo, null, mGoTime,null,null,null, mBtnShop);

            // Total GvG stars of the player's union; this one number drives both the rank stage
            // and the lit stars.
            int starCount = Logic.G.Player.GetMeta<Logic.UnionMeta>().GvGStarCount;

            // Maps the total star count to a rank stage id, and CGvGRankStage gives that stage's
            // name, group and star threshold.
            var rankStageID = Utils.GvGUtils.GetGvGRankStageID(starCount);
            CGvGRankStageCfg curRecord = CGvGRankStage.I(rankStageID);

            // With no stage row, the badge, stage name and stars keep their previous content, but
            // ShowStageInfo below still runs.
            if (curRecord != null)
            {
                var baseConfig = CGvGRankBase.I(curRecord.RankGroup);
                if (baseConfig != null)
                {
                    // The icon comes from the rank group's base config; with no base row, the icon
                    // is left unchanged while the name and stars still update.
                    UIHelper.SetImageWithDisplayKey(mImageRankGroupIcon, baseConfig.DKRankIcon);
                }

                mTextRankStage.text = curRecord.RankName;
                
                // Stars earned inside the current stage. For example, a stage whose
                // LastMaxNeedStar is 10 and a union with 13 stars gives stage 3, which shows the
                // star text with 3 and lights three of the five stars.
                var stage = starCount - curRecord.LastMaxNeedStar;  //阶段
                //星星
                mTextStar.text = LocalizationMgr.Format("Text_GvG_StarNumble", stage);
            
                ShowStar(stage);
            }
            ShowStageInfo();
        }

        /// <summary>
        /// Lights the first num star slots and dims the rest. For example, num 3 lights indices 0,
        /// 1 and 2 and dims 3 and 4. A num of 0 or less lights none, and 5 or more lights all five.
        /// </summary>
        private void ShowStar(int num)
        {
            for (int i = 0; i < mStarUnits.Count; i++)
            {
                mStarUnits[i].ShowStar(i < num);
            }
        }

        /// <summary>
        /// Runs on any union change, joining or leaving. The pull is skipped without a union, and
        /// the redraw then shows the join-guild page through ShowStageInfo.
        /// </summary>
        private void OnUnionChanged(long unionID)
        {
            ReqPullGvGActivityDetailInfo();
            RefreshView();
        }

        /// <summary>
        /// Events for other activities are ignored. This handler only asks for fresh data and does
        /// not redraw; the view changes on RefreshGvGUI, a union change, or a countdown ending.
        /// </summary>
        private void OnGvGInfoChanged(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            ReqPullGvGActivityDetailInfo();
        }

        /// <summary>
        /// Redraws only for this window's own activity.
        /// </summary>
        private void OnRefreshGvGUI(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// Two filters apply: the result must belong to this activity, and this window must have
        /// focus. A result that arrives while another window is on top opens nothing from here.
        /// </summary>
        private void OnGvGActivityUnionBattleResult(alteria.NotifyGvGActivityUnionBattleResultNtf ntf)
        {
            if (ntf.activityID != mActivityId)
            {
                return;
            }
            if (!HasFocus)
            {
                return;
            }
            WndMgr.Show<UIActvGuildContestResult>(new UIActvGuildContestResultData()
            {
                ActivityId = ntf.activityID,
                BattleUniqueID = ntf.battleUniqueID,
                LeftUnionResult = ntf.leftUnionResult,
                RightUnionResult = ntf.rightUnionResult
            });
        }

        /// <summary>
        /// Without a union there is no union GvG detail to pull, so the request is skipped.
        /// </summary>
        private void ReqPullGvGActivityDetailInfo()
        {
            var player =  Logic.G.Player;
            if (!player.GetMeta<Logic.UnionMeta>().HaveUnion)
            {
                return;
            }
            player.GetMeta<Logic.ActivityMeta>().ReqPullGvGActivityDetailInfo(mActivityId);
        }

        /// <summary>
        /// Rebuilds the stage area from scratch on each call. It resets everything first and then
        /// turns on exactly one page, or none if the state matches no case. It is also the end
        /// callback of most countdowns it starts, so it re-enters itself when a state runs out.
        /// </summary>
        private void ShowStageInfo()
        {
            // Stops each countdown before any page is chosen, so a countdown from the previous
            // page cannot keep running, or call back, on a text that is now hidden.
            UIHelper.StopTiming(mTextTimeSignup);
            UIHelper.StopTiming(mTextTimePrepare);
            UIHelper.StopTiming(mTextTimeFinish);
            UIHelper.StopTiming(mTextTimeSignupFail);
            UIHelper.StopTiming(mTextTimeJoinGuild);
            UIHelper.StopTiming(mTextTimeBattle);
            
            // Hides the six pages; each path below shows at most one of them.
            mGoPageJoinGuild.SetActive(false);
            mGoPagePrepare.SetActive(false);
            mGoPageBattle.SetActive(false);
            mGoPageSignup.SetActive(false);
            mGoPageSignupFail.SetActive(false);
            mGoPageFinish.SetActive(false);
            
            // The schedule button is hidden by default and comes back only for Prepare and Battle,
            // and for Finish or End when the union entered the first stage.
            mBtnSchedule.SetActive(false);

            var player = Logic.G.Player;
            var activityMeta = player.GetMeta<Logic.ActivityMeta>();
            var gvgData = activityMeta.GetActivityGvGData(mActivityId);
            // With no GvG data for this activity, the window closes itself instead of drawing an
            // empty page.
            if (gvgData == null)
            {
                CloseSelf();
                return;
            }

            CGVGBaseCfg cfg = CGVGBase.I(mContentID);
            // The current state and the time it ends; several of the countdowns below run to this
            // end time.
            var (gvgStates,stateEndTime) = activityMeta.GetActivityGvGStates(mActivityId);
            int signCount = gvgData.signNum;
            var status = gvgStates;
            var activityEndTime = activityMeta.GetActivityEndTime(mActivityId);
            // A player without a union gets the join-guild page and no rank area. The countdown
            // runs to the end of sign-up during SignUp and to the activity end otherwise, and then
            // re-runs this method.
            if (!player.GetMeta<Logic.UnionMeta>().HaveUnion)
            {
                mGoRank.SetActive(false);
                mGoPageJoinGuild.SetActive(true);
                var endTime = status == alteria.GvGStates.SignUp ? stateEndTime : activityEndTime;
                UIHelper.StartTiming(mTextTimeJoinGuild, endTime,onEnd:ShowStageInfo);
                return;
            }
            mGoRank.SetActive(true);
            mStatus = status;

            bool isEnterFirstStage = true;
            // Relies on GvGStates ordering: Prepare and every state after it compare greater than
            // or equal to Prepare. Only from then on can a union fail the match.
            if (status >= alteria.GvGStates.Prepare)
            {
                isEnterFirstStage =  activityMeta.CheckActivityGvGMatchSuccess(mActivityId);
                if (!isEnterFirstStage)
                {
                    // The union missed the match and had too few sign-ups. For example, with
                    // UnionMinPeople 20 and signNum 12 the sign-up-failed page shows. With signNum
                    // 25 and no match, the code falls through and shows the End page instead.
                    if (signCount < cfg.UnionMinPeople)
                    {
                        mGoPageSignupFail.SetActive(true);

                        
                        // Inside this branch signCount is below the minimum, so the second key is
                        // the one chosen. The format arguments are the minimum, the sign-up count,
                        // and the minimum again.
                        var strKey = signCount >= cfg.UnionMinPeople ? "Text_GvG_SignCondition" : "Text_GvG_SignCondition1";
                        mTextConditionSignUpFailed.text = LocalizationMgr.Format(strKey, cfg.UnionMinPeople, gvgData.signNum, cfg.UnionMinPeople);
                        // Counts down to the activity end, not the state end, because a failed
                        // union has no further stage to wait for.
                        UIHelper.StartTiming(mTextTimeSignupFail, activityEndTime,onEnd:ShowStageInfo);
                        return;
                    }
                }
            }
            
            //报名截止时间
            long endTime1 = stateEndTime;
            // A union that missed the match with enough sign-ups is treated as finished. The
            // countdown target becomes the activity's end-show time instead of the state end time.
            if (!isEnterFirstStage)
            {
                mStatus = alteria.GvGStates.End;
                endTime1 = activityMeta.GetActivityEndShowTime(mActivityId);
            }
            // Uses mStatus, not the status from ActivityMeta, so the End override above takes
            // effect. A state with no matching case leaves every page hidden.
            switch (mStatus)
            {
                // Sign-up page: a countdown to the sign-up deadline, the condition text, and a
                // button whose label depends on whether the player has signed.
                case alteria.GvGStates.SignUp:
                    mGoPageSignup.SetActive(true);
                    UIHelper.StartTiming(mTextTimeSignup, endTime1,onEnd:ShowStageInfo);
                    // Picks the met or unmet wording by comparing the sign-up count with
                    // UnionMinPeople, then formats both numbers into it.
                    var strKey1 = signCount >= cfg.UnionMinPeople ? "Text_GvG_SignCondition" : "Text_GvG_SignCondition1";
                    mTextConditionSignup.text = LocalizationMgr.Format(strKey1, cfg.UnionMinPeople, gvgData.signNum, cfg.UnionMinPeople);
                    // Once signed, the button and time title switch to their signed variants;
                    // otherwise they show the sign-up prompts.
                    mTextBtnSignTitle.text = gvgData.hasSign ? "Text_GvG_LookTroop" : "Text_GvG_BtnSign";
                    mTextTimeSignupTitle.text = gvgData.hasSign ? "Text_GvG_Signed" : "Text_GvG_SignTime";
                    mBtnSignupSign.AddRedPoint(Red.RedPointType.ActivityGvGSign,mActivityId, redPointMode: Red.RedPointMode.Point);
                    break;
                // Prepare page: opponent name, round number, and a countdown to the end of the
                // state.
                case alteria.GvGStates.Prepare:
                    mBtnSchedule.SetActive(true);
                    mGoPagePrepare.SetActive(true);
                    if (gvgData.hostileUnionID > 0)
                    {
                        // The opponent's server name is filled in through a callback when the
                        // union's basic info is available, so the text may update after this
                        // method returns.
                        UIHelper.ShowUnionBasicCacheInfo(gvgData.hostileUnionID, mTextCompetitor, onGetCacheCallback: cache =>
                        {
                            mTextCompetitor.text = LocalizationMgr.Format("Text_GvG_RoundOpponent", cache.ShowServerName);
                        });
                    }
                    else
                    {
                        // A hostileUnionID of 0 or below means no opponent has been assigned. The
                        // text and its AsyncReqId are reset so nothing from an earlier opponent
                        // stays.
                        mTextCompetitor.AsyncReqId = 0;
                        mTextCompetitor.text = "";
                    }

                    var prepareStartTime = activityMeta.GetActivityStartTime(mActivityId);
                    var prepareEndTime = activityMeta.GetActivityEndTime(mActivityId);
                    // The round number is worked out from the activity start and end times and
                    // shown in the prepare title.
                    var recentRound = Utils.GvGUtils.GetGvGRound(prepareStartTime,prepareEndTime);
                    mTextTimePrepareTitle.text = LocalizationMgr.Format("Text_GvG_ReadyBattle", recentRound);
                    UIHelper.StartTiming(mTextTimePrepare, endTime1,onEnd:ShowStageInfo);
                    break;
                // Battle page: the same opponent handling as Prepare, on the battle page's own
                // text, plus a countdown to the end of the battle state.
                case alteria.GvGStates.Battle:
                    mBtnSchedule.SetActive(true);
                    mGoPageBattle.SetActive(true);
                    if (gvgData.hostileUnionID > 0)
                    {
                        UIHelper.ShowUnionBasicCacheInfo(gvgData.hostileUnionID, mGARBEZOTextTxtCompetitor1, onGetCacheCallback: cache =>
                        {
                            mGARBEZOTextTxtCompetitor1.text = LocalizationMgr.Format("Text_GvG_RoundOpponent", cache.ShowServerName);
                        });
                    }
                    else
                    {
                        mGARBEZOTextTxtCompetitor1.AsyncReqId = 0;
                        mGARBEZOTextTxtCompetitor1.text = "";
                    }
                    
                    UIHelper.StartTiming(mTextTimeBattle, endTime1,onEnd:ShowStageInfo);
                    break;
                // Finish and End share one page. End is also reached through the forced mStatus
                // for unions that missed the match with enough sign-ups.
                case alteria.GvGStates.Finish:
                case alteria.GvGStates.End:
                    // The schedule is offered only to unions that took part in the first stage.
                    mBtnSchedule.SetActive(isEnterFirstStage);
                    
                    mGoPageFinish.SetActive(true);
                    // A countdown shows only while endTime1 is still in the future. It has no end
                    // callback, so the page stays put when it reaches zero.
                    if (endTime1 >  GameCommon.GameTime.Time)
                    {
                        mGoFinishTime.SetActive(true);
                        UIHelper.StartTiming(mTextTimeFinish, endTime1);
                    }
                    else
                    {
                        mGoFinishTime.SetActive(false);
                    }

                    // Picks one result text. No match with enough sign-ups shows result3, and too
                    // few sign-ups shows result2 whether matched or not. A match with enough
                    // sign-ups shows result1 with the union's rank.
                    if (!isEnterFirstStage)
                    {
                        mTextTxtResult1.gameObject.SetActive(false);
                        if (signCount >= cfg.UnionMinPeople)
                        {
                            mTextTxtResult2.gameObject.SetActive(false);
                            mTextTxtResult3.gameObject.SetActive(true);
                        }
                        else
                        {
                            mTextTxtResult2.gameObject.SetActive(true);
                            mTextTxtResult3.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (signCount >= cfg.UnionMinPeople)
                        {
                            mTextTxtResult1.text = LocalizationMgr.Format("Text_GvG_SignedResult", gvgData.rank);
                            mTextTxtResult1.gameObject.SetActive(true);
                            mTextTxtResult2.gameObject.SetActive(false);
                            mTextTxtResult3.gameObject.SetActive(false);
                        }
                        else
                        {
                            mTextTxtResult1.gameObject.SetActive(false);
                            mTextTxtResult2.gameObject.SetActive(true);
                            mTextTxtResult3.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rule info and shop are keyed by the config id, while rank and the windows below get the
        /// runtime activity id or the whole Data.
        /// </summary>
        private void OnBtnRuleInfoTrigger(GameObject go, PointerEventData data)
        {
           UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRank(mActivityId);
        }
        private void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
         UIHelper.ShowActivityShop(mActivityCfgId);
        }
        private void OnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildContestReward>(Data);
        }
        /// <summary>
        /// The flagship window needs a union. Without one, a tip is shown and nothing opens.
        /// </summary>
        private void OnBtnFlagShipTrigger(GameObject go, PointerEventData data)
        {
            if (!Logic.G.Player.GetMeta<Logic.UnionMeta>().HaveUnion)
            {
                UIHelper.PopTips("Text_GvG_Tips_NeedJoinGuild");
                return;
            }
            WndMgr.Show<UIActvGuildContestFlagshipSupport>(Data);
        }
        private void OnBtnWheelTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildLuckyWheel>(Data);
        }
        private void OnBtnStrengthenTrigger(GameObject go, PointerEventData data)
        {
            // Opens the strengthen pack window with no activity data.
            WndMgr.Show<UIActvGuildStrongerPack>();
        }
        private void OnBtnScheduleTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildSchedule>(Data);
        }
        private void OnBtnJoinGuildTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceList>();
        }
        /// <summary>
        /// The prepare-page and battle-page info buttons both open the same rank window with this
        /// window's Data.
        /// </summary>
        private void OnBtnCompetitorInfoTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildRank>(Data);
        }
        
        private void OnBtnBattleInfoTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildRank>(Data);
        }
        /// <summary>
        /// The sign-up-failed page and the join-guild page each have a guild-list button, and both
        /// open the same list.
        /// </summary>
        private void OnBtnGuildListBtnTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildList>(Data);
        }
        private void OnBtnGuildList1BtnTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildList>(Data);
        }
        /// <summary>
        /// Deploy on the prepare page and the sign button on the sign-up page both open the contest
        /// main window.
        /// </summary>
        private void OnBtnDeployTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildContestMain>(Data);
        }
        private void OnBtnSignupSignTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActvGuildContestMain>(Data);
        }
        #region auto_code

        /// <summary>
        /// Each path is relative to the window root and must match the prefab hierarchy named in
        /// the UIDescribe attribute. The GameObject lookups come first, the text and image
        /// components next, and the click bindings last.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoPageJoinGuild = GameObject.FindByFullPath("Root/Animation/Page_JoinGuild");
            mGoPageSignup = GameObject.FindByFullPath("Root/Animation/Page_Signup");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoPagePrepare = GameObject.FindByFullPath("Root/Animation/Page_Prepare");
            mGoPageFinish = GameObject.FindByFullPath("Root/Animation/Page_Finish");
            mGoPageSignupFail = GameObject.FindByFullPath("Root/Animation/Page_SignupFail");
            mGoPageBattle = GameObject.FindByFullPath("Root/Animation/Page_Battle");
            mGoBattleTime = GameObject.FindByFullPath("Root/Animation/Page_Battle/Time");
            mGoFinishTime = GameObject.FindByFullPath("Root/Animation/Page_Finish/Time");
            mGoStar2 = GameObject.FindByFullPath("Root/Rankmask/StarGroup/Star2");
            mGoStar3 = GameObject.FindByFullPath("Root/Rankmask/StarGroup/Star3");
            mGoStar4 = GameObject.FindByFullPath("Root/Rankmask/StarGroup/Star4");
            mGoStar5 = GameObject.FindByFullPath("Root/Rankmask/StarGroup/Star5");
            mGoStar1 = GameObject.FindByFullPath("Root/Rankmask/StarGroup/Star1");
            mGoRank = GameObject.FindByFullPath("Root/Rankmask");
            mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
            mTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
            mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextTimeJoinGuild = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_JoinGuild/Time/txt_time");
            mTextConditionSignUpFailed = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_SignupFail/txt_condition");
            mTextTimeSignupFail = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_SignupFail/Time/txt_time");
            mTextTxtResult1 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Finish/txt_result1");
            mTextTxtResult3 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Finish/txt_result3");
            mTextTxtResult2 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Finish/txt_result2");
            mTextTimeFinish = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Finish/Time/txt_time");
            mTextCompetitor = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Prepare/txt_Competitor");
            mTextTimePrepareTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Prepare/Time/txt_title");
            mTextTimePrepare = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Prepare/Time/txt_time");
            mTextConditionSignup = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Signup/txt_condition");
            mTextTimeSignupTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Signup/Time/txt_title");
            mTextTimeSignup = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Signup/Time/txt_time");
            mImageBg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/mask/Bg");
            mTextTimeBattleTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Battle/Time/txt_title");
            mTextTimeBattle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Battle/Time/txt_time");
            mTextBtnSignTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Signup/BtnSign/title");
            mImageRankGroupIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Rankmask/RankGroupIcon");
            mTextRankStage = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Rankmask/BgNowStar/RankStage");
            mTextStar = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Rankmask/BgNowStar/TextStar");
            mGARBEZOTextTxtCompetitor1 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page_Battle/txt_Competitor1");
		// Each call binds a click handler to a node and writes that node to the out field.
		// RefreshView and ShowStageInfo later use mBtnWheel, mBtnShop, mBtnRuleInfo, mBtnSchedule
		// and mBtnSignupSign.
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Top/Info", OnBtnRuleInfoTrigger, out mBtnRuleInfo);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Top/Rank", OnBtnRankTrigger, out mBtnRank);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Bottom/Shop", OnBtnShopTrigger, out mBtnShop);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Top/Reward", OnBtnRewardTrigger, out mBtnReward);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Bottom/Schedule", OnBtnScheduleTrigger, out mBtnSchedule);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_JoinGuild/BtnJoinGuild", OnBtnJoinGuildTrigger, out mBtnJoinGuild);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_Prepare/txt_Competitor/BtnInfo", OnBtnCompetitorInfoTrigger, out mBtnCompetitorInfo);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_Prepare/Btn/BtnDeploy", OnBtnDeployTrigger, out mBtnDeploy);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_Signup/BtnSign", OnBtnSignupSignTrigger, out mBtnSignupSign);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_Battle/txt_Competitor1/BtnInfo", OnBtnBattleInfoTrigger, out mBtnBattleInfo);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_SignupFail/GuildListBtn", OnBtnGuildListBtnTrigger, out mBtnGuildListBtn);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Page_JoinGuild/GuildListBtn", OnBtnGuildList1BtnTrigger, out mBtnGuildList1Btn);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Top/BtnFlagShip", OnBtnFlagShipTrigger, out mBtnFlagShip);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Top/BtnWheel", OnBtnWheelTrigger, out mBtnWheel);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick ,GameObject, "Root/Animation/Top/BtnStrengthen", OnBtnStrengthenTrigger, out mBtnStrengthen);
        }
        #endregion
    }
}
