/*
 * One repair slot row in the ship repair popup. Refresh looks up the slot's config through the
 * ship's pay group and shows either the button or the mGoGou node, depending on whether the ship
 * already has that hero slot. A button click hands the row to onClickBtn, and the owner can then
 * read mSlotId and mShipID.
 */
using System;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using GameCommon.Cfg;
using GameEvent;
using GameCommon;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(typeof(UIShipRepairPop), "Root/Animation/Content/Repair/UIRepairUnit")]
    public class UIRepairUnit : UIWidget
    {
        GameObject mGoGou;
        GARBEZOText mGARBEZOTextTxt;
        GameObject mBtnUIBtnCommon;
        public Action<UIRepairUnit> onClickBtn;
        public int mSlotId;
        public Utils.ShipID mShipID;

        public UIRepairUnit() { }
        public UIRepairUnit(GameObject go) { GameObject = go; }

        void OnAutoLoad()
        {
            mGoGou = mGo.FindByFullPath("Gou");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Txt");
            mBtnUIBtnCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger);
           
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent() { base.RegisterEvent(); }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        public void Refresh(Utils.ShipID shipID, int slotIndex)
        {
            mShipID = shipID;
            int groupID = shipID.ShipPayGroupID;
            // slotIndex must be a valid position in the Vals of the group for this ship. The id
            // found there selects the config that supplies the slot name and HeroSlot.
            CShipPayCfg cfg = CShipPay.I(CShipPay.Instance.Group2Ids[groupID].Vals[slotIndex]);
            mSlotId = cfg.HeroSlot;
            mGARBEZOTextTxt.text = cfg.Name;


            alteria.ShipDetailData shipData = G.Player.GetMeta<ShipMeta>().GetShipData((int)shipID);
            // With no ship data the slot counts as absent. Exactly one of the button and mGoGou is
            // active at any time.
            bool exist = shipData != null && shipData.heroSlots.Contains(cfg.HeroSlot);
            mBtnUIBtnCommon.SetActive(!exist); 
            mGoGou.SetActive(exist);
        }

        void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // Passes the row itself, so a single handler can serve every row by reading the slot
            // and ship stored by Refresh.
            onClickBtn?.Invoke(this);
        }
    }
}
