/*
 * Pops up the repair view for the ship in Data.shipId. It shows one repair unit per entry of the
 * ship's pay group in the CShipPay config, along with the icon of the ship's current skin.
 * RefreshAllUI resizes the unit list and redraws the icon. It runs on show and again whenever a
 * hero slot of any ship is unlocked. Clicking a unit opens a purchase message box for the gift
 * tied to that ship and slot.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe(PrefabPath = "Assets/Res/UI/Prefab/Ship/UIShipRepairPop.prefab", DisplayMode = UILabel.Window)]
    [GameCommon.Identifier(-380918591)]
    public class UIShipRepairPop : UIBase<UIShipRepairPopData>
    {
        protected GameObject mGoItem1;
        protected ChildGroupController mChildGroupControllerRepair;
        protected GARBEZOImage mGARBEZOImageIcon;
        protected GameObject mBtnReturn;
        #region  AutoAddCodeStart
        private void OnAutoLoad()
        {
            mGoItem1 = GameObject.FindByFullPath("Root/Animation/Content/Repair/UIRepairUnit");
            mChildGroupControllerRepair = GameObject.GetComponent<ChildGroupController>("Root/Animation/Content/Repair");
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Content/Skin/Icon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
        #endregion //AutoAddCodeEnd
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each child created by RefreshChildCount is bound through RefreshRepairUnit with its
            // position index.
            mChildGroupControllerRepair.AddRefreshBarEvent<UIRepairUnit>(RefreshRepairUnit);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshAllUI();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.OnShipHeroSlotUnlock, OnShipHeroSlotUnlock, this);
        }

        /// <summary>
        /// Reacts to an unlock on any ship and slot: the event arguments are not compared with
        /// Data.shipId.
        /// </summary>
        private void OnShipHeroSlotUnlock(int shipId, int slotId)
        {
            RefreshAllUI();
        }

        private void RefreshAllUI()
        {
            RefreshSlots();

            // The icon follows the skin currently applied to the ship, read fresh from ShipMeta on
            // every refresh.
            var skinCfg = GameCommon.Cfg.CShipSkin.I(Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(Data.shipId).skinId);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, skinCfg.DKIcon);
        }

        private void RefreshSlots()
        {
            var shipId = (Utils.ShipID)Data.shipId;
            var payGroup = shipId.ShipPayGroupID;
            // The ship id maps to a pay group, and the number of ids in that group sets how many
            // repair units are shown. Group2Ids is read with the indexer, so a pay group missing
            // from config throws here.
            IReadOnlyList<int> payList = GameCommon.Cfg.CShipPay.Instance.Group2Ids[payGroup].Vals;
            mChildGroupControllerRepair.RefreshChildCount(payList.Count);
        }

        private void RefreshRepairUnit(int index, UIRepairUnit unit)
        {
            var shipId = (Utils.ShipID)Data.shipId;
            // The child's index is passed as the slot index, so the nth unit stands for the nth
            // entry of the pay group.
            unit.Refresh(shipId, index);
            unit.onClickBtn = OnClickRepairUnit;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #region 事件
        
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        private void OnClickRepairUnit(UIRepairUnit unit)
        {
            // The gift id comes from the ship id and slot id the unit was refreshed with. That
            // gift is passed to the single-button purchase box.
            var shipGiftID = unit.mShipID.ShipGiftID(unit.mSlotId);
            var desc = LocalizationMgr.Format("Text_Ship_Repair_Buy_Tips");
            UIHelper.ShowMsgBoxSingle("Text_Pack_Gift_Pop_Title", desc, MsgBoxPurchaseBtnParam.Create(shipGiftID, 0L), null, 0L);
        }
    }
}
