/*
 * Shows one item through ItemUnitView, built from an id and a value in the window data. Its use
 * button closes the window, switches building into edit mode and opens the furniture shop on its
 * first tab. Its return button only closes the window.
 */
using UnityEngine;
using GameCommon;
using EasyBuildSystem.Features;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using LocalizationMgr = GARBEZO.Localization.LocalizationMgr;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	// 对应UIBase层级：Furniture 对应WndLayer层级：Middle1
	// 对应PbCS.WindowID：WindowID_FurnitureBuy
	// 对应Config.UI_ID：UI_UIFunitureBuy
	public class UIFunitureBuyData : UIData
	{
		/// <summary>
		/// ID and Val are passed straight to ItemUnitView.Refresh on every show.
		/// </summary>
		public IIDVal idVal;
	}
	
	[Identifier((int) UIIdentifier.UIFunitureBuy)]
	[UIDescribe("Assets/Res/UI/Prefab/Furniture/UIFunitureBuy.prefab", "Window", UILabel.FurnitureSkin)]
	public class UIFunitureBuy : UIBase<UIFunitureBuyData>
	{
		
		// UI_UIFunitureBuy_new_Obj > Root > Content > type_icon
		protected ItemUnitView mItemUnitViewTypeIcon = null;
		
		// UI_UIFunitureBuy_new_Obj > Root > Content > type_icon > TxtCount
		protected GARBEZOText mGARBEZOTextTxtCount = null;

		// UI_UIFunitureBuy_new_Obj > Root > blow_btn > UIBtnUse > title
		protected GARBEZOText mGARBEZOTextTitle = null;
		protected GameObject mBtnUIBtnUse;
		
		// UI_UIFunitureBuy_new_Obj > Root > UITitle > Return
		protected GameObject mBtnReturn;

		
		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		private void Refresh()
        {
			mItemUnitViewTypeIcon.Refresh(Data.idVal.ID, Data.idVal.Val);
		}

		// UI_UIFunitureBuy_new_Obj > Root > Content > SliderProgress
		protected Slider mSliderSliderProgress = null;


		private void OnBtnUIBtnUseTrigger(GameObject go, PointerEventData data)
		{
			// The window closes first, then build edit mode is entered before the shop opens.
			CloseSelf();
			BuildManager.ChangeBuildMode(BuildMode.Edit);
			// Resetting the stored tab index makes the shop open on its first tab.
			PanelTabRecord.TabIndex.FurnitureShopTab = 0;
			WndMgr.Show<FurnitureShop>();
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Paths are relative to the window root; two buttons get click listeners.
		/// </summary>
		private void OnAutoLoad()
		{
			mItemUnitViewTypeIcon = GameObject.GetComponent<ItemUnitView>("Root/Content/type_icon");
			mSliderSliderProgress = GameObject.GetComponent<Slider>("Root/Content/SliderProgress");
			mGARBEZOTextTxtCount = GameObject.GetComponent<GARBEZOText>("Root/Content/type_icon/TxtCount");
			mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/blow_btn/UIBtnUse/title");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/blow_btn/UIBtnUse", OnBtnUIBtnUseTrigger, out mBtnUIBtnUse);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
		}
	}
}
