/*
 * Shows a grid puzzle activity window. On show it reads the activity ids from Data and builds,
 * from the puzzle configs, the grid of square ids plus the row, column and final reward ids.
 * RefreshView then draws everything from the player's activity state. The child groups call the
 * Bind methods per index, which hand ids to the nested SquareItem and RewardItem widgets; those
 * widgets read progress from ActivityMeta themselves and send claim requests on click. PrefixData
 * runs once per show, while events for this activity id can rerun RefreshView many times over the
 * lists PrefixData filled.
 */
using System;
using System.Collections.Generic;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using Logic;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using alteria;
using GARBEZO;
using GameEvent;

namespace UI
{
	/// <summary>
	/// 解谜类活动
	/// </summary>
	[Identifier(-1209771231)]
	[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvPuzzle.prefab", "Window", UILabel.Actv)]
	public class UIActvPuzzle : UIBase<UIActivityData>
	{
		/// <summary>
		/// 活动Id
		/// </summary>
		private long mActivityId;

		/// <summary>
		/// 活动ID
		/// </summary>
		private int mActivityCfgId;

		/// <summary>
		/// 子活动内容Id
		/// </summary>
		private int mContentID;

		/// <summary>
		/// 礼包
		/// </summary>
		private UIBtnGift mUIBtnGift;

		/// <summary>
		/// 道具
		/// </summary>
		private UIBtnProperty mUIBtnProperty;

		/// <summary>
		/// 每日礼包
		/// </summary>
		private DailyGift mDailyGift;

		/// <summary>
		/// 方块列表
		/// </summary>
		private List<int> mSquareIDs = new List<int>();

		/// <summary>
		/// 横向奖励展示
		/// </summary>
		private List<int> mHorRewardIDs = new List<int>();

		/// <summary>
		/// 竖向奖励展示
		/// </summary>
		private List<int> mVerRewardIDs = new List<int>();

		/// <summary>
		/// 最终奖励
		/// </summary>
		private int mSuperRewardID;

		/// <summary>
		/// 最终奖品
		/// </summary>
		private IReadOnlyList<alteria.EndowItemData> mEndowItemDatas;

		/// <summary>
		/// 子活动视图数据列表
		/// </summary>
		private List<UISubActivityData> mSubActivityDatas = new List<UISubActivityData>();

		protected GameObject mGoUIBtnGift;
		protected GameObject mGoUIBtnProperty;
		protected GameObject mGoSquareItem;
		protected GameObject mGoFinishEffect;
		protected GameObject mGoItem;
		protected GameObject mGoSuperClaimEffect;
		protected GameObject mGoTime;
		protected GameObject mGoDailyGift;
		protected GARBEZOText mTextTitle;
		protected GARBEZOText mTextDesc;
		protected GARBEZOText mTextTime;
		protected ChildGroupController mChildGroupContent;
		protected GridLayoutGroup mGridLayoutGroupContent;
		protected ChildGroupController mChildGroupVerBox;
		protected ChildGroupController mChildGroupHorBox;
		protected GARBEZOImage mGARBEZOImageBG;
		protected GARBEZOText mTextPuzzleName;
		protected Image mImagePuzzleBg;
		protected ChildGroupController mChildGroupSuperReward;
		protected GARBEZOImage mImageBg;
		protected GARBEZOImage mImageTitleBg;
		protected GameObject mBtnInfo;
		protected GameObject mBtnSuperClaim;

		/// <summary>
		/// Resolves the prefab nodes first, because the widgets and child-group callbacks below
		/// attach to the objects OnAutoLoad finds.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();

			mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
			mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
			mChildGroupContent.AddRefreshBarEvent<SquareItem>(BindSquareItemData);
			mChildGroupHorBox.AddRefreshBarEvent<RewardItem>(BindHorRewardItemData);
			mChildGroupVerBox.AddRefreshBarEvent<RewardItem>(BindVerRewardItemData);
			mChildGroupSuperReward.AddRefreshBarEvent<UIItemTemplate>(BindSuperItemData);
			mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
		}

		/// <summary>
		/// The order matters here: mContentID must be set before PrefixData reads the puzzle
		/// configs, and PrefixData must fill the id lists before RefreshView sizes the child groups
		/// from them.
		/// </summary>
		protected override void OnShown()
		{
			base.OnShown();

			mActivityId = Data.ActivityId;
			mActivityCfgId = Data.CfgId;

			// ContentID picks the puzzle content that every config read in this window uses and
			// that is handed to the child widgets.
			mContentID = CActvOnline.I(mActivityCfgId).ContentID;

			PrefixData();
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();

			// Hides the header widgets and stops the countdown on mTextTime, which RefreshView
			// passes to SetActivityBaseInfo on every redraw.
			mUIBtnGift.Hide();
			mUIBtnProperty.Hide();
			UIHelper.StopTiming(mTextTime);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			// Both handlers are registered with this as owner, matching the single
			// UnregisterEvent(this) call below, and both ignore other activity ids.
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
			EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			EventMgr.I.UnregisterEvent(this);
		}

		private void OnRefreshSubActivityUI(long activityId, int subActivityId)
		{
			if (activityId != mActivityId)
			{
				return;
			}
			// A sub-activity id of 0 always redraws; any other id redraws only when it is one of
			// this puzzle's squares.
			if (subActivityId != 0 && !mSquareIDs.Contains(subActivityId))
			{
				return;
			}

			RefreshView();
		}

		/// <summary>
		/// Any score change for this activity redraws the whole view, since the reward boxes and
		/// final reward read their progress on each bind.
		/// </summary>
		private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
		{
			if (activityId != mActivityId)
			{
				return;
			}

			RefreshView();
		}

		/// <summary>
		/// Clears and rebuilds all id lists from config. If the content entry or its task group is
		/// missing, it returns with empty lists, so RefreshView then shows zero squares and
		/// rewards.
		/// </summary>
		private void PrefixData()
		{
			mSquareIDs.Clear();
			mHorRewardIDs.Clear();
			mVerRewardIDs.Clear();
			mSuperRewardID = 0;

			var contentCfg = CActvPuzzle.I(mContentID);
			if (contentCfg == null)
			{
				return;
			}
			if (!CActvPuzzleTask.Instance.GroupInfo.TryGetValue(contentCfg.TaskGroup, out var taskGroupCfg))
			{
				return;
			}
			// Squares are stored row-major. With MaxRow 3 and MaxCol 4 the list holds 12 ids, and
			// row 2, column 2 lands at index (2-1)*4+(2-1)=5. A position without an entry in
			// RowCol2IDs adds 0.
			for (int i = 1; i <= taskGroupCfg.MaxRow; i++)
			{
				for (int j = 1; j <= taskGroupCfg.MaxCol; j++)
				{
					var id = taskGroupCfg.RowCol2IDs.GetValueOrDefault(ActivityConst.GenPuzzleRowColID(i, j));
					mSquareIDs.Add(id);
				}
			}
			// The grid wraps after MaxCol cells, and each cell gets an equal share of the content
			// rect; for example, a 400x300 rect with 4 columns and 3 rows gives 100x100 cells.
			mGridLayoutGroupContent.constraintCount = taskGroupCfg.MaxCol;
			var rectTransform = mGridLayoutGroupContent.transform as RectTransform;
			if (rectTransform != null)
			{
				mGridLayoutGroupContent.cellSize = new Vector2(rectTransform.rect.width / taskGroupCfg.MaxCol, rectTransform.rect.height / taskGroupCfg.MaxRow);
			}

			if (CActvPuzzleReward.Instance.GroupInfo.TryGetValue(contentCfg.RewardGroup, out var rewardGroupCfg))
			{
				// Reward keys reuse the same key builder: first argument 3 with 0 for the single
				// final reward, 1 with the row number for the MaxRow vertical entries, and 2 with
				// the column number for the MaxCol horizontal entries. A missing key gives 0.
				mSuperRewardID = rewardGroupCfg.TypeOrder2IDs.GetValueOrDefault(ActivityConst.GenPuzzleRowColID(3, 0));
				for (int i = 1; i <= taskGroupCfg.MaxRow; i++)
				{
					mVerRewardIDs.Add(rewardGroupCfg.TypeOrder2IDs.GetValueOrDefault(ActivityConst.GenPuzzleRowColID(1, i)));
				}
				for (int i = 1; i <= taskGroupCfg.MaxCol; i++)
				{
					mHorRewardIDs.Add(rewardGroupCfg.TypeOrder2IDs.GetValueOrDefault(ActivityConst.GenPuzzleRowColID(2, i)));
				}
			}

			// The preview items of the final reward feed mChildGroupSuperReward; RefreshView
			// counts a null list as zero items.
			var superCfg = CActvPuzzleReward.I(mSuperRewardID);
			if (superCfg != null)
			{
				mEndowItemDatas = EndowHelper.GetPreviewEndowItems(superCfg.RewardID);
			}
		}

		private void RefreshView()
		{
			mDailyGift.Show(mActivityId);
			mUIBtnGift.ShowGift(mActivityId);
			mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
			UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime);

			var cfg = CActvPuzzle.I(mContentID);
			if (cfg != null)
			{
				UIHelper.SetImageAndEnableWithDisplayKey(mImagePuzzleBg, cfg.PuzzleImg);
				UIHelper.SetImageAndEnableWithDisplayKey(mImageBg, cfg.DKbg2);
				UIHelper.SetImageAndEnableWithDisplayKey(mImageTitleBg, cfg.DKbg4);
			}

			// The final reward's claim effect and button are shown only while it is finished but
			// not yet received.
			bool finished = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressFinished(mActivityId, mSuperRewardID);
			bool received = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(mActivityId, mSuperRewardID);
			mGoSuperClaimEffect.SetActive(finished && !received);
			mBtnSuperClaim.SetActive(finished && !received);

			mTextPuzzleName.text = CActvPuzzle.I(mContentID)?.PuzzleName ?? string.Empty;

			//刷新子活动状态
			mSubActivityDatas.Clear();
			G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);

			// The counts come from the lists PrefixData built, and the Bind methods index those
			// same lists, so the counts and lists must stay in step.
			mChildGroupContent.RefreshChildCount(mSquareIDs.Count);
			mChildGroupHorBox.RefreshChildCount(mHorRewardIDs.Count);
			mChildGroupVerBox.RefreshChildCount(mVerRewardIDs.Count);
			var superItemCount = mEndowItemDatas?.Count ?? 0;
			mChildGroupSuperReward.RefreshChildCount(superItemCount);
		}

		/// <summary>
		/// Matches the square at this index to its sub-activity state. A square with no state yet
		/// gets a placeholder holding only the activity and sub-activity ids, with its other fields
		/// left at their defaults.
		/// </summary>
		private void BindSquareItemData(int index, SquareItem model)
		{
			UISubActivityData subData = mSubActivityDatas.Find(data => data.SubActivityId == mSquareIDs[index]);
			if (subData == null)
			{
				subData = new UISubActivityData();
				subData.ActivityId = mActivityId;
				subData.SubActivityId = mSquareIDs[index];
			}
			model.BindData(subData, mContentID);
		}

		private void BindHorRewardItemData(int index, RewardItem model)
		{
			model.BindData(mActivityId, mHorRewardIDs[index], mContentID);
		}

		private void BindVerRewardItemData(int index, RewardItem model)
		{
			model.BindData(mActivityId, mVerRewardIDs[index], mContentID);
		}

		private void BindSuperItemData(int index, UIItemTemplate model)
		{
			model.ItemUnitView.Refresh(mEndowItemDatas[index]);
		}

		/// <summary>
		/// Checks finished and not received before sending the request. A failed result pops its
		/// error tip; success replays the finish effect. No redraw is called from here.
		/// </summary>
		private void ClaimSuperReward()
		{
			if (!G.Player.GetMeta<ActivityMeta>().CheckActivityProgressFinished(mActivityId, mSuperRewardID))
			{
				return;
			}
			if (G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(mActivityId, mSuperRewardID))
			{
				return;
			}
			var ret = G.Player.GetMeta<ActivityMeta>().ReceiveActivityProgressReward(mActivityId, mSuperRewardID);
			if (!ret)
			{
				UIHelper.PopErrCodeTips(ret);
				return;
			}
			mGoFinishEffect.Reactivate();
		}

		private void OnBtnSuperClaimTrigger(GameObject go, PointerEventData data)
		{
			ClaimSuperReward();
		}

		private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowActivityRuleInfo(mActivityCfgId);
		}

		/// <summary>
		/// Binds the fields to prefab nodes by path and hooks the info and final-claim buttons to
		/// their click handlers.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
			mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
			mGoSquareItem = GameObject.FindByFullPath("Root/Animation/Page/Img_Date/SquareItem");
			mGoFinishEffect = GameObject.FindByFullPath("Root/Animation/Page/Img_Date/FinishEffect/Appear_FX_1");
			mGoItem = GameObject.FindByFullPath("Root/Animation/Page/Img_Date/Item");
			mGoSuperClaimEffect = GameObject.FindByFullPath("Root/Animation/Page/Img_Date/SuperReward/ClaimEffect");
			mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
			mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
			mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
			mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
			mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
			mChildGroupContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page/Img_Date/Content");
			mGridLayoutGroupContent = GameObject.GetComponent<GridLayoutGroup>("Root/Animation/Page/Img_Date/Content");
			mChildGroupVerBox = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page/Img_Date/VerBox");
			mChildGroupHorBox = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page/Img_Date/HorBox");
			mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
			mTextPuzzleName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/bg/txt_name");
			mImagePuzzleBg = GameObject.GetComponent<Image>("Root/Animation/Page/Img_Date");
			mChildGroupSuperReward = GameObject.GetComponent<ChildGroupController>("Root/Animation/Page/Img_Date/SuperReward/RewardList");
			mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Page/bg");
			mImageTitleBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Page/bg/bg");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Page/Img_Date/SuperReward/sp_box/BtnSuperClaim", OnBtnSuperClaimTrigger, out mBtnSuperClaim);
		}


		/// <summary>
		/// One row or column reward box. BindData stores the activity, reward and content ids and
		/// redraws from player progress; clicking the claim button requests that reward.
		/// </summary>
		[UINodeDescribe(typeof(UIActvPuzzle), "Root/Animation/Page/Img_Date/Item")]
		private class RewardItem : UIWidget
		{
			private long mActivityId;
			private int mPuzzleRewardID;
			private int mContentID;
			private GameObject mGoClaimEffect;
			private GameObject mGoReceived;
			private ItemUnitView mItemUnitView;
			private GARBEZOImage mImageBoxBg;
			private GameObject mBtnClaim;

			public RewardItem()
			{
			}

			public RewardItem(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoClaimEffect => mGoClaimEffect;

			public GameObject GoReceived => mGoReceived;

			public ItemUnitView ItemUnitView => mItemUnitView;

			public GARBEZOImage ImageBoxBg => mImageBoxBg;

			public GameObject BtnClaim => mBtnClaim;

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			public void BindData(long activityId, int puzzleRewardID, int contentID)
			{
				mActivityId = activityId;
				mPuzzleRewardID = puzzleRewardID;
				mContentID = contentID;
				Refresh();
			}

			private void Refresh()
			{
				bool finished = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressFinished(mActivityId, mPuzzleRewardID);
				bool received = G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(mActivityId, mPuzzleRewardID);
				mGoClaimEffect.SetActive(finished && !received);
				// The received marker needs both flags, while the claim effect and button need
				// finished and not received.
				mGoReceived.SetActive(finished & received);
				mBtnClaim.SetActive(finished && !received);

				var cfg = CActvPuzzleReward.I(mPuzzleRewardID);
				if (cfg != null)
				{
					mItemUnitView.Refresh(cfg.RewardID);
				}

				var contentCfg = CActvPuzzle.I(mContentID);
				if (contentCfg != null)
				{
					UIHelper.SetImageAndEnableWithDisplayKey(mImageBoxBg, contentCfg.DKbg3);
				}
			}

			/// <summary>
			/// Runs the same checks as the final reward claim but plays no effect; a failure pops
			/// the error tip.
			/// </summary>
			private void ClaimReward()
			{
				if (!G.Player.GetMeta<ActivityMeta>().CheckActivityProgressFinished(mActivityId, mPuzzleRewardID))
				{
					return;
				}
				if (G.Player.GetMeta<ActivityMeta>().CheckActivityProgressReceived(mActivityId, mPuzzleRewardID))
				{
					return;
				}
				var ret = G.Player.GetMeta<ActivityMeta>().ReceiveActivityProgressReward(mActivityId, mPuzzleRewardID);
				if (!ret)
				{
					UIHelper.PopErrCodeTips(ret);
				}
			}

			private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
			{
				ClaimReward();
			}

			private void OnAutoLoad()
			{
				mGoClaimEffect = mGo.FindByFullPath("ClaimEffect");
				mGoReceived = mGo.FindByFullPath("Received");
				mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
				mImageBoxBg = mGo.GetComponent<GARBEZOImage>("bg");
				mBtnClaim = mGo.FindByFullPath("BtnClaim");
				UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnClaim, OnBtnClaimTrigger, false);
			}
		}


		/// <summary>
		/// One puzzle square drawn from a UISubActivityData: dark while unfinished, with the finish
		/// overlay while finished and unclaimed.
		/// </summary>
		[UINodeDescribe(typeof(UIActvPuzzle), "Root/Animation/Page/Img_Date/SquareItem")]
		private class SquareItem : UIWidget
		{
			private UISubActivityData mSubActivityData;
			private int mContentID;
			private GameObject mGoDark;
			private GameObject mGoFinish;
			private GameObject mGoTurnEffect;
			private GameObject mGoIconEffect;
			private GARBEZOImage mImageDark;
			private GARBEZOImage mImageFinish;

			public SquareItem()
			{
			}

			public SquareItem(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoDark => mGoDark;

			public GameObject GoFinish => mGoFinish;

			public GameObject GoTurnEffect => mGoTurnEffect;

			public GameObject GoIconEffect => mGoIconEffect;

			public GARBEZOImage ImageDark => mImageDark;

			public GARBEZOImage ImageFinish => mImageFinish;

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			public void BindData(UISubActivityData subData, int contentID)
			{
				mSubActivityData = subData;
				mContentID = contentID;
				Refresh();
			}

			private void Refresh()
			{
				mGoDark.SetActive(!mSubActivityData.Finished);
				mGoFinish.SetActive(mSubActivityData.Finished && !mSubActivityData.Received);

				var cfg = CActvPuzzle.I(mContentID);
				// Both overlays share DKbg1; when it is empty, the images keep their prefab
				// sprites.
				if (cfg != null && !string.IsNullOrEmpty(cfg.DKbg1))
				{
					UIHelper.SetImageWithDisplayKey(mImageDark, cfg.DKbg1);
					UIHelper.SetImageWithDisplayKey(mImageFinish, cfg.DKbg1);
				}
			}

			/// <summary>
			/// An unfinished square opens the task window with its data. A finished, unclaimed
			/// square replays the icon effect and then requests the reward. A square already
			/// received ignores the click.
			/// </summary>
			private void OnBtnSquareItemTrigger(GameObject go, PointerEventData data)
			{
				if (!mSubActivityData.Finished)
				{
					WndMgr.Show<UIActvPuzzleTask>(mSubActivityData);
					return;
				}
				if (mSubActivityData.Received)
				{
					return;
				}
				mGoIconEffect.Reactivate();
				var ret = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mSubActivityData.ActivityId, mSubActivityData.SubActivityId);
				if (!ret)
				{
					UIHelper.PopErrCodeTips(ret);
				}
			}

			private void OnAutoLoad()
			{
				mGoDark = mGo.FindByFullPath("Dark");
				mGoFinish = mGo.FindByFullPath("Finish");
				mGoTurnEffect = mGo.FindByFullPath("TurnEffect");
				mGoIconEffect = mGo.FindByFullPath("TurnEffect/IconEffect_2");
				mImageDark = mGo.GetComponent<GARBEZOImage>("Dark");
				mImageFinish = mGo.GetComponent<GARBEZOImage>("Finish");
				UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, OnBtnSquareItemTrigger, false);
			}
		}
	}
}
