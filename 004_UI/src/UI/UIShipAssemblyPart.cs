/*
 * Shows one ship assembly part slot: its icon for the current star level, the star number, a
 * progress slider, a lock and a selection mark. The id-based Refresh reads ship and part data from
 * ShipMeta and then delegates to the explicit Refresh. Clicks are passed to the onClick callback
 * with this slot as argument.
 */
using System;
using GameCommon.Cfg;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Ship/ShipModification/UIShipAssemblyPart.prefab")]
    public class UIShipAssemblyPart : UIWidget
    {
        GameObject mGoSelect;
        GameObject mGoLock;
        Slider mSliderTimeSlider;
        GARBEZOImage mGARBEZOImageIcon;
        GARBEZOText mStar;
        GameObject mBtnParts;
        public Action<UIShipAssemblyPart> onClick;

        public UIShipAssemblyPart()
        {
        }

        public UIShipAssemblyPart(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoSelect = mGo.FindByFullPath("Parts/Select");
            mGoLock = mGo.FindByFullPath("Parts/Lock");
            mSliderTimeSlider = mGo.GetComponent<Slider>("Parts/TimeSlider");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Parts/Icon");
            mStar = mGo.GetComponent<GARBEZOText>("Parts/star/Text");
            mBtnParts = mGo.FindByFullPath("Parts");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnParts, OnBtnPartsTrigger);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public int ShipID { get; private set; }
        public int PartID { get; private set; }

        public void Refresh(int shipId, int id, int starLevel, int level)
        {
            // A part with no config leaves the slot showing its previous values.
            if (CShipPartsInfo.I(id) is null) return;
            var dk = Utils.ShipUtils.GetShipAssemblyQualityDk(id, starLevel);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, dk);
            mStar.text = starLevel.ToString();
            // Each 5 levels allow one star. For example, level 12 gives a cap of 2: at star 1 the
            // slider is full, and at star 2 it shows 12 % 5 / 5 = 0.4.
            int starLevelMax = level / 5;
            if (starLevel < starLevelMax)
                mSliderTimeSlider.value = 1;
            else
            {
                mSliderTimeSlider.value = level % 5 / 5.0f;
            }
        }

        public void Refresh(int shipId, int id, bool addRedPoint = false)
        {
            // ShipID and PartID are set before the config check, so they change even when the
            // config is missing.
            ShipID = shipId;
            PartID = id;

            var cfg = CShipPartsInfo.I(id);
            if (cfg is null)
                return;

            var ship = G.Player.GetMeta<ShipMeta>().GetShipData(shipId);
            // If the ship is not found, ship?.lv is null and the lifted comparison is false, so
            // the lock stays hidden.
            mGoLock.SetActive(cfg.UnlockShipLevel > ship?.lv);
            var partData = G.Player.GetMeta<ShipMeta>().GetShipAssemblyPartData(shipId, id);

            // Missing part data counts as star 0 and level 0, which gives a cap of 0 and an empty
            // slider.
            Refresh(shipId, id, partData?.starLevel ?? 0, partData?.level ?? 0);

            if (addRedPoint)
            {
                // A red point is attached only when the caller asks for one, keyed by this ship
                // and part.
                mBtnParts.AddRedPoint(RedPointType.ShipStarLevelUpgrade, ShipID, PartID);
            }
        }

        public void SetSelected(bool selected)
        {
            mGoSelect.SetActive(selected);
        }

        private void OnBtnPartsTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Does nothing when no onClick callback has been assigned.
            onClick?.Invoke(this);
        }
    }
}
