/*
 * Binds the ship pack window's fields, and those of its UIShipPackUnit, to objects in the prefab
 * found by fixed paths. The window looks under Root and the unit looks relative to its own mGo.
 * Both OnAutoLoad methods are called first in their OnLoad, so no field is set before that. If the
 * prefab hierarchy is renamed or moved, these paths must change with it.
 */
using GARBEZO;
using GARBEZO.UI;
using UI;

namespace UI
{
    public partial class UIShipPack : UIBase
    {
        protected UnityEngine.GameObject mGoUIShipPackUnit;
        protected ChildGroupController mChildGroupControllerContent;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
        protected UnityEngine.GameObject mBtnBtnClose;

        private void OnAutoLoad()
        {
            mGoUIShipPackUnit = base.GameObject.FindByFullPath("Root/Content/UIShipPackUnit");
            // The ChildGroupController on Root/Content creates the unit children whose count
            // RefreshPack sets.
            mChildGroupControllerContent = base.GameObject.GetComponent<ChildGroupController>("Root/Content");
            mGARBEZOTextTime = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Time/Time");
            // Hooks a pointer click on Root/Title/BtnClose to OnBtnBtnCloseTrigger and returns the
            // found object through mBtnBtnClose.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Title/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        private partial class UIShipPackUnit : UIWidget
        {
            private UnityEngine.GameObject mGoDiscount;
            private UnityEngine.GameObject mGoUIBtnPurchase;
            private UI.ItemUnitView mItemUnitViewMainItem;
            private UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRect;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextLimit;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextDiscount;
            private GARBEZO.UI.GARBEZOImage mGARBEZOImageBg;

            /// <summary>
            /// Paths here are relative to the unit's own object, so they work the same for every
            /// child instance.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoDiscount = mGo.FindByFullPath("Discount");
                mGoUIBtnPurchase = mGo.FindByFullPath("Btn/UIBtnPurchase");
                mItemUnitViewMainItem = mGo.GetComponent<UI.ItemUnitView>("MainItem/MainItem");
                mLoopHorizontalScrollRect = mGo.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Loop Horizontal Scroll Rect");
                mGARBEZOTextLimit = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Limit");
                mGARBEZOTextDiscount = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Discount/Discount");
                mGARBEZOImageBg = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Bg");
            }
        }
    }
}
