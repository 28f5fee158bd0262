/*
 * A window where the player picks one reward from the preview list built from an item's use
 * parameter, sets how many of that item to use, and sends the use request. OnShown loads the item
 * config, builds mItemDatas, resets the selection and sets the counter's range from storage. The
 * loop scroll list draws each row through OnRefreshItemUnit, and a row click toggles mSelectIndex.
 * The use button sends the request and, on success, stores the chosen entry in mClickedItemData.
 * When the matching OnUseItem event arrives, the handler shows the reward scaled by the used count
 * and closes the window.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
	public class UIItemSelectData : UIData
	{
		/// <summary>
		/// Item being used: its config's UseParameter gives the choices and its white-quality stock
		/// caps the counter.
		/// </summary>
		public int itemId;
		/// <summary>
		/// Count the counter starts at when the window opens.
		/// </summary>
		public int selectNum;
	}

	[Identifier(808322343)]
	[UIDescribe("Assets/Res/UI/Prefab/Common/UIItemSelect.prefab", "Window", default(UILabel))]
	public class UIItemSelect : UIBase<UIItemSelectData>
	{
		private UICommonUseCount mCommonUseCount;
		/// <summary>
		/// Entry picked when the request succeeded; OnUseItem ignores events while this is null.
		/// </summary>
		private EndowItemData mClickedItemData;
		private IReadOnlyList<EndowItemData> mItemDatas;

		protected GameObject mGoUseCount;
		protected GameObject mGoUIItemSelectUnit;
		protected GARBEZOText mGARBEZOTextTxtTitle;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
		protected GameObject mBtnBtnClose;
		protected GameObject mBtnBtnUse;

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The counter's value change only redraws rows; its two arguments are not used.
			mCommonUseCount = (UICommonUseCount)WidgetContainer.AddSingle<UICommonUseCount>(mGoUseCount);
			mCommonUseCount.OnValueChange = OnSliderValueChange;
			// The factory calls OnRefreshItemUnit for each visible cell with that cell's index
			// into mItemDatas.
			LoopScrollFactory.Create<UIItemSelectUnit>(mLoopVerticalScrollRectScrollRect, mGoUIItemSelectUnit, OnRefreshItemUnit);
		}

		protected override void OnShown()
		{
			base.OnShown();

			CItemCfg itemCfg = CItem.I(Data.itemId);
			mItemDatas = EndowHelper.GetPreviewEndowItems(itemCfg.UseParameter);
			// The selection is reset on every show, because an old index could point past the end
			// of a new, shorter list.
			mSelectIndex = -1;
			mClickedItemData = null;
			mGARBEZOTextTxtTitle.text = itemCfg.Name;
			// 使用道具个数框
			mCommonUseCount.Show();
			// item可以叠加，一组道具里的最大库存
			RefreshUseCount();
			// list
			RefreshList(true);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		private void RefreshList(bool refill)
		{
			// totalCount must match mItemDatas before the cells redraw, since each cell indexes
			// into that list.
			this.mLoopVerticalScrollRectScrollRect.totalCount = this.mItemDatas.Count;
			this.mLoopVerticalScrollRectScrollRect.RefreshCells(refill);
		}

		private void OnSliderValueChange(int arg1, int arg2)
		{
			RefreshList(false);
		}

		private void RefreshUseCount()
		{
			// 用到的都是可叠加道具
			long num = G.Player.GetMeta<StorageMeta>().GetItemNum(Data.itemId, ItemQualityType.White);
			// Range runs from 1 to current stock, starting at selectNum; for example, stock 5 and
			// selectNum 2 give a range of 1 to 5 with 2 shown.
			mCommonUseCount.SetMinMaxWithCur(1, (int)num, Data.selectNum);
		}

		private void OnRefreshItemUnit(UIItemSelectUnit unit, int index)
		{
			// The row keeps its index so that a click can report which entry it is.
			unit.Refresh(mItemDatas[index], index);
			unit.Select(mSelectIndex == index);
			// The callback is set on every bind because rows are recycled as the list scrolls.
			unit.onToggle = OnClickUnit;
		}

		/// <summary>
		/// -1 means nothing is selected; otherwise it is a valid index into mItemDatas.
		/// </summary>
		private int mSelectIndex = -1;

		private void OnClickUnit(UIItemSelectUnit unit)
		{
			// Clicking the row that is already selected clears the selection.
			if (mSelectIndex == unit.Index)
			{
				mSelectIndex = -1;
			}
			else
			{
				mSelectIndex = unit.Index;
			}
			// 不刷新了，不然点完后列表会跳
			RefreshList(false);
		}

		/// <summary>
		/// Only itemid and num are read; num is the count that was used.
		/// </summary>
		private void OnUseItem(UseItemTargetType arg1, long arg2, long itemid, int num)
		{
			if (itemid != Data.itemId || mClickedItemData == null)
			{
				return;
			}
			// 展示奖励
			var rewardItemData = new EndowItemData();
			rewardItemData.itemType = mClickedItemData.itemType;
			rewardItemData.itemID = mClickedItemData.itemID;
			// The reward scales with the used count; for example, an entry of 3 used 4 times shows
			// 12.
			rewardItemData.num = mClickedItemData.num * num;
			rewardItemData.previewNumStr = (mClickedItemData.num * num).ToString();
			rewardItemData.repeatedGainHero = mClickedItemData.repeatedGainHero;
			WndMgr.Push<UIItemReceive>(new UIItemReceiveData()
			{
				source = UIItemReceiveData.Source.Endow,
				items = new List<EndowItemData>
				{
					rewardItemData,
				}
			});
			// Cleared so that a later use event for the same item does not show the reward again.
			mClickedItemData = null;
			CloseSelf();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Registered with this as owner, so UnregisterEvent(this) removes it.
			EventMgr.I.RegisterEvent<UseItemTargetType, long, long, int>(TEventType.OnUseItem, OnUseItem, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		private void OnBtnBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if (mSelectIndex == -1)
			{
				UIHelper.PopTips("Text_Tips_Not_Select_Item");
				return;
			}
			int select_itemid = mItemDatas[mSelectIndex].itemID;
			int mUseCount = mCommonUseCount.Cur;
			// The request carries target All, the chosen reward id, the source item id and the
			// counter value. The entry is remembered only when CheckErrorCode returns true, so a
			// failed request leaves the event handler inert.
			if (UIHelper.CheckErrorCode(G.Player.GetMeta<StorageMeta>().ReqUseItem(UseItemTargetType.All, select_itemid, Data.itemId, mUseCount)))
			{ 
				mClickedItemData = mItemDatas[mSelectIndex];
			}
		}

		/// <summary>
		/// All nodes are found by fixed prefab paths, so renaming a node in the prefab breaks these
		/// lookups.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoUseCount = base.GameObject.FindByFullPath("Root/Animation/Content/UseCount");
			mGoUIItemSelectUnit = base.GameObject.FindByFullPath("Root/Animation/Content/ItemList/ScrollRect/Viewport/Content/UIItemSelectUnit");
			mGARBEZOTextTxtTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/TxtTitle");
			mLoopVerticalScrollRectScrollRect = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/ItemList/ScrollRect");
			UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
			UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/BtnUse", OnBtnBtnUseTrigger, out mBtnBtnUse);
		}

		#region UIItemSelectUnit
		[UINodeDescribe(typeof(UIItemSelect), "Root/Animation/Content/ItemList/ScrollRect/Viewport/Content/UIItemSelectUnit")]
		private class UIItemSelectUnit : UIWidget
		{
			public int Index { get; set; }

			public Action<UIItemSelectUnit> onToggle;

			private GameObject mGoIconCheck;
			private GameObject mGoBgSelected;
			private ItemUnitView mItemUnitViewUIItemTemplate;
			private GameObject mBtnToggle;

			public GameObject GoIconCheck => mGoIconCheck;
			public GameObject GoBgSelected => mGoBgSelected;
			public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
			public GameObject BtnToggle => mBtnToggle;

			public UIItemSelectUnit() { }

			public UIItemSelectUnit(GameObject go)
			{
				this.GameObject = go;
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			public void Refresh(EndowItemData data, int index)
			{
				Index = index;
				mItemUnitViewUIItemTemplate.Refresh(data);
				string nameStr = "";
				// The label joins the localized item name with the "Text_Count" format of
				// data.num.
				CItemCfg cItemCfg = CItem.I((int)data.CfgID);
				nameStr = LocalizationMgr.Get(cItemCfg.Name) + LocalizationMgr.Format("Text_Count", data.num);

				mItemUnitViewUIItemTemplate.SetItemNameText(nameStr, default);

			}

			/// <summary>
			/// The check icon and the selected background always follow the same flag.
			/// </summary>
			public void Select(bool select)
			{
				mGoIconCheck.SetActive(select);
				mGoBgSelected.SetActive(select);
			}

			private void OnBtnToggleTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				onToggle?.Invoke(this);
			}

			private void OnAutoLoad()
			{
				mGoIconCheck = mGo.FindByFullPath("Toggle/Background/Icon_Check");
				mGoBgSelected = mGo.FindByFullPath("bg_selected");
				mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
				mBtnToggle = mGo.FindByFullPath("Toggle");
				// A click on the Toggle node goes to onToggle, which the parent rebinds on each
				// refresh.
				UIHelper.AddListener(EventTriggerType.Click, mBtnToggle, OnBtnToggleTrigger, false);
			}
		}
		#endregion
	}
}
