/*
 * Shows the skins available for one furniture item, previews the chosen one as a model, and
 * decides which action buttons fit that skin's unlock state. OnShown builds mShowConfigList from
 * the furniture's skin list plus a trailing 0 for the base look, and a looping scroll list asks
 * ProvideData to fill one cell per entry. Every selection change goes through ShowSelectedSkin:
 * showing the window, clicking a cell, or one of three registered events. ShowSelectedSkin stores
 * mSelectedSkinId, swaps the preview model, resets every button, then turns on only those that
 * fit. ShowCheck keeps the window from opening for furniture that has no skins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using EasyBuildSystem.Features;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	[Identifier((int) UIIdentifier.FurnitureSkin)]
	[UIDescribe("Assets/Res/UI/Prefab/Furniture/FurnitureSkin.prefab", "Window", UILabel.FurnitureSkin)]
	public class FurnitureSkin : UIBase<UIFurnitureSkinData>
	{
		/// <summary>
		/// Skin being previewed. 0 means the base furniture look rather than a skin config. It is
		/// read by the cell renderer, the button logic and every event handler.
		/// </summary>
		private int mSelectedSkinId;
		/// <summary>
		/// Skin ids in display order, with the base entry 0 last; an index here is the scroll cell
		/// index.
		/// </summary>
		private List<int> mShowConfigList = new List<int>();
		private UIBtnPurchase mUIBtnPurchase;
		private UIBtnGemUnlock mUIBtnGemUnlock;

		// UI_FurnitureSkin_Obj > Root > Down > Content > Viewport > FurnitureShopUnit
		protected GameObject mGoFurnitureShopUnit = null;
		// UI_FurnitureSkin_Obj > Root > Down > Down > UIBtnCommon
		protected GameObject mGoUIBtnCommon = null;
		// UI_FurnitureSkin_Obj > Root > Down > Down > UIBtnPurchase
		protected GameObject mGoUIBtnPurchase = null;
		// UI_FurnitureSkin_Obj > Root > Down > Down > Tip
		protected GameObject mGoTip = null;
		// UI_FurnitureSkin_Obj > Root > Down > Down > UIBtnGemUnlock
		protected GameObject mGoUIBtnGemUnlock = null;

		/// <summary>
		/// OnAutoLoad must run first because it resolves the GameObjects that the scroll factory
		/// and both button widgets are built on.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			
			// ProvideData is the per-cell fill callback, so the list contents always follow
			// mShowConfigList and mSelectedSkinId.
			LoopScrollFactory.Create<UIFurnitureShopUnit>(mLoopScrollRectContent, mGoFurnitureShopUnit, ProvideData);
			mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
			mUIBtnGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
		}

		/// <summary>
		/// Returning false stops the window from showing when the furniture config is missing or
		/// lists no skins.
		/// </summary>
		protected override bool ShowCheck(UIFurnitureSkinData data)
		{
			var cfg = CFurnitureDecorate.I(data.furnitureCfgId);
			//没皮肤不能点
			return cfg != null && cfg.FurnitureSkin.Count != 0;
		}

		protected override void OnShown()
		{
			base.OnShown();

			// The list lives across shows, so it is cleared first; otherwise reopening would
			// append the same ids again.
			mShowConfigList.Clear();
			mShowConfigList.AddRange(CFurnitureDecorate.I(Data.furnitureCfgId).FurnitureSkin);
			// The base entry goes after all skins. For example, skins [11, 12] give [11, 12, 0]
			// and three cells.
			mShowConfigList.Add(0);
			// The first selection is the skin stored for this furniture instance, so the applied
			// skin starts highlighted.
			int id = G.Player.GetMeta<FurnitureMeta>().GetDecorateSkinId(Data.furnitureCfgId, Data.furnitureId);
			mSelectedSkinId = id;
			ShowSelectedSkin(mSelectedSkinId);

			int count = mShowConfigList?.Count ?? 0;
			
			// Selection is set before this because ProvideData compares each entry with
			// mSelectedSkinId while the cells are rebuilt.
			mLoopScrollRectContent.totalCount = count;
			mLoopScrollRectContent.RefreshCells(true);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			mUIBtnPurchase.Hide();
			mUIBtnGemUnlock.Hide();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();

			// Each handler re-runs ShowSelectedSkin only when the event concerns the skin
			// currently previewed.
			EventMgr.I.RegisterEvent<int>(TEventType.RefreshFurnitureDecorateSkin, OnRefreshFurnitureDecorateSkin, this);
			EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
			EventMgr.I.RegisterEvent<PieceBehaviour, PieceBehaviour>(TEventType.OnSelectPieceChange, OnSelectPieceChange, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Drops every handler registered with this window as owner in one call.
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnRefreshFurnitureDecorateSkin(int skinId)
		{
			//目前展示的id的皮肤刷新了，可能是购买引起的，刷新界面，否则不用管
			if (mSelectedSkinId == skinId)
			{
				// The selection id is unchanged; ShowSelectedSkin re-reads the unlock state from
				// FurnitureMeta.
				ShowSelectedSkin(skinId);
			}
		}

		/// <summary>
		/// In editor-prefab mode GetCurSkinId reads the selected piece, so a new piece can change
		/// whether the preview counts as equipped.
		/// </summary>
		private void OnSelectPieceChange(PieceBehaviour oldPiece, PieceBehaviour newPiece)
		{
			//新物体和这个界面点击的一样，刷新界面
			if (newPiece.pieceBindData.skinId == mSelectedSkinId)
			{
				ShowSelectedSkin(mSelectedSkinId);
			}
		}

		/// <summary>
		/// Refreshes only when the finished task is the one gating the previewed skin, which can
		/// remove the locked tip.
		/// </summary>
		private void OnFunctionUnlockTaskFinished(int taskID)
		{
			var cfg = CFurnitureDecorateSkin.I(mSelectedSkinId);
			if (cfg == null)
			{
				return;
			}

			if (cfg.UnlockTask == taskID)
			{
				ShowSelectedSkin(mSelectedSkinId);
			}
		}

		/// <summary>
		/// In editor-prefab mode, prefers the skin bound to the build piece currently selected. It
		/// falls back to the stored skin for this instance when not in that mode or when nothing is
		/// selected. ShowSelectedSkin uses the result to decide whether the preview is already
		/// equipped.
		/// </summary>
		private int GetCurSkinId()
		{
			//是编辑预制体的就用加载的
			if (Data.IsEditorPrefab)
			{
				var piece = BuildManager.SelectedPiece;
				if (piece != null)
				{
					return piece.pieceBindData.skinId;
				}
			}

			return G.Player.GetMeta<FurnitureMeta>().GetDecorateSkinId(Data.furnitureCfgId, Data.furnitureId);
		}

		/// <summary>
		/// 界面有刷新都会执行，以及请求完成，以及刷新列表显示
		/// </summary>
		private void ShowSelectedSkin(int skinId)
		{
			// Set before ShowModelInfo, which reads the field rather than the argument.
			mSelectedSkinId = skinId;
			ShowModelInfo();
			
			
			//更新按钮显示
			var meta = G.Player.GetMeta<FurnitureMeta>();
			// True when the previewed skin equals the one currently applied.
			var isEquip = GetCurSkinId() == mSelectedSkinId;
			var isEditor = Data.IsEditorPrefab;

			//没有皮肤的时候，每次物体都有这个id，全部隐藏按钮
			if (mSelectedSkinId == 0)
			{
                // For the base entry, in editor mode only the common button shows, and only when
                // not equipped; otherwise apply-all shows. For example: editor and not equipped
                // gives common on and apply-all off; not editor gives common off and apply-all on.
                mGoUIBtnCommon.SetActive(isEditor&&!isEquip);
				mBtnUIBtnApplyAll.SetActive(!isEditor||isEquip);
				mGoTip.SetActive(false);

				mUIBtnPurchase.Hide();
				mUIBtnGemUnlock.Hide();
				return;
			}

			var cfg = CFurnitureDecorateSkin.I(skinId);

			// Everything is hidden first so each branch below only turns on what it needs.
			mUIBtnPurchase.Hide();
			mUIBtnGemUnlock.Hide();
			mGoTip.SetActive(false);

			mGoUIBtnCommon.SetActive(false);
			mBtnUIBtnApplyAll.SetActive(false);
			
			//已经解锁
			if (meta.IsDecorateSkinUnLock(skinId))
			{
				mGoUIBtnCommon.SetActive(isEditor&&!isEquip);
				mBtnUIBtnApplyAll.SetActive(!isEditor||isEquip);
			}
			else if(cfg.UnlockTask > 0 && !meta.IsTaskCompleted(cfg.UnlockTask))
			{
				mGoTip.SetActive(true);
				mGARBEZOTextTip.text = "Text_Furniture_Skin_Unlock";
			}
			//显示购买，不能购买按钮隐藏
			else if (cfg.GetType == FurnitureSkinUnlockTypeCfg.VIP_UNLOCK)
			{
				mUIBtnPurchase.Show(cfg.Value[0]);
			}
			else if (cfg.GetType == FurnitureSkinUnlockTypeCfg.GEM_UNLOCK)
			{
				// Value[0] and Value[1] fill the same two Show arguments that the shop branch
				// fills with ConsumeItem and Price.
				mUIBtnGemUnlock.Show(cfg.Value[0], cfg.Value[1], OnClickBtn);
			}
			else if (cfg.GetType == FurnitureSkinUnlockTypeCfg.SHOP_UNLOCK)
			{
				// For shop unlocks, Value[0] is a shop item config id whose consume item and price
				// are shown.
				var shopCfg = CShopItemCfg.I(cfg.Value[0]);
				mUIBtnGemUnlock.Show(shopCfg.ConsumeItem, shopCfg.Price, OnClickBtn);
			}
		}

		private void OnClickBtn()
		{
			// Sends the buy request for the previewed skin; the success tip appears only when
			// CheckErrorCode passes.
			if (UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>().ReqBuyFurnitureDecorateSkin(mSelectedSkinId)))
			{
				UIHelper.PopTips("Text_Skin_Use_Success");
			}
		}

		// UI_FurnitureSkin_Obj > Root > Top > Model
		protected ModelDisplayConfig mModelDisplayConfigModel = null;

		/// <summary>
		/// Id 0 previews the furniture's own DKPrefabs; any other id previews that skin's SkinPfb.
		/// </summary>
		private void ShowModelInfo()
		{
			if (mSelectedSkinId == 0)
			{
				var cfg = CFurnitureDecorate.I(Data.furnitureCfgId);
				mModelDisplayConfigModel.DisplayKey = cfg.DKPrefabs;
			}
			else
			{
				var cfg = CFurnitureDecorateSkin.I(mSelectedSkinId);
				mModelDisplayConfigModel.DisplayKey = cfg.SkinPfb;
			}
		}


		// UI_FurnitureSkin_Obj > Root > Down > Content
		protected LoopScrollRect mLoopScrollRectContent = null;

		/// <summary>
		/// Out-of-range indexes are ignored. isCheck marks the previewed entry. The 0 entry gets
		/// the furniture config, and every other entry gets its skin config.
		/// </summary>
		private void ProvideData(UIFurnitureShopUnit unit, int index)
		{
			if (index < 0 || index >= mShowConfigList.Count)
			{
				return;
			}
			
			bool isCheck = mSelectedSkinId == mShowConfigList[index];

			//0位基础皮肤
			if (mShowConfigList[index] == 0)
			{
				unit.Refresh(CFurnitureDecorate.I(Data.furnitureCfgId), isCheck, OnClickFurnitureSkin);
			}
			else
			{
				unit.Refresh(CFurnitureDecorateSkin.I(mShowConfigList[index]), isCheck, OnClickFurnitureSkin);
			}
		}
		
		
		// UI_FurnitureSkin_Obj > Root > Down > Down > Tip
		protected GARBEZOText mGARBEZOTextTip = null;

		// UI_FurnitureSkin_Obj > Root > Down > Down > UIBtnCommon
		protected GameObject mBtnUIBtnCommon;
		// UI_FurnitureSkin_Obj > Root > Down > BG > UITitle > Return
		protected GameObject mBtnReturn;
		// UI_FurnitureSkin_Obj > Root > Down > Down > UIBtnApplyAll
		protected GameObject mBtnUIBtnApplyAll;

		#region Event Handle

		/// <summary>
		/// A caller-supplied onChangeDecorateSkin takes the selected id and no request is sent.
		/// Otherwise a change request for this one instance is sent, but only when furnitureId is
		/// positive.
		/// </summary>
		private void OnBtnUIBtnCommonTrigger(GameObject arg0, PointerEventData arg1)
		{
			if (Data.onChangeDecorateSkin != null)
			{
				Data.onChangeDecorateSkin.Invoke(mSelectedSkinId);
			}
			else if (Data.furnitureId > 0)
			{
				if (UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>().ReqChangeFurnitureDecorateSkin(Data.furnitureCfgId, mSelectedSkinId, Data.furnitureId)))
				{
					UIHelper.PopTips("Text_Skin_Use_Success");
				}
			}
		}

		private void OnBtnUIBtnApplyAllTrigger(GameObject arg0, PointerEventData arg1)
		{
            // Same change request as the common button but without an instance id.
            if (UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>().ReqChangeFurnitureDecorateSkin(Data.furnitureCfgId, mSelectedSkinId)))
			{
				UIHelper.PopTips("Text_Skin_Use_Success");
			}
		}

		private void OnBtnReturnTrigger(GameObject arg0, PointerEventData arg1)
		{
			CloseSelf();
		}

		private void OnClickFurnitureSkin(UIFurnitureShopUnit unit)
		{
			// A cell with no skin config is the base entry and maps to 0. RefreshCells redraws the
			// check marks.
			mSelectedSkinId = unit.mSkinDecorateCfg?.ID ?? 0;
			ShowSelectedSkin(mSelectedSkinId);
			mLoopScrollRectContent.RefreshCells();
		}

		#endregion
		
		/// <summary>
		/// Paths are relative to the window root. AddListener hands back the button objects that
		/// ShowSelectedSkin toggles with SetActive.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoFurnitureShopUnit = GameObject.FindByFullPath("Root/Down/Content/Viewport/FurnitureShopUnit");
			mGoUIBtnCommon = GameObject.FindByFullPath("Root/Down/Down/UIBtnCommon");
			mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Down/Down/UIBtnPurchase");
			mGoTip = GameObject.FindByFullPath("Root/Down/Down/Tip");
			mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Down/Down/UIBtnGemUnlock");
			mModelDisplayConfigModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Top/Model");
			mLoopScrollRectContent = GameObject.GetComponent<LoopScrollRect>("Root/Down/Content");
			mGARBEZOTextTip = GameObject.GetComponent<GARBEZOText>("Root/Down/Down/Tip");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Down/Down/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Down/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Down/Down/UIBtnApplyAll", OnBtnUIBtnApplyAllTrigger, out mBtnUIBtnApplyAll);
		}
	}
}
