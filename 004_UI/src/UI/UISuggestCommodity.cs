/*
 * Lists the items a customer can be suggested and lets the player pick one to suggest. On show it
 * restores the last sort mode from per-role prefs, collects the suggest item ids for
 * Data.customerID from the trade meta, and keeps those the storage meta resolves. It then sorts
 * the items and feeds them to a loop scroll list. Each cell shows the item and, when customer data
 * exists, its popularity energy. Clicking a cell sends the suggest request and closes the window
 * on success, while the order button cycles the sort mode. Hiding the window clears the list and
 * saves the mode.
 */
namespace UI
{
	using System;
	using System.Collections.Generic;
	using GameCommon.Cfg;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using Identifier = GameCommon.IdentifierAttribute;
	using UIDescribe = UIDescribeAttribute;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine;
	using GameCommon;
	using EventTriggerType = GARBEZO.EventTriggerType;

	#region template data


	#endregion
	#region define



	#endregion
	/// <summary>
	/// UIOtherCommodity
	/// </summary>
	[GameCommon.IdentifierAttribute(1328501334)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Sell/UIOtherCommodity.prefab", "Window", UILabel.TableVending)]
	public class UISuggestCommodity : UIBase<UISuggestCommodityData>
	{
		#region members
		protected GameObject mGoTemplate;
		protected LoopVerticalScrollRect mLoopList;
		protected GARBEZO.UI.GARBEZOText mOrderText;
		protected GameObject mBtnClose;
		protected GameObject mBtnBtnOrder;
		#endregion
		/// <summary>
		/// Backing list for the scroll cells, indexed directly by cell index, so it must be sorted
		/// before totalCount is set and RefreshCells runs.
		/// </summary>
		private readonly List<alteria.ItemData> ItemDatas = new List<alteria.ItemData>();
		private OrderType mOrderType = OrderType.OrderTypeCfgOrder;
		/// <summary>
		/// Pref key for the sort mode, stored per role: OnShown reads it and OnHidden writes it
		/// back.
		/// </summary>
		private const string ORDER_TYPE_PREF_KEY = "SuggestCommodityOrderType";
		#region ui event

		private void OnAutoLoad()
		{
			mGoTemplate = GameObject.FindByFullPath("Root/Animation/Wearhouse/Pages/View/Content/UIItemTemplate");
			mLoopList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Wearhouse/Pages");
			mOrderText = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>(
				"Root/Animation/BtnOrder/txt");
			UIHelper.AddListener( EventTriggerType.PointerClick, GameObject, "Root/Animation/Wearhouse/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener( EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnOrder", OnBtnBtnOrderTrigger, out mBtnBtnOrder);
		}
		#endregion

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Registers OnRefreshCommodity as the per-cell fill callback. Cells are only filled
			// when RefreshCells runs after ItemDatas is built.
			LoopScrollFactory.Create<UIWarehouseItemTemplate>(mLoopList, mGoTemplate, OnRefreshCommodity);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// A stored value matching none of the four listed modes falls to the default branches
			// of SortItemData and RefreshOrderText, which treat it as config order.
			mOrderType = (OrderType) GamePlayerPrefs.GetIntByRole(ORDER_TYPE_PREF_KEY);
			ItemDatas.Clear();
			var storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
			foreach (var itemID in Logic.G.Player.GetMeta<Logic.TradeMeta>().EnumerateSuggestItemIDs(Data.customerID))
			{
				var itemData = storageMeta.GetItemDataByID(itemID);
				// Suggested ids the storage meta cannot resolve return null and are dropped, so
				// the list can be shorter than the suggestion set.
				if (itemData != null)
				{
					ItemDatas.Add(itemData);
				}
			}

			RefreshContent();
		}

		protected override void OnHidden()
		{
			mLoopList.ClearCells();
			ItemDatas.Clear();
			GamePlayerPrefs.SetByRole(ORDER_TYPE_PREF_KEY, (int) mOrderType);
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void OnRefreshCommodity(UIWarehouseItemTemplate item, int index)
		{
			item.IsShowLock = false;
			item.ShowList(ItemDatas, index);
			item.SetClickEvent(OnClickCommodity);

			// Popularity is set only when the customer is found; otherwise the cell keeps the
			// value it already had. The result of TryGetSuggestEnergy is not checked, so its
			// output energy is used either way.
			if (Logic.G.Player.GetMeta<Logic.TradeMeta>().TryGetCustomerData(Data.customerID, out var customerData))
			{
				Logic.G.Player.GetMeta<Logic.TradeMeta>().TryGetSuggestEnergy(customerData, ItemDatas[index].ID, out var energy);
				item.SetPopularity((int) energy);
			}
		}

		/// <summary>
		/// 点击物品
		/// </summary>
		private void OnClickCommodity(ItemUnitView itemUnitView)
		{
			// The window closes only when CheckErrorCode accepts the request result; on failure it
			// stays open for another choice.
			if (UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.TradeMeta>().RequestSuggestCustomer(Data.customerID, itemUnitView.tempIDValView.ID)))
			{
				CloseSelf();
			}
		}

		private void OnBtnBtnOrderTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Steps to the next underlying enum value and wraps to OrderTypeCfgOrder once
			// OrderTypeNum is reached. The new mode is persisted only when the window hides.
			if (mOrderType == OrderType.OrderTypeNum)
			{
				mOrderType = OrderType.OrderTypeCfgOrder;
			}
			else
			{
				mOrderType += 1;
			}

			RefreshContent();
		}

		private void RefreshContent()
		{
			SortItemData();
			RefreshOrderText();
			// Sorting runs before the count is set, so each cell index refers to a sorted
			// position.
			mLoopList.totalCount = ItemDatas.Count;
			mLoopList.RefreshCells();
		}

		private void SortItemData()
		{
			switch (mOrderType)
			{
				case OrderType.OrderTypeCfgOrder:
					ItemDatas.Sort(UIHelper.CompareByOrder);
					break;
				case OrderType.OrderTypeQuality:
					ItemDatas.Sort(UIHelper.CompareByQuality);
					break;
				case OrderType.OrderTypeValue:
					ItemDatas.Sort(UIHelper.CompareByValue);
					break;
				case OrderType.OrderTypeNum:
					ItemDatas.Sort(UIHelper.CompareByNum);
					break;
				default:
					ItemDatas.Sort(UIHelper.CompareByOrder);
					break;
			}
		}

		private void RefreshOrderText()
		{
			switch (mOrderType)
			{
				case OrderType.OrderTypeCfgOrder:
					mOrderText.text =
 						LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_1"));
					break;
				case OrderType.OrderTypeQuality:
					mOrderText.text =
 						LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_2"));
					break;
				case OrderType.OrderTypeValue:
					mOrderText.text =
 						LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_3"));
					break;
				case OrderType.OrderTypeNum:
					mOrderText.text =
 						LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_4"));
					break;
				default:
					mOrderText.text =
 						LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_1"));
					break;
			}
		}
	}
}
