/*
 * Popup for a ship part slot that already holds equipment; it takes that item off and then
 * installs Data.putOnEquipId. Refresh shows the installed item. Until the slot's take-off end time
 * passes, it shows a countdown and a gem-cost button; after that it offers a free take-off button.
 * Either button calls OnSureEvent, which sends the take-off request and, when it is accepted,
 * stores OnSurePutOnShipEquip in mOnTakeOffEquipSuccess. The TakeOffShipEquipSuccess event for
 * this ship and part runs that step once, sending the put-on request; when that succeeds,
 * Data.sureAction runs and the popup closes.
 */
using GameCommon;
using GameEvent;
using System;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
  [Identifier(1848663515), UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipSlotInstallEquipPop.prefab", nameof(UILayer.Window))]
  public class UIShipSlotInstallEquipPop : UIBase<UIShipSlotInstallEquipPopData>
    {
        protected GameObject mGoAttributeGroup;
        protected GameObject mGoUIBtnGemUnlock;
        protected GameObject mGoUIWarehouseEquip;
        protected GARBEZOText mDurableText;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextReputation;
        protected GARBEZOText mGARBEZOTextEquipType;
        protected GARBEZOText mGARBEZOTextEquipName;
        protected GameObject mBtnReturn;
        protected GameObject mBtnBtnTakeOffFree;
        private UIShipAttribute mUIShipAttribute;
        private UIBtnGemUnlock mUIBtnGemUnlock;
        private UIWarehouseEquipItem mEquipItem;

        private void OnAutoLoad()
        {
            mGoAttributeGroup = GameObject.FindByFullPath("Root/TermBG/AttributeGroup");
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Btn/UIBtnGemUnlock");
            mGoUIWarehouseEquip = GameObject.FindByFullPath("Root/UIWarehouseEquip");
            mDurableText = GameObject.GetComponent<GARBEZOText>("Root/Durable/Txt");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Btn/Time");
            mGARBEZOTextReputation = GameObject.GetComponent<GARBEZOText>("Root/Reputation/Reputation");
            mGARBEZOTextEquipType = GameObject.GetComponent<GARBEZOText>("Root/EquipType/EquipType");
            mGARBEZOTextEquipName = GameObject.GetComponent<GARBEZOText>("Root/EquipName/EquipName");

            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/BtnTakeOffFree", OnBtnBtnTakeOffFreeTrigger, out mBtnBtnTakeOffFree);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The sub-widgets need the nodes that OnAutoLoad has just resolved.
            mUIShipAttribute = new UIShipAttribute(mGoAttributeGroup);
            mUIBtnGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
            mEquipItem = new UIWarehouseEquipItem(mGoUIWarehouseEquip);
        }
        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }
        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnGemUnlock.Hide();
            // A pending put-on step is dropped when the popup hides, and the countdown stops.
            mOnTakeOffEquipSuccess = null;
            StopTiming();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int, int>(GameEvent.TEventType.TakeOffShipEquipSuccess, OnShipEquipTakeOffSuccess, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnShipEquipTakeOffSuccess(long equipId, int shipId, int partId)
        {
            // Take-off events for other ships or parts are ignored.
            if (Data.shipId != shipId || Data.shipPartId != partId)
            {
                return;
            }
            mOnTakeOffEquipSuccess?.Invoke();
            // Cleared after one call, so a repeated take-off event for this slot does not send a
            // second put-on request.
            mOnTakeOffEquipSuccess = null;
        }

        void StopTiming()
        {
            UIHelper.StopTiming(mGARBEZOTextTime);
            mGARBEZOTextTime.gameObject.SetActive(false);
        }

        private void Refresh()
        {
            var shipMeta = Logic.G.Player.GetMeta<Logic.ShipMeta>();
            var equipData = shipMeta.GetShipPartEquipData(Data.shipId, Data.shipPartId);
            // An empty slot leaves nothing to take off, so the popup closes.
            if (equipData == null)
            {
                CloseSelf();
                return;
            }
            mEquipItem.Refresh(equipData);
            UIHelper.RefreshShipEquipBaseInfo(equipData, null, mGARBEZOTextEquipType, mDurableText, mGARBEZOTextReputation, mGARBEZOTextEquipName);
            mUIShipAttribute.RefreshByShipEquipData(equipData);
            // Despite its name, this holds an end timestamp that is compared with GameTime.Time.
            long remainTime = shipMeta.GetCanTakeOffShipEquipEndTime(Data.shipId, Data.shipPartId);
            // Once the end time is reached, take-off is free: the gem button and timer are hidden
            // and the free button is shown.
            if (remainTime <= GameTime.Time)
            {
                StopTiming();
                mGoUIBtnGemUnlock.SetActive(false);
                mBtnBtnTakeOffFree.SetActive(true);
                return;
            }
            mGoUIBtnGemUnlock.SetActive(true);
            mBtnBtnTakeOffFree.SetActive(false);
            mGARBEZOTextTime.gameObject.SetActive(true);
            // When the countdown ends, Refresh runs again and switches to the free button. The
            // formatter lambda also refreshes the gem cost each time it formats the timer text,
            // without resetting the button's click state.
            UIHelper.StartTiming(mGARBEZOTextTime, remainTime, null, null, true, Refresh, ((p) => { RefreshCost(false); return LocalizationMgr.Format("Text_ShipEquipTakeOff_Timer", UIHelper.FormatTimestamp(p)); }));
            // The first cost display resets the gem button's click state.
            RefreshCost(true);
        }

        /// <summary>
        /// Reads the current take-off cost for the slot and rebinds the gem button to OnSureEvent.
        /// </summary>
        private void RefreshCost(bool resetClickState = false)
        {
            var equipData = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipPartEquipData(Data.shipId, Data.shipPartId);
            if (equipData == null)
            {
                return;
            }
            var cost = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetTakeOffShipEquipCost(Data.shipId, Data.shipPartId);
            mUIBtnGemUnlock.ShowGem(cost, OnSureEvent, null, resetClickState);
        }

        /// <summary>
        /// Shared by the gem confirm and the free button; it recomputes the equipment ID from the
        /// slot at click time.
        /// </summary>
        void OnSureEvent()
        {
            var equipData = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipPartEquipData(Data.shipId, Data.shipPartId);
            if (equipData == null)
            {
                return;
            }
            var eCode = Logic.G.Player.GetMeta<Logic.ShipMeta>().ReqTakeOffShipEquip(equipData.equipId, Data.shipId, Data.shipPartId);
            // On acceptance the put-on is not sent yet; it waits for the take-off success event.
            if (eCode)
            {
                mOnTakeOffEquipSuccess = OnSurePutOnShipEquip;
                
            }
            else
            {
                UIHelper.PopErrCodeTips(eCode);
            }
        }

        System.Action mOnTakeOffEquipSuccess;

        private void OnSurePutOnShipEquip()
        {
            var eCode = Logic.G.Player.GetMeta<Logic.ShipMeta>()
                .ReqPutOnShipEquip(Data.putOnEquipId, Data.shipId, Data.shipPartId);
            if (eCode)
            {
                // The caller's callback runs before the popup closes.
                Data.sureAction?.Invoke();
                CloseSelf();
            }
            else
            {
                UIHelper.PopErrCodeTips(eCode);
            }
        }

        void OnBtnBtnTakeOffFreeTrigger(GameObject arg0, PointerEventData arg1)
        {
            OnSureEvent();
        }
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
