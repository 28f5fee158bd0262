/*
 * Item cell with a Buy shortcut. RefreshItem shows an item with the player's stored count. It
 * shows the Buy button only when that count is zero or less and the item's config lists obtain
 * entries. Buy opens the item obtain view for the displayed item, and a click on the cell is
 * passed to the onClick callback.
 */
using System;
using alteria;
using GameCommon;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public partial class UIItemGotoTemplate : UIWidget
    {

        public UIItemGotoTemplate(){}

        public UIItemGotoTemplate(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Set by the owner; it receives the item view when the cell is clicked, and nothing
        /// happens if it is unset.
        /// </summary>
        public Action<ItemUnitView> onClick;
        private void OnAutoLoad()
        {
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            mBtnBuy = mGo.FindByFullPath("Buy");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnBuy, OnBtnBuyTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mItemUnitViewUIItemTemplate.onClick = OnClickItemUnitViewUIItemTemplate;
        }

        public void RefreshItem(long id, long hideAmount = 0)
        {
            mGo.name = id.ToString();
            long num = G.Player.GetMeta<StorageMeta>().GetItemNum((int) id, ItemQualityType.White, true);
            mItemUnitViewUIItemTemplate.RefreshByTypIDVal(9, id, num, 0);
            // Provisional visibility; if the item config is missing, the button is then hidden and
            // the method returns early.
            mBtnBuy.SetActive(num <= 0);
            var itemCfg = id.GetItemCfgByID();
            if (itemCfg == null)
            {
                mBtnBuy.SetActive(false);
                return;
            }
            
            mBtnBuy.SetActive(num <= 0 && itemCfg.ObtainID.Count > 0);
        }

        public void AddRedPoint()
        {
            // Reads the config ID from the item view, so it reflects the last RefreshItem call.
            var itemCfgId = (int) mItemUnitViewUIItemTemplate.tempIDValView.CfgID;
            mGo.AddRedPoint<int>(Red.RedPointType.ShipEquipItem, itemCfgId);
        }
        
        public void SetSelected(bool selected)
        {
            mItemUnitViewUIItemTemplate.SetSelected(selected);
        }

        private void OnBtnBuyTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var itemCfgID = mItemUnitViewUIItemTemplate.tempIDValView.CfgID;
            if (itemCfgID.GetItemCfgByID().ObtainID.Count > 0)
            {
                UIHelper.ShowItemObtain(itemCfgID);
            }
        }

        private void OnClickItemUnitViewUIItemTemplate(ItemUnitView unit)
        {
            onClick?.Invoke(unit);
        }
    }
}
