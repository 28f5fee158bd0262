/*
 * Confirms the purchase of either one skin or one new furniture piece, as chosen by isSkin.
 * OnShown calls Refresh, which routes to RefreshWithSkin or RefreshWithFurniture. Each of these
 * hides both price widgets and the source text, then switches on CurrencyID. Currency 1001 enables
 * the gold widget and 1002 the gem widget, both wired to OnClickBtn; any other value shows the
 * source description instead. OnClickBtn either requests a skin unlock or submits the selected
 * build piece. When the OnFurnitureSkinUnlock event arrives, the skin is applied to a piece in
 * skin-edit mode and the window closes.
 */
using System;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using EasyBuildSystem.Features;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LocalizationMgr = GARBEZO.Localization.LocalizationMgr;
using UnityEngine.UI;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	// 对应UIBase层级：Furniture 对应WndLayer层级：Middle1
	// 对应PbCS.WindowID：WindowID_FurnitureSkinDecorate
	// 对应Config.UI_ID：UI_UIFurnitureSkinBuy
	public class FurnitureSkinBuyUIData : UIData
	{
		/// <summary>
		/// Chooses which table cfgID is read from: the skin table when true, the furniture decorate
		/// table when false.
		/// </summary>
		public bool isSkin;
		public int cfgID;
		public System.Func<bool> successCallback;
	}

	[Identifier((int) UIIdentifier.FurnitureSkinBuy)]
	[UIDescribe("Assets/Res/UI/Prefab/Furniture/FurnitureSkinBuy.prefab", "Window", UILabel.Furniture)]
	public class FurnitureSkinBuy : UIBase<FurnitureSkinBuyUIData>
	{
		// UI_FurnitureSkinBuy_Obj > Root > UIBtnGemUnlock
		protected GameObject mGoUIBtnGemUnlock = null;

		// UI_FurnitureSkinBuy_Obj > Root > UIBtnGoldUnlock
		protected GameObject mGoUIBtnGoldUnlock = null;


		// UI_FurnitureUpgrade_Obj > Root > Item > Txt
		protected GARBEZOText mGARBEZOTextTxt = null;

		// UI_FurnitureUpgrade_Obj > Root > Item > Bg > Icon
		protected GARBEZOImage mGARBEZOImageIcon = null;

		// UI_FurnitureUpgrade_Obj > Root > BG > UITitle > Title
		protected GARBEZOText mGARBEZOTextTitle = null;

		// UI_FurnitureUpgrade_Obj > Root > Txt_source
		protected GARBEZOText mGARBEZOTextTxtSource = null;

		protected GameObject mBtnReturn;

		/// <summary>
		/// Both widgets are built in OnLoad over the objects OnAutoLoad found.
		/// </summary>
		private UIBtnGoldUnlock mUIBtnGoldUnlock;
		private UIBtnGemUnlock mUIBtnGemUnlock;

		protected override void OnLoad()
		{
			OnAutoLoad();

			mUIBtnGoldUnlock = new UIBtnGoldUnlock(mGoUIBtnGoldUnlock);
			mUIBtnGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
		}

		protected override void OnShown()
		{
			base.OnShown();

			// Runs on every show, so the widgets always reflect the current Data.
			Refresh();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			mUIBtnGemUnlock.Hide();
			mUIBtnGoldUnlock.Hide();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			EventMgr.I.RegisterEvent<int>(TEventType.OnFurnitureSkinUnlock, OnSkinUnLockSuccess, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();

			EventMgr.I.UnregisterEvent(this);
		}

		private void Refresh()
		{
			if (Data.isSkin)
			{
				RefreshWithSkin();
			}
			else
			{
				RefreshWithFurniture();
			}
		}

		private void RefreshWithSkin()
		{
			var skinCfg = CFurnitureSkin.I(Data.cfgID);

			// An unknown skin id returns before anything is touched, leaving the previous contents
			// on screen.
			if (skinCfg == null)
			{
				return;
			}

			mGoUIBtnGoldUnlock.SetActive(false);
			mGoUIBtnGemUnlock.SetActive(false);
			mGARBEZOTextTxtSource.gameObject.SetActive(false);
			switch (skinCfg.CurrencyID)
			{
				case 1001:
					mGoUIBtnGoldUnlock.SetActive(true);
					// The skin price is the fixed CurrencyValue from config, with the skin's Level
					// passed along.
					mUIBtnGoldUnlock.Refresh(skinCfg.CurrencyValue, OnClickBtn, skinCfg.Level);
					break;
				case 1002:
					mGoUIBtnGemUnlock.SetActive(true);
					mUIBtnGemUnlock.ShowGem(skinCfg.CurrencyValue, OnClickBtn);
					break;
				default:
					mGARBEZOTextTxtSource.text = skinCfg.SourceDesc;
					// The source text appears only when the description is non-empty.
					mGARBEZOTextTxtSource.gameObject.SetActive(!string.IsNullOrEmpty(skinCfg.SourceDesc));
					break;
			}

			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, skinCfg.Icon);
			mGARBEZOTextTitle.text = "Text_Ddecoration_UI_Buy_Title";
			mGARBEZOTextTxt.text = "Text_Ddecoration_UI_Buy_Describe";
		}

		private void RefreshWithFurniture()
		{
			var cfg = CFurnitureDecorate.I(Data.cfgID);
			mGoUIBtnGoldUnlock.SetActive(false);
			mGoUIBtnGemUnlock.SetActive(false);
			mGARBEZOTextTxtSource.gameObject.SetActive(false);
			// The furniture price comes from player data through GetCurCreateCost, not from a
			// fixed config value.
			G.Player.GetMeta<FurnitureMeta>().GetCurCreateCost(Data.cfgID, out var curCreateCount, out var curCreateCost);
			switch (cfg.CurrencyID)
			{
				case 1001:
					mGoUIBtnGoldUnlock.SetActive(true);
					mUIBtnGoldUnlock.Refresh(curCreateCost, OnClickBtn, cfg.ShowLevel);
					break;
				case 1002:
					mGoUIBtnGemUnlock.SetActive(true);
					mUIBtnGemUnlock.ShowGem(curCreateCost, OnClickBtn);
					break;
				default:
					mGARBEZOTextTxtSource.text = cfg.SourceDesc;
					mGARBEZOTextTxtSource.gameObject.SetActive(!string.IsNullOrEmpty(cfg.SourceDesc));
					break;
			}

			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.Icon);
			// The tip text is formatted with the localized furniture name.
			mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_furniture_UI_Tips", LocalizationMgr.Get(cfg.Name));
			mGARBEZOTextTitle.text = "Text_furniture_UI_Title";
		}

		private void OnClickBtn()
		{
			// For skins, only the request is sent; the window stays open until the unlock event
			// closes it.
			if (Data.isSkin)
			{
				UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>().UnlockFurnitureSkinReq(Data.cfgID));
			}
			else
			{
				//使用当前编辑物体申请创建
				var piece = BuildManager.SelectedPiece;
				// With no selected build piece there is nothing to submit, so the window just
				// closes.
				if (piece == null)
				{
					CloseSelf();
					return;
				}

				// Closes only when the submit returns true, so a failed submit leaves the window
				// open.
				if (BuildManager.ApplyCreateBehaviourToServer(piece))
				{
					CloseSelf();
				}
			}
		}
		
		/// <summary>
		/// Applies the skin only when the selected piece is in skin edit, then closes whether or
		/// not it did.
		/// </summary>
		private void OnSkinUnLockSuccess(int skinID)
		{
			var piece = BuildManager.SelectedPiece;

			//应用皮肤
			if (PieceBehaviourHelper.IsSkinEdit(piece))
			{
                UIHelper.CheckErrorCode(BuildManager.ApplySkinToServer(piece));
			}
			
			CloseSelf();
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Paths are relative to the window root; only the return button gets a listener here.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/UIBtnGemUnlock");
			mGoUIBtnGoldUnlock = GameObject.FindByFullPath("Root/UIBtnGoldUnlock");
			mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Item/Txt");
			mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/Item/Bg/Icon");
			mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/BG/UITitle/Title");
			mGARBEZOTextTxtSource = GameObject.GetComponent<GARBEZOText>("Root/Txt_source");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
		}
	}
}
