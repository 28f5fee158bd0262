/*
 * Drives the activity window for the idle fishing activity. It shows the activity header, the
 * top-ranked player and their score, a strip of seven levels around the player's current level,
 * and a claimable or preview "server reward". OnLoad creates the child widgets and binds the list
 * callbacks. OnShown reads the activity ids, asks the rank service for the first entry and draws
 * the view. OnRefreshSubActivityUI and OnPullRankList call RefreshView again whenever the activity
 * or the cached top-1 entry changes. RefreshView fills the fields that the list callbacks read
 * afterwards: mShowLevels for the level strip, and mEndowItemDatas with mCanReceive for the reward
 * scroll.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(610805623)]
	[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvIdle.prefab", "Window")]
	public class UIActvIdle : UIBase<UIActivityData>
    {
        private long mActivityId; // 活动id
        private int mActivityCfgId; // 活动配置id
        private UIPlayerAvatar mPlayerAvatar; // 玩家头像
        private DailyGift mDailyGift; // 每日仅一次大礼包
        /// <summary>
        /// Set from the activity config in OnShown. Used to filter rank replies, and a value of
        /// zero or below disables the rank button.
        /// </summary>
        private int mRankType; // 排行榜类型
        /// <summary>
        /// Zero means no top entry is known; it starts at zero and is not reset between showings.
        /// It is also the threshold in RefreshServiceReward that splits reward levels into reached
        /// and unreached.
        /// </summary>
        private long mTop1Score; // 第一拿到的渔场等级
        private long mTop1PlayerId; // 第一拿到的渔场玩家id
        private List<int> mShowLevels = new List<int>(); // 要展示的当前关卡列表
        private UIBtnGift mUIBtnGift; // 限时礼包
        /// <summary>
        /// With 3 the strip spans currentLevel-3 through currentLevel+3, which is seven entries.
        /// </summary>
        private const int OFFSET_NUM = 3; // 偏移的单位数
        /// <summary>
        /// Reward items of mShowLevel's server reward, replaced on each RefreshServiceReward and
        /// read by ProvideItemData for every visible scroll cell.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;
        private bool mCanReceive; // 可不可以领取		
        /// <summary>
        /// The server reward level shown in the title and claimed by OnBtnServiceRewardTrigger: the
        /// lowest reached, unclaimed level, or else the lowest unreached one.
        /// </summary>
        private int mShowLevel;

        /// <summary>
        /// True while the activity is in its end-show phase. RefreshView then stops before
        /// rebuilding the level strip, and RefreshServiceReward ignores unreached levels.
        /// </summary>
        private bool mShowEnd;

        protected override void OnLoad()
        {
            // Must run first, because the widget creation and callbacks below use the nodes and
            // components it looks up.
            OnAutoLoad();

            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            // The level group calls BindUnitData once per child index, so its child count must
            // match mShowLevels.Count (see RefreshChildCount in RefreshView).
            mChildGroupControllerLevelGroup.AddRefreshBarEvent<UILevelUnit>(BindUnitData);
            // The scroll asks ProvideItemData for each visible cell; its totalCount is set later
            // in RefreshServiceReward.
            LoopScrollFactory.Create<UIRewardItem>(mLoopHorizontalScrollServiceRewardRect, mGoRewardItem, ProvideItemData);
            mDailyGift = (DailyGift) WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // mRankType comes from the config's RankID for this activity config id.
            var cfg = CActvOnline.I(mActivityCfgId);
            mRankType = cfg.RankID;

            mGoBtnReward.AddRedPoint(RedPointType.ActivityProgress, mActivityId, redPointMode: RedPointMode.Point);
            // The reply arrives later through OnPullRankList. On a first showing, RefreshView
            // therefore draws the "no player" state until a non-empty first page arrives.
            ReqGetTop1Score();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGift.Hide();
            // Stops the countdown on the header time label when the window hides.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
            // Both registrations use this window as owner, so the single UnregisterEvent(this)
            // call removes them together.
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            // Refresh events for other activities are ignored.
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshView();
        }

        private void OnPullRankList(PullRankListAck msg)
        {
            // Only the first page (begin 0) of this window's rank type with at least one entry can
            // set the top-1 data.
            if (msg.key.rankType != mRankType ||
                msg.begin != 0 ||
                msg.totalRanklist.Count <= 0)
            {
                // An empty first page for this rank type clears a cached top-1 so the view falls
                // back to the "no player" text. Any other non-matching reply is dropped.
                if (mTop1Score != 0 &&
                    msg.key.rankType == mRankType &&
                    msg.begin == 0 &&
                    msg.totalRanklist.Count <= 0)
                {
                    mTop1Score = 0;
                    mTop1PlayerId = 0;
                    RefreshView();
                }

                return;
            }

            RankSlotItemData itemData = msg.totalRanklist[0];
            // Only a change in score triggers a redraw; the player id is replaced together with
            // it.
            if (mTop1Score != itemData.score)
            {
                mTop1Score = itemData.score;
                mTop1PlayerId = itemData.id;
                RefreshView();
            }
        }

        private void BindUnitData(int index, UILevelUnit model)
        {
            // The index runs over the group's children, so index 0 binds currentLevel-3 and index
            // 6 binds currentLevel+3.
            model.BindData(mShowLevels[index], mActivityId);
        }
            
        private void ProvideItemData(UIRewardItem model, int index)
        {
            // Indexes outside the current item list are skipped, so cells left over from a longer
            // list bind nothing.
            if (index >= mEndowItemDatas.Count || index < 0)
            {
                return;
            }
            
            model.BindData(mEndowItemDatas[index], mCanReceive);
        }

        /// <summary>
        /// Redraws everything from the cached fields and the activity meta. It is called on show,
        /// on sub-activity refresh events and on top-1 changes.
        /// </summary>
        private void RefreshView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            
            // 活动基础信息显示
            UIHelper.SetActivityBaseInfo(
                mActivityId,
                mGARBEZOTextTxtTitle,
                mGARBEZOTextTxtDesc,
                mGARBEZOTextTime,
                mGARBEZOImageBG,
                mBtnInfo, null,
                mGoTime, null,
                mEffectDisplayRole, null,
                null, null);

            // A score of zero or below means no top player; the player panel is replaced by the
            // empty text.
            if (mTop1Score <= 0)
            {
                mGoPlayer.SetActive(false);
                mGoNullTxt.SetActive(true);
                
            }
            else
            {
                mGoNullTxt.SetActive(false);
                
                // 渔场最高者
                UIHelper.ShowPlayerBasicCacheInfo(
                    mTop1PlayerId,
                    mGARBEZOPlayerName,
                    mPlayerAvatar, null, null,
                    "", true, null, "", "", false, false);
                
                // The label shows the top-1 score itself, which the field comment describes as a
                // fishing-ground level.
                mGARBEZOTextLevel.text = mTop1Score.ToString();
                mGoPlayer.SetActive(true);
            }
            
            mShowEnd = G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(mActivityId);
            mGoBgLine.SetActive(!mShowEnd);
            mGARBEZOTextTxtEndTips.gameObject.SetActive(mShowEnd);

            // Sends this request on every refresh.
            G.Player.GetMeta<ActivityMeta>().ReqPullActivityFishingFinishLevelPlayers(mActivityId);
            // Runs before the end-show return below, so the reward panel is updated in both
            // phases.
            RefreshServiceReward();

            // In the end phase a countdown runs on the end tips toward the end-show time, and
            // ShowEndTimeOver hides the tips when it finishes. The return skips the strip rebuild,
            // so the level group keeps its previous children.
            if (mShowEnd)
            {
                UIHelper.StartTiming(
                    mGARBEZOTextTxtEndTips,
                    G.Player.GetMeta<ActivityMeta>().GetActivityEndShowTime(mActivityId),
                    "Text_Actv_End_Show_Time_Tip",
                    null,
                    true,
                    ShowEndTimeOver);
                return;
            }
            mShowLevels.Clear();
            
            G.Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(mActivityId,
                out int currentLevel, out int serverLevel, out int groupId, out int dropLevel, out int startLevel, out int endLevel);
            // Shows the server-wide level through a localized format string.
            mGARBEZOTextIdleLevel.text = LocalizationMgr.Format("Text_Idle_Actv_Sever_Level",serverLevel);
            // Example: currentLevel 10 gives lowerBound 7 and upperBound 13. Entries below the
            // first level or above the last are hidden by UILevelUnit itself.
            var lowerBound = currentLevel  - OFFSET_NUM;
            var upperBound = currentLevel + OFFSET_NUM;

            for (var i = lowerBound; i <= upperBound; ++i)
            {
                mShowLevels.Add(i);
            }
            
            mChildGroupControllerLevelGroup.RefreshChildCount(mShowLevels.Count);
        }

        /// <summary>
        /// Picks the single server reward to display. Reward levels at or below mTop1Score count as
        /// reached, and the lowest unclaimed one wins. Otherwise the lowest unreached level is
        /// shown as a preview, but only outside the end phase.
        /// </summary>
        private void RefreshServiceReward()
        {
            int minLevel = int.MaxValue;
            int minNotActiveLevel = int.MaxValue;
            int groupId = G.Player.GetMeta<ActivityMeta>().GetActivityGroupLevel(mActivityId);
            int serveRewardId;
            foreach (int level in G.Player.GetMeta<ActivityMeta>().GetActivityFishingServerRewardLevels(mActivityId))
            {
                // Example: reward levels 10, 20 and 30 with a top-1 score of 25 and level 10
                // already received give minLevel 20 and minNotActiveLevel 30. Level 20 is then
                // shown and can be claimed.
                if (level > mTop1Score)
                {
                    if (level < minNotActiveLevel && !mShowEnd)
                    {
                        minNotActiveLevel = level;
                    }
                    continue;
                }
                if (level < minLevel && !G.Player.GetMeta<ActivityMeta>().GetSubActivityReceived(mActivityId, FishingConst.NewCfgID(groupId, level)))
                {
                    minLevel = level;
                }
            }

            // Nothing is claimable and nothing is left to preview, as when everything reached is
            // received in the end phase, so the reward panel is hidden.
            if (minLevel == int.MaxValue && minNotActiveLevel == int.MaxValue)
            {
                mGoReward.SetActive(false);
                return;
            }
            mGoReward.SetActive(true);
            mShowLevel = minLevel != int.MaxValue ? minLevel : minNotActiveLevel;
            // The claim button and the cell highlight only appear when a reached, unclaimed level
            // was found.
            mCanReceive = minLevel == int.MaxValue ? false : true;
            mGoBtnServiceReward.SetActive(mCanReceive);

            mGARBEZOTextServiceRewardTitle.text = LocalizationMgr.Format("Text_Idle_Actv_Sever_Reward_Title", mShowLevel);

            // A missing level config yields reward id 0 instead of throwing.
            serveRewardId = CIdleLevel.I(FishingConst.NewCfgID(groupId, mShowLevel))?.SeverReward ?? 0;
            mEndowItemDatas = EndowHelper.GetPreviewEndowItems(serveRewardId);
            // The count is updated before RefreshCells so the scroll rebinds exactly the new items
            // through ProvideItemData.
            mLoopHorizontalScrollServiceRewardRect.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollServiceRewardRect.RefreshCells();
        }

        private void ReqGetTop1Score()
        {
            // The begin index 0 here matches the begin check in OnPullRankList.
            G.Player.GetMeta<RankMeta>().ReqPullRankList(mRankType, mActivityId, 0, 1);
        }

        //倒计时结束隐藏endtip
        public void ShowEndTimeOver()
        {
            mGARBEZOTextTxtEndTips.gameObject.SetActive(false);
        }

        private void OnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The rule popup is looked up by the activity config id, not the activity instance id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        
        private void OnPlayerHeadClicked()
        {
            UIHelper.ShowPlayerInfo(mTop1PlayerId);
        }

        private void OnBtnRankTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A rank type of zero or below means the activity has no ranking, so the click does
            // nothing.
            if (mRankType <= 0)
            {
                return;
            }
            
            UIHelper.ShowActivityRank(mActivityId);
        }

        private void OnBtnRewardTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Only ActivityID is filled; IsGoalReward keeps its default of false.
            WndMgr.Show<UIActvIdleReward>(new UIActvIdleRewardData
            {
                ActivityID = mActivityId
            });
        }

        private void OnBtnUIBtnChallengeTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Leaves the activity window for the fishing game state, passing this activity as both
            // the target and the origin.
            GameApp.I.GetModule<GameStateModule>().EnterFishing(new UIIdleMainActivityData
            {
                ActivityID = mActivityId,
                OpenFromActivityID = mActivityId
            });
        }

        private void OnBtnServiceRewardTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The button is hidden when nothing is claimable, and this guard covers a click that
            // arrives anyway.
            if (!mCanReceive)
            {
                return;
            }

            // The reward config id is built from the group level and mShowLevel, as in
            // RefreshServiceReward. Only a failure is handled here, by showing the error code tip.
            ErrorCode eRet = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mActivityId, FishingConst.NewCfgID(G.Player.GetMeta<ActivityMeta>().GetActivityGroupLevel(mActivityId), mShowLevel));
            if (eRet != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(eRet);
            }
        }

        /// <summary>
        /// One node of the level strip. It shows a level as normal or elite and as passed, current
        /// or future, with an arrow toward the next level.
        /// </summary>
        [UINodeDescribe(typeof(UIActvIdle), resnodepath = "Root/Content/BgLine/Level/LevelGroup/LevelUnit")]
        class UILevelUnit : UIWidget
        {
            public UILevelUnit() { }
            /// <summary>
            /// Wraps an existing scene object instead of one loaded by the widget system.
            /// </summary>
            public UILevelUnit(GameObject go)
            {
                GameObject = go;
			}

			protected override void OnLoad()
			{
                OnAutoLoad();
            }

            private int mLevel;
            private long mActivityId;

            private GameObject mGoNormal;
            private GameObject mGoNow;
            private GameObject mGoFuture;
            private GameObject mGoPassed;
            private GameObject mGoBoss;
            private GameObject mGoBossPassed;
            private GameObject mGoBossFuture;
            private GameObject mGoArrow;
            private GameObject mGoArrowPassed;
            private GameObject mGoArrowFuture;
            private GARBEZOText mTextPassedNum;
            private GARBEZOText mTextNowNum;
            private GARBEZOText mTextFutureNum;

            public GameObject GoNormal { get { return mGoNormal; } }
            public GameObject GoNow { get { return mGoNow; } }
            public GameObject GoFuture { get { return mGoFuture; } }
            public GameObject GoPassed { get { return mGoPassed; } }
            public GameObject GoBoss { get { return mGoBoss; } }
            public GameObject GoBossPassed { get { return mGoBossPassed; } }
            public GameObject GoBossFuture { get { return mGoBossFuture; } }
            public GameObject GoArrow { get { return mGoArrow; } }
            public GameObject GoArrowPassed { get { return mGoArrowPassed; } }
            public GameObject GoArrowFuture { get { return mGoArrowFuture; } }
            public GARBEZOText TextPassedNum { get { return mTextPassedNum; } }
            public GARBEZOText TextNowNum { get { return mTextNowNum; } }
            public GARBEZOText TextFutureNum { get { return mTextFutureNum; } }

            /// <summary>
            /// Called by the level group through BindUnitData each time the strip is recounted.
            /// </summary>
            public void BindData(int level, long activityId)
            {
                mLevel = level;
                mActivityId = activityId;
                RefreshView();
            }

            /// <summary>
            /// Fetches the fishing info again on every bind, so each entry compares against the
            /// same current server, current and end levels.
            /// </summary>
            private void RefreshView()
            {
                int currentLevel;
                int serverLevel;
                int groupId;
                int dropLevel;
                int startLevel;
                int endLevel;
                G.Player.GetMeta<ActivityMeta>().GetActivityFishingInfo(mActivityId,
                    out currentLevel, out serverLevel, out groupId, out dropLevel, out startLevel, out endLevel);
                // Levels outside the activity's start..end range, including non-positive ones from
                // the strip window, fall to the else branch and hide the node.
                if (mLevel >= startLevel && mLevel <= endLevel)
                {
                    CIdleLevelCfg cLevelCfg = CIdleLevel.I(FishingConst.NewCfgID(groupId, mLevel));
                    if (cLevelCfg != null)
                    {
                        
                        // A config IsElite of exactly 1 selects the boss look; any other value is
                        // treated as a normal level.
                        var isEliteLevel = cLevelCfg.IsElite == 1;
                        mGoNormal.SetActive(!isEliteLevel);
                        mGoBoss.SetActive(isEliteLevel);
                        // Passed is judged against the server level, not the player's own level.
                        // Example: with serverLevel 12 and currentLevel 14, level 12 is passed, 13
                        // is future and 14 is now.
                        var isPast = mLevel <= serverLevel;
                        if (!isEliteLevel)
                        {
                            var isNow = mLevel == currentLevel;
                            mGoPassed.SetActive(isPast);
                            mGoNow.SetActive(!isPast && isNow);
                            mGoFuture.SetActive(!isPast && !isNow);
                            // All three number texts get the same value, so whichever state is
                            // visible shows the level number.
                            mTextPassedNum.text = $"{cLevelCfg.Number}";
                            mTextNowNum.text = $"{cLevelCfg.Number}";
                            mTextFutureNum.text = $"{cLevelCfg.Number}";
                        }
                        else
                        {
                            mGoBossPassed.SetActive(isPast);
                            mGoBossFuture.SetActive(!isPast);
                        }
                        
                        // The last level of the activity gets no arrow after it.
                        mGoArrow.SetActive(mLevel < endLevel);
                        mGoArrowPassed.SetActive(isPast);
                        mGoArrowFuture.SetActive(!isPast);
                    }
                    else
                    {
                        // With no config the error is logged and this node's visibility is left as
                        // it was.
                        D.I?.Error($"CIdleLevel.I({mLevel}) is null");
                        return;
                    }
                }
                else
                {
                    mGoNormal.SetActive(false);
                    mGoBoss.SetActive(false);
                    mGoArrow.SetActive(false);
                }
            }

            /// <summary>
            /// Paths are relative to this unit's root and must match the prefab's child names.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoNormal = mGo.FindByFullPath("Normal");
				mGoNow = mGo.FindByFullPath("Normal/Now");
				mGoFuture = mGo.FindByFullPath("Normal/Future");
				mGoPassed = mGo.FindByFullPath("Normal/Passed");
				mGoBoss = mGo.FindByFullPath("Boss");
				mGoBossPassed = mGo.FindByFullPath("Boss/Passed");
				mGoBossFuture = mGo.FindByFullPath("Boss/Future");
				mGoArrow = mGo.FindByFullPath("Arrow");
				mGoArrowPassed = mGo.FindByFullPath("Arrow/Passed");
				mGoArrowFuture = mGo.FindByFullPath("Arrow/Future");
				mTextPassedNum = mGo.GetComponent<GARBEZOText>("Normal/Passed/Num");
				mTextNowNum = mGo.GetComponent<GARBEZOText>("Normal/Now/Num");
				mTextFutureNum = mGo.GetComponent<GARBEZOText>("Normal/Future/Num");
            }
        }

        /// <summary>
        /// One cell of the server reward scroll, showing an item and a highlight effect.
        /// </summary>
        [UINodeDescribe(typeof(UIActvIdle), resnodepath = "Root/Content/Player/Reward/Loop Horizontal Scroll Rect/Viewport/Content/Item")]
        class UIRewardItem : UIWidget
        {
            private UIItemTemplate mUIItemTemplate;

            public UIRewardItem() { }
            public UIRewardItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIItemTemplate { get { return mGoUIItemTemplate; } }
            public GameObject GoSelectFX9 { get { return mGoSelectFX9; } }

            private GameObject mGoUIItemTemplate;
            private GameObject mGoSelectFX9;

            protected override void OnLoad()
            {
                OnAutoLoad();

                // Created after OnAutoLoad so the template wraps the node it found.
                mUIItemTemplate = new UIItemTemplate(mGoUIItemTemplate);
            }

            public void BindData(EndowItemData endowItemData, bool canReceive)
            {
                // The highlight shows only when the displayed reward can be claimed now.
                mGoSelectFX9.SetActive(canReceive);
                mUIItemTemplate.ItemUnitView.Refresh(endowItemData);
            }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("UIItemTemplate");
				mGoSelectFX9 = mGo.FindByFullPath("Select_FX_9");
            }
        }

        /// <summary>
        /// These are filled by OnAutoLoad from fixed prefab paths.
        /// </summary>
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoPlayer;
        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoBtnRank;
        protected GameObject mGoBtnReward;
        protected GameObject mGoNullTxt;
        protected GameObject mGoRewardItem;
        protected GameObject mGoLevelUnit;
        protected GameObject mGoReward;
        protected GameObject mGoBtnServiceReward;
        protected GameObject mGoBgLine;
        protected GameObject mGoDailyGift;
        protected GARBEZOText mGARBEZOPlayerName;
        protected GARBEZOText mGARBEZOTextIdleLevel;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOImage mGARBEZOImageBG;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollServiceRewardRect;
        protected GARBEZOText mGARBEZOTextLevel;
        protected GARBEZOText mGARBEZOTextServiceRewardTitle;
        protected ChildGroupController mChildGroupControllerLevelGroup;
        protected GARBEZOText mGARBEZOTextTxtEndTips;
        protected GameObject mBtnUIBtnChallenge;
        protected GameObject mBtnInfo;
        protected GameObject mBtnRank;
        protected GameObject mBtnReward;
        protected GameObject mBtnServiceReward;
        
		/// <summary>
		/// Each lookup uses a full path under the window root, so renaming a prefab node breaks the
		/// matching field.
		/// </summary>
		private void OnAutoLoad()
		{
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
			mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Content/Player/UIPlayerAvatar");
			mGoPlayer = GameObject.FindByFullPath("Root/Content/Player");
			mGoRole = GameObject.FindByFullPath("Root/Role");
			mGoTime = GameObject.FindByFullPath("Root/Top/Time");
			mGoBtnInfo = GameObject.FindByFullPath("Root/Top/BtnInfo");
			mGoBtnRank = GameObject.FindByFullPath("Root/Top/BtnRank");
			mGoBtnReward = GameObject.FindByFullPath("Root/Top/BtnReward");
			mGoNullTxt = GameObject.FindByFullPath("Root/Content/NullTxt");
			mGoRewardItem = GameObject.FindByFullPath("Root/Content/Player/Reward/Loop Horizontal Scroll Rect/Viewport/Content/Item");
			mGoLevelUnit = GameObject.FindByFullPath("Root/Content/BgLine/Level/LevelGroup/LevelUnit");
			mGoReward = GameObject.FindByFullPath("Root/Content/Player/Reward");
			mGoBtnServiceReward = GameObject.FindByFullPath("Root/Content/Player/Reward/ServiceReward");
			mGoBgLine = GameObject.FindByFullPath("Root/Content/BgLine");
			mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
			mGARBEZOPlayerName = GameObject.GetComponent<GARBEZOText>("Root/Content/Player/Name");
			mGARBEZOTextIdleLevel = GameObject.GetComponent<GARBEZOText>("Root/Content/BgLine/IdleLevel");
			mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
			mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
			mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
			mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
			mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
			mLoopHorizontalScrollServiceRewardRect = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Content/Player/Reward/Loop Horizontal Scroll Rect");
			mGARBEZOTextLevel = GameObject.GetComponent<GARBEZOText>("Root/Content/Player/Level");
			mGARBEZOTextServiceRewardTitle = GameObject.GetComponent<GARBEZOText>("Root/Content/Player/Reward/Title");
			mChildGroupControllerLevelGroup = GameObject.GetComponent<ChildGroupController>("Root/Content/BgLine/Level/LevelGroup");
			mGARBEZOTextTxtEndTips = GameObject.GetComponent<GARBEZOText>("Root/Content/txt");
			// The listeners react to PointerDown, so these buttons fire on press rather than
			// release. Each out parameter receives the button's GameObject.
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Content/BgLine/Btn/UIBtnChallenge", OnBtnUIBtnChallengeTrigger, out mBtnUIBtnChallenge);
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Top/BtnRank", OnBtnRankTrigger, out mBtnRank);
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Top/BtnReward", OnBtnRewardTrigger, out mBtnReward);
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Content/Player/Reward/ServiceReward", OnBtnServiceRewardTrigger, out mBtnServiceReward);
        }
    }

    /// <summary>
    /// Payload for the UIActvIdleReward window, which this window opens with only ActivityID set.
    /// </summary>
    public class UIActvIdleRewardData : UIData
    {
        public long ActivityID;
        public bool IsGoalReward;
    }
}
