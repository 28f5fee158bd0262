/*
 * Shows a popup for a manufactured item with its icon, price and a collect button that only closes
 * the window. When the popup was opened from a finished item and the function is unlocked, it also
 * shows a check box for hiding the popup for the day. OnShown reads the day flag from
 * ManufactureMeta into mDayShow before RefreshView, so the check mark starts from the stored
 * value. Clicking the box flips only that local copy, and OnHidden may write it back.
 */
using GameEvent;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon.Const;
using Logic;
using ProtoBuf;
using Cfg = GameCommon.Cfg;
using UnityEngine.EventSystems;

namespace UI
{
	[Identifier(1066170251)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Manufacture/UIManufactureCollect.prefab", "Window", UILabel.Popup)]
	public class UIManufactureCollect : UIBase< UIManufactureCollectData>
	{
		protected GameObject mGoSelect;
		protected GameObject mGoDontAppearOption;
		protected GARBEZOText mTextTitle1;
		protected GARBEZOText mTextTitle2;
		protected GARBEZOImage mImageItemIcon;
		protected GARBEZOText mTextItemQuality;
		protected GARBEZOText mTextItemName;
		protected GARBEZOText mTextItemPrice;
		protected ItemUnitView mItemUnitViewIcon;
		protected GameObject mBtnCollectBtn;
		protected GameObject mBtnCheckBox;
		/// <summary>
		/// Local copy of the day-show setting. False means the box is ticked and the Select mark is
		/// visible.
		/// </summary>
		private bool mDayShow;
		private void OnAutoLoad()
		{
			mGoSelect = this.GameObject.FindByFullPath("Root/CollectContent/DontAppearOption/bg/Select");
			mGoDontAppearOption = this.GameObject.FindByFullPath("Root/CollectContent/DontAppearOption");
			mTextTitle1 = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Title/Txt");
			mTextTitle2 = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Title/Txt2");
			mImageItemIcon = this.GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Icon/Item/Img");
			mTextItemQuality = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Icon/Rank");
			mTextItemName = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Icon/Name");
			mTextItemPrice = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Icon/Value/Info/Num");
			mItemUnitViewIcon = this.GameObject.GetComponent<ItemUnitView>("Root/CollectContent/Icon");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/CollectContent/CollectBtn", OnBtnCollectBtnTrigger, out mBtnCollectBtn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/CollectContent/DontAppearOption/bg", OnBtnCheckBoxTrigger, out mBtnCheckBox);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			mDayShow = Logic.G.Player.GetMeta<ManufactureMeta>().DayShowCollect;
			RefreshView();
		}

		protected override void OnHidden()
		{
			// A save happens only for the FinishItem source and only when the flag ends false.
			// SaveDayShowCollect takes no value, so ticking and then unticking before closing
			// makes no call here.
			if(Data.from == ManufactureCollectFrom.FinishItem)
			{
				if(!mDayShow)
					Logic.G.Player.GetMeta<ManufactureMeta>().SaveDayShowCollect();
			}
			base.OnHidden();
		}

		private void RefreshView()
		{
			mItemUnitViewIcon.Refresh(Data.itemID, 0, 0);
			UIHelper.SetItemPrice(Data.itemID,mTextItemPrice);
			RefreshDayShow();
		}

		private void RefreshDayShow()
		{
			bool open = UIHelper.IsUnlock(FunctionType.ProductToadyNo,false);
			// The option row needs both the unlocked function and the FinishItem source. From any
			// other source the row stays hidden, while mDayShow still drives the mark.
			mGoDontAppearOption.SetActive(open && Data.from == ManufactureCollectFrom.FinishItem);
			mGoSelect.SetActive(!mDayShow);
		}
		private void OnBtnCheckBoxTrigger(GameObject go, PointerEventData data)
		{
			mDayShow = !mDayShow;
			// Only the visible state changes here; nothing is stored until the window is hidden.
			RefreshDayShow();
		}
		private void OnBtnCollectBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
