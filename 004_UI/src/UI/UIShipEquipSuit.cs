/*
 * Lists every ship equipment suit config in a recycled vertical scroll view, in ascending id
 * order. Each row shows the suit's plan name, condition text and affixes, whether the suit is
 * active for Data.shipId, and one icon per required piece. OnShown rebuilds cfgIds, then sets the
 * row count and refreshes the cells. The scroll factory then calls OnRefreshItemGet for each
 * visible index, which passes the config id and ship id to the nested unit. The unit builds its
 * slot list and has its ChildGroupController call OnRefreshBar once per icon.
 */
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

using UnityEngine.UI;
using GameCommon.Cfg;
using GameCommon;
using GameEvent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using System;
using Spine;
using System.Collections.Generic;

using System.Linq;
using EventTriggerType = GARBEZO.EventTriggerType;
using GameCommon.Pool;

namespace UI
{
	[Identifier(1457201306)]
	[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipSuit.prefab", "Window", UILabel.Invalid)]
	public class UIShipEquipSuit : UIBase<UIShipEquipSuitData>
	{
		#region Variable
		protected GameObject mGoUIEquipSuitUnit;
		protected LoopVerticalScrollRect mLoopItemListGet;
		protected GameObject mBtnReturn;

		#endregion

		#region Auto generate


		private void OnAutoLoad()
		{
			mGoUIEquipSuitUnit =GameObject.FindByFullPath("Root/ItemListGet/Viewport/Content/UIEquipSuitUnit");
			mLoopItemListGet =GameObject.GetComponent<LoopVerticalScrollRect>("Root/ItemListGet");
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out 	mBtnReturn);

		}

		#endregion

		#region Base methods
		/// <summary>
		/// Replaced with a fresh sorted list on each show. Scroll indices map straight into it.
		/// </summary>
		private List<int> cfgIds = new();
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Builds rows from the template object and calls OnRefreshItemGet(unit, index)
			// whenever a row needs content.
			LoopScrollFactory.Create<UIEquipSuitUnit>(mLoopItemListGet, mGoUIEquipSuitUnit, OnRefreshItemGet, WidgetContainer);
		}

		private void OnRefreshItemGet(UIEquipSuitUnit unit, int index)
		{
			unit.Refresh(cfgIds[index], Data.shipId);
		}

		protected override void OnShown()
		{
			base.OnShown();
			cfgIds =CShipEquipSuit.Instance.Configs.Keys.ToList();
			// Sorting fixes the order whatever order Keys returns; for example, ids 3, 1, 2 become
			// 1, 2, 3.
			cfgIds.Sort();
			// The count is set before RefreshCells so the view knows how many rows to lay out.
			mLoopItemListGet.totalCount = cfgIds.Count;
			mLoopItemListGet.RefreshCells();
		}

		#endregion

		#region UI event methods

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		#endregion

		#region Unit
		/// <summary>
		/// One scroll row. It holds a flat list of slot entries that drives the icon group.
		/// </summary>
		private class UIEquipSuitUnit : UIWidget
		{
			private List<SuitEquipData> mShowSuitEquipData = new List<SuitEquipData>();
			/// <summary>
			/// One entry per required piece: its equipment type, and whether the ship already fills
			/// that slot.
			/// </summary>
			public class SuitEquipData
			{
				public int equipType;
                public bool isComplete;
			}
			#region Variable
			private GameObject mGoEffectComplete;
			private UI.UIShipAttribute mUIShipAttribute;
			private GameObject mGoUIShipAttribute;
			private LoopVerticalScrollRect mLoopGroup;
			private GARBEZOText mGARBEZOTextPlan;
			private GARBEZOText mGARBEZOTextSuitRequest;
			private ChildGroupController mChildGroupControllerGroup;


			public GameObject GoEffectComplete => mGoEffectComplete;
			public GameObject GoUIShipAttribute => mGoUIShipAttribute;
			public GARBEZOText GARBEZOTextPlan => mGARBEZOTextPlan;
			public GARBEZOText GARBEZOTextSuitRequest => mGARBEZOTextSuitRequest;
			public ChildGroupController ChildGroupControllerGroup => mChildGroupControllerGroup;
			#endregion
			public UIEquipSuitUnit()
			{
			}
			/// <summary>
			/// Binds the widget directly to an existing object.
			/// </summary>
			public UIEquipSuitUnit(GameObject go)
			{
				GameObject = go;
			}

			#region Auto generate


			private void OnAutoLoad()
			{
				mGoEffectComplete =mGo.FindByFullPath("Effect/EffectComplete");
				mGoUIShipAttribute =mGo.FindByFullPath("Effect/UIShipAttribute");
				mGARBEZOTextPlan =mGo.GetComponent<GARBEZOText>("Plan");
				mGARBEZOTextSuitRequest =mGo.GetComponent<GARBEZOText>("SuitRequest/SuitRequest");
				mChildGroupControllerGroup = mGo.GetComponent<ChildGroupController>("Group");
			}



			#endregion

			#region Base method
			protected override void OnLoad()
			{
				OnAutoLoad();
				// After this registration, RefreshChildCount calls OnRefreshBar for each child
				// index.
				mChildGroupControllerGroup.AddRefreshBarEvent<UIItemTemplate>(OnRefreshBar);
				mUIShipAttribute = new UI.UIShipAttribute(mGoUIShipAttribute);
			}

			public void Refresh(int cfgId, int shipId)
			{
				var suitCfg = CShipEquipSuit.I(cfgId);
				mGARBEZOTextPlan.text = suitCfg.PlanName;
				mGARBEZOTextSuitRequest.text = suitCfg.ConditionDes;

				//刷新当前套装属性
				mUIShipAttribute.Refresh(suitCfg.AffixInfos, true);
				//刷新当前套装激活状态
				mGoEffectComplete.SetActive(G.Player.GetMeta<ShipMeta>().SuitEffectIsActivated(shipId, cfgId));
                //刷新当前舰船的套装装备
                mShowSuitEquipData.Clear();
				var shipMeta = G.Player.GetMeta<ShipMeta>();
                // The pooled key list goes back to the pool when Refresh returns. Sorting groups
                // the icons by ascending equipment type, so a suit needing types 5 and 2 shows
                // type 2 first.
                using var pool = ListPool<int>.Get(out var keys);
                keys.AddRange(suitCfg.Conditions.Keys);
                keys.Sort();
				foreach (var type in keys)
				{
					if (suitCfg.Conditions.TryGetValue(type, out var num))
					{
						var ownedCount = shipMeta.GetEquipCountByType(shipId, type);
						// One slot per required piece; the first ownedCount are marked complete. Example:
						// need 3, own 2 gives complete, complete, incomplete. Owning more than
						// needed still shows only the required count.
						for (var index = 0; index < num; index++)
						{
							mShowSuitEquipData.Add(new SuitEquipData() { equipType = type, isComplete = index < ownedCount });
						}
					}
				}

				// The child count is the sum of the required pieces; for example, conditions {2:
				// 3, 5: 1} give four icons.
				mChildGroupControllerGroup.RefreshChildCount(mShowSuitEquipData.Count);
			}

			private void OnRefreshBar(int index, UIItemTemplate unit)
			{
				var shipEquipData = mShowSuitEquipData[index];
				// The template is stripped of amount, frame and troop type, so only the suit icon
				// shows.
				unit.ItemUnitView.SetAmountLabelText(string.Empty);
				unit.ItemUnitView.frameImage.gameObject.SetActive(false);
				unit.ItemUnitView.SetTroopType(string.Empty);
				// The icon is chosen from the equipment type and the complete flag set in Refresh.
				UIHelper.SetShipSuitIcon(unit.ItemUnitView.iconImage, shipEquipData.equipType, shipEquipData.isComplete);
			}
			#endregion
		}

		#endregion

	}
}
