/*
 * Shows a full-screen battle report for one guild contest match: a versus header, direction tabs,
 * and a recycled scrolling list of duels for the selected direction. On show, the window resets to
 * the first tab, fetches this battle's reports into a dictionary keyed by tab index, and builds
 * the list. Switching tabs rebuilds mReportList from that dictionary. The list rows are BattleUnit
 * widgets that share the window's mReportList instance and read their entry by index. When a
 * direction has no duels, a tip text explains why, using the per-direction win flags.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContestReport.prefab", "Window", UILabel.FullScreen)]
    public class UIActvGuildContestReport : UIBase<UIActvGuildContestReportData>
    {
        /// <summary>
        /// Index of the selected direction tab; it is also the key into mBattleReportDict and into
        /// both DirBattleResults dictionaries.
        /// </summary>
        private int mDir;
        private GuildContestVs mGuildContestVs;
        // 控件列表
        protected GameObject mGoGuildContestVs;
        protected GameObject mGoBattleUnit;
        protected GameObject mGoTextNoTroop;
        protected TabGroupController mTabGroupDir;
        protected LoopVerticalScrollRect mLoopScrollContent;
        /// <summary>
        /// One row of the scroll list, created and recycled by the loop scroll factory; it shows
        /// the two duelists of one report with order numbers, win markers, names and avatars, and
        /// its button opens the full report.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildContestReport), "Root/Animation/Content/LoopScrollRect/Viewport/Content/BattleUnit")]
        private class BattleUnit : UIWidget
        {
            /// <summary>
            /// Same list instance as the window's mReportList, so rows read the current tab's
            /// sorted reports; mIndex selects this row's entry.
            /// </summary>
            private List<MailBriefEx> mReportList;
            private int mIndex;
            private UIPlayerAvatar mPlayerAvatarLeft;
            private UIPlayerAvatar mPlayerAvatarRight;

            // 控件列表
            private GameObject mGoBg;
            private GameObject mGoBgMe;
            private GameObject mGoVictoryLeft;
            private GameObject mGoUIPlayerAvatarLeft;
            private GameObject mGoUIPlayerAvatarRight;
            private GameObject mGoVictoryRight;
            private GARBEZOText mTextOrderLeft;
            private GARBEZOText mTextNameLeft;
            private GARBEZOText mTextOrderRight;
            private GARBEZOText mTextNameRight;
            private GameObject mBtnReport;

            public BattleUnit()
            {
            }

            public BattleUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoBg
            {
                get { return mGoBg; }
            }

            public GameObject GoBgMe
            {
                get { return mGoBgMe; }
            }

            public GameObject GoVictoryLeft
            {
                get { return mGoVictoryLeft; }
            }

            public GameObject GoUIPlayerAvatarLeft
            {
                get { return mGoUIPlayerAvatarLeft; }
            }

            public GameObject GoUIPlayerAvatarRight
            {
                get { return mGoUIPlayerAvatarRight; }
            }

            public GameObject GoVictoryRight
            {
                get { return mGoVictoryRight; }
            }

            public GARBEZOText TextOrderLeft
            {
                get { return mTextOrderLeft; }
            }

            public GARBEZOText TextNameLeft
            {
                get { return mTextNameLeft; }
            }

            public GARBEZOText TextOrderRight
            {
                get { return mTextOrderRight; }
            }

            public GARBEZOText TextNameRight
            {
                get { return mTextNameRight; }
            }

            public GameObject BtnReport
            {
                get { return mBtnReport; }
            }

            /// <summary>
            /// Node lookup must run first because the two avatar widgets are created on the nodes
            /// it assigns.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mPlayerAvatarLeft = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatarLeft);
                mPlayerAvatarRight = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatarRight);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Called through the window's BindUnitData each time the scroll list binds this
            /// recycled row to an index.
            /// </summary>
            public void SetData(List<MailBriefEx> reportList, int index)
            {
                mReportList = reportList;
                mIndex = index;
                RefreshView();
            }

            /// <summary>
            /// Returns without touching any text when the list is missing, the index is out of
            /// range, or the report has no GvG extra info, so in those cases the row keeps whatever
            /// it showed before.
            /// </summary>
            private void RefreshView()
            {
                if (mReportList == null)
                {
                    return;
                }

                if (mIndex < 0 || mIndex >= mReportList.Count)
                {
                    return;
                }

                MailGvGExtraInfo gvgExtraInfo = mReportList[mIndex].TitleExtraInfo?.gvgExtraInfo;
                if (gvgExtraInfo == null)
                {
                    return;
                }

                // 左可下标,右小下标
                mTextOrderLeft.text = string.Format("{0}", gvgExtraInfo.leftPlayerInfo.index);
                mTextOrderRight.text = string.Format("{0}", gvgExtraInfo.rightPlayerInfo.index);
                
                // Each side's victory marker follows its own isWin flag independently of the other
                // side.
                mGoVictoryLeft.SetActive(gvgExtraInfo.leftPlayerInfo.isWin);
                mGoVictoryRight.SetActive(gvgExtraInfo.rightPlayerInfo.isWin);

                // Name text and avatar for each side are filled from the cached basic info for
                // that player ID.
                UIHelper.ShowPlayerBasicCacheInfo(gvgExtraInfo.leftPlayerInfo.playerID, mTextNameLeft, mPlayerAvatarLeft);
                UIHelper.ShowPlayerBasicCacheInfo(gvgExtraInfo.rightPlayerInfo.playerID, mTextNameRight, mPlayerAvatarRight);
            }
            
            /// <summary>
            /// The detail window receives the whole current-tab list plus this row's index, not
            /// just the single report.
            /// </summary>
            private void OnBtnReportTrigger(GameObject go, PointerEventData data)
            {
                // 打开查看战报
                WndMgr.Show<UILedgerDetail>(new UILedgerDetailData { MailBriefs = mReportList, Index = mIndex, IsShowUtc = true });
            }

            /// <summary>
            /// Paths are relative to this row's root; the report button click is wired here, once
            /// per load of the row.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoBg = mGo.FindByFullPath("Bg");
                mGoBgMe = mGo.FindByFullPath("BgMe");
                mGoVictoryLeft = mGo.FindByFullPath("Left/Victory");
                mGoUIPlayerAvatarLeft = mGo.FindByFullPath("Left/UIPlayerAvatar");
                mGoUIPlayerAvatarRight = mGo.FindByFullPath("Right/UIPlayerAvatar");
                mGoVictoryRight = mGo.FindByFullPath("Right/Victory");
                mTextOrderLeft = mGo.GetComponent<GARBEZOText>("Left/txt_order");
                mTextNameLeft = mGo.GetComponent<GARBEZOText>("Left/Name");
                mTextOrderRight = mGo.GetComponent<GARBEZOText>("Right/txt_order");
                mTextNameRight = mGo.GetComponent<GARBEZOText>("Right/Name");
                mBtnReport = mGo.FindByFullPath("BtnReport");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnReport, OnBtnReportTrigger, false);
            }
        }

        /// <summary>
        /// Reports of the selected tab, sorted; cleared and refilled in place so BattleUnit rows
        /// keep referring to valid contents.
        /// </summary>
        private List<MailBriefEx> mReportList = new List<MailBriefEx>();
        /// <summary>
        /// All reports of this battle grouped by direction tab index, filled by
        /// ActivityMeta.GetGvGReports when the window is shown.
        /// </summary>
        private Dictionary<int, List<MailBriefEx>> mBattleReportDict = new Dictionary<int, List<MailBriefEx>>();

        /// <summary>
        /// Node lookup comes first because the versus widget, scroll factory and tab handler all
        /// use nodes it assigns; the factory calls BindUnitData for each row it binds.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mGuildContestVs = WidgetContainer.AddSingle<GuildContestVs>(mGoGuildContestVs);

            LoopScrollFactory.Create<BattleUnit>(mLoopScrollContent, mGoBattleUnit, BindUnitData, WidgetContainer);
            mTabGroupDir.AddAnyButtonClickEvent(OnClickTab);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Every opening starts on the first direction tab, whatever tab was viewed last time.
            mDir = 0;
            
            // A trace log of opening the report is sent only when the player belongs to a union.
            var unionMeta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
            if (unionMeta.HaveUnion)
            {
                Dictionary<string,string> param = new Dictionary<string, string>();
                param["activityID"] = Data.ActivityID.ToString();
                param["name"] = unionMeta.UnionName;
                param["nickName"] = unionMeta.UnionNickName;
                param["unionID"] = unionMeta.UnionID.ToString();
                SdkManager.Instance.TraceApplicationLog("OpenGvGBattleReport",param);
            }
            
            var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            // Must run before RefreshView, because RefreshContent reads mBattleReportDict to build
            // the list.
            activityMeta.GetGvGReports(Data.BattleUniqueID, ref mBattleReportDict);

            RefreshView();

            // mDir already equals this index, so if the switch raises OnClickTab it returns early
            // and the list is not rebuilt a second time.
            mTabGroupDir.SwitchTab(mDir, true); // 默认左

        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            // Besides the base cleanup, removes any registrations this window holds in the global
            // event manager.
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        // event

        private void OnClickTab(int index)
        {
            // Clicking the tab that is already active does nothing.
            if (mDir == index)
            {
                return;
            }

            mDir = index;

            // Passes true on a tab change, unlike the first build from RefreshView, which passes
            // false.
            RefreshContent(true);
        }

        // logic
        private void RefreshView()
        {
            // The versus header is filled once per show from the window data; tab changes do not
            // touch it.
            mGuildContestVs.SetData(Data.ActivityID, Data.BattleUniqueID, Data.LeftUnionID, Data.RightUnionID, Data.LeftScore, Data.RightScore, Data.LeftDirBattleResults, Data.RightDirBattleResults, true);

            RefreshContent(false);
        }

        /// <summary>
        /// Rebuilds the visible list for mDir and, when it is empty, chooses a tip explaining why.
        /// </summary>
        private void RefreshContent(bool refill = false)
        {
            mReportList.Clear();
            if (mBattleReportDict.TryGetValue(mDir, out var reportList))
            {
                mReportList.AddRange(reportList);
                // Sorted ascending by battleIndex, so battles with indices 3, 1, 2 are listed as
                // 1, 2, 3.
                mReportList.Sort((a, b) => { return a.TitleExtraInfo.gvgExtraInfo.battleIndex.CompareTo(b.TitleExtraInfo.gvgExtraInfo.battleIndex); });
            }

            // The count is set before refreshing so the scroll rect binds exactly that many rows
            // through BindUnitData.
            mLoopScrollContent.totalCount = mReportList.Count;
            mLoopScrollContent.RefreshCells(refill);

            if (mReportList.Count > 0)
            {
                mGoTextNoTroop.SetActive(false);
                return;
            }

            // A missing results dictionary, or no entry for this direction, counts as not won.
            bool isLeft = Data.LeftDirBattleResults?.GetValueOrDefault(mDir)?.isWin ?? false;
            bool isRight = Data.RightDirBattleResults?.GetValueOrDefault(mDir)?.isWin ?? false;
            // Example: the local union is on the right, isLeft is true and isRight is false; the
            // else branch tests isRight, so Tips3 is shown. With both flags false, Tips2 is shown
            // instead.
            if (isLeft || isRight)
            {
                long unionID = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
                // Any union that is not LeftUnionID, including one in neither side, is handled as
                // the right side here.
                if (Data.LeftUnionID == unionID)
                {
                    mGARBEZOTextTextNoTroop.text = isLeft ? "Text_GvG_NoBattleTips1" : "Text_GvG_NoBattleTips3"; // 我是左侧,方左胜则对方没人上阵|方右胜则己方全部战损
                }
                else
                {
                    mGARBEZOTextTextNoTroop.text = isRight ? "Text_GvG_NoBattleTips1" : "Text_GvG_NoBattleTips3"; // 我是右侧,方右胜则对方没人上阵|方左胜则己方全部战损
                }
            }
            else
            {
                mGARBEZOTextTextNoTroop.text = "Text_GvG_NoBattleTips2"; // 双方无人上阵
            }


            // The tip shows only on the empty-list path; the non-empty path already hid it and
            // returned.
            mGoTextNoTroop.SetActive(true);
        }

        /// <summary>
        /// Scroll factory callback: hands each row the shared list together with its index.
        /// </summary>
        private void BindUnitData(BattleUnit model, int index)
        {
            model.SetData(mReportList, index);
        }
        #region OnButtonTrigger

        protected GARBEZOText mGARBEZOTextTextNoTroop;
        protected GameObject mBtnReturn;
       
		
		/// <summary>
		/// The return button closes this window.
		/// </summary>
		void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
        #endregion

        #region  自动节点加载
        // 按钮列表
        private void OnAutoLoad()
        {
            // Paths are relative to the window root; TextNoTroop is both the node toggled on and
            // off and the text component that holds the tip.
            mGoGuildContestVs = GameObject.FindByFullPath("Root/Animation/GuildContestVs");
            mGoBattleUnit = GameObject.FindByFullPath("Root/Animation/Content/LoopScrollRect/Viewport/Content/BattleUnit");
            mGoTextNoTroop = GameObject.FindByFullPath("Root/Animation/TextNoTroop");
            mTabGroupDir = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/LoopScrollRect");
            mGARBEZOTextTextNoTroop = GameObject.GetComponent<GARBEZOText>("Root/Animation/TextNoTroop");
            // Wires the return button click and stores its node in mBtnReturn.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick,GameObject,"Root/Animation/sp_bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }
        #endregion

    }
}
