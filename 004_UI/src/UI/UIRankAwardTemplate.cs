/*
 * Fills one row of a rank reward list with a rank badge or range label and a horizontal scroll of
 * reward item previews. BindData and BindSpecialRankData pick a rank reward config and pass it to
 * ShowRewardData. BindDamageRewardData labels the row with a damage range instead. Each path
 * replaces mEndowItemDatas before resizing the scroll, so ProvideItemData binds from the new list.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using alteria;
using Logic;
using System.Collections.Generic;
using DG.Tweening;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class UIRankAwardTemplate : UIWidget
	{
		#region Members
		/// <summary>
		/// The reward previews for the current binding, read by ProvideItemData.
		/// </summary>
		private IReadOnlyList<EndowItemData> mEndowItemDatas;
		private GameObject mGoUIItemTemplate;
		private GameObject mGoRank1;
		private GameObject mGoRank2;
		private GameObject mGoRank3;
		private GameObject mGoBg;
		private GameObject mGoTxtOrder;
		private GameObject mGoBgNow;
		private GARBEZOText mGARBEZOTextTxtOrder;
		private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;

		#endregion

		public UIRankAwardTemplate()
		{
		}

		public UIRankAwardTemplate(GameObject go)
		{
			GameObject = go;
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideItemData, null);
			// The highlight starts hidden; only BindDamageRewardData can turn it on.
			mGoBgNow.SetActive(false);
		}
		public void BindSpecialRankData(int cfgId)
		{
			var config = CSpecialRewardSettlement.I(cfgId);
			ShowRewardData(config);
		}
		public void BindData(int rankType, int cfgId)
		{
			IRankRewardBase config = null;
			// Rank types 201 and 202 read CArenaRankReward; any other type reads
			// CRankRewardSlotCfg.
			if (rankType == 201 || rankType == 202)
			{
				config = CArenaRankReward.I(cfgId);
			}
			else
			{
				config = CRankRewardSlotCfg.I(cfgId);
			}
			ShowRewardData(config);
		}

		private void ShowRewardData(IRankRewardBase reward)
		{
			// A missing config leaves the row as it was.
			if (reward == null)
			{
				return;
			}
			var beginSlot = reward.RankSlotBegin;
			var endSlot = reward.RankSlotEnd;
			var rewardID = reward.RewardID;
			mGoBgNow.SetActive(false);
			mGoTxtOrder.SetActive(false);
			mGoRank1.SetActive(false);
			mGoRank2.SetActive(false);
			mGoRank3.SetActive(false);
			// Only the first slot picks the badge, so a config for ranks 1 to 5 shows only the
			// rank 1 badge. Slots from 4 up show text instead; for example, 4 and 10 give "4~10".
			switch (beginSlot)
			{
				case 1:
					mGoRank1.SetActive(true);
					break;
				case 2:
					mGoRank2.SetActive(true);
					break;
				case 3:
					mGoRank3.SetActive(true);
					break;
				default:
					mGoTxtOrder.SetActive(true);
					mGARBEZOTextTxtOrder.text = $"{beginSlot}~{endSlot}";
					break;
			}
			mEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardID, false);
			mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
			mLoopHorizontalScrollRectRewardList.RefreshCells(true);
		}



		public void BindDamageRewardData(int rewardID, long damageMin, long damageMax, bool selected)
		{
			mGoBgNow.SetActive(selected);
			mGoTxtOrder.SetActive(true);
			mGoRank1.SetActive(false);
			mGoRank2.SetActive(false);
			mGoRank3.SetActive(false);
			// Both ends are formatted by UIHelper.ExchangeValue with the same arguments and joined
			// with "~".
			mGARBEZOTextTxtOrder.text = UIHelper.ExchangeValue(damageMin, 1, false) + "~" + UIHelper.ExchangeValue(damageMax, 1, false);
			mEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardID, false);
			mLoopHorizontalScrollRectRewardList.totalCount = mEndowItemDatas.Count;
			mLoopHorizontalScrollRectRewardList.RefreshCells(true);
		}
		private void ProvideItemData(UIItemTemplate model, int index)
		{
			// Indexes outside the current list are ignored.
			if (index >= mEndowItemDatas.Count || index < 0) return;
			model.ItemUnitView.Refresh(mEndowItemDatas[index]);

		}

		private void OnAutoLoad()
		{
			mGoUIItemTemplate = GameObject.FindByFullPath("RewardList/View/UIItemTemplate");
			mGoRank1 = GameObject.FindByFullPath("Rank/Rank1");
			mGoRank2 = GameObject.FindByFullPath("Rank/Rank2");
			mGoRank3 = GameObject.FindByFullPath("Rank/Rank3");
			mGoBg = GameObject.FindByFullPath("Bg");
			mGoTxtOrder = GameObject.FindByFullPath("Rank/txt_order");
			mGoBgNow = GameObject.FindByFullPath("BgNow");
			mGARBEZOTextTxtOrder = GameObject.GetComponent<GARBEZOText>("Rank/txt_order");
			mLoopHorizontalScrollRectRewardList = GameObject.GetComponent<LoopHorizontalScrollRect>("RewardList");
		}
	}
}
