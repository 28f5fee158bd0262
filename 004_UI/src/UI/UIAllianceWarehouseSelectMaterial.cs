/*
 * Builds the window that chooses which rare resource item goes into the warehouse donate slot
 * given by slotIndex. Item IDs come from CItem.Instance.RareResItemIDs and appear in a recycled
 * scroll of MaterialItem tiles. Each tile marks items already in a slot and items still on refresh
 * cooldown. A tile click fires UnionMaterialItemSelect, which records the choice in the window and
 * moves the highlight among the tiles. Confirm checks CheckCanSetDonateItem, then after a prompt
 * calls UnionSetDonateItem and closes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using GARBEZO.UI;
using UnityEngine.UI;
using Logic;
using Utils;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine.EventSystems;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using UI;

namespace UI
{
	public class UIAllianceWarehouseSelectMaterialData : UIData
	{
		/// <summary>
		/// The slot passed to both the check and the set call on confirm.
		/// </summary>
		public int slotIndex;
	}
	[GameCommon.Identifier(-1657115453)]
	[UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceWarehouseSelectMaterial.prefab", "Window", UILabel.WINDOW)]
	public class UIAllianceWarehouseSelectMaterial : UIBase<UIAllianceWarehouseSelectMaterialData>
	{
		#region Members

		private int               mSelectItemID;
		protected GameObject      mGoMaterialItem;
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
		protected GameObject      mBtnClose;
		protected GameObject      mBtnConfirm;

		#endregion

		#region Methods

		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<MaterialItem>(mLoopScrollContent, mGoMaterialItem, ProvideMaterialItemData, WidgetContainer);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// The first rare item is preselected on each show; an empty list leaves 0 selected.
			mSelectItemID = CItem.Instance.RareResItemIDs.Count > 0 ? CItem.Instance.RareResItemIDs[0] : 0;
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Cells are cleared on hide and rebuilt by RefreshView on the next show.
			mLoopScrollContent.ClearCells();
		}

		#endregion

		#region Inherit interface
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<int>(TEventType.UnionMaterialItemSelect, OnUnionMaterialItemSelect, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		#endregion
		private void OnUnionMaterialItemSelect(int itemID)
		{
			OnItemSelect(itemID);
		}

		private void RefreshView()
		{
			mLoopScrollContent.totalCount = CItem.Instance.RareResItemIDs.Count;
			mLoopScrollContent.RefreshCells();
		}

		/// <summary>
		/// Only the ID is stored here, because tiles update their own highlight from the same
		/// event.
		/// </summary>
		private void OnItemSelect(int itemID)
		{
			mSelectItemID = itemID;
		}

		/// <summary>
		/// The highlight comes from mSelectItemID, so recycled cells keep showing the current
		/// choice.
		/// </summary>
		private void ProvideMaterialItemData(MaterialItem model, int index)
		{
			var itemID = CItem.Instance.RareResItemIDs[index];
			model.Refresh(itemID);
			model.SetSelect(mSelectItemID == itemID);
		}

		/// <summary>
		/// One tile of the list: it shows Used for an item already in a donate slot and a countdown
		/// while that item's refresh cooldown runs.
		/// </summary>
		class MaterialItem : UIWidget
		{
			int mItemID;
			private GameObject      mGoUsed;
			private GameObject      mGoCountdown;
			private GameObject      mGoStateSelect;
			private ItemUnitView    mItemUnitView;
			private GARBEZOText         mTextCountdown;
			private GameObject      mBtnTouch;

			public GameObject GoUsed => mGoUsed;
			public GameObject GoCountdown => mGoCountdown;
			public GameObject GoStateSelect => mGoStateSelect;
			public ItemUnitView ItemUnitView => mItemUnitView;
			public GARBEZOText TextCountdown => mTextCountdown;
			public GameObject BtnTouch => mBtnTouch;

			public MaterialItem()
			{
			}

			public MaterialItem(GameObject go)
			{
				GameObject = go;
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			protected override void UnregisterEvent()
			{
				GameEvent.EventMgr.I.UnregisterEvent(this);
			}

			protected override void RegisterEvent()
			{
				// UpdateUnionDonateItems binds the tile again with its stored ID, so the Used and
				// countdown states follow warehouse changes.
				GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionDonateItems, OnUpdateUnionDonateItems, this);
				GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.UnionMaterialItemSelect, OnUnionMaterialItemSelect, this);
			}

			protected override void OnHide()
			{
				base.OnHide();
				// The timer is stopped on hide so it does not keep running for a tile that is not
				// shown.
				UIHelper.StopTiming(mTextCountdown);
			}

			private void OnUpdateUnionDonateItems()
			{
				Refresh(mItemID);
			}

			public void Refresh(int itemID)
			{
				// A recycled tile may still be timing its previous item, so that timer is stopped
				// before binding the new one.
				UIHelper.StopTiming(mTextCountdown);
				mItemID = itemID;
				mItemUnitView.Refresh(itemID, 0, 0);
				mGoUsed.SetActive(false);
				mGoCountdown.SetActive(false);
				var unionMeta = G.Player.GetMeta<UnionMeta>();
				var uinfo = unionMeta.UnionWarehouseInfo;
				// Without warehouse info, both markers stay hidden.
				if (uinfo == null)
					return;
				// An item already in a slot shows Used and skips the cooldown check.
				if (uinfo.donateItems.ContainsValue(mItemID))
				{
					mGoUsed.SetActive(true);
					return;
				}
				var now = GameTime.Time;
				// A missing entry gives 0, so the countdown then shows only if GameTime.Time
				// itself is below the cooldown.
				var refreshTime = uinfo.donateItemTimes.GetValueOrDefault(itemID);
				// The cooldown runs from the recorded time. For example, recorded 1000, cooldown
				// 3600 and now 2000 gives 1000 < 3600, so a countdown to 4600 shows and hides when
				// it ends.
				if (now - refreshTime < CConstCfg.Instance.GuildDonateMaterialRefreshCd)
				{
					mGoCountdown.SetActive(true);
					UIHelper.StartTiming(mTextCountdown, refreshTime + CConstCfg.Instance.GuildDonateMaterialRefreshCd, onEnd: () =>
					{
						mGoCountdown.SetActive(false);
					});
				}
			}

			public void SetSelect(bool select)
			{
				mGoStateSelect.SetActive(select);
			}
			private void OnUnionMaterialItemSelect(int itemID)
			{
				SetSelect(mItemID == itemID);
			}
			private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
			{
				GameEvent.EventMgr.I.FireEvent<int>(GameEvent.TEventType.UnionMaterialItemSelect, mItemID);
			}

			private void OnAutoLoad()
			{
				mGoUsed = GameObject.FindByFullPath("Used");
				mGoCountdown = GameObject.FindByFullPath("Countdown");
				mGoStateSelect = GameObject.FindByFullPath("StateSelect");
				mItemUnitView = GameObject.GetComponent<ItemUnitView>("UIItemTemplate");
				mTextCountdown = GameObject.GetComponent<GARBEZOText>("Countdown/txt");
				mBtnTouch = GameObject.FindByFullPath("Touch");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTouch, OnBtnTouchTrigger, false);
			}

		}

		#region Callbacks

		private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
		{
			// A cooldown failure shows its own tip; any other failure shows the generic error tip.
			var ret = G.Player.GetMeta<UnionMeta>().CheckCanSetDonateItem(Data.slotIndex, mSelectItemID);
			if (!ret)
			{
				if (ret == GameCommon.ErrCode.ErrCodeUnionDonateItemCoolDown)
				{
					UIHelper.PopTips("Text_Guild_Select_Material_erroe_tip");
					return;
				}
				UIHelper.PopErrCodeTips(ret);
				return;
			}

			UIHelper.ShowMsgBoxOptions(null, "Text_Guild_Select_Material_tip", () =>
			{
				// The window closes right after the request, without checking its result.
				G.Player.GetMeta<UnionMeta>().UnionSetDonateItem(Data.slotIndex, mSelectItemID);
				CloseSelf();
			});
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

			private void OnAutoLoad()
			{
				mGoMaterialItem = GameObject.FindByFullPath("Root/Animation/Pages/View/Content/MaterialItem");
				mLoopScrollContent = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Pages");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
			}
		#endregion
	}
}
