/*
 * A nested widget of the box window that shows one item and a button opening that item's obtain
 * view. Refresh stores the item id and redraws the item view. It shows the button only when the
 * item config lists at least one ObtainID. The click handler reads the stored id, so Refresh must
 * run before a click, or the id is still 0.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public partial class UIShipEquipBox
    {
        private class UIEquipBoxFastBuy : UIWidget
        {
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GameObject mBtnUIBtnCommon;
            private int mItemId;

            public UIEquipBoxFastBuy()
            {
            }

            public UIEquipBoxFastBuy(GameObject go)
            {
                GameObject = go;
            }
            
            public ItemUnitView ItemUnitViewUIItemTemplate
            {
                get { return mItemUnitViewUIItemTemplate; }
            }
            
            public GameObject BtnUIBtnCommon
            {
                get { return mBtnUIBtnCommon; }
            }

            private void OnAutoLoad()
            {
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
                // The listener is attached directly to the button object found just above, not
                // through a path under the widget.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
            }
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            public void Refresh(int itemId)
            {
                mItemId = itemId;
                mItemUnitViewUIItemTemplate.Refresh(itemId, 0, 0);
                CItemCfg cfg = CItem.I(itemId);
                // A null or empty ObtainID list hides the button, so no obtain view can be opened
                // for that item.
                if (cfg.ObtainID != null && cfg.ObtainID.Count > 0)
                {
                    mBtnUIBtnCommon.SetActive(true);
                }
                else
                {
                    mBtnUIBtnCommon.SetActive(false);
                }
            }
            
            private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowItemObtain(mItemId, 1, (int)ID.ValueIcon.Icon_Empty, true);
            }
        }
    }
}
