/*
 * Slot widget for one ship part that shows one of three states: locked, unlocked and empty, or
 * unlocked with equipment. Refresh records the ship and part ids and picks the state from
 * ShipMeta's unlock check and whether data is null. SimplyRefresh skips the unlock check and the
 * ids. Clicks on the lock or empty state raise OnClick, and a click on the equipment item raises
 * OnEquip with the Normal object's RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using UI;
using Red;
using System;
using Logic;

namespace UI
{
	public partial class UIShipPartUnit : UIWidget
	{
		private UIWarehouseEquipItem mEquipItem;

		public int ShipId { get; private set; }
        public int ShipPartId { get; private set; }
		public Action<UIShipPartUnit> OnClick { get; set; }
		public Action<UIShipPartUnit, RectTransform> OnEquip {get;set;}

		public UIShipPartUnit() { }
		
		public UIShipPartUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoLock = mGo.FindByFullPath("Lock");
			mGoEmpty = mGo.FindByFullPath("Empty");
			mGoNormal = mGo.FindByFullPath("Normal");
			mGoUIWarehouseEquip = mGo.FindByFullPath("Normal/UIWarehouseEquip");
			// The Lock and Empty objects serve both as state displays and as click targets.
			mBtnLock = mGo.FindByFullPath("Lock");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnLock, OnBtnLockTrigger);
			mBtnEmpty = mGo.FindByFullPath("Empty");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnEmpty, OnBtnEmptyTrigger);
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			mEquipItem = new UIWarehouseEquipItem(mGoUIWarehouseEquip);
			mEquipItem.onClick = OnBtnUIWarehouseEquipTrigger;
		}

		public void Refresh(IIDVal data, int shipId, int partId)
		{
			Show();
			this.ShipId = shipId;
			this.ShipPartId = partId;
			var bUnlock = G.Player.GetMeta<ShipMeta>().IsShipPartUnlock(shipId, partId);
			// For example, unlocked with null data shows only Empty, and a locked part shows only
			// Lock whatever data is.
			mGoEmpty.SetActive(bUnlock && (data == null));
			mGoNormal.SetActive(bUnlock && (data != null));
			mGoLock.SetActive(!bUnlock);

			// The equipment item is refreshed with data even when the part is locked and Normal is
			// hidden.
			mEquipItem.Refresh(data);
		}

		/// <summary>
		/// Uses the ids stored by the last Refresh, so call it after Refresh.
		/// </summary>
		public void AddRedPoint()
        {
			mGoEmpty.AddRedPoint(RedPointType.ShipPart, ShipId, ShipPartId);
		}

		/// <summary>
		/// Never shows Lock, does not call Show or update ShipId/ShipPartId, and passes false to
		/// the item's Refresh.
		/// </summary>
		public void SimplyRefresh(IIDVal data)
		{
			mGoEmpty.SetActive(data == null);
			mGoLock.SetActive(false);
			mGoNormal.SetActive(data != null);

			mEquipItem.Refresh(data, false);
		}

		private void OnBtnEmptyTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			OnClick?.Invoke(this);
		}

        private void OnBtnUIWarehouseEquipTrigger(UIWarehouseEquipItem unit)
        {
			// The as cast yields null if Normal's transform is not a RectTransform.
			OnEquip?.Invoke(this, mGoNormal.transform as RectTransform);
		}
		
		private void OnBtnLockTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			OnClick?.Invoke(this);
		}
	}
}
