/*
 * Two activity windows are built here, each from configuration tables and expedition player data.
 * The first shows the activity header, a preview of one season award, and the monuments open on
 * the current open day with their dates. It also shows the capture reward of the first listed
 * monument. The second has a reward tab of score bands, with the band holding the player's own
 * score highlighted, a rank tab, and a countdown to the activity's end. In both windows OnLoad
 * wires nodes and loop scrolls, then OnShown reads IDs and refreshes. Each refresh fills a list
 * field before setting totalCount, because RefreshCells calls bind callbacks that index into that
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    using EventTriggerType = GARBEZO.EventTriggerType; // 消除和内置的歧义

    /// <summary>
    /// Window driven by UIActivityData, which supplies the activity instance ID and config ID on
    /// show. The CActvOnline row for that config gives the content and rank IDs. Those IDs select
    /// the season award and monument data shown.
    /// </summary>
    [GameCommon.Identifier(-1442109979)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdWonder/UIActvExpdWonder.prefab")]
    public class UIActvExpdWonder : UIBase<UIActivityData>
    {
        /// <summary>
        /// Activity instance ID taken from Data on show. It filters refresh events and is passed to
        /// the gift, property, red point, rank and monument cells.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content ID from CActvOnline, used as the key into CActvKvKWonder to find the season
        /// award group.
        /// </summary>
        private int mContentID;
        private int mRankType;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        /// <summary>
        /// Preview items of the first season award, read by BindItemData. Only RefreshView assigns
        /// it, and only when the whole config chain resolves.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItemDatas;

        protected override void OnLoad()
        {
            // Node lookups must run first because the widget and scroll setup below read the
            // fields OnAutoLoad assigns.
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            // The wonder list cells are bound through BindWonderItemData, which indexes
            // mShowMonumentIDs.
            LoopScrollFactory.Create<ActvWonderTemplate>(mLoopScrollWonderList, mGoActvWonderTemplate, BindWonderItemData, WidgetContainer);
            // The horizontal rank reward strip is bound from mEndowItemDatas.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRankReward, mGoUIItemTemplate, BindItemData, WidgetContainer);

            // The capture reward strip uses its own template node and mOccupyEndowItemDatas, so
            // its contents are independent of the season award strip.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplateOccupy, BindOccupyItemData, WidgetContainer);
        }

        /// <summary>
        /// IDs are assigned before RefreshView because every step of the refresh reads them.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Both values come from the same CActvOnline row; a missing row would fail here before
            // any view work.
            mContentID = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).ContentID;
            mRankType = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).RankID;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// A day change only re-runs ShowWonderList, since the open day and monument set depend on
        /// the day. A sub-activity refresh redraws the whole view.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.DayUpdate, OnDayUpdate, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every handler registered with this window as owner, including both
            // registered above.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Only activityId is compared, so any sub-activity ID for the shown activity triggers a
        /// full redraw.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// The header widgets are refreshed first, then the season award preview, then the monument
        /// section.
        /// </summary>
        private void RefreshView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            // The task button's red point is keyed to this activity instance.
            mBtnTask.AddRedPoint(Red.RedPointType.ActivityKvkMonumentTask, mActivityId, redPointMode: Red.RedPointMode.Point);
            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mImageBG, mBtnInfo, null, mGoTime, null, null, null, null, null);
            // 显示奖励

            var seasonAwardCfg = GameCommon.Cfg.CActvKvKWonder.I(mContentID);
            GameCommon.Cfg.CListInt32InnerMessage rewards;
            // The lookup chain is content ID, then the CActvKvKWonder row, then its SeasonAward
            // group, then the list of award IDs. Any missing link skips the assignment and leaves
            // mEndowItemDatas as it was.
            if (seasonAwardCfg != null && GameCommon.Cfg.CActvKvKWonderSeasonAward.Instance.GroupInfo.TryGetValue(seasonAwardCfg.SeasonAward, out rewards))
            {
                // Only the first award ID of the group is previewed. FirstOrDefault yields 0 for
                // an empty list, and the null check then covers a missing row.
                var cfg = GameCommon.Cfg.CActvKvKWonderSeasonAward.I(rewards.Vals.FirstOrDefault());
                if (cfg != null)
                {
                    mEndowItemDatas = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(cfg.RewardID);
                }
            }

            // A null list gives a count of 0, so the strip shows no cells instead of calling
            // BindItemData.
            mLoopScrollRankReward.totalCount = mEndowItemDatas?.Count ?? 0;
            mLoopScrollRankReward.RefreshCells();

            ShowWonderList();
        }

        private void OnDayUpdate()
        {
            ShowWonderList();
        }

        /// <summary>
        /// Reused list of monument IDs for the current open day. It is cleared and refilled on each
        /// ShowWonderList call, so cell indexes always match totalCount.
        /// </summary>
        private List<int> mShowMonumentIDs = new List<int>();

        private void ShowWonderList()
        {
            // Both date labels are blanked first, so with no monuments open, or no later open day,
            // they stay empty instead of showing stale dates.
            mTextOpenTime.text = string.Empty;
            mTextNextOpenTime.text = string.Empty;

            var expdMeta = Logic.G.Player.GetMeta<Logic.ExpdMeta>();
            int curOpenDay = expdMeta.MonumentOpenDay;
            mShowMonumentIDs.Clear();
            // The IDs are copied in, so later changes to the meta's list do not shift cell indexes
            // between RefreshCells and binding.
            mShowMonumentIDs.AddRange(expdMeta.GetOpenDayMonumentList(curOpenDay));
            if (mShowMonumentIDs.Count > 0)
            {
                // Open day 1 is the start day, so a day's date is the start time plus (day - 1)
                // whole days in milliseconds. For example, day 3 gives ExpdStartTime + 2 *
                // 86400000 = ExpdStartTime + 172800000. The long ONE_DAY keeps the product from
                // overflowing int.
                var startTime = GameCommon.GameTime.GetUtcDateTime(expdMeta.ExpdStartTime + (curOpenDay - 1) * GameCommon.GameTime.ONE_DAY);
                // The date is taken from the UTC time and formatted as year-month-day before being
                // inserted into the localized text.
                mTextOpenTime.text = LocalizationMgr.Format("Text_KVK_Wonder_battle_date", startTime.ToString("yyyy-MM-dd"));

                // The next date is shown only for a positive day strictly after the current one.
                // For example, current day 3 and next day 5 shows the day-5 date, while a next day
                // of 0 or 3 hides it.
                int nextOpenDay = expdMeta.GetNextMonumentOpenDay();
                if (nextOpenDay > 0 && nextOpenDay > curOpenDay)
                {
                    var nextStartTime = GameCommon.GameTime.GetUtcDateTime(expdMeta.ExpdStartTime + (nextOpenDay - 1) * GameCommon.GameTime.ONE_DAY);
                    mTextNextOpenTime.text = LocalizationMgr.Format("Text_KVK_Wonder_battle_next_date", nextStartTime.ToString("yyyy-MM-dd"));
                }
            }

            mLoopScrollWonderList.totalCount = mShowMonumentIDs.Count;
            mLoopScrollWonderList.RefreshCells();

            // Capture rewards come from the first listed monument only. With an empty list
            // FirstOrDefault passes ID 0 to GetExpdTile.
            var firstMonumentID = mShowMonumentIDs.FirstOrDefault();
            var expdTile = expdMeta.GetExpdTile(firstMonumentID);
            // Reset before lookup so a missing tile clears the strip instead of keeping the
            // previous monument's rewards.
            mOccupyEndowItemDatas = null;
            if (expdTile != null)
            {
                var wonderCfg = GameCommon.Cfg.CKVKWonder.I(expdTile.WonderID);
                // Each null in the chain of wonder config, cell template and capture reward falls
                // back to ID 0.
                var cellTemplateCfg = GameCommon.Cfg.CKVKCellTemplate.I(wonderCfg?.CellTemplateID ?? 0);
                mOccupyEndowItemDatas = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(cellTemplateCfg?.CaptureReward ?? 0);
            }
            mLoopScrollReward.totalCount = mOccupyEndowItemDatas?.Count ?? 0;
            mLoopScrollReward.RefreshCells();
        }

        /// <summary>
        /// Index comes from the loop scroll, within 0 to mShowMonumentIDs.Count minus 1 as set in
        /// ShowWonderList.
        /// </summary>
        private void BindWonderItemData(ActvWonderTemplate model, int index)
        {
            model.Refresh(mActivityId, mShowMonumentIDs[index]);
        }

        private void BindItemData(UIItemTemplate model, int index)
        {
            // Indexes outside the current list are ignored, so a cell bound after the list shrank
            // is left unchanged.
            if (index < 0 || index >= mEndowItemDatas.Count)
            {
                return;
            }
            model.Refresh(mEndowItemDatas[index]);
        }


        private IReadOnlyList<EndowItemData> mOccupyEndowItemDatas; // 占领奖励

        /// <summary>
        /// Same range guard as BindItemData, applied to the capture reward list.
        /// </summary>
        private void BindOccupyItemData(UIItemTemplate model, int index)
        {
            if (index < 0 || index >= mOccupyEndowItemDatas.Count)
            {
                return;
            }
            model.Refresh(mOccupyEndowItemDatas[index]);
        }

        /// <summary>
        /// Opens the rule text for this activity's config ID, not its instance ID.
        /// </summary>
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRank(mActivityId);
        }

        private void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            // The task window receives the same activity data this window was shown with.
            WndMgr.Show<UIActvInvasionTask>(this.Data);
        }

        #region Auto Generate by ReferenceCollector

        /// <summary>
        /// 自动加载
        /// </summary>
        private void OnAutoLoad()
        {
            // Paths are relative to the prefab root, and a renamed node in the prefab breaks the
            // lookup.
            mGoUIBtnGift = mGameObject.FindByFullPath("Root/Top/UIBtnGift");
            mGoTime = mGameObject.FindByFullPath("Root/Top/Time");
            mGoUIBtnProperty = mGameObject.FindByFullPath("Root/Top/UIBtnProperty");
            mGoDailyGift = mGameObject.FindByFullPath("Root/Top/DailyGift");
            mGoUIItemTemplate = mGameObject.FindByFullPath("Root/Page/GuildReward/RewardList/View/Content/UIItemTemplate");
            mGoActvWonderTemplate = mGameObject.FindByFullPath("Root/Page/WonderList/WonderList/Viewport/Content/ActvWonderTemplate");
            mGoUIItemTemplateOccupy = mGameObject.FindByFullPath("Root/Page/WonderList/Reward/RewardList/View/UIItemTemplate");
            mTextTitle = mGameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/txt_title");
            mTextDesc = mGameObject.GetComponent<EmojiText>("Root/Top/txt_desc");
            mTextTime = mGameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/Time/txt");
            mLoopScrollRankReward = mGameObject.GetComponent<LoopHorizontalScrollRect>("Root/Page/GuildReward/RewardList");
            mLoopScrollWonderList = mGameObject.GetComponent<LoopVerticalScrollRect>("Root/Page/WonderList/WonderList");
            mImageBG = mGameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
            mTextOpenTime = mGameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Page/WonderList/txt_time");
            mTextNextOpenTime = mGameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Page/WonderList/txt_nexttime");
            mLoopScrollReward = mGameObject.GetComponent<LoopHorizontalScrollRect>("Root/Page/WonderList/Reward/RewardList");
            // Each AddListener call hooks a click handler to the node at the path and returns that
            // node through the out field. mBtnInfo and mBtnTask are later handed to the header and
            // red point helpers.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Page/GuildReward/BtnRank", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Page/BtnTask", OnBtnTaskTrigger, out mBtnTask);
        }


        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoUIBtnGift;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoTime;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoUIBtnProperty;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoDailyGift;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoUIItemTemplate;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoActvWonderTemplate;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoUIItemTemplateOccupy;

        /// <summary>
        /// 活动标题
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mTextTitle;

        /// <summary>
        /// 活动描述
        /// </summary>
        protected EmojiText mTextDesc;

        /// <summary>
        /// 活动时间
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mTextTime;

        /// <summary>
        /// 通用 LoopHorizontalScrollRect
        /// </summary>
        protected LoopHorizontalScrollRect mLoopScrollRankReward;

        /// <summary>
        /// 通用 LoopVerticalScrollRect
        /// </summary>
        protected LoopVerticalScrollRect mLoopScrollWonderList;

        /// <summary>
        /// 活动背景
        /// </summary>
        protected GARBEZO.UI.GARBEZOImage mImageBG;

        /// <summary>
        /// 通用 GARBEZO.UI.GARBEZOText
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mTextOpenTime;

        /// <summary>
        /// 通用 GARBEZO.UI.GARBEZOText
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mTextNextOpenTime;

        /// <summary>
        /// 通用 LoopHorizontalScrollRect
        /// </summary>
        protected LoopHorizontalScrollRect mLoopScrollReward;

        /// <summary>
        /// 按钮
        /// </summary>
        protected GameObject mBtnInfo;

        /// <summary>
        /// 按钮
        /// </summary>
        protected GameObject mBtnRank;

        /// <summary>
        /// 按钮
        /// </summary>
        protected GameObject mBtnTask;

        #endregion


        /// <summary>
        /// Pooled row of the wonder list. It stores the activity and monument IDs it was bound to
        /// and draws name, position and icon from the expedition tile. A click moves to that tile
        /// on the expedition map.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpdWonder), "Root/Page/WonderList/WonderList/Viewport/Content/ActvWonderTemplate")]
        private class ActvWonderTemplate : UIWidget
        {
            private long mActivityId;
            private int mMonumentID;
            private GARBEZO.UI.GARBEZOImage mImageWonderIcon;
            private GARBEZO.UI.GARBEZOText mTextWonderName;
            private GARBEZO.UI.GARBEZOText mTextWonderPos;

            public ActvWonderTemplate()
            {
            }

            public ActvWonderTemplate(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// The nodes are looked up once when the widget loads. Refresh relies on them being
            /// assigned.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// IDs are stored before drawing because the click handler later reads mMonumentID.
            /// </summary>
            public void Refresh(long activityId, int monumentID)
            {
                mActivityId = activityId;
                mMonumentID = monumentID;
                RefreshView();
            }

            private void RefreshView()
            {
                var expdMeta = Logic.G.Player.GetMeta<Logic.ExpdMeta>();
                var tile = expdMeta.GetExpdTile(mMonumentID);
                // On a missing tile an error is logged and the row keeps whatever text a previous
                // binding left in this pooled cell.
                if (tile == null)
                {
                    D.I?.Error($"ActvWonderTemplate: RefreshView - Tile with ID {mMonumentID} not found.");
                    return;
                }
                mTextWonderName.text = tile.Name;
                mTextWonderPos.text = tile.ShowPos;

                // The icon is set only when the tile's unit config exists; otherwise the previous
                // icon stays.
                var unitCfg = GameCommon.Cfg.CUnitConfigCity.I(tile.UnitCfgID);
                if (unitCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageWonderIcon, unitCfg.DKHead);
                }
            }

            private void OnBtnTemplateTrigger(GameObject go, PointerEventData data)
            {
                // Navigation uses the expedition scene ID from the player's meta together with
                // this row's monument ID as the tile.
                UIHelper.GoToExpdMapByTile(Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdSceneID, mMonumentID, null, true, 2);
            }

            #region Auto Generate by ReferenceCollector

            /// <summary>
            /// 自动加载
            /// </summary>
            private void OnAutoLoad()
            {
                mImageWonderIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Mask/WonderIcon");
                mTextWonderName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TxtName");
                mTextWonderPos = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("TxtLocation");
                // The listener is placed on the row root, so a click anywhere on the row
                // navigates.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnTemplateTrigger);
            }

            ///<summary>
            /// 奇观图标
            ///</summary>
            public GARBEZO.UI.GARBEZOImage ImageWonderIcon
            {
                get
                {
                    return mImageWonderIcon;
                }
            }
            ///<summary>
            /// 奇观名称
            ///</summary>
            public GARBEZO.UI.GARBEZOText TextWonderName
            {
                get
                {
                    return mTextWonderName;
                }
            }
            ///<summary>
            /// 奇观坐标
            ///</summary>
            public GARBEZO.UI.GARBEZOText TextWonderPos
            {
                get
                {
                    return mTextWonderPos;
                }
            }

            #endregion
        }
    }





    /// <summary>
    /// Data type for the reward window. It adds nothing to UIRankData and exists so the window is
    /// typed by its own data class.
    /// </summary>
    public class UIActvExpdWonderRewardData : UIRankData
    {

    }

    /// <summary>
    /// Two-tab window. OnShown resolves config and rank IDs, requests the rank list, selects the
    /// reward tab and starts the end-time countdown. The rank reply flows through ShowRankInfo,
    /// which updates mSelfRankScore and the score text.
    /// </summary>
    [GameCommon.Identifier(-536698508)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdWonder/UIActvExpdWonderReward.prefab")]
    public class UIActvExpdWonderReward : UIRankBase<UIActvExpdWonderRewardData>
    {
        /// <summary>
        /// These values match the indexes the tab group passes to OnClickTab.
        /// </summary>
        private const int TAB_UNION_REWARD = 0;
        private const int TAB_UNION_RANK = 1;
        private int mCurTab;
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// Own score used for the score text and band highlighting. It is reset to 0 on each show
        /// and set from the rank data in ShowRankInfo.
        /// </summary>
        private long mSelfRankScore;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Tab clicks arrive as indexes and are handled by OnClickTab.
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            LoopScrollFactory.Create<RewardTemplate>(mLoopScrollReward, mGoRewardTemplate, BindRewardItemData);
            InitRankInfo(mLoopScrollRank, mGoUIRankTemplate, mGoMyUIRankTemplate, 0, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityID;
            // The config ID is resolved from the activity instance through ActivityMeta, because
            // this window's data carries only the activity ID.
            mActivityCfgId = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityCfgID(mActivityId);
            var cfg = GameCommon.Cfg.CActvOnline.I(mActivityCfgId);
            // Without a config row the window stops here, so no rank request, tab switch or
            // countdown happens.
            if (cfg == null)
            {
                return;
            }

            mContentID = cfg.ContentID;
            // The base rank fields are assigned before PullRankList is called.
            mRankId = mActivityId;
            mRankType = cfg.RankID;
            // Cleared so reward rows drawn before the rank reply do not use a score from an
            // earlier showing.
            mSelfRankScore = 0;
            PullRankList();

            mCurTab = TAB_UNION_REWARD;
            mTabGroup.SwitchTab(mCurTab);

            // Any countdown still attached to the text is stopped before a new one starts toward
            // the activity end time.
            UIHelper.StopTiming(mTextTime);
            var endTime = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityEndTime(mActivityId);
            UIHelper.StartTiming(mTextTime, endTime, "Text_KVK_Wonder_Time_remaining", null, true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // The countdown is stopped when hidden, so it does not keep updating a hidden text.
            UIHelper.StopTiming(mTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<PullRankListAck>(GameEvent.TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// After the base class fills the rank data, the own score is copied from
        /// mSelfRankSlotItemData and the score text is redrawn.
        /// </summary>
        protected override void ShowRankInfo(bool needRefill = true)
        {
            base.ShowRankInfo(needRefill);
            mSelfRankScore = mSelfRankSlotItemData.score;
            RefreshContentRank();
        }

        /// <summary>
        /// For the rank tab the rank info is rebuilt before the page switch. Any other index keeps
        /// mCurTab unchanged but still refreshes the current page.
        /// </summary>
        private void OnClickTab(int index)
        {
            switch (index)
            {
                case TAB_UNION_REWARD:
                    {
                        mCurTab = TAB_UNION_REWARD;
                        break;
                    }
                case TAB_UNION_RANK:
                    {
                        mCurTab = TAB_UNION_RANK;
                        ShowRankInfo();
                        break;
                    }
            }
            RefreshView();
        }

        /// <summary>
        /// Only one page is active at a time. The reward path also redraws the score text through
        /// RefreshContentRank.
        /// </summary>
        private void RefreshView()
        {
            switch (mCurTab)
            {
                case TAB_UNION_REWARD:
                    {
                        mGoPageReward.SetActive(true);
                        mGoPageRank.SetActive(false);
                        RefreshContentReward();
                        break;
                    }
                case TAB_UNION_RANK:
                    {
                        mGoPageReward.SetActive(false);
                        mGoPageRank.SetActive(true);
                        RefreshContentRank();
                        break;
                    }
            }
        }

        /// <summary>
        /// Award IDs in the season award group's configured order. Row index equals list index, and
        /// row 0 is drawn as an open-ended band.
        /// </summary>
        private List<int> mWonderAwardIDs = new List<int>();

        private void RefreshContentReward()
        {
            // The list is refilled from config on each reward tab refresh. A missing row or group
            // leaves it empty, which shows no rows.
            mWonderAwardIDs.Clear();
            var seasonAwardCfg = GameCommon.Cfg.CActvKvKWonder.I(mContentID);
            GameCommon.Cfg.CListInt32InnerMessage rewards;
            if (seasonAwardCfg != null && GameCommon.Cfg.CActvKvKWonderSeasonAward.Instance.GroupInfo.TryGetValue(seasonAwardCfg.SeasonAward, out rewards))
            {
                mWonderAwardIDs.AddRange(rewards.Vals);
            }

            mLoopScrollReward.totalCount = mWonderAwardIDs.Count;
            mLoopScrollReward.RefreshCells(true);
            RefreshContentRank();
        }

        private void BindRewardItemData(RewardTemplate model, int index)
        {
            // Each row receives its award ID, the current own score and its index, which decides
            // the open-ended label.
            model.BindData(mWonderAwardIDs[index], mSelfRankScore, index);
        }

        private void RefreshContentRank()
        {
            // The score text is updated on both tabs whenever the score or tab changes.
            mTextMyUnionScore.text = LocalizationMgr.Format("Text_Expd_Actv_Guild_socre", mSelfRankScore);
            if (mCurTab == TAB_UNION_REWARD)
            {
                // The award matching the own score is found and located in the list. Only a match
                // past the first row is passed to RefreshCells with its index; row 0 or no match
                // (-1) skips that call.
                int awardID = Utils.ExpdUtils.GetMonumentSeasonAwardIDByScore(mActivityCfgId, mSelfRankScore);
                int index = mWonderAwardIDs.IndexOf(awardID);
                if (index > 0)
                {
                    mLoopScrollReward.RefreshCells(index);
                }
            }
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region Auto Generate by ReferenceCollector

        /// <summary>
        /// 自动加载
        /// </summary>
        private void OnAutoLoad()
        {
            mGoPageReward = mGameObject.FindByFullPath("Root/Animation/PageReward");
            mGoPageRank = mGameObject.FindByFullPath("Root/Animation/PageRank");
            mGoRewardTemplate = mGameObject.FindByFullPath("Root/Animation/PageReward/ScrollRect/Viewport/Content/RewardTemplate");
            mGoUIRankTemplate = mGameObject.FindByFullPath("Root/Animation/PageRank/ScrollList/Viewport/Content/UIRankTemplate");
            mGoMyUIRankTemplate = mGameObject.FindByFullPath("Root/Animation/PageRank/MyRank/UIRankTemplate");
            mTabGroup = mGameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopScrollReward = mGameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/PageReward/ScrollRect");
            mLoopScrollRank = mGameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/PageRank/ScrollList");
            mTextMyUnionScore = mGameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/PageReward/txt_desc");
            mTextTime = mGameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Time/Text");
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }


        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoPageReward;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoPageRank;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoRewardTemplate;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoUIRankTemplate;

        /// <summary>
        /// 通用 GameObject
        /// </summary>
        protected GameObject mGoMyUIRankTemplate;

        /// <summary>
        /// 通用 TabGroupController
        /// </summary>
        protected TabGroupController mTabGroup;

        /// <summary>
        /// 通用 LoopVerticalScrollRect
        /// </summary>
        protected LoopVerticalScrollRect mLoopScrollReward;

        /// <summary>
        /// 通用 LoopVerticalScrollRect
        /// </summary>
        protected LoopVerticalScrollRect mLoopScrollRank;

        /// <summary>
        /// 联盟积分
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mTextMyUnionScore;

        /// <summary>
        /// 剩余时间
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mTextTime;

        /// <summary>
        /// 返回按钮
        /// </summary>
        protected GameObject mBtnReturn;

        #endregion



        /// <summary>
        /// Reward tab row. It shows one score band's label, highlights it when the own score falls
        /// inside, and lists the band's reward items in a nested horizontal scroll.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpdWonderReward), "Root/Animation/PageReward/ScrollRect/Viewport/Content/RewardTemplate")]
        private class RewardTemplate : UIWidget
        {
            private int mWonderAwardID;
            private long mSelfRankScore;
            private int mIndex;
            private GameObject mGoBgSelf;
            private GameObject mGoUIItemTemplate;
            private GARBEZO.UI.GARBEZOText mTextScore;
            private LoopHorizontalScrollRect mLoopScrollContentRwd;

            /// <summary>
            /// Local copy of the band's reward items, which the nested scroll's bind callback
            /// indexes.
            /// </summary>
            private List<EndowItemData> mEndowItems = new List<EndowItemData>();

            public RewardTemplate()
            {
            }

            public RewardTemplate(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The nested scroll is created once per row widget and rebound on every Refresh.
                LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollContentRwd, mGoUIItemTemplate, BindItemData);
            }

            public void BindData(int wonderAwardID, long selfRankScore, int index)
            {
                mWonderAwardID = wonderAwardID;
                mSelfRankScore = selfRankScore;
                mIndex = index;
                Refresh();
            }

            private void Refresh()
            {
                // On a missing award row the method returns and the pooled row keeps its previous
                // label, highlight and items.
                var cfg = GameCommon.Cfg.CActvKvKWonderSeasonAward.I(mWonderAwardID);
                if (cfg == null)
                {
                    return;
                }

                // Row 0 is labeled open-ended. For example, begin 5000 gives "5000+". Other rows
                // show one number when begin equals end, or a range such as "1000~1999".
                mTextScore.text = mIndex == 0 ? $"{cfg.ScoreSlotBegin}+" :
                    (cfg.ScoreSlotBegin == cfg.ScoreSlotEnd ? $"{cfg.ScoreSlotBegin}" : $"{cfg.ScoreSlotBegin}~{cfg.ScoreSlotEnd}");
                // Both bounds are inclusive. With band 1000 to 1999, scores 1000, 1500 and 1999
                // highlight it, and 2000 does not. Row 0 still checks its configured end value
                // despite its "+" label.
                var active = mSelfRankScore >= cfg.ScoreSlotBegin && mSelfRankScore <= cfg.ScoreSlotEnd;
                mGoBgSelf.SetActive(active);

                var rewardData = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(cfg.RewardID);
                // The list is cleared before copying, so the count set next matches exactly this
                // band's items.
                mEndowItems.Clear();
                mEndowItems.AddRange(rewardData);
                mLoopScrollContentRwd.totalCount = mEndowItems.Count;
                mLoopScrollContentRwd.RefreshCells(true);
            }

            private void BindItemData(UIItemTemplate model, int index)
            {
                // The index comes from the nested scroll, whose count was set from mEndowItems in
                // Refresh.
                model.Refresh(mEndowItems[index]);
            }

            #region Auto Generate by ReferenceCollector

            /// <summary>
            /// 自动加载
            /// </summary>
            private void OnAutoLoad()
            {
                // Paths are relative to the row's root object.
                mGoBgSelf = mGo.FindByFullPath("bg_self");
                mGoUIItemTemplate = mGo.FindByFullPath("RewardList/View/Content/UIItemTemplate");
                mTextScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_score");
                mLoopScrollContentRwd = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
            }

            ///<summary>
            /// 当前积分所在档位，面板高亮
            ///</summary>
            public GameObject GoBgSelf
            {
                get
                {
                    return mGoBgSelf;
                }
            }
            ///<summary>
            /// 通用 GameObject
            ///</summary>
            public GameObject GoUIItemTemplate
            {
                get
                {
                    return mGoUIItemTemplate;
                }
            }
            ///<summary>
            /// 通用 GARBEZO.UI.GARBEZOText
            ///</summary>
            public GARBEZO.UI.GARBEZOText TextScore
            {
                get
                {
                    return mTextScore;
                }
            }
            ///<summary>
            /// 通用 LoopHorizontalScrollRect
            ///</summary>
            public LoopHorizontalScrollRect LoopScrollContentRwd
            {
                get
                {
                    return mLoopScrollContentRwd;
                }
            }

            #endregion
        }
    }
}
