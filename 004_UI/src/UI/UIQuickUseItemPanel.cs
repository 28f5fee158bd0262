/*
 * A confirmation window for using an island-skin or ship-skin item. When shown, it fills its
 * description from the item's config. Confirm sends a request to use one unit of the item. The
 * window closes itself when an event reports that the same item was used. It also closes when a
 * skin-unlock event contains the item's skin, and in that case it first applies that skin.
 * RegisterEvent hooks three events with this window as owner, and UnregisterEvent drops them all
 * at once through that owner.
 */
namespace UI
{
	using GameCommon;
	using GameCommon.Cfg;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using GARBEZO;
	using GARBEZO.Localization;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using EventTriggerType = GARBEZO.EventTriggerType;

	[UIDescribe("Assets/Res/UI/Prefab/Map/UIQuickUseItemPanel.prefab", "Window", 0)]
	[Identifier(-184683024)]
	public class UIQuickUseItemPanel : UIBase<UIQuickUseItemPanelData>
	{
		protected GARBEZOText mGARBEZOTextDesc;
		protected GameObject mBtnUIBtnConfirm;
		protected GameObject mBtnUIBtnCancel;
		protected GameObject mBtnReturn;

		private void OnAutoLoad()
		{
			mGARBEZOTextDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Scroll View/Viewport/Content/Desc");
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/UIBtnConfirm", OnBtnUIBtnConfirmTrigger, out mBtnUIBtnConfirm);
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/UIBtnCancel", OnBtnUIBtnCancelTrigger, out mBtnUIBtnCancel);
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);

		}
		protected override void OnLoad()
		{
			this.OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		/// <summary>
		/// Runs when the island-skin list refreshes. The item's skin ID is UseParameter[0]. If that
		/// ID is among the unlocked keys, the skin is requested for use and the window closes.
		/// Otherwise the window stays open.
		/// </summary>
		private void OnSkinInfoRefresh(Dictionary<int, long> unlockSkins)
		{
			var itemCfg = CItem.I(Data.itemID);

			if (itemCfg == null)
			{
				return;
			}

			if (Logic.G.CityID <= 0)
			{
				// 没在岛上
				return;
			}


			if (itemCfg.UseEffect == GameCommon.Const.ItemUseEffect.EffectTypeSkin)
			{
				int skinID = itemCfg.UseParameter[0];
				if (unlockSkins.Keys.Contains(skinID))
				{
					Logic.G.Player.GetMeta<Logic.SkinMeta>().ReqUseSkin(skinID);
					CloseSelf();
				}
			}
		}

		/// <summary>
		/// The ship-skin counterpart of OnSkinInfoRefresh. It has no city check, and it passes the
		/// skin change's result code to UIHelper.CheckErrorCode before closing.
		/// </summary>
		private void OnShipSkinInfoRefresh(Dictionary<int,long> unlockSkins)
		{
			var itemCfg = CItem.I(Data.itemID);

			if (itemCfg == null)
			{
				return;
			}

			if (itemCfg.UseEffect == GameCommon.Const.ItemUseEffect.EffectTypeShipSkin)
			{
				int skinID = itemCfg.UseParameter[0];
				if (unlockSkins.Keys.Contains(skinID))
				{
					UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.ShipMeta>().OnShipChangeSkin(1, skinID));
					CloseSelf();
				}
			}
		}

		/// <summary>
		/// Only the item ID is compared, so a use of this item from any target type or count closes
		/// the window.
		/// </summary>
		private void OnUseItem(alteria.UseItemTargetType arg1, long arg2, long itemId, int num)
		{
			if (itemId == Data.itemID)
			{
				CloseSelf();
			}
		}
		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			GameEvent.EventMgr.I.RegisterEvent<Dictionary<int, long>>(GameEvent.TEventType.RefreshSkinUI, OnSkinInfoRefresh, this);
			// The explicit Action cast supplies the delegate type that the line above gives as
			// generic arguments.
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnShipSkinUnlock, (Action<Dictionary<int, long>>)OnShipSkinInfoRefresh, this);
			GameEvent.EventMgr.I.RegisterEvent<alteria.UseItemTargetType, long, long, int>(GameEvent.TEventType.OnUseItem, OnUseItem, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			// Unregistering by owner removes all three handlers added in RegisterEvent.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// A missing config closes the window at once. Use effects other than the two skin types
		/// leave the description text untouched.
		/// </summary>
		private void Refresh()
		{
			var itemCfg = CItem.I(Data.itemID);
			if (itemCfg == null)
			{
				CloseSelf();
				return;
			}

			if (itemCfg.UseEffect == GameCommon.Const.ItemUseEffect.EffectTypeShipSkin)
			{
				mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_ShipSkin_Use_Tips", LocalizationMgr.Get(itemCfg.Name));
			}
			else if (itemCfg.UseEffect == GameCommon.Const.ItemUseEffect.EffectTypeSkin)
			{
				mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_IslandsSkin_Use_Tips", LocalizationMgr.Get(itemCfg.Name));
			}
		}


		private void OnBtnUIBtnConfirmTrigger(GameObject go, PointerEventData data)
		{
			//发送使用道具请求
			Logic.G.Player.GetMeta<Logic.StorageMeta>().ReqUseItem(alteria.UseItemTargetType.All, 0, Data.itemID, 1);
			// The request is sent first. The window closes here only if the item config is
			// missing; otherwise it waits for the use or unlock events.
			if (CItem.I(Data.itemID) == null)
			{
				CloseSelf();
			}
		}

		private void OnBtnUIBtnCancelTrigger(GameObject go, PointerEventData data)
		{
			this.CloseSelf();
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			this.CloseSelf();
		}

	}
}
