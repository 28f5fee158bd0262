/*
 * Draws one cell in the ship personalization list for either a ship skin (typ 0) or an equip skin
 * (typ 1). It shows whether the skin is owned, whether the ship currently uses it, its icon, and a
 * countdown for owned skins that expire. A click passes the cell itself to OnClick, so the owner
 * can read SkinID and mark the cell with SetSelect.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(typeof(UIShipPersonalization), "Root/Animation/Content/Pages/View/Content/UIShipSkinUnit")]
    public class UIShipSkinUnit : UIWidget
    {
        private GameObject mGoSelect;
        private GameObject mGoTimeRoot;
        private GameObject mGoUseNow;
        private GARBEZOImage mGARBEZOImageLock;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextTime;
        /// <summary>
        /// Set by the owning list and given this cell on each click.
        /// </summary>
        public Action<UIShipSkinUnit> OnClick;

        public UIShipSkinUnit()
        {
        }

        /// <summary>
        /// Wraps an existing cell node instead of creating one.
        /// </summary>
        public UIShipSkinUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoSelect = mGo.FindByFullPath("Skin/Select");
            mGoTimeRoot = mGo.FindByFullPath("Skin/TimeRoot");
            mGoUseNow = mGo.FindByFullPath("Skin/UseNow");
            mGARBEZOImageLock = mGo.GetComponent<GARBEZOImage>("Skin/Lock");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Skin/Icon");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Skin/TimeRoot/CountDown/Time");
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnUIShipSkinUnitTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnHide()
        {
            // Stops the countdown so a hidden cell no longer updates its time text.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        public void RefreshByShipSkinCfgId(int skinID, int shipId)
        {
            SkinID = skinID;
            // An owned ship skin counts as unlocked and hides the lock image.
            var isUnlock = Logic.G.Player.GetMeta<Logic.ShipMeta>().IsHaveSkin(skinID);
            mGARBEZOImageLock.gameObject.SetActive(!isUnlock);
            alteria.ShipDetailData shipDetailData = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(shipId);
            // Marked in use only when the ship's data exists and its current skinId equals this
            // skin.
            mGoUseNow.SetActive(shipDetailData != null && shipDetailData.skinId == skinID);
            var skinCfg = GameCommon.Cfg.CShipSkin.I(skinID);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, skinCfg.DKIcon);
            var expirTime = Logic.G.Player.GetMeta<Logic.ShipMeta>().SkinExpiredTime(skinID);
            // The countdown runs only for an owned skin with a positive expiry time; its end
            // callback hides the timer block.
            if (isUnlock && expirTime > 0)
            {
                mGoTimeRoot.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTime, expirTime, null, null, true, () => { mGoTimeRoot.SetActive(false); });
            }
            else
            {
                // Stops any countdown left from a skin that this cell showed earlier.
                UIHelper.StopTiming(mGARBEZOTextTime);
                mGoTimeRoot.SetActive(false);
            }
        }
        /// <summary>
        /// typ 0 reads the ship skin table and typ 1 the skin table; any other value leaves the
        /// cell unchanged.
        /// </summary>
        public void Refresh(int skinID,int typ, int shipId)
        {
            switch (typ)
            {
                case 0:
                    RefreshByShipSkinCfgId(skinID,shipId);
                    break;
                case 1:
                    RefreshBySkinCfgId(skinID,shipId);
                    break;
                default:
                    break;
            }
        }
        public void RefreshBySkinCfgId(int skinID, int shipId)
        {
            var equipSkinCfg = GameCommon.Cfg.CSkin.I(skinID);
            // An unknown skin ID returns early, keeping the previous display and SkinID.
            if (equipSkinCfg == null)
            {
                return;
            }
            SkinID = equipSkinCfg.ID;
            var isUnlock = Logic.G.Player.GetMeta<Logic.SkinMeta>().IsUnlockSkin(skinID);
            mGARBEZOImageLock.gameObject.SetActive(!isUnlock);
            var shipDetailData = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipData(shipId);
            // Equip skins are matched against the ship's moveEffectId rather than its skinId.
            mGoUseNow.SetActive(shipDetailData != null && shipDetailData.moveEffectId == skinID);
            // Equip skins use their head image key as the icon.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, equipSkinCfg.DKHead);
            var expirTime = Logic.G.Player.GetMeta<Logic.SkinMeta>().GetSkinExpireTime(skinID);
            if (isUnlock && expirTime > 0)
            {
                mGoTimeRoot.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTime, expirTime, null, null, true, () => { mGoTimeRoot.SetActive(false); });
            }
            else
            {
                UIHelper.StopTiming(mGARBEZOTextTime);
                mGoTimeRoot.SetActive(false);
            }
        }
        /// <summary>
        /// The config ID of the skin shown last, read by the click owner.
        /// </summary>
        public int SkinID { get; private set; }

        public void SetSelect(bool isSelect)
        {
            mGoSelect.SetActive(isSelect);
        }

        private void OnBtnUIShipSkinUnitTrigger(GameObject go, PointerEventData data)
        {
            OnClick?.Invoke(this);
        }
    }
}
