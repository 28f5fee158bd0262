/*
 * Rank window with two tabs: a ranking list with the player's own row, and a reward list read from
 * rank reward config. For a world trend stage that has ended, the ranking is not pulled through
 * the base class. Instead the stage data is requested from WorldTrendMeta, and the reply arrives
 * as an event that fills mRankItemDatas and the player's row. Other rank data goes through the
 * base class's pull. OnShown resets page visibility, the reward cache and the flags, then switches
 * to the first tab.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.UI;

namespace UI
{
	[Identifier(1894759407)]
	[UIDescribe("Assets/Res/UI/Prefab/WorldTrend/UIWorldTrendRank.prefab", "Window")]
	#region Designer
	/*
	自动生成: UIWorldTrendRank
	类   型: Window
	*/
	#endregion
	public class UIWorldTrendRank : UIRankBase<UIRankData>
	{
		protected UnityEngine.GameObject mGoPageReward;
		protected UnityEngine.GameObject mGoTabs;
		protected UnityEngine.GameObject mGoPageRank;
		protected UnityEngine.GameObject mGoUIRankTemplate;
		protected UnityEngine.GameObject mGoMyRank;
		protected UnityEngine.GameObject mGoUIRankAwardTemplate;
		protected UnityEngine.GameObject mGoTxtNone;
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectPageReward;
		protected TabGroupController mTabGroupControllerTabs;
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollList;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtCondition;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
		protected UnityEngine.GameObject mBtnReturnBtn;

		/// <summary>
		/// Binds fields by hierarchy path inside the prefab; renaming or moving those nodes leaves
		/// the matching fields unbound.
		/// </summary>
		private void OnAutoLoad()
		{

			mGoPageReward = GameObject.FindByFullPath("Root/Animation/PageReward");
			mGoTabs = GameObject.FindByFullPath("Root/Animation/Tabs/tabs");
			mGoPageRank = GameObject.FindByFullPath("Root/Animation/PageRank");
			mGoUIRankTemplate = GameObject.FindByFullPath("Root/Animation/PageRank/ScrollList/Viewport/UIRankTemplate");
			mGoMyRank = GameObject.FindByFullPath("Root/Animation/PageRank/Down/MyRank");
			mGoUIRankAwardTemplate = GameObject.FindByFullPath("Root/Animation/PageReward/Viewport/UIRankAwardTemplate");
			mGoTxtNone = GameObject.FindByFullPath("Root/Animation/PageRank/TxtNone");
			mLoopVerticalScrollRectPageReward = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/PageReward");
			mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
			mLoopVerticalScrollRectScrollList = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/PageRank/ScrollList");
			mGARBEZOTextTxtCondition = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/TxtCondition");
			mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/BG/TxtTitle");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnBtnTrigger, out var BtnReturnBtnListener);
			mBtnReturnBtn = BtnReturnBtnListener;

		}


		/// <summary>
		/// OnAutoLoad must run first, because the calls after it use the fields it fills.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);

			InitRankInfo(mLoopVerticalScrollRectScrollList, mGoUIRankTemplate, mGoMyRank, 0, mGoTxtNone);
			LoopScrollFactory.Create<UIRankAwardTemplate>(mLoopVerticalScrollRectPageReward as UnityEngine.UI.LoopScrollRect, mGoUIRankAwardTemplate, ProviderRewardData, WidgetContainer);
			
		}

		private List<int> mRankRewardItemDatas = new List<int>();
		private int mClickTab;
		private int mStageID;
		protected override void OnShown()
		{
			base.OnShown();
			// Both values are set first because PullRankList reads them; data of another type
			// gives stage 0 and uses the base pull.
			mStageID = (Data as UIWorldTrendRankData)?.StageID ?? 0;
			mIsWorldTrendRank = Data is UIWorldTrendRankData;
			// Cleared so the reward list is read from config again on the next visit to the reward
			// tab.
			mRankRewardItemDatas.Clear();

			mRankType = Data.RankType;
			UIHelper.ShowRankCondition(mRankType, mGARBEZOTextTxtCondition);

			mRankId = Data.RankID;

			mGoPageRank.SetActive(false);
			mGoPageReward.SetActive(false);
			mGoMyRank.SetActive(false);

			var ids = CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType)?.Vals;
			// Example: when this rank type has no reward IDs, the no-reward title key is used and
			// the tabs are hidden, leaving only the rank page.
			mGARBEZOTextTxtTitle.text = ids != null && ids.Count > 0 ? "Text_RankRewad_title" : "Text_RankNoReward_Title";
			mGoTabs.SetActive(ids != null && ids.Count > 0);
			mTabGroupControllerTabs.SwitchTab(0, true);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			// Replies for every stage arrive through this event; the handler keeps only those for
			// mStageID.
			EventMgr.I.RegisterEvent<int, GetWorldTrendStageSpecialDataAck>(TEventType.OnGetWorldTrendStageSpecialData,OnGetWorldTrendStageSpecialData,this);
		}
		
		
		private void OnClickTab(int obj)
		{
			mScrollHelper.ReleaseDragState();
			mClickTab = obj;
			switch (obj)
			{
				case 0: //排名信息列表
					ShowSelfRank(null);
					ShowRankInfo();
					// Pulls from the first entry, so begin is 0.
					PullRankList(0);
					break;
				case 1: //排行奖励列表
					ShowRankRewards();
					break;
			}
		}

		protected override void PullRankList(int begin)
		{
			if (mIsWorldTrendRank)
			{
				var meta = G.Player.GetMeta<WorldTrendMeta>();
				var stageInfo = meta.GetWorldTrendStageItem(mStageID);
				// With no stage record nothing is pulled, and the list stays as it is.
				if (stageInfo == null)
				{
					return;
				}

				if (stageInfo.isEnd)
				{
					// Requested only while the list is empty; once a reply has filled it, further
					// pulls for an ended stage do nothing.
					if (mRankItemDatas.Count==0)
					{
						 meta.ReqGetWorldTrendStageSpecialData(mStageID);
					}
					return;
				}
			}
			base.PullRankList(begin);
		}

		protected override void ShowRankInfo(bool needRefill = true)
		{
			base.ShowRankInfo(needRefill);
			mGoPageReward.SetActive(false);
			mGoPageRank.SetActive(false);
			// Both pages are hidden first and the rank page is shown only on tab 0, so a refresh
			// that lands while the reward tab is open keeps the rank page hidden.
			if (mClickTab == 0)
			{
				mGoPageRank.SetActive(true);
			}
		}


		protected override void ShowSelfRank(RankSlotItemData slotItemData)
		{
			// The own-rank row is hidden on the reward tab, so a reply that lands there does not
			// show it.
			if (mClickTab==1)
			{
				mGoMyRank.SetActive(false);
			}
			else
			{
				mGoMyRank.SetActive(true);
			}

			base.ShowSelfRank(slotItemData);
		}
		
		
		
		/// <summary> 获取世界趋势阶段信息 </summary>
		private void OnGetWorldTrendStageSpecialData(int stageID, GetWorldTrendStageSpecialDataAck ack)
		{
			// Replies for other stages are ignored.
			if (stageID != mStageID)
			{
				return;
			}
			// Any error code closes the window.
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				CloseSelf();
				return;
			}

			// The reply replaces the whole list instead of adding to it.
			mRankItemDatas.Clear();
			mRankItemDatas.AddRange(ack.totalRanklist);
			ShowRankInfo();

			mSelfRankSlotItemData =	mRankItemDatas.Find(slotItemData=>slotItemData.id==G.PlayerID);
			// A player missing from the list gets an empty row, so ShowSelfRank receives a row
			// rather than null.
			mSelfRankSlotItemData = mSelfRankSlotItemData ?? new RankSlotItemData();
			ShowSelfRank(mSelfRankSlotItemData);
		}
		
		private void OnBtnReturnBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		private void ProviderRewardData(UIRankAwardTemplate item, int index)
		{
			// Indexes outside the reward list are ignored.
			if (index >= mRankRewardItemDatas.Count || index < 0) return;
			item.BindData(mRankType, mRankRewardItemDatas[index]);
		}

		private bool mIsWorldTrendRank;
		private void ShowRankRewards()
		{
			mGoPageReward.SetActive(true);
			mGoPageRank.SetActive(false);
			mGoMyRank.SetActive(false);

			// Filled from config once per showing; a rank type without config gives an empty list.
			if (mRankRewardItemDatas.Count == 0)
			{
				var ids = CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType)?.Vals;
				mRankRewardItemDatas.Clear();
				mRankRewardItemDatas.AddRange(ids ?? new List<int>());
			}


			// The count is set before the refresh so the scroll view builds the right number of
			// cells.
			mLoopVerticalScrollRectPageReward.totalCount = mRankRewardItemDatas.Count;
			mLoopVerticalScrollRectPageReward.RefreshCells(true);
		}
	}
}
