/*
 * Window for hero affection with two tabbed views: a total-favor page that lists tiered
 * total-favor rewards and all owned heroes sorted by favor level, and a backstory page for the
 * hero whose config ID comes in the window data. OnLoad wires the main tab group, the two loop
 * scroll lists and the story tab group, and OnShown attaches red points to the two main tabs and
 * forces view 0. Both views read their state from the player's HeroMeta on each refresh. The gift,
 * total-reward and story-reward events re-run the matching refresh, so the window follows claims
 * made inside or outside it. The nested RewardUnit, HeroFavorAllUnit and StoryTab widgets each
 * render a single cell.
 */
using System;
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine.EventSystems;
using GameCommon.Hero;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	/// <summary>
	/// 好感度总界面
	/// </summary>
	[Identifier(-575392794)]
	[UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroFavorAll.prefab", "Window", UILabel.None)]
	public class UIHeroFavorAll : UIBase<UIHeroFavorAllData>
	{
		protected GameObject mGoFavorAll;
		protected GameObject mGoBackStory;
		protected GameObject mGoRewardUnit;
		protected GameObject mGoHeroFavorAllUnit;
		protected GameObject mGoBottom;
		protected GameObject mGoStoryTab;
		protected TabGroupController mTabGroup;
		protected LoopHorizontalScrollRect mLoopScrollReward;
		protected GARBEZOText mTextFavorValue;
		protected LoopVerticalScrollRect mLoopScrollHero;
		protected GARBEZOText mTextStoryDesc;
		protected TabGroupController mTabGroupStory;
		protected GARBEZOText mTextStoryRwdNum;
		protected GameObject mBtnInfo;
		protected GameObject mBtnClose;
		protected GameObject mBtnClaim;
		/// <summary>
		/// Total-favor reward IDs from MinID to MaxID of CHeroFavorAll, in ascending order; a cell
		/// index in the reward list maps straight into this list.
		/// </summary>
		private List<int> mIDs = new List<int>();
		/// <summary>
		/// Config IDs of owned heroes, sorted by descending favor level; drives the vertical hero
		/// list.
		/// </summary>
		private List<int> mHeroCfgIDs = new List<int>();
		/// <summary>
		/// Unlock favor levels of the stories, in config order; a story tab's index maps into this
		/// list, and ButtonCheckStory, ShowStory and the claim handler all read it by that index.
		/// </summary>
		private List<int> mStoryIDs = new List<int>();
		/// <summary>
		/// Maps an unlock level to its story text and reward count; a level repeated in config
		/// keeps its last entry.
		/// </summary>
		private SortedDictionary<int, (string, int)> mDictLevelStory = new SortedDictionary<int, (string, int)>();
		/// <summary>
		/// Main tab objects keyed by tab index, filled by InitTagBarFunc; OnShown reads keys 0 and
		/// 1 with the indexer, so both must be present by then or it throws KeyNotFoundException.
		/// </summary>
		private Dictionary<int, GameObject> mRedPoints = new Dictionary<int, GameObject>();
		/// <summary>
		/// Current view, 0 for total favor and 1 for backstory.
		/// </summary>
		private int mView;

		private void OnAutoLoad()
		{
			mGoFavorAll = GameObject.FindByFullPath("Root/Content/FavorAll");
			mGoBackStory = GameObject.FindByFullPath("Root/Content/BackStory");
			mGoRewardUnit = GameObject.FindByFullPath("Root/Content/FavorAll/TopBox/LoopReward/Viewpoint/Content/RewardUnit");
			mGoHeroFavorAllUnit = GameObject.FindByFullPath("Root/Content/FavorAll/LoopVer/Viewpoint/Content/HeroFavorAllUnit");
			mGoBottom = GameObject.FindByFullPath("Root/Content/BackStory/Bottom");
			mGoStoryTab = GameObject.FindByFullPath("Root/Content/BackStory/FloatDesc/StoryTabGroup/StoryTab");
			mTabGroup = GameObject.GetComponent<TabGroupController>("Root/Content/tab_group");
			mLoopScrollReward = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Content/FavorAll/TopBox/LoopReward");
			mTextFavorValue = GameObject.GetComponent<GARBEZOText>("Root/Content/FavorAll/TopBox/FavorNum/Num");
			mLoopScrollHero = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/FavorAll/LoopVer");
			mTextStoryDesc = GameObject.GetComponent<GARBEZOText>("Root/Content/BackStory/FloatDesc/BG/ScrollRect/ViewPort/Content/desc");
			mTabGroupStory = GameObject.GetComponent<TabGroupController>("Root/Content/BackStory/FloatDesc/StoryTabGroup");
			mTextStoryRwdNum = GameObject.GetComponent<GARBEZOText>("Root/Content/BackStory/Bottom/Reward/text_num");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/Info", OnBtnInfoTrigger, out mBtnInfo);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/Bottom/btn_close", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/BackStory/Bottom/Btn_claim/UIBtnUse", OnBtnClaimTrigger, out mBtnClaim);
		}

		protected override void OnLoad()
		{
			// Node lookup comes first because the handlers wired below use the fields it fills;
			// the tab group's init event then stores each tab object into mRedPoints for OnShown.
			OnAutoLoad();
			mTabGroup.AddAnyButtonClickEvent(OnClickTab);
			mTabGroup.AddInitItemEvent(InitTagBarFunc);
			LoopScrollFactory.Create<RewardUnit>(mLoopScrollReward, mGoRewardUnit, BindRewardUnitData, WidgetContainer);
			LoopScrollFactory.Create<HeroFavorAllUnit>(mLoopScrollHero, mGoHeroFavorAllUnit, BindHeroFavorAllUnitData, WidgetContainer);
			mTabGroupStory.AddRefreshBarEvent<StoryTab>(RefreshStoryTab);
			mTabGroupStory.AddAnyButtonCheckEvent(ButtonStyle.Lock, ButtonCheckStory);
			mTabGroupStory.AddAnyButtonClickEvent(OnClickStoryTab);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// Each showing starts on the total-favor view; selectIndex resolves to 0 here.
			mView = 0;
			List<int> views = new List<int> { 0, 1 };
			int selectIndex = views.IndexOf(0);
			GameObject point = mRedPoints[0].FindByFullPath("Normal");
			if (point != null)
			{
				RedPointComponentHelper.AddRedPoint(point, Red.RedPointType.HeroGiftTotalFavor, redPointMode: Red.RedPointMode.Point);
			}
			GameObject pointSel = mRedPoints[0].FindByFullPath("Select");
			if (pointSel != null)
			{
				RedPointComponentHelper.AddRedPoint(pointSel, Red.RedPointType.HeroGiftTotalFavor, redPointMode: Red.RedPointMode.Point);
			}
			GameObject point1 = mRedPoints[1].FindByFullPath("Normal");
			if (point1 != null)
			{
				RedPointComponentHelper.AddRedPoint(point1, Red.RedPointType.HeroStory, Data.HeroCfgID, redPointMode: Red.RedPointMode.Point);
			}
			GameObject pointSel1 = mRedPoints[1].FindByFullPath("Select");
			if (pointSel1 != null)
			{
				RedPointComponentHelper.AddRedPoint(pointSel1, Red.RedPointType.HeroStory, Data.HeroCfgID, redPointMode: Red.RedPointMode.Point);
			}
			// ignoreCheck is true because mView was just set to 0, so the equality guard in
			// ChangeView would otherwise skip the first refresh.
			mTabGroup.SwitchTab(selectIndex, true);
			ChangeView(mView, true);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Each result event triggers a refresh; UnregisterEvent removes every handler
			// registered with this owner in one call.
			EventMgr.I.RegisterEvent<ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
			EventMgr.I.RegisterEvent<int>(TEventType.HeroTotalFavorLevelReward, OnHeroTotalFavorLevelReward, this);
			EventMgr.I.RegisterEvent<int, int>(TEventType.HeroStoryReward, OnHeroStoryReward, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
		{
			// A true ErrorCode means success, matching the claim handlers that show tips on false;
			// only then is the favor view rebuilt.
			if (errorCode)
			{
				RefreshAllFavorView();
			}
		}

		private void OnHeroTotalFavorLevelReward(int totalFavorLevel)
		{
			RefreshAllFavorView();
		}

		private void OnHeroStoryReward(int heroCfgID, int favorLevel)
		{
			// Story rewards of other heroes leave this window alone.
			if (Data.HeroCfgID != heroCfgID)
			{
				return;
			}
			ShowStory();
		}

		private void InitTagBarFunc(int index, GameObject obj)
		{
			// Tabs 0 and 1 later get red points for total favor and for this hero's story in
			// OnShown.
			mRedPoints[index] = obj;
		}

		private void OnClickTab(int index)
		{
			switch (index)
			{
				case 0:
					ChangeView(0, false);
					break;
				case 1:
					ChangeView(1, false);
					break;
				default:
					break;
			}
		}

		private void ChangeView(int view, bool ignoreCheck = false)
		{
			// Repeated clicks on the active tab do nothing unless the caller forces a refresh;
			// mView only changes for known views, so an unknown value leaves the page as it is.
			if (!ignoreCheck && mView == view)
			{
				return;
			}
			switch (view)
			{
				case 0:
					mView = view;
					mGoFavorAll.SetActive(true);
					mGoBackStory.SetActive(false);
					// refill true makes the hero list rebuild its cells instead of updating them
					// in place.
					RefreshAllFavorView(true);
					break;
				case 1:
					mView = view;
					mGoFavorAll.SetActive(false);
					mGoBackStory.SetActive(true);
					RefreshStoryView();
					break;
				default:
					break;
			}
		}

		private void RefreshAllFavorView(bool refill = false)
		{
			HeroMeta meta = G.Player.GetMeta<HeroMeta>();
			mTextFavorValue.text = $"{meta.TotalFavorLevel}";
			// Starts as the highest reward ID reached; the loop lowers it to the first smaller ID
			// whose reward is unclaimed, so the list scrolls to the earliest pending reward.
			// Example: IDs 1 to 10, reached 6, IDs 1 to 3 claimed, ends at 4.
			int maxCfgFavorLevel = HeroUtils.GetTotalCfgFavorLevel(meta.TotalFavorLevel);
			mIDs.Clear();
			for (int id = CHeroFavorAll.Instance.MinID; id <= CHeroFavorAll.Instance.MaxID; ++id)
			{
				mIDs.Add(id);
				var isGain = meta.IsGainHeroTotalFavorLevelReward(id);
				if (id < maxCfgFavorLevel && !isGain)
				{
					maxCfgFavorLevel = id;
				}
			}
			mLoopScrollReward.totalCount = mIDs.Count;
			// With 4 at index 3 the list starts at index 2, leaving one earlier cell visible; an
			// ID missing from the list gives -1 and clamps to 0, and the bound of count minus 3
			// keeps the start at least three cells before the end.
			int index = mIDs.IndexOf(maxCfgFavorLevel);
			mLoopScrollReward.RefreshCells(Math.Clamp(index - 1, 0, mIDs.Count - 3));
			mHeroCfgIDs.Clear();
			// Favor levels are captured once so the sort comparer needs no HeroMeta lookups;
			// heroes for which GetHeroWithID returns null are left out.
			var heroFavorLevelDict = new Dictionary<int, int>();
			foreach (long heroID in meta.EnumerateHeroIDs())
			{
				var heroData = meta.GetHeroWithID(heroID);
				if (heroData != null)
				{
					mHeroCfgIDs.Add(heroData.cfgID);
					heroFavorLevelDict[heroData.cfgID] = heroData.favorLevel;
				}
			}
			// Descending favor level; List.Sort is unstable, so heroes with equal levels have no
			// fixed order. The 0 branch only covers IDs without a captured level, which the loop
			// above never adds.
			mHeroCfgIDs.Sort((a, b) =>
			{
				if (!heroFavorLevelDict.TryGetValue(a, out var favorLevelA) || 
					!heroFavorLevelDict.TryGetValue(b, out var favorLevelB))
				{
					return 0;
				}
				return favorLevelB.CompareTo(favorLevelA);
			});
			mLoopScrollHero.totalCount = mHeroCfgIDs.Count;
			mLoopScrollHero.RefreshCells(refill);
		}

		private void RefreshStoryTab(int index, StoryTab model)
		{
			model.Refresh(index);
		}

		/// <summary>
		/// Lock check for story tabs: a tab opens only when this hero's favor level reaches the
		/// tab's unlock level. Empty input, an index past mStoryIDs or a missing hero all lock, and
		/// with tips set a level shortfall also pops the unlock-level hint.
		/// </summary>
		private bool ButtonCheckStory(List<int> index, bool tips)
		{
			if (index == null || index.Count <= 0)
			{
				return false;
			}
			int idx = index[0];
			if (idx >= mStoryIDs.Count)
			{
				return false;
			}
			int needLevel = mStoryIDs[idx];
			var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.HeroCfgID);
			if (heroData == null)
			{
				return false;
			}
			if (heroData.favorLevel < needLevel)
			{
				if (tips)
				{
					UIHelper.PopTips(LocalizationMgr.Format("Text_Hero_Favor_Unlock_Tip", needLevel));
				}
				return false;
			}
			return true;
		}

		private void OnClickStoryTab(int index)
		{
			ShowStory();
		}

		private void RefreshStoryView()
		{
			// Rebuilds the story list from HeroStoryUnlock. Entry i takes Story, Story2 or Story3
			// for i from 0 to 2 and empty text beyond, and its reward count comes from
			// HeroStoryReward at the same index, so that list must be at least as long. A missing
			// hero config leaves the previous lists untouched.
			var cfg = CHero.I(Data.HeroCfgID);
			if (cfg == null)
			{
				return;
			}
			mStoryIDs.Clear();
			mDictLevelStory.Clear();
			for (int i = 0; i < CConstCfg.Instance.HeroStoryUnlock.Count; i++)
			{
				int level = CConstCfg.Instance.HeroStoryUnlock[i];
				string desc = i switch
				{
					0 => cfg.Story,
					1 => cfg.Story2,
					2 => cfg.Story3,
					_ => string.Empty
				};
				int rewardNum = CConstCfg.Instance.HeroStoryReward[i];
				mDictLevelStory[level] = (desc, rewardNum);
				mStoryIDs.Add(level);
			}
			// The tab count follows the list, then the first tab is force-selected before
			// ShowStory reads the active index.
			mTabGroupStory.RefreshChildCount(mStoryIDs.Count);
			mTabGroupStory.SwitchTab(0, true);
			ShowStory();
		}

		private void ShowStory()
		{
			// Text is cleared and the claim bar hidden first, so any early return below leaves an
			// empty page with nothing to claim.
			mTextStoryDesc.text = string.Empty;
			mGoBottom.SetActive(false);
			int index = mTabGroupStory.ActivaIndexGet();
			if (index == -1)
			{
				return;
			}
			if (index >= mStoryIDs.Count)
			{
				return;
			}
			int storyLevel = mStoryIDs[index];
			if (!mDictLevelStory.TryGetValue(mStoryIDs[index], out var storyData))
			{
				return;
			}
			mTextStoryDesc.text = storyData.Item1;
			mTextStoryRwdNum.text = $"x{storyData.Item2}";
			var meta = G.Player.GetMeta<HeroMeta>();
			var heroData = meta.GetHeroWithCfgID(Data.HeroCfgID);
			// The claim bar shows only when the hero's favor level has reached this story's level
			// and its reward is not yet taken; the HeroStoryReward event then runs ShowStory again
			// to hide it.
			if (heroData != null && heroData.favorLevel >= storyLevel &&
				!meta.IsGainHeroStoryReward(Data.HeroCfgID, storyLevel))
			{
				mGoBottom.SetActive(true);
			}
		}

		private void BindRewardUnitData(RewardUnit model, int index)
		{
			// mIDs is filled before totalCount is set, so every cell index has an entry.
			int favorAllID = mIDs[index];
			model.Refresh(favorAllID);
		}

		private void BindHeroFavorAllUnitData(HeroFavorAllUnit model, int index)
		{
			int cfgID = mHeroCfgIDs[index];
			model.Refresh(cfgID);
		}

		private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIAttributeAll>(new UIAttributeAllData { attrType = AttrType.TotalFavor });
		}

		private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
		{
			int index = mTabGroupStory.ActivaIndexGet();
			if (index == -1)
			{
				return;
			}
			if (index >= mStoryIDs.Count)
			{
				return;
			}
			int storyLevel = mStoryIDs[index];
			// Claims the reward of the story on the active tab; success comes back through the
			// HeroStoryReward event, and only a failure is shown here.
			ErrorCode errorCode = G.Player.GetMeta<HeroMeta>().GainHeroStoryReward(Data.HeroCfgID, storyLevel);
			if (!errorCode)
			{
				UIHelper.PopErrCodeTips(errorCode);
			}
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Hero list cell with name, head icon and favor level; Refresh keeps the previous contents
		/// when the hero or its config is missing.
		/// </summary>
		private class HeroFavorAllUnit : UIWidget
		{
			private GARBEZOText mTextHeroName;
			private GARBEZOImage mImageHeroIcon;
			private GARBEZOText mTextHeroLevel;

			public HeroFavorAllUnit() { }

			public HeroFavorAllUnit(GameObject go) => GameObject = go;

			public GARBEZOText TextHeroName => mTextHeroName;
			public GARBEZOImage ImageHeroIcon => mImageHeroIcon;
			public GARBEZOText TextHeroLevel => mTextHeroLevel;

			private void OnAutoLoad()
			{
				mTextHeroName = mGo.GetComponent<GARBEZOText>("text_title");
				mImageHeroIcon = mGo.GetComponent<GARBEZOImage>("iconbg/icon");
				mTextHeroLevel = mGo.GetComponent<GARBEZOText>("text_num");
			}

			protected override void OnLoad() => OnAutoLoad();

			public void Refresh(int heroCfgID)
			{
				var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroCfgID);
				if (heroData == null)
				{
					return;
				}
				var cfg = CHero.I(heroCfgID);
				if (cfg == null)
				{
					return;
				}
				mTextHeroName.text = cfg.Name;
				mTextHeroLevel.text = LocalizationMgr.Format("Text_HeroFavor_Level", heroData.favorLevel);
				UIHelper.SetImageWithDisplayKey(mImageHeroIcon, cfg.DKHeadIcon);
			}
		}

		/// <summary>
		/// Reward tier cell: shows the tier's total-favor level, a progress bar toward it and one
		/// of three state buttons.
		/// </summary>
		private class RewardUnit : UIWidget
		{
			private GARBEZOText mTextUnitLevel;
			private Slider mUnitSlider;
			private GameObject mBtnStateUnclaimed;
			private GameObject mBtnStateClaimable;
			private GameObject mBtnStateClaimed;
			private const int INVALID_ID = -1;
			/// <summary>
			/// Stays INVALID_ID until a Refresh finds the config; GetAffixDesc then yields empty
			/// text.
			/// </summary>
			private int mFavorAllID = INVALID_ID;

			public RewardUnit() { }

			public RewardUnit(GameObject go) => GameObject = go;

			public GARBEZOText TextUnitLevel => mTextUnitLevel;

			public Slider UnitSlider => mUnitSlider;

			public GameObject BtnStateUnclaimed => mBtnStateUnclaimed;

			public GameObject BtnStateClaimable => mBtnStateClaimable;

			public GameObject BtnStateClaimed => mBtnStateClaimed;

			private void OnAutoLoad()
			{
				mTextUnitLevel = mGo.GetComponent<GARBEZOText>("State/Level");
				mUnitSlider = mGo.GetComponent<Slider>("Slider");
				mBtnStateUnclaimed = mGo.FindByFullPath("State/StateUnclaimed");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnStateUnclaimed, OnBtnStateUnclaimedTrigger, false);
				mBtnStateClaimable = mGo.FindByFullPath("State/StateClaimable");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnStateClaimable, OnBtnStateClaimableTrigger, false);
				mBtnStateClaimed = mGo.FindByFullPath("State/StateClaimed");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnStateClaimed, OnBtnStateClaimedTrigger, false);
			}

			protected override void OnLoad() => OnAutoLoad();

			public void Refresh(int favorAllID)
			{
				var cfg = CHeroFavorAll.I(favorAllID);
				if (cfg == null)
				{
					mFavorAllID = INVALID_ID;
					return;
				}
				mFavorAllID = favorAllID;
				// All three states are hidden first so that exactly one is shown below: claimed or
				// claimable for tiers up to the reached ID, unclaimed beyond it.
				mBtnStateUnclaimed.SetActive(false);
				mBtnStateClaimable.SetActive(false);
				mBtnStateClaimed.SetActive(false);
				mTextUnitLevel.text = $"{cfg.AllFavorLevel}";
				var meta = G.Player.GetMeta<HeroMeta>();
				int maxCfgFavorLevel = HeroUtils.GetTotalCfgFavorLevel(meta.TotalFavorLevel);
				if (maxCfgFavorLevel >= favorAllID)
				{
					if (meta.IsGainHeroTotalFavorLevelReward(favorAllID))
					{
						mBtnStateClaimed.SetActive(true);
					}
					else
					{
						mBtnStateClaimable.SetActive(true);
					}
				}
				else
				{
					mBtnStateUnclaimed.SetActive(true);
				}
				// At the top total level every bar is full.
				if (HeroUtils.IsMaxTotalFavorLevel(meta.TotalFavorLevel))
				{
					mUnitSlider.value = 1;
					return;
				}
				// Only the tier right after the reached one shows partial progress; later tiers
				// stay empty and earlier ones full. Example: reached tier needs 20, next tier 30,
				// total level 25, giving 0.5. Without a config for the reached tier the base is 0.
				int nextLevel = maxCfgFavorLevel + 1;
				if (nextLevel < favorAllID)
				{
					mUnitSlider.value = 0;
				} 
				else if (nextLevel == favorAllID)
				{
					int favorAllLevel = 0;
					CHeroFavorAllCfg preCfg = CHeroFavorAll.I(maxCfgFavorLevel);
					if (preCfg != null)
					{
						favorAllLevel = preCfg.AllFavorLevel;
					}
					CHeroFavorAllCfg nextCfg = CHeroFavorAll.I(maxCfgFavorLevel + 1);
					if (nextCfg != null)
					{
						mUnitSlider.value = (float)(meta.TotalFavorLevel - favorAllLevel) / (nextCfg.AllFavorLevel - favorAllLevel);
					}
				}
				else
				{
					mUnitSlider.value = 1;
				}
			}

			private void OnBtnStateUnclaimedTrigger(GameObject go, PointerEventData data)
			{
				// The unclaimed and claimed states show the tier's attribute bonus as a bubble;
				// with no config the tap does nothing.
				string desc = GetAffixDesc();
				if (string.IsNullOrEmpty(desc))
				{
					return;
				}
				UIHelper.ShowUIBubbleTip(null, desc, ArrowDir.Down, mBtnStateUnclaimed.transform as RectTransform);
			}

			private void OnBtnStateClaimableTrigger(GameObject go, PointerEventData data)
			{
				// Success is left to the HeroTotalFavorLevelReward event, which rebuilds the whole
				// favor view.
				ErrorCode errorCode = G.Player.GetMeta<HeroMeta>().GainHeroTotalFavorLevelReward(mFavorAllID);
				if (!errorCode)
				{
					UIHelper.PopErrCodeTips(errorCode);
				}
			}

			private void OnBtnStateClaimedTrigger(GameObject go, PointerEventData data)
			{
				string desc = GetAffixDesc();
				if (string.IsNullOrEmpty(desc))
				{
					return;
				}
				UIHelper.ShowUIBubbleTip(null, desc, ArrowDir.Down, mBtnStateClaimed.transform as RectTransform);
			}

			private string GetAffixDesc()
			{
				string desc = string.Empty;
				var cfg = CHeroFavorAll.I(mFavorAllID);
				if (cfg != null)
				{
					// Localized affix name and formatted value, joined by a space.
					string name = LocalizationMgr.Get(UIHelper.GetAffixName(cfg.PropID));
					string value = UIHelper.GetAffixShowVal(cfg.PropID, cfg.PropVal, true);
					desc = name + " " + value;
				}
				return desc;
			}
		}

		/// <summary>
		/// Story tab label showing its one-based position.
		/// </summary>
		private class StoryTab : UIWidget
		{
			private GARBEZOText mTextIndex;

			public StoryTab() { }

			public StoryTab(GameObject go) => GameObject = go;

			public GARBEZOText TextIndex => mTextIndex;

			private void OnAutoLoad()
			{
				mTextIndex = mGo.GetComponent<GARBEZOText>("Text");
			}

			protected override void OnLoad() => OnAutoLoad();

			public void Refresh(int index)
			{
				mTextIndex.text = $"{index + 1}";
			}
		}
	}
}
