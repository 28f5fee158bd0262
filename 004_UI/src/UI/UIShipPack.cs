/*
 * Shows a window that lists ship gift packs and counts down to when they end. RefreshPack fills
 * mGiftInfos from the player's GiftMeta, sets the content controller's child count to that length,
 * and starts the timer on ShipGiftEndTime. The refresh handler registered in OnLoad looks each
 * entry up in mGiftInfos by index, so GetData has to run before RefreshChildCount. Each
 * UIShipPackUnit shows one pack's purchase button, first-purchase item, discount, limit and other
 * rewards. A BuyGiftSuccess event rebuilds the whole list, and hiding the window sets the count to
 * zero and stops the timer.
 */
using Cysharp.Threading.Tasks;
using GameEvent;
using Red;
using UI;
using UnityEngine;
using LoopScroll = UnityEngine.UI.LoopHorizontalScrollRect;
using alteria;
using System.Collections.Generic;
using Logic;

namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/Ship/UIShipPack.prefab", "Window", UILabel.Window)]
	public partial class UIShipPack : UIBase
	{
		/// <summary>
		/// Buffer that is reused: it is cleared and refilled on every refresh, and its index
		/// matches the child index passed to OnRefreshPackUnit.
		/// </summary>
		private List<GiftInfo> mGiftInfos = new List<GiftInfo>();

		private partial class UIShipPackUnit : UIWidget
		{
			private UIBtnPurchase mUIBtnPurchase;

			public GameObject GoDiscount => mGoDiscount;
			public GameObject GoUIBtnPurchase => mGoUIBtnPurchase;
			public ItemUnitView ItemUnitViewMainItem => mItemUnitViewMainItem;
			public LoopScroll LoopHorizontalScrollRect => mLoopHorizontalScrollRect;
			public GARBEZO.UI.GARBEZOText GARBEZOTextLimit => mGARBEZOTextLimit;
			public GARBEZO.UI.GARBEZOText GARBEZOTextDiscount => mGARBEZOTextDiscount;
			public GARBEZO.UI.GARBEZOImage GARBEZOImageBg => mGARBEZOImageBg;

			public UIShipPackUnit() { }
			
			public UIShipPackUnit(GameObject go)
			{
				GameObject = go;
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				// Must come after OnAutoLoad, which is what assigns mGoUIBtnPurchase.
				mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
			}

            protected override void OnHide()
            {
                base.OnHide();
                // The purchase button has its own show state, so it is hidden along with its unit.
                mUIBtnPurchase.Hide();
            }

            /// <summary>
            /// Fills the unit from a pack id: the purchase button, the first-purchase item in the
            /// main slot, discount and limit through SetPackBasicInfo, and the remaining rewards in
            /// the horizontal loop list.
            /// </summary>
            public void Refresh(int mPackID)
            {
                mUIBtnPurchase.Show(mPackID);

                UIHelper.GetPackFirstAndEndowItems(mPackID, out var firstPurchase, out var normalRewards);
                mItemUnitViewMainItem.Refresh(firstPurchase);

                // Only the discount object and limit text are passed; the other slots are given 0
                // or null.
                UIHelper.SetPackBasicInfo(mPackID, 0, null, null, null, null, mGoDiscount, null, null, mGARBEZOTextLimit);
                ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRect.gameObject, normalRewards);
            }
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			mChildGroupControllerContent.AddRefreshBarEvent<UIShipPackUnit>(OnRefreshPackUnit);
		}

		protected override void OnShown()
		{
			base.OnShown();
			RefreshPack();
			Singleton<RedPointManager>.Instance.Read(RedPointType.ShipPack, null);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// A count of zero empties the list while the window is hidden, and the next OnShown
			// rebuilds it.
			mChildGroupControllerContent.RefreshChildCount(0);
			mGARBEZOTextTime.StopTiming();
		}

		private void GetData()
        {
			mGiftInfos.Clear();
			G.Player.GetMeta<GiftMeta>().GetShipGifts(mGiftInfos);
        }

		private void RefreshPack()
		{
			GetData();
            mChildGroupControllerContent.RefreshChildCount(mGiftInfos.Count);
            var mMeta = G.Player.GetMeta<GiftMeta>();
            mGARBEZOTextTime.gameObject.SetActive(true);
            mGARBEZOTextTime.StartTiming(mMeta.ShipGiftEndTime, null, null, true);
		}

		private void OnRefreshPackUnit(int index, UIShipPackUnit unit)
		{
			// The gift's ID is cast to int and used as the pack id.
			unit.Refresh((int)mGiftInfos[index].ID);
		}

		private void OnBuyGiftSuccess(long id, int cfgID)
        {
			// Every successful purchase refetches and redraws all packs and restarts the timer,
			// whatever gift id was bought.
			RefreshPack();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
			EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
			// Removes every handler that was registered with this window as owner, including
			// BuyGiftSuccess.
			EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
	}
}
