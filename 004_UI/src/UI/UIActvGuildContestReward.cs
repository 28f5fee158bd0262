/*
 * Shows the reward preview window for a guild contest activity, with two tabs: rank-group rewards
 * and defeat-count rewards. OnLoad binds the prefab nodes and registers the binders for the scroll
 * lists and child groups. OnShown reads the activity ids and builds the sorted rank-group list. It
 * then picks the player's own group from the union star count and draws the first tab. RefreshView
 * and the previous and next handlers fill the shared lists (mRankRewardSlotIDs,
 * mHonorEndowItemDatas, mDefeatRewardList) before setting the list counts, because the bind
 * callbacks read those lists by index. The nested RankAwardTemplate and DefeatItem widgets each
 * own a horizontal item scroll.
 */
using GARBEZO;
using System;
using alteria;
using Logic;
using Utils;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GameCommon;
using GameCommon.Cfg;
using Framework;
using GameEvent;
using GameCommon.Endow;
using Game;
using Newtonsoft.Json;
using GARBEZO.UI;
using GARBEZO.Localization;
namespace UI
{
	[Identifier(-926028504)]
	[UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContestReward.prefab", "Window", UILabel.Window)]
	public class UIActvGuildContestReward : UIBase<UIActivityData>
	{
		/// <summary>
		/// Rank group ids taken from the CGvGRankBase config keys and sorted ascending in OnShown;
		/// mGroupIndex is a position in this list.
		/// </summary>
		List<int> mRankGroupIDs = new List<int>();
		/// <summary>
		/// Reward slot ids of the rank group on screen, rebuilt on each RefreshRankRewardView;
		/// BindRankAwardItemData reads it by child index.
		/// </summary>
		List<int> mRankRewardSlotIDs = new List<int>();
		/// <summary>
		/// Pairs of (defeat count, reward id), built from the flat DefeatReward config list.
		/// </summary>
		List<(int, int)> mDefeatRewardList = new List<(int, int)>();
		long mActivityId;
		int mActivityCfgId;
		int mContentID;
		/// <summary>
		/// 0 is the rank reward tab and 1 is the kill reward tab; RefreshView draws nothing for
		/// other values.
		/// </summary>
		int mViewIndex;
		int mGroupIndex;
		/// <summary>
		/// Stays 0 when no stage config is found for the player's star count.
		/// </summary>
		int mSelfRankGroupID;
		/// <summary>
		/// Replaced only when the shown group has HonorReward &gt; 0. Otherwise it keeps an earlier
		/// group's items, but the honor panel is hidden in that case.
		/// </summary>
		IReadOnlyList<EndowItemData> mHonorEndowItemDatas;

		#region AutoBindField
		protected GameObject mGoKillReward = null;
		protected GameObject mGoRankReward = null;
		protected GameObject mGoUIRankAwardTemplate = null;
		protected GameObject mGoTextCurrent = null;
		protected GameObject mGoHonorReward = null;
		protected GameObject mGoUIItemTemplateHonor = null;
		protected GameObject mGoReward1 = null;
		protected TabGroupController mTabGroup = null;
		protected ChildGroupController mChildGroupRankReward = null;
		protected GARBEZOText mTextKillRewardRule = null;
		protected GARBEZOImage mImageRankGroupIcon = null;
		protected GARBEZOText mTextRankStageTitle = null;
		protected LoopHorizontalScrollRect mLoopScrollHonorReward = null;
		protected LoopVerticalScrollRect mLoopScrollDefeatRewardContent = null;
		protected GameObject mBtnClose = null;
		protected GameObject mBtnPrevious = null;
		protected GameObject mBtnNext = null;
		protected GameObject mBtnHonorTips = null;
		protected GameObject mBtnInfo = null;
		/// <summary>
		/// Binds all nodes first, because the registrations below pass those fields to the tab
		/// group and scroll factories.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			mTabGroup.AddAnyButtonClickEvent(OnClickTab);
			mChildGroupRankReward.AddRefreshBarEvent<RankAwardTemplate>(BindRankAwardItemData);
			LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollHonorReward, mGoUIItemTemplateHonor, BindHonorItemData);
			LoopScrollFactory.Create<DefeatItem>(mLoopScrollDefeatRewardContent, mGoReward1, BindDefeatItemData);
		}

		#endregion

		#region 生命周期
		protected override void OnShown()
		{
			base.OnShown();
			mActivityId = Data.ActivityId;
			mActivityCfgId = Data.CfgId;
			mContentID = CActvOnline.I(mActivityCfgId).ContentID;
			mViewIndex = 0;
			mRankGroupIDs.Clear();
			// Sorting makes previous and next step through groups in ascending id order.
			mRankGroupIDs.AddRange(CGvGRankBase.Instance.Configs.Keys);
			mRankGroupIDs.Sort();
			mGroupIndex = 0;
			mSelfRankGroupID = 0;
			// Maps the player's union star count to a stage id and then to a stage config; that
			// stage's RankGroup is the player's own group.
			var gvGRankStage = CGvGRankStage.I(Utils.GvGUtils.GetGvGRankStageID(Logic.G.Player.GetMeta<Logic.UnionMeta>().GvGStarCount));
			if (gvGRankStage != null)
			{
				mSelfRankGroupID = gvGRankStage.RankGroup;
				// IndexOf gives -1 when the player's group is not among the config keys. The clamp
				// below then falls back to the first, lowest id.
				mGroupIndex = mRankGroupIDs.IndexOf(gvGRankStage.RankGroup);
				mGroupIndex = Mathf.Max(0, mGroupIndex);
			}
			RefreshView();
			// mViewIndex is already 0, so if this triggers OnClickTab for tab 0 it returns early
			// and the rank view is not rebuilt twice.
			mTabGroup.SwitchTab(0, true);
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
			base.UnregisterEvent();
			// Also drops any handlers this window registered with EventMgr, besides what the base
			// class removes.
			EventMgr.I.UnregisterEvent(this);
		}
		#endregion

		#region 成员方法

		void OnClickTab(int index)
		{
			// Clicking the tab already shown does nothing, which avoids a rebuild.
			if (mViewIndex == index)
			{
				return;
			}
			mViewIndex = index;
			RefreshView();
		}

		void RefreshView()
		{
			// Both panels are toggled before drawing, so only the chosen tab's panel is visible.
			mGoRankReward.SetActive(mViewIndex == 0);
			mGoKillReward.SetActive(mViewIndex == 1);
			switch (mViewIndex)
			{
				case 0:
					RefreshRankRewardView();
					break;
				case 1:
					RefreshKillRewardView();
					break;

			}
		}

		void RefreshRankRewardView()
		{
			// Requires at least one rank group config, since mGroupIndex indexes this list
			// directly.
			int rankGroupId = mRankGroupIDs[mGroupIndex];
			// The end buttons hide at the first and last group, even though the handlers below
			// also wrap around.
			mBtnPrevious.SetActive(rankGroupId != mRankGroupIDs[0]);
			mBtnNext.SetActive(rankGroupId != mRankGroupIDs[mRankGroupIDs.Count - 1]);
			// Shows the "current" label only while the group on screen is the player's own.
			mGoTextCurrent.SetActive(rankGroupId == mSelfRankGroupID);
			mRankRewardSlotIDs.Clear();
			// Hidden first, and shown again only if this group yields honor items.
			mGoHonorReward.SetActive(false);
			if (CGvGRankBase.I(rankGroupId) is { } rankBaseCfg)
			{
				mTextRankStageTitle.text = rankBaseCfg.RankStageName;
				UIHelper.SetImageWithDisplayKey(mImageRankGroupIcon, rankBaseCfg.DKRankIcon);
				// GroupInfos maps a rank group id to its list of reward slot ids; a group with no
				// entry shows no rows.
				if (CGvGRankReward.Instance.GroupInfos.TryGetValue(rankGroupId, out CListInt32InnerMessage cListInt32InnerMessage))
				{
					mRankRewardSlotIDs.AddRange(cListInt32InnerMessage.Vals);
				}
				if (rankBaseCfg.HonorReward > 0)
				{
					mHonorEndowItemDatas = EndowHelper.GetPreviewEndowItems(rankBaseCfg.HonorReward);
					// A null item list counts as 0, which keeps the honor panel hidden.
					var count = mHonorEndowItemDatas?.Count ?? 0;
					mGoHonorReward.SetActive(count > 0);
					mLoopScrollHonorReward.totalCount = count;
					mLoopScrollHonorReward.RefreshCells(true);
				}
			}
			// Sets the row count last, after mRankRewardSlotIDs is filled, because each row's
			// binder reads that list.
			mChildGroupRankReward.RefreshChildCount(mRankRewardSlotIDs.Count);
		}

		void RefreshKillRewardView()
		{
			mDefeatRewardList.Clear();
			if (CGVGBase.I(mContentID) is { } gvgBaseCfg)
			{
				// DefeatReward is read two values at a time as count and reward id. For example,
				// [100, 5001, 500, 5002] gives (100, 5001) and (500, 5002).
				for (int index = 0; index < gvgBaseCfg.DefeatReward.Count; index += 2)
				{
					int num = gvgBaseCfg.DefeatReward[index];
					int rewardId = gvgBaseCfg.DefeatReward[index + 1];
					mDefeatRewardList.Add((num, rewardId));
				}
				// A missing rule tip config leaves the text empty.
				mTextKillRewardRule.text = CRuleTips.I(gvgBaseCfg.KillRule)?.Content ?? string.Empty;
			}
			// When the base config is missing, the list stays cleared and the scroll shows zero
			// cells.
			mLoopScrollDefeatRewardContent.totalCount = mDefeatRewardList.Count;
			mLoopScrollDefeatRewardContent.RefreshCells();
		}

		void BindHonorItemData(UIItemTemplate model, int index)
		{
			// Bounds guard: the scroll is ignored if it asks for a cell beyond the honor item
			// list.
			if (index >= mHonorEndowItemDatas.Count || index < 0)
			{
				return;
			}
			model.ItemUnitView.Refresh(mHonorEndowItemDatas[index]);
		}

		void BindRankAwardItemData(int index, RankAwardTemplate model)
		{
			// The index runs below the count passed to RefreshChildCount, which is this list's
			// size.
			model.SetData(mRankRewardSlotIDs[index]);
		}

		void BindDefeatItemData(DefeatItem model, int index)
		{
			model.SetData(mDefeatRewardList[index].Item1, mDefeatRewardList[index].Item2);
		}

		void OnBtnPreviousTrigger(GameObject go, PointerEventData data)
		{
			// Wraps from the first group to the last. For example, with 3 groups, index 0 goes to
			// 2.
			mGroupIndex--;
			if (mGroupIndex < 0)
			{
				mGroupIndex = mRankGroupIDs.Count - 1;
			}
			RefreshRankRewardView();
		}

		void OnBtnNextTrigger(GameObject go, PointerEventData data)
		{
			// Wraps from the last group back to index 0.
			mGroupIndex++;
			if (mGroupIndex >= mRankGroupIDs.Count)
			{
				mGroupIndex = 0;
			}
			RefreshRankRewardView();
		}

		void OnBtnHonorTipsTrigger(GameObject go, PointerEventData data)
		{
			// Opens a bubble tip with the localized key Text_GvG_HonorRewardTips, anchored to the
			// honor tips button.
			UIHelper.ShowUIBubbleTip(string.Empty, "Text_GvG_HonorRewardTips", ArrowDir.Auto, mBtnHonorTips.transform as RectTransform, null, "");
		}

		void OnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			if (CGVGBase.I(mContentID) is { } cCGVGBaseCfg)
			{
				// Opens the same KillRule tip that fills the kill reward rule text.
				UIHelper.ShowRuleTips(cCGVGBaseCfg.KillRule);
			}
		}

		void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		void OnAutoLoad()
		{
			// Each path is relative to the window root and must match the prefab given in
			// UIDescribe.
			mGoKillReward = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/KillReward");
			mGoRankReward = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankReward");
			mGoUIRankAwardTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankReward/Reward/RankList/Viewport/Content/ItemList/UIRankAwardTemplate");
			mGoTextCurrent = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankReward/RankGroup/TextCurrent");
			mGoHonorReward = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankReward/Reward/RankList/Viewport/Content/HonorReward");
			mGoUIItemTemplateHonor = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/RankReward/Reward/RankList/Viewport/Content/HonorReward/HonorRewardList/Viewport/UIItemTemplate");
			mGoReward1 = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/KillReward/DefeatRewardList/Viewport/Reward1");
			mTabGroup = GARBEZO.GameObjectExtensions.GetComponent<TabGroupController>(GameObject, "Root/Animation/Tabs/tabs");
			mChildGroupRankReward = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Root/Animation/RankReward/Reward/RankList/Viewport/Content/ItemList/Content");
			mTextKillRewardRule = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/KillReward/RuleDesc/txt_result");
			mImageRankGroupIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/RankReward/RankGroup/RankGroupIcon");
			mTextRankStageTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/RankReward/RankGroup/RankStageTitle");
			mLoopScrollHonorReward = GARBEZO.GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(GameObject, "Root/Animation/RankReward/Reward/RankList/Viewport/Content/HonorReward/HonorRewardList");
			mLoopScrollDefeatRewardContent = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "Root/Animation/KillReward/DefeatRewardList");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnClose", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/RankReward/RankGroup/BtnSwitch/BtnPrevious", OnBtnPreviousTrigger, out mBtnPrevious);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/RankReward/RankGroup/BtnSwitch/BtnNext", OnBtnNextTrigger, out mBtnNext);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/RankReward/Reward/RankList/Viewport/Content/HonorReward/BtnTips", OnBtnHonorTipsTrigger, out mBtnHonorTips);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/KillReward/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
		}
		#endregion

		#region 内部组件
		/// <summary>
		/// One row per reward slot: the rank range, the star reward and a horizontal scroll of
		/// reward items.
		/// </summary>
		[UINodeDescribe(typeof(UIActvGuildContestReward), "Root/Animation/RankReward/Reward/RankList/Viewport/Content/ItemList/UIRankAwardTemplate")]
		class RankAwardTemplate : UIWidget
		{
			int mRankRewardSlotID;
			IReadOnlyList<EndowItemData> mEndowItemDatas;

			#region AutoBindField
			GameObject mGoUIItemTemplate = null;
			GARBEZOText mTextOrder = null;
			LoopHorizontalScrollRect mLoopScrollRankReward = null;
			GARBEZOText mTextRewardStar = null;
			public GameObject GoUIItemTemplate
			{
				get
				{
					return mGoUIItemTemplate;
				}
			}

			public GARBEZOText TextOrder
			{
				get
				{
					return mTextOrder;
				}
			}

			public LoopHorizontalScrollRect LoopScrollRankReward
			{
				get
				{
					return mLoopScrollRankReward;
				}
			}

			public GARBEZOText TextRewardStar
			{
				get
				{
					return mTextRewardStar;
				}
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRankReward, mGoUIItemTemplate, BindItemDate);
			}

			#endregion

			protected override void RegisterEvent()
			{
				base.RegisterEvent();
			}

			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}

			/// <summary>
			/// Called by the parent's child group binder each time a row is reused for another
			/// slot.
			/// </summary>
			public void SetData(int rankRewardSlotID)
			{
				mRankRewardSlotID = rankRewardSlotID;
				RefreshView();
			}

			void RefreshView()
			{
				if (CGvGRankReward.I(mRankRewardSlotID) is { } rankCfg)
				{
					mTextRewardStar.text = $"{rankCfg.RewardStar}";
					// A single rank shows as one number, for example "3"; a range shows as "4-10".
					mTextOrder.text = rankCfg.RankSlotBegin == rankCfg.RankSlotEnd ? $"{rankCfg.RankSlotBegin}" : $"{rankCfg.RankSlotBegin}-{rankCfg.RankSlotEnd}";
					mEndowItemDatas = EndowHelper.GetPreviewEndowItems(rankCfg.RewardID);
				}
				// If the slot config is missing, the items from the previous SetData stay in
				// mEndowItemDatas and are shown again.
				mLoopScrollRankReward.totalCount = mEndowItemDatas?.Count ?? 0;
				mLoopScrollRankReward.RefreshCells(true);
			}

			void BindItemDate(UIItemTemplate model, int index)
			{
				// Same bounds guard as the honor list, against stray cell indices.
				if (index >= mEndowItemDatas.Count || index < 0)
				{
					return;
				}
				model.ItemUnitView.Refresh(mEndowItemDatas[index]);
			}

			public RankAwardTemplate()
			{
			}

			/// <summary>
			/// Wraps an existing GameObject. The parameterless constructor leaves GameObject to be
			/// set by the UI framework.
			/// </summary>
			public RankAwardTemplate(GameObject go)
			{
				this.GameObject = go;
			}

			/// <summary>
			/// Paths are relative to this row's own GameObject (mGo), not the window root.
			/// </summary>
			void OnAutoLoad()
			{
				mGoUIItemTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "RewardList/View/UIItemTemplate");
				mTextOrder = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt_order");
				mLoopScrollRankReward = GARBEZO.GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(mGo, "RewardList");
				mTextRewardStar = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "StarReward/RewardStar");
			}
		}

		/// <summary>
		/// One entry of the kill reward list: a defeat-count title and a horizontal scroll of that
		/// tier's reward items.
		/// </summary>
		[UINodeDescribe(typeof(UIActvGuildContestReward), "Root/Animation/KillReward/DefeatRewardList/Viewport/Reward1")]
		class DefeatItem : UIWidget
		{
			int mNum;
			IReadOnlyList<EndowItemData> mEndowItemDatas;

			#region AutoBindField
			GameObject mGoUIItemTemplateKillReward1 = null;
			LoopHorizontalScrollRect mLoopScrollRewardList = null;
			GARBEZOText mTextDefeatTitle = null;
			public GameObject GoUIItemTemplateKillReward1
			{
				get
				{
					return mGoUIItemTemplateKillReward1;
				}
			}

			public LoopHorizontalScrollRect LoopScrollRewardList
			{
				get
				{
					return mLoopScrollRewardList;
				}
			}

			public GARBEZOText TextDefeatTitle
			{
				get
				{
					return mTextDefeatTitle;
				}
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollRewardList, mGoUIItemTemplateKillReward1, BindRewardItemData);
			}

			#endregion

			protected override void RegisterEvent()
			{
				base.RegisterEvent();
			}

			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}

			public void SetData(int num, int rewardID)
			{
				// Rows can be reused while inactive, so the row is shown before its data is set.
				if (!IsActive)
				{
					Show();
				}
				mNum = num;
				// The items are resolved once here; Refresh only reads them.
				mEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardID);
				Refresh();
			}

			void Refresh()
			{
				// The count passes through UIHelper.ThreeDigitsCommaSeparated and is then inserted
				// into the localized Text_GvG_DefeatDesc format.
				mTextDefeatTitle.text = LocalizationMgr.Format("Text_GvG_DefeatDesc", UIHelper.ThreeDigitsCommaSeparated(mNum));
				// Assumes GetPreviewEndowItems returned a non-null list, since Count is read
				// without a null check.
				mLoopScrollRewardList.totalCount = mEndowItemDatas.Count;
				mLoopScrollRewardList.RefreshCells();
			}

			void BindRewardItemData(UIItemTemplate model, int index)
			{
				// No bounds check here; this relies on totalCount being set from this same list in
				// Refresh.
				model.ItemUnitView.Refresh(mEndowItemDatas[index]);
			}

			public DefeatItem()
			{
			}

			public DefeatItem(GameObject go)
			{
				this.GameObject = go;
			}

			void OnAutoLoad()
			{
				// Paths are relative to this row's own GameObject.
				mGoUIItemTemplateKillReward1 = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "LoopRewardList/Viewport/UIItemTemplate");
				mLoopScrollRewardList = GARBEZO.GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(mGo, "LoopRewardList");
				mTextDefeatTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "BG/txt_title");
			}
		}

		#endregion
	}
}
