/*
 * Shows a bubble tip anchored to the rectangle in Data that offers one-key composition of an
 * equipment material. Showing the part sets the tip text and starts the bubble following that
 * anchor. Pressing Buy sends a compose request for Data.cfgId and Data.num through ShipMeta. A
 * resource shortage is reported as a tip with the missing amount of resource 1001, and any other
 * result goes to the common error check. The OnUIShipUpgradeRefresh event rewrites cfgId and num
 * while the tip is open, so the next press uses the new values.
 */
using Logic;

using GameCommon.Pool;
using GameCommon.Cfg;
using GameCommon;

using GARBEZO.Localization;
using GARBEZO.UI;
using GARBEZO;

using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using alteria;
using GameEvent;
using EventTriggerType = GARBEZO.EventTriggerType;
using System.Collections.Generic;


namespace UI 
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipMaterialAutoCompositePop.prefab")]
	public class UIShipEquipMaterialAutoCompositePop : UIPart<UIShipEquipMaterialAutoCompositePopData>
	{
		#region Variable
		protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
		protected GARBEZOText mGARBEZOTextText;
		protected GameObject mBtnBuy;
		#endregion

		#region Auto generate


		private void OnAutoLoad()
		{
			mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
			mGARBEZOTextText = GameObject.GetComponent<GARBEZOText>("Touch/Root/Text");
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Touch/Root/Buy", OnBtnBuyTrigger, out mBtnBuy);
		}

		#endregion

		#region Base methods

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();

			Refresh();
		}

		private void Refresh()
		{
			mGARBEZOTextText.text = "Text_ShipEquipUpgradeMaterial_AutoCompositeTips";
			// Forget drops the returned task, so Refresh returns at once while the bubble
			// positions itself with its arrow on top.
			mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rectTransform, ArrowDir.Top).Forget();
		}

		#endregion

		#region UI event methods

		private void OnBtnBuyTrigger(GameObject go, PointerEventData data)
		{
			// The returned code picks the branch below. Any code other than ErrCodeResNotEnough,
			// success included, goes to CheckErrorCode.
			var eCode = G.Player.GetMeta<ShipMeta>().ReqOneKeyComposeEquipMaterialReq(Data.cfgId, Data.num);
			if (eCode == ErrCode.ErrCodeResNotEnough)
			{
				// The pooled dictionary goes back to the pool when the enclosing block ends.
				using var _ = DictionaryPool<int, long>.Get(out var materialNumDic);
				// Fills materialNumDic with the amount of each resource that composing Data.num of
				// Data.cfgId needs.
				G.Player.GetMeta<ShipMeta>().GetShipEquipMaterialCompose(Data.cfgId, Data.num, materialNumDic, true);
				var coinNum = G.Player.GetMeta<ResMeta>().GetRes(1001);
				var coinConsume = materialNumDic.GetValueOrDefault(1001, 0);
				// Example: holding 1000 while 12500 is needed shows 11500, formatted as "11,500".
				// When resource 1001 is sufficient, no tip is shown on this path.
				if (coinNum < coinConsume)
				{
					UIHelper.PopTips(LocalizationMgr.Format("Text_ShipEquipUpgradeMaterial_AutoCompositeCoinLack",UIHelper.ThreeDigitsCommaSeparated(coinConsume - coinNum)));
				}
			}
			else
			{ 
				UIHelper.CheckErrorCode(eCode);
			}
		}

		/// <summary>
		/// Only Data is updated; the text and anchor stay as they are until the next show.
		/// </summary>
		private void OnUIShipUpgradeRefresh(int cfgId, long num)
		{
			Data.cfgId = cfgId;
			Data.num = num;
		}
		#endregion

		#region Register event methods

		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			// Registering with this as owner lets UnregisterEvent(this) remove every handler this
			// part added.
			EventMgr.I.RegisterEvent<int, long>(TEventType.OnUIShipUpgradeRefresh, OnUIShipUpgradeRefresh, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			EventMgr.I.UnregisterEvent(this);
		}

		#endregion
	}
}
