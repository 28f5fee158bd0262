/*
 * Lists the player's ships as tab buttons, with an optional extra slot for adding a ship. Show
 * copies and sorts the ship IDs from ShipMeta and sets the tab count. The tab controller then
 * calls back per index to refresh each unit, handle clicks and check the Gray and Lock styles.
 * Each callback maps the index to a ship ID and uses -1 for any index past the list, such as the
 * add slot. Clicks go to mOnClickSlot, and CurShipId reads the active tab.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GameEvent;
using Logic;
using Map;
using Red;
using UnityEngine;
using Utils;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Ship/ShipSlotGroup.prefab")]
    public class ShipSlotGroup : UIWidget
    {
        private TabGroupController mTabGroupControllerSlotGroup;
        /// <summary>
        /// Kept sorted; tab index i stands for mShipIDs[i].
        /// </summary>
        private List<int> mShipIDs = new List<int>();
        /// <summary>
        /// Gets the ship ID of the clicked slot, or -1 for the add slot.
        /// </summary>
        public Action<int> mOnClickSlot;
        private bool mShowAdd = false;
        private RedPointType mShowRed;

        public ShipSlotGroup()
        {
        }

        public ShipSlotGroup(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTabGroupControllerSlotGroup = mGo.GetComponent<TabGroupController>("Scroll/View/Content");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // These callbacks are index-based and read mShipIDs, so Show fills the list before it
            // sets the child count.
            mTabGroupControllerSlotGroup.AddRefreshBarEvent<UIShipSlotUnit> (OnRefreshShipSlotBar);
            
            mTabGroupControllerSlotGroup.AddAnyButtonClickEvent(OnClickSlot);
            mTabGroupControllerSlotGroup.AddStyleEvent(ButtonStyle.Gray, OnCheckSlotUnlock);
            mTabGroupControllerSlotGroup.AddStyleEvent(ButtonStyle.Lock, OnCheckSlotCanUse);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        public void SwitchTab(int shipId)
        {
            var index = mShipIDs.IndexOf(shipId);
            // An ID that is not in the list makes IndexOf return -1, which the clamp raises to 0,
            // so the first tab is selected.
            index = Mathf.Clamp(index, 0, mShipIDs.Count - 1);
            if (index >= 0)
            {
                mTabGroupControllerSlotGroup.SwitchTab(index);
            }
            else
            {
                mTabGroupControllerSlotGroup.SwitchTab(0);
            }
        }

        public void Show(bool showAdd, RedPointType redPointType)
        {
            base.Show();
            mShowAdd = showAdd;
            mShowRed = redPointType;
            mShipIDs.Clear();
            
            mShipIDs.AddRange(Logic.G.Player.GetMeta<ShipMeta>().ShipIDs);
            mShipIDs.Sort();
            
            var cnt = mShipIDs.Count;
            var maxCnt = G.Player.GetMeta<ShipMeta>().MaxShipCount;
            // For example, 2 ships, a max of 3 and showAdd true give 3 children, and the third
            // maps to ship ID -1.
            if (cnt < maxCnt && showAdd)
            {
                mTabGroupControllerSlotGroup.RefreshChildCount(cnt + 1);
            }
            else
            {
                mTabGroupControllerSlotGroup.RefreshChildCount(cnt);
            }
        }

        void OnRefreshShipSlotBar(int index, UIShipSlotUnit unit)
        {
            var shipId = mShipIDs.Count > index ? mShipIDs[index] : -1;
            unit.Refresh((ShipID)shipId, mShowRed);
        }

        void OnClickSlot(int index)
        {
            var shipId = mShipIDs.Count > index ? mShipIDs[index] : -1;
            mOnClickSlot?.Invoke(shipId);
        }

        /// <summary>
        /// Gray-style check: only a positive ship ID counts as unlocked, and the tips flag decides
        /// whether the unlock tips appear when it fails.
        /// </summary>
        bool OnCheckSlotUnlock(int index, bool tips)
        {
            var shipId = mShipIDs.Count > index ? mShipIDs[index] : -1;
            var ret = shipId > 0;
            if(ret || !tips)
            {
                return ret;
            }
            TroopUnitHelper.ShowTroopQueueUnlockTips();
            return ret;
        }

        bool OnCheckSlotCanUse(int index, bool tips)
        {
            var shipId = mShipIDs.Count > index ? mShipIDs[index] : -1;
            // Lock-style check: ShipMeta decides whether the ship is invalid, and the error popup
            // appears only when tips is requested.
            bool useUp = G.Player.GetMeta<ShipMeta>().IsShipInvalid(shipId);
            if (useUp && tips)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipInvalid);
            }
            return !useUp;
        }

        public int ActivaIndexGet()
        {
            return mTabGroupControllerSlotGroup.ActivaIndexGet();
        }
        public int CurShipId
        {
            get
            {
                // Returns -1 when the active index falls outside the ship list, including when the
                // add slot is active.
                if (mShipIDs.Count > ActivaIndexGet() && ActivaIndexGet() >= 0) {  return mShipIDs[ActivaIndexGet()]; }
                return -1;
            }
        }

    }
}
