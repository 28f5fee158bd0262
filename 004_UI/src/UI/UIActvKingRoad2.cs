/*
 * Drives an activity window with a header and two pages, a stage task page and a cross-server rank
 * page, chosen through a tab group. OnLoad resolves prefab nodes in OnAutoLoad and then creates
 * the child widgets. OnShown opens the Stage tab and fills the header. A tab click goes through
 * OnClickTab to InternalChangePageByType, which shows or hides the pages and remembers the tab in
 * mPageTabType. Stage-update and sub-activity events for this activity refresh the header and
 * reselect the remembered tab, which SwitchPage turns into End once the activity is in its
 * end-show state.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
	/// <summary>
	/// OpenName: 王者之路2
	/// </summary>
	[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvKingRoad2.prefab", "Window")]
	[Identifier(1451574776)]
	public class UIActvKingRoad2 : UIBase<UIActivityData>
	{
		/// <summary>
		/// The values are cast to and from tab indices of mTabGroupControllerTabs, so their order
		/// (ServerRank 0, Stage 1, End 2) must match the order of the tab buttons.
		/// </summary>
		public enum PageTabType
		{
			ServerRank,
			Stage,
			End,
		}

		private Services.Effect.EffectManager.EffectHandler mSpineHandler;
		private UIBtnGift mUIBtnGift;
		private UIBtnProperty mUIBtnProperty;
		private KingRoadPageStage mPageStage;
		private UIActvKingRoad2.KingRoadPageServerRank mPageServerRank;
		/// <summary>
		/// Set only in InternalChangePageByType. The event handlers pass it back to SwitchPage so a
		/// refresh returns to the same tab. Its default is ServerRank (0) until a tab is first
		/// selected.
		/// </summary>
		private PageTabType mPageTabType;
		private DailyGift mDailyGift;
		private ActvRank mActvRank;

		protected GameObject mGoUIBtnProperty;
		protected GameObject mGoTime;
		protected GameObject mGoPageStage;
		protected GameObject mGoPageServerRank;
		protected GameObject mGoHero;
		protected GameObject mGoUIBtnGift;
		protected GameObject mGoTabs;
		protected GameObject mGoRole;
		protected GameObject mGoDailyGift;
		protected GameObject mGoActvRank;
		protected TabGroupController mTabGroupControllerTabs;
		protected GARBEZOText mGARBEZOTextTxtTitle;
		protected GARBEZOImage mGARBEZOImageImgHead;
		protected GARBEZOText mGARBEZOTextTxtDesc;
		protected GARBEZOText mGARBEZOTextTimeTxt;
		protected GARBEZOImage mGARBEZOImageBG;
		protected GARBEZOText mGARBEZOTextHeroName;
		protected GameObject mBtnBtnInfo;
		protected GameObject mBtnHeroFrame;

		/// <summary>
		/// OnAutoLoad must run first, because every AddSingle call here uses a GameObject that it
		/// looks up.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			mPageStage = WidgetContainer.AddSingle<KingRoadPageStage>(mGoPageStage);
			mPageServerRank = WidgetContainer.AddSingle<KingRoadPageServerRank>(mGoPageServerRank);
			mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
			mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
			// Any tab click goes to OnClickTab, and OnCheckTab is the predicate for the Hide
			// button style.
			mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
			mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Hide, OnCheckTab);
			this.mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
			this.mActvRank = WidgetContainer.AddSingle<ActvRank>(this.mGoActvRank);
		}

		/// <summary>
		/// Button visibility is refreshed before the switch. The window always asks for Stage, and
		/// SwitchPage redirects that to End when the activity is in its end-show state.
		/// </summary>
		protected override void OnShown()
		{
			base.OnShown();
			mTabGroupControllerTabs.RefreshButtonVisible();
			SwitchPage(PageTabType.Stage);
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			UIHelper.StopTiming(mGARBEZOTextTimeTxt);
		}

		/// <summary>
		/// End and Stage depend on opposite results of CheckIsActivityEndShow, so exactly one of
		/// them returns true. ServerRank is always true, and an unknown index returns false.
		/// </summary>
		private bool OnCheckTab(int index, bool tips)
		{
			switch ((PageTabType)index)
			{
				case PageTabType.End:
					return G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(Data.ActivityId);
				case PageTabType.Stage:
					return !G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(Data.ActivityId);
				case PageTabType.ServerRank:
					return true;
			}

			return false;
		}

		/// <summary>
		/// The requested page is overridden by End whenever the activity is in its end-show state.
		/// Button visibility is refreshed first, then the tab is switched by its int index.
		/// </summary>
		private void SwitchPage(PageTabType pageType)
		{
			if (G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(Data.ActivityId))
			{
				mTabGroupControllerTabs.RefreshButtonVisible();
				pageType = PageTabType.End;
			}

			mTabGroupControllerTabs.SwitchTab((int)pageType);
		}

		private void OnClickTab(int index)
		{
			InternalChangePageByType((PageTabType)index);
		}

		/// <summary>
		/// Stage hands the current Data to the stage page. ServerRank passes req = true, so each
		/// entry into that tab sends a fresh server rank request instead of redrawing the cached
		/// list. End hides both pages and leaves only the header.
		/// </summary>
		private void InternalChangePageByType(PageTabType pageType)
		{
			mPageTabType = pageType;
			switch (pageType)
			{
				case PageTabType.Stage:
					mPageStage.Show();
					mPageStage.Refresh(Data);
					mPageServerRank.Hide();
					break;
				case PageTabType.ServerRank:
					mPageStage.Hide();
					mPageServerRank.Show();
					mPageServerRank.Refresh(Data, true);
					break;
				case PageTabType.End:
					mPageStage.Hide();
					mPageServerRank.Hide();
					break;
			}
		}

		/// <summary>
		/// All header widgets are keyed by Data.ActivityId. The rank widget calls back into
		/// OnBtnBtnRankTrigger.
		/// </summary>
		private void RefreshBaseInfo()
		{
			mDailyGift.Show(Data.ActivityId);
			mUIBtnGift.ShowGift(Data.ActivityId);
			mUIBtnProperty.ShowProperty(Data.ActivityId,global::ArrowDir.Down);
			mActvRank.ShowRank(Data.ActivityId, OnBtnBtnRankTrigger);
			UIHelper.SetActivityBaseInfo(Data.ActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTimeTxt, mGARBEZOImageBG, mBtnBtnInfo, null, mGoTime);
		}
		
		/// <summary>
		/// The previous spine handle is released before any new one is created. The hero comes from
		/// the CActvOnline config for Data.CfgId. When Hero is 0 or negative, no spine is created,
		/// the name and head are left untouched, and the hero node is hidden.
		/// </summary>
		private void RefreshSpine()
		{
			mSpineHandler.Release(true);
			var cfg = CActvOnline.I(Data.CfgId);
			if (cfg.Hero > 0)
			{
				UIHelper.SetHeroBasicInfo(cfg.Hero, mGARBEZOTextHeroName, false, mGARBEZOImageImgHead);
				
				mSpineHandler = UIHelper.CreateHeroSpine(cfg.Hero, mGoRole);
			}
			mGoHero.SetActive(cfg.Hero > 0);
		}

		private void RefreshView()
		{
			RefreshBaseInfo();
			RefreshSpine();
		}

		/// <summary>
		/// Events for other activities are ignored. After the header is refreshed, the remembered
		/// tab is reselected, and SwitchPage may turn it into End if the activity has just entered
		/// its end-show state.
		/// </summary>
		private void OnUpdateActivityStage(long activityId, int stage)
		{
			if (activityId != Data.ActivityId)
			{
				return;
			}

			RefreshView();
			SwitchPage(mPageTabType);
		}

		private void OnRefreshSubActivityUI(long activityId, int subActivityId)
		{
			if (activityId != Data.ActivityId)
			{
				return;
			}

			RefreshView();
			SwitchPage(mPageTabType);
		}

		/// <summary>
		/// Both handlers are registered with this as owner, so the single UnregisterEvent(this)
		/// call in UnregisterEvent removes them together.
		/// </summary>
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnUpdateActivityStage, OnUpdateActivityStage, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnBtnBtnInfoTrigger(GameObject arg0, PointerEventData arg1)
		{
			UIHelper.ShowActivityRuleInfo(Data.CfgId);
		}

		/// <summary>
		/// The rank popup uses the stage page's GroupID, meaning the stage currently selected in
		/// its StageTabs, even while the ServerRank page is shown.
		/// </summary>
		private void OnBtnBtnRankTrigger(int rankType)
		{
			UIHelper.ShowActivityRank(Data.ActivityId, mPageStage.GroupID);
		}

		/// <summary>
		/// Uses the same Hero &gt; 0 guard as RefreshSpine, so a config without a hero ignores the
		/// click.
		/// </summary>
		private void OnBtnHeroFrameTrigger(GameObject arg0, PointerEventData arg1)
		{
			var cfg = CActvOnline.I(Data.CfgId);
			if (cfg.Hero > 0)
			{
				UIHelper.ShowHeroPreview(cfg.Hero, 0, false);
			}
		}

		/// <summary>
		/// Every path is relative to the window root of the prefab named in UIDescribe, and it must
		/// match that hierarchy.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoUIBtnProperty = GameObject.FindByFullPath("Root/Top/UIBtnProperty");
			mGoTime = GameObject.FindByFullPath("Root/Top/Time");
			mGoPageStage = GameObject.FindByFullPath("Root/Page_Stage");
			mGoPageServerRank = GameObject.FindByFullPath("Root/Page_ServerRank");
			mGoHero = GameObject.FindByFullPath("Root/Top/Hero");
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Top/UIBtnGift");
			mGoTabs = GameObject.FindByFullPath("Root/Tabs");
			mGoRole = GameObject.FindByFullPath("Root/Role");
			mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
			mGoActvRank = GameObject.FindByFullPath("Root/Top/ActvRank");
			mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Tabs/tabs");
			mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
			mGARBEZOImageImgHead = GameObject.GetComponent<GARBEZOImage>("Root/Top/Hero/HeroFrame/Img_head");
			mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
			mGARBEZOTextTimeTxt = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/TimeTxt");
			mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
			mGARBEZOTextHeroName = GameObject.GetComponent<GARBEZOText>("Root/Top/Hero/HeroName");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/Hero/HeroFrame", OnBtnHeroFrameTrigger, out mBtnHeroFrame);
		}

		/// <summary>
		/// Shows the cross-server rank page. Refresh with req = true only sends a pull request, and
		/// the list arrives later through the PullCrossPrepareServerRank event, which replaces
		/// mRankList. With req = false, Refresh redraws the cached list.
		/// </summary>
		[UINodeDescribe(typeof(UIActvKingRoad2), "Root/Page_ServerRank")]
		private class KingRoadPageServerRank : UIWidget
		{
			private UIActivityData mData;
			/// <summary>
			/// The list starts empty, so the scroller shows zero rows until the first matching ack
			/// arrives.
			/// </summary>
			private List<RankSlotItemData> mRankList = new List<RankSlotItemData>();
			private void OnAutoLoad()
{
			mGoUIRankTemplate = mGo.FindByFullPath("List/View/UIServerScoreRankTemplate");
			mGoReward = mGo.FindByFullPath("Reward");
			mGoTxtBuff = mGo.FindByFullPath("Reward/Title/txt_buff");
			mLoopVerticalScrollRectList = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("List");
			mChildGroupControllerContent = mGo.GetComponent<ChildGroupController>("Reward/Content");
			mBtnBtnEffect = mGo.FindByFullPath("Reward/Title/txt_buff/btn_effect");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick,mBtnBtnEffect,OnBtnBtnEffectTrigger);
		}
			private GameObject mGoUIRankTemplate;
			public GameObject GoUIRankTemplate => mGoUIRankTemplate;

			private GameObject mGoReward;
			public GameObject GoReward => mGoReward;

			private GameObject mGoTxtBuff;
			public GameObject GoTxtBuff => mGoTxtBuff;

			private UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
			public UnityEngine.UI.LoopVerticalScrollRect LoopVerticalScrollRectList => mLoopVerticalScrollRectList;

			private ChildGroupController mChildGroupControllerContent;
			public ChildGroupController ChildGroupControllerContent => mChildGroupControllerContent;

			private GameObject mBtnBtnEffect;
			public GameObject BtnBtnEffect => mBtnBtnEffect;


		public KingRoadPageServerRank()
{
}
public KingRoadPageServerRank(GameObject go)
{
   this.GameObject = go;
}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Binds the scroller to the rank template, and OnRefreshRankBar is called with the
			// index of each cell being filled.
			LoopScrollFactory.Create<UIServerScoreRankTemplate>(mLoopVerticalScrollRectList, mGoUIRankTemplate, OnRefreshRankBar, WidgetContainer);
		}

		protected override void OnShow()
		{
			base.OnShow();
		}

		/// <summary>
		/// Stores the data for later ack filtering and reward lookup. The reward section is
		/// refreshed on both paths, whatever the rank list state.
		/// </summary>
		public void Refresh(UIActivityData data, bool req)
		{
			this.mData = data;
			if (req)
			{
				G.Player.GetMeta<ActivityMeta>().ReqPullCrossPrepareServerRank(this.mData.ActivityId);
			}
			else
			{
				RefreshRankList();
			}

			RefreshReward();
		}

		private void RefreshRankList()
		{
			// totalCount is taken from mRankList before the redraw, because OnRefreshRankBar
			// indexes that list directly by cell index.
			this.mLoopVerticalScrollRectList.totalCount = this.mRankList.Count;
			this.mLoopVerticalScrollRectList.RefreshCells();
		}

		private void OnRefreshRankBar(UIServerScoreRankTemplate unit, int index)
		{
			unit.Refresh(this.mRankList[index]);
		}

		/// <summary>
		/// Resolves the online config by CfgId, then its ContentID into the multi-server config. A
		/// missing online config looks up ID 0. If no config is found, the method returns early and
		/// leaves the previous reward and buff state unchanged.
		/// </summary>
		private void RefreshReward()
		{
			CActvScoreMultiServerCfg cfg = CActvScoreMultiServer.I(CActvOnline.I(this.mData.CfgId)?.ContentID ?? 0);
			if (cfg == null)
			{
				return;
			}

			// The reward is filled only for a positive ServerReward. The buff label is shown only
			// when AffixInfos holds at least one entry, so a null list or a count of 0 hides it.
			int rewardId = cfg.ServerReward;
			if (rewardId > 0)
				ItemUnitHelper.RefreshReward(mChildGroupControllerContent, rewardId);
			mGoTxtBuff.SetActive((cfg.AffixInfos?.Count ?? 0) > 0);
		}

		/// <summary>
		/// Acks for another activity are dropped. For a matching ack, the list reference is
		/// replaced by the ack's list and then redrawn.
		/// </summary>
		private void OnPullCrossPrepareServerRank(PullCrossPrepareServerRankAck ack)
		{
			if (ack.activityID != this.mData.ActivityId)
			{
				return;
			}

			this.mRankList = ack.totalRanklist;
			RefreshRankList();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<PullCrossPrepareServerRankAck>(TEventType.PullCrossPrepareServerRank,
				OnPullCrossPrepareServerRank, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// A ContentID of 0 or below does nothing. Otherwise a buff bubble opens, anchored to the
		/// clicked button's RectTransform, with ContentID as its typeId.
		/// </summary>
		private void OnBtnBtnEffectTrigger(GameObject go, PointerEventData data)
		{
			var cfg = CActvOnline.I(this.mData.CfgId);
			if (cfg.ContentID <= 0)
			{
				return;
			}

			WndMgr.Show<UIWonderBuffBubble>(new UIWonderBuffBubbleData()
			{
				typeId = cfg.ContentID,
				showType = UIWonderBuffBubbleData.ShowType.Invasion, 							
				clickRect = go.GetComponent<RectTransform>(),  
				arrowDirection = global::ArrowDir.Down
            });
		}
		}

		/// <summary>
		/// Shows the stage page. StageTabs selects a stage, and GroupID (that stage) drives every
		/// CActvScoreMulti lookup here: title, time, rank type, task list and the info button.
		/// </summary>
		[UINodeDescribe(typeof(UIActvKingRoad2), "Root/Page_Stage")]
		private class KingRoadPageStage : UIWidget
		{
			private void OnAutoLoad()
{
			mGoStageTabs = mGo.FindByFullPath("StageTabs");
			mGoActvTaskTemplate = mGo.FindByFullPath("List/View/ActvTaskTemplate");
			mLoopVerticalScrollRectList = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("List");
			mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Title/txt_title");
			mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZOText>("Title/txt_time");
			mGARBEZOTextTxtRank = mGo.GetComponent<GARBEZOText>("Title/txt_rank");
			mGARBEZOTextTxtScore = mGo.GetComponent<GARBEZOText>("Title/txt_score");
			mBtnBtnInfo = mGo.FindByFullPath("Title/btn_info");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick,mBtnBtnInfo,OnBtnBtnInfoTrigger);
		}
			private GameObject mGoStageTabs;
			public GameObject GoStageTabs => mGoStageTabs;

			private GameObject mGoActvTaskTemplate;
			public GameObject GoActvTaskTemplate => mGoActvTaskTemplate;

			private UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
			public UnityEngine.UI.LoopVerticalScrollRect LoopVerticalScrollRectList => mLoopVerticalScrollRectList;

			private GARBEZOText mGARBEZOTextTxtTitle;
			public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;

			private GARBEZOText mGARBEZOTextTxtTime;
			public GARBEZOText GARBEZOTextTxtTime => mGARBEZOTextTxtTime;

			private GARBEZOText mGARBEZOTextTxtRank;
			public GARBEZOText GARBEZOTextTxtRank => mGARBEZOTextTxtRank;

			private GARBEZOText mGARBEZOTextTxtScore;
			public GARBEZOText GARBEZOTextTxtScore => mGARBEZOTextTxtScore;

			private GameObject mBtnBtnInfo;
			public GameObject BtnBtnInfo => mBtnBtnInfo;


		public KingRoadPageStage()
{
}
public KingRoadPageStage(GameObject go)
{
   this.GameObject = go;
}

		private UIActivityData mData;
		private StageTabs mStageTabs;
		private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();

		protected override void OnLoad()
		{
			OnAutoLoad();
			mStageTabs = WidgetContainer.AddSingle<StageTabs>(mGoStageTabs);
			LoopScrollFactory.Create<ActvTaskTemplate>(mLoopVerticalScrollRectList, mGoActvTaskTemplate,
				BindTaskUnitData, WidgetContainer);
			// The tab-change callback is wired after LoopScrollFactory.Create, so
			// OnStageTabsChange can redraw the list that has just been created.
			this.mStageTabs.OnStageTabsChange = OnStageTabsChange;
		}

		/// <summary>
		/// Stores the data and then redraws everything. The task list is refreshed with refill at
		/// its default of true, while RefreshAll passes false.
		/// </summary>
		public void Refresh(UIActivityData data)
		{
			this.mData = data;

			RefreshStageTab();
			ReqGetSelfRankSlot();

			ShowStageInfo();
			RefreshScoreList();
		}

		private void RefreshAll()
		{
			RefreshStageTab();
			ReqGetSelfRankSlot();

			ShowStageInfo();
			RefreshScoreList(false);
		}

		/// <summary>
		/// The tabs are shown, then given the activity's current stage from ActivityMeta.
		/// </summary>
		private void RefreshStageTab()
		{
			mStageTabs.Show();
			int stage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mData.ActivityId);
			mStageTabs.Show(mData.ActivityId, this.mData.CfgId, stage);
		}

		/// <summary>
		/// Compared with the current stage's progress in ReqGetSelfRankSlot. Its start value of -1
		/// differs from any non-negative score.
		/// </summary>
		private long mOldScore = -1;

		private void ShowSelfRank(int rank)
		{
			UIHelper.ShowSelfRankText(rank,mGARBEZOTextTxtRank);
		}

		/// <summary>
		/// Without force, the method reads the current stage's progress and sets force when it
		/// differs from mOldScore. For example, with stage 2 at progress 1500 and mOldScore at -1,
		/// force becomes true. When force is still false and RankMeta has a cached self rank, that
		/// rank is shown. Otherwise a request is sent, and its reply is handled in
		/// OnGetSelfRankSlot.
		/// </summary>
		private void ReqGetSelfRankSlot(bool force = false)
		{
			if (!force)
			{
				int stage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mData.ActivityId);
				var actvItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mData.ActivityId);
				long score = actvItem?.stageItems?.GetValueOrDefault(stage)?.progress ?? 0;
				if (score != this.mOldScore)
				{
					force = true;
				}
			}

			int rankType = RankType;
			if (!force && G.Player.GetMeta<RankMeta>().GetSelfRank(rankType, this.mData.ActivityId, out int oldRank))
			{
				ShowSelfRank(oldRank);
			}
			else
			{
				// Both values are sent as 0 with the request.
				int playRank = 0;
				int playLv = 0;
				G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(rankType, this.mData.ActivityId,playRank,playLv);
			}

			
		}

		/// <summary>
		/// A tab change redraws the stage info and the task list for the newly selected GroupID.
		/// </summary>
		private void OnStageTabsChange(int groupId, int index)
		{
			ShowStageInfo();
			RefreshScoreList();
		}

		/// <summary>
		/// Returns early when the selected group has no config. The title combines the stage number
		/// with its localized name. A rank request is forced only when the viewed stage equals the
		/// activity's current stage.
		/// </summary>
		private void ShowStageInfo()
		{
			CActvScoreMultiCfg cfg = CActvScoreMulti.I(GroupID);
			if (cfg == null)
			{
				return;
			}

			int stage = cfg.Stage;
			mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_Actv_Stage_Name", cfg.Stage, LocalizationMgr.Get(cfg.StageName));
			ShowStageTime(stage);
			var actvItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(this.mData.ActivityId);
			//获取排名
			ReqGetSelfRankSlot(actvItem != null && actvItem.stage == stage);
			long score = actvItem?.stageItems?.GetValueOrDefault(stage)?.progress ?? 0;
			mGARBEZOTextTxtScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(score));
		}

		/// <summary>
		/// Any running countdown is stopped first. A stage before the current one shows state 1.
		/// The current stage counts down to its own end. A later stage counts down to the end of
		/// the stage before it. For example, with curStage 2: stage 1 shows state 1, stage 2 counts
		/// to the end of stage 2, and stage 3 also counts to the end of stage 2. When a countdown
		/// finishes, the text switches to the state 1 key.
		/// </summary>
		private void ShowStageTime(int stage)
		{
			int curStage = G.Player.GetMeta<ActivityMeta>().GetActivityStage(mData.ActivityId);
			UIHelper.StopTiming(mGARBEZOTextTxtTime);
			if (curStage > stage)
			{
				mGARBEZOTextTxtTime.text = "Text_Actv_Stage_State_1";
			}
			else if (curStage == stage)
			{
				var stageEndTime = GetStageEndTime(stage);
				//进行中
				UIHelper.StartTiming(this.mGARBEZOTextTxtTime, stageEndTime, "Text_Actv_Stage_State_2", null, true,
					() =>
					{
						mGARBEZOTextTxtTime.text = "Text_Actv_Stage_State_1";
					});
			}
			else
			{
				var stageEndTime = GetStageEndTime(stage - 1);
				UIHelper.StartTiming(this.mGARBEZOTextTxtTime, stageEndTime, "Text_Actv_Stage_State_3", null, true, () =>
				{
					mGARBEZOTextTxtTime.text = "Text_Actv_Stage_State_1";
				});
			}
		}

		/// <summary>
		/// The end time is derived from the activity's start time, its CfgId and the stage number.
		/// </summary>
		private long GetStageEndTime(int stageId)
		{
			var startTime = G.Player.GetMeta<ActivityMeta>().GetActivityStartTime(mData.ActivityId);
			return ActivityUtils.GetActvScoreStageEndTime(this.mData.CfgId, startTime, stageId);
		}

		/// <summary>
		/// The helper fills mSubActivityDatas for the selected stage. The count is assigned before
		/// the redraw so the cells match the list.
		/// </summary>
		private void RefreshScoreList(bool refill = true)
		{
			var cfg = CActvScoreMulti.I(GroupID);
			if (cfg == null)
			{
				return;
			}

			int stage =cfg.Stage;
			UIHelper.CalcSubActivityDataWithKingRoad(mData.ActivityId, mData.CfgId, stage, this.mSubActivityDatas);
			mLoopVerticalScrollRectList.totalCount = this.mSubActivityDatas.Count;
			mLoopVerticalScrollRectList.RefreshCells(refill);
		}

		/// <summary>
		/// Indices outside the list are skipped, so a cell with no matching data is left unbound.
		/// </summary>
		private void BindTaskUnitData(ActvTaskTemplate unit, int index)
		{
			if (index < 0 || index >= this.mSubActivityDatas.Count)
			{
				return;
			}

			unit.BindData(this.mSubActivityDatas[index]);
		}

		/// <summary>
		/// A refresh happens only when the changed sub-activity's score group equals the group
		/// being viewed. If the sub-activity has no config, scoreGroup is null, the comparison is
		/// false, and nothing refreshes.
		/// </summary>
		private void OnRefreshSubActivityUI(long activityId, int subActivityId)
		{
			if (activityId != this.mData.ActivityId)
			{
				return;
			}

			int? scoreGroup = CActvScoreGroup.I(subActivityId)?.ScoreGroup;
			int mCurScoreGroup = CActvScoreMulti.I(GroupID).ScoreGroup;
			if (mCurScoreGroup == scoreGroup)
			{
				RefreshAll();
			}
		}

		/// <summary>
		/// After a rank list is pulled, the cached self rank is shown if RankMeta has one for this
		/// activity and rank type.
		/// </summary>
		private void OnPullRankList(PullRankListAck ack)
		{
			if (G.Player.GetMeta<RankMeta>().GetSelfRank(RankType, this.mData.ActivityId, out int oldRank))
			{
				ShowSelfRank(oldRank);
			}
		}

		/// <summary>
		/// Acks with no key, or for another activity or rank type, are ignored. A missing slot data
		/// shows rank -1.
		/// </summary>
		private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
		{
			if (ack.key == null)
			{
				return;
			}

			if (ack.key.ID != mData.ActivityId || ack.key.rankType != RankType)//监听事件的的时候校验一遍
			{
				return;
			}

			int getSelfRank = ack.selfRankSlotItemData?.rank ?? -1;
			ShowSelfRank(getSelfRank);//刷新显示
		}


		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
			EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, this.OnGetSelfRankSlot, this);
			EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowActivityScoreTask(CActvScoreMulti.I(GroupID).TaskID);
		}

		/// <summary>
		/// Reads the selected stage from StageTabs. RankType falls back to 0 when the group has no
		/// config.
		/// </summary>
		public int GroupID => this.mStageTabs.Stage;

		private int RankType => CActvScoreMulti.I(GroupID)?.RankID ?? 0;

		}
	}
}
