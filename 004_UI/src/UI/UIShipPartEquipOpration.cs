/*
 * Popup of actions for the equipment on one ship part, chosen by Data.shipId and Data.shipPartId.
 * Refresh picks free or paid take-off from ShipMeta's take-off end time. While that time lies
 * ahead, the gem button shows the cost and a countdown runs, and when it finishes it calls Refresh
 * again, which switches to the free button. Refresh also fills the base info and attributes and
 * places the bubble next to Data.rectTransform. Both take-off handlers send ReqTakeOffShipEquip
 * and close only on success.
 */
using Cysharp.Threading.Tasks;
using UI;
using Logic;

namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipPartEquipOpration.prefab", "Window", UILabel.Window)]
	public partial class UIShipPartEquipOpration : UIBase<UIShipPartEquipOprationData>
	{
		/// <summary>
		/// Wrapper around mGoBtnTakeOffGem, built in OnLoad after OnAutoLoad has found that object.
		/// </summary>
		private UIBtnGemUnlock mUIBtnGem;
		private UIShipAttribute mUIShipAttribute;

		protected override void OnLoad()
		{
			OnAutoLoad();
			mUIBtnGem = new UIBtnGemUnlock(mGoBtnTakeOffGem);
			mUIShipAttribute = new UIShipAttribute(mGoTermGroup);
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Stops the countdown so its completion callback cannot run Refresh on a hidden
			// window.
			StopTiming();
			mUIBtnGem.Hide();
		}

		private void StopTiming()
		{
			mGARBEZOTextTakeOffCD.StopTiming();
			mGARBEZOTextTakeOffCD.gameObject.SetActive(false);
		}

        private void Refresh()
        {
            var mMeta = G.Player.GetMeta<ShipMeta>();
            var endTime = mMeta.GetCanTakeOffShipEquipEndTime(Data.shipId, Data.shipPartId);
            // An end time equal to the current game time counts as passed, so the free button
            // shows at once.
            if (endTime <= GameCommon.GameTime.Time)
            {
                StopTiming();
                mBtnBtnTakeOffFree.SetActive(true);
                mGoBtnTakeOffGem.SetActive(false);
            }
            else
            {
                mBtnBtnTakeOffFree.SetActive(false);
                mGoBtnTakeOffGem.SetActive(true);
                mGARBEZOTextTakeOffCD.gameObject.SetActive(true);

                //付费解除装备
                mUIBtnGem.ShowGem(mMeta.GetTakeOffShipEquipCost(Data.shipId, Data.shipPartId), OnBtnBtnTakeOffGemTrigger);

                // Refresh is the completion callback, so once the countdown reaches endTime the
                // window redraws and the free path is taken.
                mGARBEZOTextTakeOffCD.StartTiming(endTime, "Text_ShipEquipTakeOff_Timer", null,  true, Refresh);
            }

            var shipData = mMeta.GetShipPartEquipData(Data.shipId, Data.shipPartId);
            UIHelper.RefreshShipEquipBaseInfo(shipData, mGARBEZOTextLevel, mGARBEZOTextEquipType, mGARBEZOTextDurable, mGARBEZOTextReputation, mGARBEZOTextEquipName);
            mUIShipAttribute.RefreshByShipEquipData(shipData);

			// Forget starts the async follow-positioning without awaiting it, so Refresh returns
			// before the bubble is placed.
			mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rectTransform, ArrowDir.YAxis).Forget();
        }
		
		private void OnBtnBtnTakeOffGemTrigger()
		{			
			var meta = G.Player.GetMeta<ShipMeta>();
			var shipData = meta.GetShipPartEquipData(Data.shipId, Data.shipPartId);
			// If the part has no equipment data, the click does nothing.
			if (shipData == null)
			{
				return;
			}

			// The window closes only when CheckErrorCode accepts the request's result; otherwise
			// it stays open.
			if (UIHelper.CheckErrorCode(meta.ReqTakeOffShipEquip(shipData.equipId, Data.shipId, Data.shipPartId)))
			{
				CloseSelf();
			}
		}
		
		/// <summary>
		/// Sends the same request as the gem handler and differs only in its pointer-event
		/// signature.
		/// </summary>
		private void OnBtnBtnTakeOffFreeTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			var meta = G.Player.GetMeta<ShipMeta>();
			var shipData = meta.GetShipPartEquipData(Data.shipId, Data.shipPartId);
			if (shipData == null)
			{
				return;
			}

			if (UIHelper.CheckErrorCode(meta.ReqTakeOffShipEquip(shipData.equipId, Data.shipId, Data.shipPartId)))
			{
				CloseSelf();
			}
		}

		private void OnBtnBtnInfoTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			// Opens the equipment main window for the same ship and part, then closes this popup.
			WndMgr.Show<UIShipEquipMain>(new UIShipEquipMainData() { shipId = Data.shipId, shipPartId = Data.shipPartId });
			CloseSelf();
		}

		private void OnBtnBtnShareTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			UIHelper.ShareShipEquipInfoToChat(G.Player.GetMeta<ShipMeta>().GetShipPartEquipData(Data.shipId, Data.shipPartId));
		}
	}
}
