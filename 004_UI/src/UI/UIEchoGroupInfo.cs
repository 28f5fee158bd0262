/*
 * Shows a window with a reward preview for one expedition monster group, listed in a recycling
 * horizontal scroll list. OnLoad binds the scroll rect to the item template and uses ProvideData
 * to fill each cell. Each OnShown rebuilds mEndowItems and resizes the list, so the cells read
 * from the list built on the latest show.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using Utils;

namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/MapExpedition/UIEchoGroupInfo.prefab", "Window", UILabel.None)]
	[Identifier(1519662086)]
	public class UIEchoGroupInfo : UIBase
	{
		/// <summary>
		/// Backing list for the scroll cells. ShowReward replaces it on every show, and it is not
		/// null afterwards, because a missing reward gives an empty list.
		/// </summary>
		private IReadOnlyList<EndowItemData> mEndowItems;
		protected UnityEngine.GameObject mGoUIItemTemplate;
		protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;

		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideData);
		}

		protected override void OnShown()
		{
			base.OnShown();
			ShowReward();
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
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void ShowReward()
		{
			// Looks up the monster group config for the current expedition season, with 1 as the
			// second argument. A missing config or a missing Reward becomes 0 through ?. and ??.
			int rewardID = GameCommon.Cfg.CKVKMonsterGroup.I(ExpdUtils.GenExpdMonsterGroupCfgId(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID, 1))?.Reward ?? 0;
			if (rewardID != 0)
			{
				mEndowItems = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(rewardID, false);
			}
			else
			{
				mEndowItems = new List<EndowItemData>();
			}
			// totalCount is set before RefreshCells so the scroll rect asks for exactly Count
			// cells. With zero items the list stays empty.
			mLoopHorizontalScrollRectRewardList.totalCount = mEndowItems.Count;
			mLoopHorizontalScrollRectRewardList.RefreshCells(true);
		}
		
		private void ProvideData(UIItemTemplate model, int index)
		{
			// Indices outside 0..Count-1 are ignored, so a cell request past the end of the list
			// cannot throw.
			if (index < 0 || index >= mEndowItems.Count)
			{
				return;
			}

			model.ItemUnitView.Refresh(mEndowItems[index]);
		}
		
	#region -> OnAutoLoad [UIAutoCode]

	private void OnAutoLoad()
	{
		mGoUIItemTemplate = GameObject.FindByFullPath("Root/Pages/Reward/RewardList/Viewport/UIItemTemplate");
		mLoopHorizontalScrollRectRewardList = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Pages/Reward/RewardList");
	}

	#endregion
	}
}
