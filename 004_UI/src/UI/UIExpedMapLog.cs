/*
 * Shows a popup with two tabs: a scrollable log of expedition events that can be filtered to all,
 * world or own-union entries, and a schedule of monument vote and occupation events for today and
 * tomorrow. On show it clears the cached logs and requests the first page with PullExpdLog(0).
 * OnUpdateExpdLog appends each returned page to the world and union caches and advances
 * mLastLogEndTime, which later pulls use as their paging cursor. RefreshView dispatches on
 * mTabIndex: the log tab rebuilds mShowExpdLogInfos from the caches, while the schedule tab
 * rebuilds mMonumentDateInfos keyed by day. Recycled scroll rows are filled through
 * BindLogItemData and BindScheduleItemData, and the UTC/local choice is broadcast through
 * ExpdLogChangeShowTime so that visible rows redraw themselves.
 */
namespace UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using GameCommon;
	using Utils;
	using GameEvent;
	using Logic;
	using Map;
	using alteria;
	
	[Identifier(2055612226)]
	[UIDescribe("Assets/Res/UI/Prefab/MapExpedition/UIExpedMapLog.prefab", "Window", UILabel.Popup)]
	public class UIExpedMapLog : UIBase<UIExpedMapLogData>
	{
		#region 自动生成
		#region 结点成员变量

		protected GameObject mGoLogItem;
		protected GameObject mGoScheduleItem;
		protected GameObject mGoUTCSwitch;
		protected GameObject mGoTabWorld;
		protected GameObject mGoTabSchedule;
		protected TabGroupController mTabGroup;
		protected LoopVerticalScrollRect mLoopScrollContent;
		protected ExtensionsToggleGroup mToggleGroupFilter;
		protected ExtensionsToggle mToggleAll;
		protected ExtensionsToggle mToggleWorld;
		protected ExtensionsToggle mToggleUnion;
		protected LoopVerticalScrollRect mLoopScrollSchedule;
		protected GARBEZOText mTextEmpty;
		protected GameObject mBtnClose;
		protected GameObject mBtnUseUtc;
		protected GameObject mBtnUseLocal;

		#endregion 结点成员变量

		#region 生命周期

		/// <summary>
		/// Binds nodes first, because the tab hook and both scroll factories below read mTabGroup,
		/// the scroll rects and the row templates that OnAutoLoad assigns.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();

			mTabGroup.AddAnyButtonClickEvent(OnClickTab);

			// Each loop scroll recycles clones of its template and calls the bind method with a
			// row index. Those methods index into mShowExpdLogInfos and mMonumentDateInfos, so
			// totalCount must be set from those collections before cells are refreshed.
			LoopScrollFactory.Create<LogItem>(mLoopScrollContent, mGoLogItem, BindLogItemData);
			LoopScrollFactory.Create<ScheduleItem>(mLoopScrollSchedule, mGoScheduleItem, BindScheduleItemData);
		}

		protected override void OnShown()
		{
			base.OnShown();

			// The listener is added on every show and removed in OnHidden, so reopening the window
			// does not stack duplicate handlers.
			mToggleGroupFilter.onToggleGroupChanged.AddListener(OnToggleGroupChanged);

			// Each opening starts in UTC mode with no remembered jump target and an emptied log
			// scroll, so rows from an earlier opening are not drawn before new data arrives.
			mIsShowUtc = true;
			mJumpLogIndex = -1;
			ResetView();

			// mIsPulled stays false until the first OnUpdateExpdLog, which keeps RefreshView from
			// drawing the log tab from empty caches. A cursor of 0 makes the pull below start from
			// the first page.
			mIsPulled = false;
			mNeedRefill = true;
			mExpdLogInfos.Clear();
			mUnionExpdLogInfo.Clear();
			mLastLogEndTime = 0;

			mGoTabWorld.SetActive(!Data.OnlyShowScheduleTab);

			G.Player.GetMeta<ExpdMeta>().PullExpdLog(0);

			// mTabIndex is set from the open data before SwitchTab, so any refresh the switch
			// causes draws the requested tab.
			mTabIndex = Data.TabIndex;
			mTabGroup.SwitchTab(mTabIndex, true);
		}

		protected override void OnHidden()
		{
			mToggleGroupFilter.onToggleGroupChanged.RemoveListener(OnToggleGroupChanged);

			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// After the first pull, all data changes arrive through these three events: page
			// results, day rollover and single pushed logs. UnregisterEvent drops all of them by
			// owner.
			EventMgr.I.RegisterEvent<List<MapSceneExpdLogInfo>, List<MapSceneExpdLogInfo>>(TEventType.UpdateExpdLog, OnUpdateExpdLog, this);
			EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
			EventMgr.I.RegisterEvent<long, MapSceneExpdLogInfo>(TEventType.OnNewExpdLogArrived, OnNewExpdLogArrived, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// For a union log, if the newest cached union log has the same logTime and ExpdUtils
		/// allows the two to combine, only its investNum is updated and the log tab is redrawn,
		/// with no request. Every other pushed log triggers a pull from mLastLogEndTime, the newest
		/// logTime received so far.
		/// </summary>
		private void OnNewExpdLogArrived(long unionID, MapSceneExpdLogInfo expdLogInfo)
		{
			if (unionID != 0)
			{
				var lastLog = mUnionExpdLogInfo.LastOrDefault();
				if (lastLog != null && lastLog.logTime == expdLogInfo.logTime && ExpdUtils.CheckCanExpdLogCombine(lastLog, expdLogInfo))
				{
					// The count is overwritten rather than added to.
					lastLog.investNum = expdLogInfo.investNum;
					if (mTabIndex == 0)
					{
						RefreshView();
					}
					return;
				}
			}
			
			G.Player.GetMeta<ExpdMeta>().PullExpdLog(mLastLogEndTime);
		}

		/// <summary>
		/// Sets mIsPulled, then appends the page. The last element of each list is taken as that
		/// list's newest time, and the cursor keeps the larger value, so it only moves forward. For
		/// example, a cursor of 1000 with pages ending at 1200 (world) and 1100 (union) becomes
		/// 1200. The union list may be null.
		/// </summary>
		private void OnUpdateExpdLog(List<MapSceneExpdLogInfo> expdLogInfos, List<MapSceneExpdLogInfo> unionExpdLogInfo)
		{
			mIsPulled = true;
			if (expdLogInfos.Count > 0)
			{
				mExpdLogInfos.AddRange(expdLogInfos);
				mLastLogEndTime = Math.Max(expdLogInfos.Last().logTime, mLastLogEndTime);
			}

			if (unionExpdLogInfo is not null && unionExpdLogInfo.Count > 0)
			{
				mUnionExpdLogInfo.AddRange(unionExpdLogInfo);
				mLastLogEndTime = Math.Max(unionExpdLogInfo.Last().logTime, mLastLogEndTime);
			}
			
			// Remembers the logIndex of the last row shown so far. It is used only while a refill
			// is pending, in which case RefreshWorldView scrolls to that row instead of the newest
			// one.
			if (mShowExpdLogInfos.Count > 0)
			{
				mJumpLogIndex = mShowExpdLogInfos.Last().logIndex;
			}

			// Only the log tab reads these caches, so the schedule tab is left alone.
			if (mTabIndex == 0)
			{
				RefreshView();
			}
		}

		/// <summary>
		/// A new day shifts which dates count as today and tomorrow, so only the schedule tab is
		/// rebuilt.
		/// </summary>
		private void OnDayUpdate()
		{
			if (mTabIndex == 1)
			{
				RefreshView();
			}
		}

		#endregion 生命周期

		#region 自动绑定

		/// <summary>
		/// Every path is relative to the window root and must match the prefab hierarchy named in
		/// UIDescribe.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoLogItem = GameObject.FindByFullPath("animation/middle/LoopVer/Viewport/Content/LogItem");
			mGoScheduleItem = GameObject.FindByFullPath("animation/middle/ScheduleLoop/Viewport/Content/ScheduleItem");
			mGoUTCSwitch = GameObject.FindByFullPath("animation/UTCswitch");
			mGoTabWorld = GameObject.FindByFullPath("animation/tabs/TabWorld");
			mGoTabSchedule = GameObject.FindByFullPath("animation/tabs/TabSchedule");
			mTabGroup = GameObject.GetComponent<TabGroupController>("animation/tabs");
			mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("animation/middle/LoopVer");
			mToggleGroupFilter = GameObject.GetComponent<ExtensionsToggleGroup>("animation/Filter");
			mToggleAll = GameObject.GetComponent<ExtensionsToggle>("animation/Filter/ToggleAll");
			mToggleWorld = GameObject.GetComponent<ExtensionsToggle>("animation/Filter/ToggleWorld");
			mToggleUnion = GameObject.GetComponent<ExtensionsToggle>("animation/Filter/ToggleUnion");
			mLoopScrollSchedule = GameObject.GetComponent<LoopVerticalScrollRect>("animation/middle/ScheduleLoop");
			mTextEmpty = GameObject.GetComponent<GARBEZOText>("animation/middle/TxtEmpty");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "animation/di/btn_close", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "animation/UTCswitch/BtnUseUtc", OnBtnUseUtcTrigger, out mBtnUseUtc);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "animation/UTCswitch/BtnUseLocal", OnBtnUseLocalTrigger, out mBtnUseLocal);
		}

		/// <summary>
		/// Updates the window flag, which rows bound later read, and broadcasts the change so rows
		/// already on screen redraw through LogItem.OnExpdLogChangeShowTime.
		/// </summary>
		private void OnBtnUseUtcTrigger(GameObject go, PointerEventData data)
		{
			mIsShowUtc = true;
			RefreshUseButton();

			EventMgr.I.FireEvent(TEventType.ExpdLogChangeShowTime, mIsShowUtc);
		}

		private void OnBtnUseLocalTrigger(GameObject go, PointerEventData data)
		{
			mIsShowUtc = false;
			RefreshUseButton();

			EventMgr.I.FireEvent(TEventType.ExpdLogChangeShowTime, mIsShowUtc);
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		#endregion 自动绑定
		#endregion

		/// <summary>
		/// These tab values are the positions OnClickTab receives from the tab group.
		/// </summary>
		public const int TAB_LOG_WORLD = 0;
		public const int TAB_LOG_SCHEDULE = 1;

		private int mTabIndex;

		/// <summary>
		/// These are the values GetToggleIndex returns. mToggleIndex keeps the last applied value,
		/// so the list is rebuilt only when the filter actually changes.
		/// </summary>
		private const int TOGGLE_ALL = 0;
		private const int TOGGLE_WORLD = 1;
		private const int TOGGLE_UNION = 2;
		private int mToggleIndex;

		/// <summary>
		/// World and union logs accumulate here across pulls and pushes until the next show clears
		/// them.
		/// </summary>
		private List<MapSceneExpdLogInfo> mExpdLogInfos = new List<MapSceneExpdLogInfo>();
		private List<MapSceneExpdLogInfo> mUnionExpdLogInfo = new List<MapSceneExpdLogInfo>();
		/// <summary>
		/// Holds the filtered, sorted rows. The same list instance is handed to every LogItem
		/// together with that row's index.
		/// </summary>
		private List<MapSceneExpdLogInfo> mShowExpdLogInfos = new List<MapSceneExpdLogInfo>();

		private long mLastLogEndTime = 0; // UTC时间，用于分页拉取
		private bool mIsShowUtc;
		/// <summary>
		/// Gives the logIndex to scroll to on the next refill; -1 means the newest row.
		/// </summary>
		private int mJumpLogIndex;
		private bool mIsPulled;
		/// <summary>
		/// Set when the log scroll must reposition instead of refreshing in place; it is cleared
		/// once the log tab draws.
		/// </summary>
		private bool mNeedRefill;

		/// <summary>
		/// Holds schedule rows keyed by day. Only today and tomorrow are ever added, and empty days
		/// are removed, so it holds zero to two entries, which BindScheduleItemData reads by
		/// position.
		/// </summary>
		Dictionary<DateTime, List<MonumentDateInfo>> mMonumentDateInfos = new Dictionary<DateTime, List<MonumentDateInfo>>();

		/// <summary>
		/// Describes one schedule event, either a Voting window or an Opening window. Its start and
		/// end times are compared directly with GameTime.Time in MonumentTemplate.Refresh.
		/// </summary>
		private class MonumentDateInfo
		{
			public int tileID;
			public long unionID;
			public MonumentVoteState state;
			public long eventStartTime;
			public long eventEndTime;
		}

		[UINodeDescribe(typeof(UIExpedMapLog), "animation/middle/LoopVer/Viewport/Content/LogItem")]
		private class LogItem : UIWidget
		{
			/// <summary>
			/// BindLogItemData sets this on every bind so the window closes after a coordinate
			/// jump.
			/// </summary>
			public Action onClickPos;

			private List<MapSceneExpdLogInfo> mShowExpdLogInfos;
			private int mIndex;
			private bool mIsShowUtc;

			private GARBEZOText mTextDate;
			private GARBEZOText mTextTime;
			private GARBEZOText mTextPos;
			private GARBEZOText mTextLog;
			private GameObject mBtnPos;

			public LogItem()
			{
			}

			public LogItem(GameObject go)
			{
				GameObject = go;
			}

			public GARBEZOText TextDate => mTextDate;
			public GARBEZOText TextTime => mTextTime;
			public GARBEZOText TextPos => mTextPos;
			public GARBEZOText TextLog => mTextLog;
			public GameObject BtnPos => mBtnPos;

			private void OnAutoLoad()
			{
				mTextDate = mGo.GetComponent<GARBEZOText>("DateTemplate");
				mTextTime = mGo.GetComponent<GARBEZOText>("LogTemplate/txt_Time");
				mTextPos = mGo.GetComponent<GARBEZOText>("LogTemplate/btn_Coord/txt_Coord");
				mTextLog = mGo.GetComponent<GARBEZOText>("LogTemplate/txt_Content");
				mBtnPos = mGo.FindByFullPath("LogTemplate/btn_Coord");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnPos, OnBtnPosTrigger, false);
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			protected override void RegisterEvent()
			{
				// Each row listens for the UTC/local broadcast, so visible rows update without
				// being rebound by the scroll.
				EventMgr.I.RegisterEvent<bool>(TEventType.ExpdLogChangeShowTime, OnExpdLogChangeShowTime, this);
			}

			protected override void UnregisterEvent()
			{
				EventMgr.I.UnregisterEvent(this);
			}

			private void OnExpdLogChangeShowTime(bool showUtc)
			{
				mIsShowUtc = showUtc;
				RefreshView();
			}

			/// <summary>
			/// Called for each bound cell. It shows the widget if it is hidden, stores the list,
			/// index and time mode, then redraws.
			/// </summary>
			public void SetData(List<MapSceneExpdLogInfo> expdLogInfos, int index, bool isShowUtc)
			{
				if (!IsActive)
				{
					Show();
				}

				mShowExpdLogInfos = expdLogInfos;
				mIndex = index;
				mIsShowUtc = isShowUtc;
				RefreshView();
			}

			private void RefreshView()
			{
				if (mShowExpdLogInfos is null || mShowExpdLogInfos.Count <= 0)
				{
					return;
				}

				if (mIndex < 0 || mIndex >= mShowExpdLogInfos.Count)
				{
					return;
				}

				// The header is hidden first, and RefreshTime shows it again only when this row
				// starts a new day.
				TextDate.gameObject.SetActive(false);
				// The log text is filled asynchronously and is not awaited.
				UIHelper.ShowExpdLog(mShowExpdLogInfos[mIndex], TextLog, mIsShowUtc).Forget();
				RefreshTime();
				RefreshPos();
			}

			private void RefreshTime()
			{
				if (mShowExpdLogInfos is null || mShowExpdLogInfos.Count <= 0)
				{
					return;
				}

				if (mIndex < 0 || mIndex >= mShowExpdLogInfos.Count)
				{
					return;
				}

				// The previous row's time decides the header; row 0 compares against
				// GetUtcDateTime(0). For example, rows at 23:50 and 00:10 UTC on consecutive days
				// give the second row a header with its own date.
				var dtBefore = GameTime.GetUtcDateTime(mIndex > 0 ? mShowExpdLogInfos[mIndex - 1].logTime : 0);
				var dt = GameTime.GetUtcDateTime(mShowExpdLogInfos[mIndex].logTime);
				if (mIsShowUtc)
				{
					TextTime.text = LocalizationMgr.Format("Text_Time_UTC", dt.ToString("HH:mm"));
					if (dt.Date != dtBefore.Date)
					{
						var strTitle = LocalizationMgr.Format("Text_Time_UTC", dt.ToString("yyyy-MM-dd"));
						TextDate.text = strTitle;
						TextDate.gameObject.SetActive(true);
					}
					else
					{
						TextDate.gameObject.SetActive(false);
					}
				}
				else
				{
					// Local mode converts both times before comparing dates, so day boundaries
					// follow the device time zone. For example, logs at 23:30 and 00:30 UTC fall
					// on the same local day at UTC-2, so the second row gets no header.
					TextTime.text = dt.ToLocalTime().ToString("HH:mm");
					if (dt.ToLocalTime().Date != dtBefore.ToLocalTime().Date)
					{
						var strTitle = dt.ToLocalTime().ToString("yyyy-MM-dd");
						TextDate.text = strTitle;
						TextDate.gameObject.SetActive(true);
					}
					else
					{
						TextDate.gameObject.SetActive(false);
					}
				}
			}

			private void RefreshPos()
			{
				// The button starts hidden, so an early return or a missing tile leaves no stale
				// coordinate from the row's previous use.
				BtnPos.SetActive(false);
				if (mShowExpdLogInfos is null || mShowExpdLogInfos.Count <= 0)
				{
					return;
				}

				if (mIndex < 0 || mIndex >= mShowExpdLogInfos.Count)
				{
					return;
				}

				var log = mShowExpdLogInfos[mIndex];
				// Logs with logID 8 never show a coordinate button.
				if (log.logID == 8)
				{
					return;
				}

				var tile = G.Player.GetMeta<ExpdMeta>().GetExpdTile(log.tileID);
				if (tile != null)
				{
					BtnPos.SetActive(true);
					TextPos.text = tile.ShowSimplePos;
				}
			}

			/// <summary>
			/// Moves the expedition map to the log's tile, then invokes onClickPos, which
			/// BindLogItemData sets to close this window.
			/// </summary>
			private void OnBtnPosTrigger(GameObject go, PointerEventData data)
			{
				if (mShowExpdLogInfos is null || mShowExpdLogInfos.Count <= 0)
				{
					return;
				}

				if (mIndex < 0 || mIndex >= mShowExpdLogInfos.Count)
				{
					return;
				}

				var log = mShowExpdLogInfos[mIndex];
				UIHelper.GoToExpdMapByTileAndOpenUIExpdMapCell(G.Player.GetMeta<ExpdMeta>().ExpdSceneID, log.tileID, null, true, 2);
				onClickPos?.Invoke();
			}
		}

		[UINodeDescribe(typeof(UIExpedMapLog), "animation/middle/ScheduleLoop/Viewport/Content/ScheduleItem/List/EventTemplate")]
		private class MonumentTemplate : UIWidget
		{
			private MonumentDateInfo mInfo;

			private GameObject mGoBG1;
			private GameObject mGoBG2;
			private GameObject mGoTxtEnd;
			private GARBEZOText mTextMonumentTitle;
			private GARBEZOText mTextMonumentName;
			private GARBEZOImage mImageWonderIcon;
			private GameObject mBtnMonumentName;
			private GameObject mBtnGo;

			public MonumentTemplate()
			{
			}

			public MonumentTemplate(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoBG1 => mGoBG1;
			public GameObject GoBG2 => mGoBG2;
			public GameObject GoTxtEnd => mGoTxtEnd;
			public GARBEZOText TextMonumentTitle => mTextMonumentTitle;
			public GARBEZOText TextMonumentName => mTextMonumentName;
			public GARBEZOImage ImageWonderIcon => mImageWonderIcon;
			public GameObject BtnMonumentName => mBtnMonumentName;
			public GameObject BtnGo => mBtnGo;

			private void OnAutoLoad()
			{
				mGoBG1 = mGo.FindByFullPath("BG1");
				mGoBG2 = mGo.FindByFullPath("BG2");
				mGoTxtEnd = mGo.FindByFullPath("Main/TxtEnd");
				mTextMonumentTitle = mGo.GetComponent<GARBEZOText>("Main/TxtTitle");
				mTextMonumentName = mGo.GetComponent<GARBEZOText>("Main/TxtName");
				mImageWonderIcon = mGo.GetComponent<GARBEZOImage>("Main/Mask/WonderIcon");
				mBtnMonumentName = mGo.FindByFullPath("Main/TxtName");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnMonumentName, OnBtnMonumentNameTrigger, false);
				mBtnGo = mGo.FindByFullPath("Main/BtnGo");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger, false);
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				
			}

			public void SetData(MonumentDateInfo info)
			{
				mInfo = info;
				Refresh();
			}

			/// <summary>
			/// BG2 marks an event in progress (start &lt;= now &lt; end) and BG1 marks any other
			/// time; the end label needs now strictly past end. With start 100, end 200 and now
			/// 150, BG2 shows and the end label is hidden. At now 200, BG1 shows and the end label
			/// is still hidden.
			/// </summary>
			private void Refresh()
			{
				var now = GameTime.Time;
				var isInVoteTime = mInfo.eventStartTime <= now && now < mInfo.eventEndTime;
				mGoBG1.SetActive(!isInVoteTime);
				mGoBG2.SetActive(isInVoteTime);

				mGoTxtEnd.SetActive(now > mInfo.eventEndTime);

				// The go button shows during the window, limited to the player's own union when
				// unionID > 0, and it always shows for Opening entries regardless of time.
				var showGoBtn = isInVoteTime;
				if (showGoBtn && mInfo.unionID > 0)
				{
					showGoBtn = mInfo.unionID == G.Player.GetMeta<UnionMeta>().UnionID;
				}

				if (mInfo.state == MonumentVoteState.Opening)
				{
					showGoBtn = true;
				}

				mBtnGo.SetActive(showGoBtn);

				// Any other state gives an empty template key.
				var strTemplate = mInfo.state switch
				{
					MonumentVoteState.Voting => "Text_KVK_Schedule_Event_Title_1",
					MonumentVoteState.Opening => "Text_KVK_Schedule_Event_Title_2",
					_ => string.Empty
				};

				// If the tile is missing, an error is logged and the name and title texts are left
				// as they were.
				var tile = G.Player.GetMeta<ExpdMeta>().GetExpdTile(mInfo.tileID);
				if (tile is null)
				{
					D.I?.Error($"MonumentTemplate: Refresh - Tile with ID {mInfo.tileID} not found.");
					return;
				}

				var strName = LocalizationMgr.Get(tile.Name);
				mTextMonumentName.text = strName;
				mTextMonumentTitle.text = LocalizationMgr.Format(strTemplate, strName);
			}

			private void OnBtnMonumentNameTrigger(GameObject go, PointerEventData data)
			{
				UIHelper.GoToExpdMapByTileAndOpenUIExpdMapCell(G.Player.GetMeta<ExpdMeta>().ExpdSceneID, mInfo.tileID, null, true, 1);
			}

			private void OnBtnGoTrigger(GameObject go, PointerEventData data)
			{
				UIHelper.GoToExpdMapByTileAndOpenUIExpdMapCell(G.Player.GetMeta<ExpdMeta>().ExpdSceneID, mInfo.tileID, null, true, 1);
			}
		}

		[UINodeDescribe(typeof(UIExpedMapLog), "animation/middle/ScheduleLoop/Viewport/Content/ScheduleItem")]
		private class ScheduleItem : UIWidget
		{
			private DateTime mDateTime;
			private List<MonumentDateInfo> mInfos;

			private GameObject mGoEventTemplate;
			private ChildGroupController mChildGroupMonument;
			private GARBEZOText mTextScheduleDate;

			public ScheduleItem()
			{
			}

			public ScheduleItem(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoEventTemplate => mGoEventTemplate;
			public ChildGroupController ChildGroupMonument => mChildGroupMonument;
			public GARBEZOText TextScheduleDate => mTextScheduleDate;

			private void OnAutoLoad()
			{
				mGoEventTemplate = mGo.FindByFullPath("List/EventTemplate");
				mChildGroupMonument = mGo.GetComponent<ChildGroupController>("List");
				mTextScheduleDate = mGo.GetComponent<GARBEZOText>("Date/txt_title");
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				// The child group calls back once per child index and reads mInfos, so SetData
				// assigns mInfos before Refresh calls RefreshChildCount.
				mChildGroupMonument.AddRefreshBarEvent<MonumentTemplate>((index, template) => {
					template.SetData(mInfos[index]);
				});
			}

			public void SetData(DateTime dateTime, List<MonumentDateInfo> infos)
			{
				mDateTime = dateTime;
				mInfos = infos;
				Refresh();
			}

			private void Refresh()
			{
				// The header uses the UTC format key, matching the UTC event times that
				// RefreshScheduleView compares the day key against.
				mTextScheduleDate.text = LocalizationMgr.Format("Text_Time_UTC", mDateTime.ToString("yyyy-MM-dd"));

				mChildGroupMonument.RefreshChildCount(mInfos.Count);
			}
		}

		#region 方法

		/// <summary>
		/// The toggles are checked in a fixed order with All first, and All is also the result when
		/// none is on.
		/// </summary>
		private int GetToggleIndex()
		{
			if (mToggleAll.IsOn)
			{
				return TOGGLE_ALL;
			}
			
			if (mToggleWorld.IsOn)
			{
				return TOGGLE_WORLD;
			}

			if (mToggleUnion.IsOn)
			{
				return TOGGLE_UNION;
			}

			return TOGGLE_ALL;
		}

		/// <summary>
		/// The isOn argument is ignored. The current filter is read back from the toggles, and the
		/// list is rebuilt only if it differs from mToggleIndex.
		/// </summary>
		private void OnToggleGroupChanged(bool isOn)
		{
			var index = GetToggleIndex();
			if (index != mToggleIndex)
			{
				mToggleIndex = index;
				RefreshView();
			}
		}

		/// <summary>
		/// An unknown index keeps the current tab. Every click clears the jump target and requests
		/// a refill, so the log list scrolls to its newest row when shown.
		/// </summary>
		private void OnClickTab(int idx)
		{
			mTabIndex = idx switch
			{
				0 => TAB_LOG_WORLD,
				1 => TAB_LOG_SCHEDULE,
				_ => mTabIndex
			};

			mJumpLogIndex = -1;
			mNeedRefill = true;

			RefreshView();
		}

		private void ResetView()
		{
			mLoopScrollContent.ClearCells();
		}

		/// <summary>
		/// The log tab is built only after a page has arrived. Once it has drawn, mNeedRefill is
		/// cleared, so later updates refresh in place without scrolling.
		/// </summary>
		private void RefreshView()
		{
			switch (mTabIndex)
			{
				case TAB_LOG_WORLD:
					{
						mLoopScrollContent.gameObject.SetActive(true);
						mLoopScrollSchedule.gameObject.SetActive(false);
						mToggleGroupFilter.gameObject.SetActive(true);
						mGoUTCSwitch.SetActive(true);

						if (mIsPulled)
						{
							RefreshWorldView();
							mNeedRefill = false;
						}
					}
					break;
				case TAB_LOG_SCHEDULE:
					{
						mLoopScrollContent.gameObject.SetActive(false);
						mLoopScrollSchedule.gameObject.SetActive(true);
						mToggleGroupFilter.gameObject.SetActive(false);
						mGoUTCSwitch.SetActive(false);

						RefreshScheduleView();
					}
					break;
			}
		}

		/// <summary>
		/// Rebuilds the rows by filter. All takes world and union logs, World takes only world
		/// logs, and Union takes world logs that name the player's union in either unionID field
		/// plus all union logs, or nothing when the player has no union. Every candidate passes
		/// DealUnlockedMistLog.
		/// </summary>
		private void RefreshWorldView()
		{
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			mShowExpdLogInfos.Clear();
			switch (mToggleIndex)
			{
				case TOGGLE_ALL:
					{
						DealUnlockedMistLog(mExpdLogInfos);

						if (mUnionExpdLogInfo is not null)
						{
							DealUnlockedMistLog(mUnionExpdLogInfo);
						}
					}
					break;
				case TOGGLE_WORLD:
					{
						DealUnlockedMistLog(mExpdLogInfos);
					}
					break;
				case TOGGLE_UNION:
					{
						if (unionMeta.HaveUnion)
						{
							DealUnlockedMistLog(mExpdLogInfos.FindAll(log =>
							{
								return log.unionID == unionMeta.UnionID || log.unionID1 == unionMeta.UnionID;
							}));
							
							if (mUnionExpdLogInfo is not null)
							{
								DealUnlockedMistLog(mUnionExpdLogInfo);
							}
						}
					}
					break;
			}

			// Sorting by logIndex merges the two sources into one sequence, which RefreshTime uses
			// to place date headers.
			mShowExpdLogInfos.Sort((a, b) =>
			{
				return a.logIndex.CompareTo(b.logIndex);
			});

			mLoopScrollContent.totalCount = mShowExpdLogInfos.Count;

			// On refill, the scroll goes to the row matching mJumpLogIndex, which defaults to the
			// newest row, or to the last row if that logIndex was filtered out. For example, a
			// target of 57 that is absent from ten filtered rows lands on index 9; an empty list
			// uses index 0.
			if (mNeedRefill)
			{
				if (mShowExpdLogInfos.Count > 0 && mJumpLogIndex < 0)
				{
					mJumpLogIndex = mShowExpdLogInfos.Last().logIndex;
				}

				var index = 0;
				var findIndex = mShowExpdLogInfos.FindIndex(log => log.logIndex == mJumpLogIndex);
				if (findIndex >= 0)
				{
					index = findIndex;
				}
				else if (mShowExpdLogInfos.Count > 0)
				{
					index = mShowExpdLogInfos.Count - 1;
				}

				mLoopScrollContent.RefreshCells(index);
			}
			else
			{
				mLoopScrollContent.RefreshCells();
			}

			mTextEmpty.gameObject.SetActive(mShowExpdLogInfos.Count <= 0);
			mTextEmpty.text = "Text_No_Log";
			RefreshUseButton();
		}

		/// <summary>
		/// Adds logs with no tile (tileID 0) or whose tile's mist is unlocked; all others are left
		/// out of the list.
		/// </summary>
		private void DealUnlockedMistLog(List<MapSceneExpdLogInfo> logInfos)
		{
			foreach (var log in logInfos)
			{
				if (log.tileID == 0 || IsMistUnlocked(log.tileID))
				{
					mShowExpdLogInfos.Add(log);
				}
			}
		}

		/// <summary>
		/// Returns false when there is no expedition scene or ExpdSystem, so every log tied to a
		/// tile is hidden in that case.
		/// </summary>
		private bool IsMistUnlocked(int tileID)
		{
			var system = G.ExpdScene?.GetSystem<ExpdSystem>();
			if (system == null)
			{
				return false;
			}
			
			var meta = system.GetMyUnionBase().GetComponent<ExpdUnionBaseComp>();
			return meta.IsTileMistUnlocked(tileID);
		}

		/// <summary>
		/// Shows only the button for the mode that is not in use.
		/// </summary>
		private void RefreshUseButton()
		{
			mBtnUseUtc.SetActive(!mIsShowUtc);
			mBtnUseLocal.SetActive(mIsShowUtc);
		}

		/// <summary>
		/// Indices outside the list are ignored. onClickPos is reassigned on every bind because
		/// rows are recycled.
		/// </summary>
		private void BindLogItemData(LogItem model, int index)
		{
			if (index < 0 || index >= mShowExpdLogInfos.Count)
			{
				return;
			}

			model.SetData(mShowExpdLogInfos, index, mIsShowUtc);
			model.onClickPos = () => CloseSelf();
		}

		/// <summary>
		/// Adds a Voting entry to a day when the vote window starts within that day or ends in
		/// (day, day+1], and adds an Opening entry for the battle window the same way. For example,
		/// a vote from today 20:00 to tomorrow 04:00 appears under both days, while a window that
		/// covers a whole day without starting or ending in it does not appear under that day.
		/// </summary>
		private void RefreshScheduleView()
		{
			mMonumentDateInfos.Clear();

			var expdMeta = G.Player.GetMeta<ExpdMeta>();
			var unlockTileTime = expdMeta.ExpdStartTime;

			var today = GameTime.Today;
			var tomorrow = today.AddDays(1);
			var dayAfterTomorrow = today.AddDays(2);

			// Both day keys are created up front so the loop can add to them directly; any that
			// stay empty are removed afterwards.
			mMonumentDateInfos[today] = new List<MonumentDateInfo>();
			mMonumentDateInfos[tomorrow] = new List<MonumentDateInfo>();

			foreach (var wonderID in expdMeta.EnumerateMonumentIDs)
			{
				var battleInfo = expdMeta.GetKvkWonderBattleInfo(wonderID);
				var tileID = expdMeta.GetTileIDByWonderID(wonderID);

				var (voteStartTime, voteEndTime) = ExpdUtils.GetMonumentVoteTime(battleInfo, wonderID, expdMeta.ActivityPassDay, unlockTileTime);
				var voteStartDt = GameTime.GetUtcDateTime(voteStartTime);
				var voteEndDt = GameTime.GetUtcDateTime(voteEndTime);
				// 主题投票活动
				// 包含今天
				if (voteStartDt >= today && voteStartDt < tomorrow || voteEndDt > today && voteEndDt <= tomorrow)
				{
					mMonumentDateInfos[today].Add(new MonumentDateInfo
					{
						tileID = tileID,
						unionID = battleInfo.unionID,
						state = MonumentVoteState.Voting,
						eventStartTime = voteStartTime,
						eventEndTime = voteEndTime,
					});
				}
				// 包含明天
				if (voteStartDt >= tomorrow && voteStartDt < dayAfterTomorrow || voteEndDt > tomorrow && voteEndDt <= dayAfterTomorrow)
				{
					mMonumentDateInfos[tomorrow].Add(new MonumentDateInfo
					{
						tileID = tileID,
						unionID = battleInfo.unionID,
						state = MonumentVoteState.Voting,
						eventStartTime = voteStartTime,
						eventEndTime = voteEndTime,
					});
				}

				// 主题占领活动
				var battleStartDt = GameTime.GetUtcDateTime(battleInfo.battleStartTime);
				var battleEndDt = GameTime.GetUtcDateTime(battleInfo.battleEndTime);
				// 包含今天
				if (battleStartDt >= today && battleStartDt < tomorrow || battleEndDt > today && battleEndDt <= tomorrow)
				{
					mMonumentDateInfos[today].Add(new MonumentDateInfo
					{
						tileID = tileID,
						unionID = battleInfo.unionID,
						state = MonumentVoteState.Opening,
						eventStartTime = battleInfo.battleStartTime,
						eventEndTime = battleInfo.battleEndTime,
					});
				}
				// 包含明天
				if (battleStartDt >= tomorrow && battleStartDt < dayAfterTomorrow || battleEndDt > tomorrow && battleEndDt <= dayAfterTomorrow)
				{
					mMonumentDateInfos[tomorrow].Add(new MonumentDateInfo
					{
						tileID = tileID,
						unionID = battleInfo.unionID,
						state = MonumentVoteState.Opening,
						eventStartTime = battleInfo.battleStartTime,
						eventEndTime = battleInfo.battleEndTime,
					});
				}
			}

			// The keys are copied with ToList because removing entries from a Dictionary while
			// enumerating its keys throws.
			foreach (var dt in mMonumentDateInfos.Keys.ToList())
			{
				if (mMonumentDateInfos[dt].Count <= 0)
				{
					mMonumentDateInfos.Remove(dt);
				}
			}

			mLoopScrollSchedule.totalCount = mMonumentDateInfos.Count;
			mLoopScrollSchedule.RefreshCells(true);
			mTextEmpty.gameObject.SetActive(mMonumentDateInfos.Count <= 0);
			mTextEmpty.text = "Text_No_To_Do_Item";
		}

		/// <summary>
		/// ElementAt walks the dictionary to reach the position; the dictionary holds at most two
		/// keys.
		/// </summary>
		private void BindScheduleItemData(ScheduleItem model, int index)
		{
			if (index < 0 || index >= mMonumentDateInfos.Count)
			{
				return;
			}

			var kv = mMonumentDateInfos.ElementAt(index);
			model.SetData(kv.Key, kv.Value);
		}
		#endregion
	}
}
