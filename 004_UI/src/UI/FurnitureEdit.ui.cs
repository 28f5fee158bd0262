/*
 * Holds references to the panel's prefab children and binds its click handlers. OnAutoLoad, called
 * from OnLoad, finds each object by its path under the panel root. It also registers one
 * PointerClick listener per button, and the out argument fills the matching mBtn field. Several
 * buttons are reached through two fields looked up by the same path, mGo through FindByFullPath
 * and mBtn through AddListener. FurnitureEdit.cs toggles the mGo field for buy, rotate, edit,
 * store, resource and close, and the mBtn field for the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using alteria;
using Logic;
using UnityEngine.Events;

namespace UI
{
    public partial class FurnitureEdit : UIPart
    {
        /// <summary>
        /// The object at path "BtnList". HideAllButton reaches the same list through the buy
        /// button's parent and hides every child under it.
        /// </summary>
        protected GameObject mGoBtnList;
        protected GameObject mGoBuyBtn;
        protected GameObject mGoRotationBtn;
        protected GameObject mGoEditBtn;
        protected GameObject mGoStoredBtn;
        protected GameObject mGoResourceBtn;
        protected GameObject mGoExteriorBtn;
        protected GameObject mGoCloseBtn;
        protected GameObject mGoBuySureTxt;
        protected GameObject mGoPower;
        protected GameObject mGoSkin;
        protected GARBEZOText mGARBEZOTextNameTxt;
        protected ItemUnitView mItemUnitViewResourceBtn;
        /// <summary>
        /// Filled by RefreshResStorageBtn with the resource count divided by its max.
        /// </summary>
        protected Slider mStorageSlider;
        protected ItemUnitView mItemUnitViewBuyItem;
        protected GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZOText mGARBEZOTextPower;
        /// <summary>
        /// Assigned only through the out argument of UIHelper.AddListener in OnAutoLoad.
        /// </summary>
        protected GameObject mBtnBuyBtn;
        protected GameObject mBtnRotationBtn;
        protected GameObject mBtnEditBtn;
        protected GameObject mBtnStoredBtn;
        protected GameObject mBtnResourceBtn;
        protected GameObject mBtnExteriorBtn;
        protected GameObject mBtnCloseBtn;
        protected GameObject mBtnNextBtn;
        protected GameObject mBtnForeBtn;
        protected GameObject mBtnApplyAll;
        protected GameObject mBtnFloorExtend;
        protected GameObject mBtnFloorScale;
        protected GameObject mBtnUpgradeBtn;
        protected GameObject mBtnSkin;
        protected GameObject mBtnHeroShow;


        /// <summary>
        /// Every path is relative to the panel root, so renaming or moving a child in the prefab
        /// needs the matching string changed here.
        /// </summary>
        void OnAutoLoad()
        {
            mGoBtnList = GameObject.FindByFullPath("BtnList");
            mGoBuyBtn = GameObject.FindByFullPath("BtnList/BuyBtn");
            mGoRotationBtn = GameObject.FindByFullPath("BtnList/RotationBtn");
            mGoEditBtn = GameObject.FindByFullPath("BtnList/EditBtn");
            mGoStoredBtn = GameObject.FindByFullPath("BtnList/StoredBtn");
            mGoResourceBtn = GameObject.FindByFullPath("BtnList/ResourceBtn");
            mGoExteriorBtn = GameObject.FindByFullPath("BtnList/ExteriorBtn");
            mGoCloseBtn = GameObject.FindByFullPath("BtnList/CloseBtn");
            // Nested under BuyBtn, so hiding the buy button also hides this text whatever its own
            // active state.
            mGoBuySureTxt = GameObject.FindByFullPath("BtnList/BuyBtn/BuySureTxt");
            mGoPower = GameObject.FindByFullPath("Value/Power");
            mGoSkin = GameObject.FindByFullPath("BtnList/Skin");
            mGARBEZOTextNameTxt = GameObject.GetComponent<GARBEZOText>("Value/NameTxt");
            // ResourceBtn is read both as a GameObject for visibility and as an ItemUnitView for
            // the icon and count label.
            mItemUnitViewResourceBtn = GameObject.GetComponent<ItemUnitView>("BtnList/ResourceBtn");
            mStorageSlider = GameObject.GetComponent<Slider>("BtnList/ResourceBtn/Slider");
            mItemUnitViewBuyItem = GameObject.GetComponent<ItemUnitView>("BtnList/BuyBtn/BuyItem");
            // The type icon sits under the name text and is hidden in skin edit.
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Value/NameTxt/Icon");
            mGARBEZOTextPower = GameObject.GetComponent<GARBEZOText>("Value/Power");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/BuyBtn", OnBtnBuyBtnTrigger, out mBtnBuyBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/RotationBtn", OnBtnRotationBtnTrigger, out mBtnRotationBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/EditBtn", OnBtnEditBtnTrigger, out mBtnEditBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/StoredBtn", OnBtnStoredBtnTrigger, out mBtnStoredBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/ResourceBtn", OnBtnResourceBtnTrigger, out mBtnResourceBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/ExteriorBtn", OnBtnExteriorBtnTrigger, out mBtnExteriorBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
            // Next, Fore, ApplyAll, FloorExtend, FloorScale, UpgradeBtn and HeroShow get their
            // only reference here, through the out argument.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/NextBtn", OnBtnNextBtnTrigger, out mBtnNextBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/ForeBtn", OnBtnForeBtnTrigger, out mBtnForeBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/ApplyAll", OnBtnApplyAllTrigger, out mBtnApplyAll);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/FloorExtend", OnBtnFloorExtendTrigger, out mBtnFloorExtend);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/FloorScale", OnBtnFloorScaleTrigger, out mBtnFloorScale);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/UpgradeBtn", OnBtnUpgradeBtnTrigger, out mBtnUpgradeBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/Skin", OnBtnSkinTrigger, out mBtnSkin);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "BtnList/HeroShow", OnBtnHeroShowTrigger, out mBtnHeroShow);
        }
    }
}
