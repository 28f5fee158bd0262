/*
 * HUD over a producing furniture showing its pending reward. Clicking requests collection of that
 * furniture's production and shows any error code as a tip. The display refreshes on load, on each
 * furniture info change event and on every per-second tick. Unload clears the click handler and
 * unregisters events.
 */
using Framework;
using GameCommon;
using Logic;
using Render.Scene;
using System;
using UnityEngine;

namespace UI
{
	public class MapWidgetFurnitureReward: MapWidgetBase<FurnitureComp,UIHUDFurnitureReward>
	{
		public MapWidgetFurnitureReward(HUDMapManager manager) : base(manager)
		{
		}

		private void OnClick()
		{
			var err = Logic.G.Player.GetMeta<FurnitureMeta>().ReceiveFurnitureProductionReq(Data.FurnitureID);
			var result = UIHelper.CheckErrorCode(err, showTip: true);
		}

		protected override void OnLoadUnit()
		{
			base.OnLoadUnit();
			if (Data != null)
			{
				Name = $"MapWidgetFurnitureReward_{Data.FurnitureID}";
				RefreshUI();
				if (mFollowUnitObj == null)
				{
					mFollowUnitObj = Data.GetHeadRoot();
				}
			}
			GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnFurnitureInfoChange, OnFurnitureInfoChange, this);
			Element.onClick = OnClick;
		}

		protected override void OnUnLoadUnit()
		{
			base.OnUnLoadUnit();
			Element.onClick = null;
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void OnFurnitureInfoChange(long obj)
		{
			RefreshUI();
		}

		protected override void PerSecondUpdate()
		{
			base.PerSecondUpdate();
			RefreshUI();
		}

		private void RefreshUI()
		{
			var listItemData = Data?.Furniture?.ProduceItemData;
			// Furniture with no produced item list leaves the element untouched.
			if (listItemData == null || listItemData.Count <= 0)
			{
				return;
			}
			int rewardCount = Data.Furniture.RewardCount;
			Element.Active = rewardCount > 0;
			var cfg = GameCommon.Cfg.CFurnitureDecorate.I(Data.Furniture.cfgID);
			// Only the first produced item is shown, scaled by the reward count. For example, num
			// 5 with 3 rewards shows 15, and with RewardMax 10 the progress is 0.3.
			Element.RefreshItem(listItemData[0].itemID, listItemData[0].num * rewardCount);
			Element.RefreshProgress((float)rewardCount / cfg.RewardMax);
		}
	}
}
