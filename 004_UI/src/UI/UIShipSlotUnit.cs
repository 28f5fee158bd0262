/*
 * Draws one ship slot tab from a ShipID. Pay slots (LevelConfigType 2) show their ShipPayIndexId
 * on pay backgrounds; all other slots show the ShipID's own string on normal backgrounds. The same
 * text is written to the normal, selected and locked labels, so the tab reads the same whichever
 * one is visible. SetSelected shows or hides the selected layer.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Loaded from its own prefab, with no owning window type.
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Ship/UIShipSlotUnit.prefab")]
    public class UIShipSlotUnit : UIWidget
    {
        private GameObject mGoBgNormal;
        private GameObject mGoBgPay;
        private GameObject mGoBgNormalSelect;
        private GameObject mGoBgPaySelect;
        private GameObject mGoSelected;
        private GARBEZOText mGARBEZOTextNum;
        private GARBEZOText mGARBEZOTextSelectNum;
        private GARBEZOText mGARBEZOTextLockNum;

        public UIShipSlotUnit()
        {
        }
        
        public UIShipSlotUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBgNormal=mGo.FindByFullPath("Normal/BgNormal");
            mGoBgPay=mGo.FindByFullPath("Normal/BgPay");
            mGoBgNormalSelect=mGo.FindByFullPath("Selected/BgNormalSelect");
            mGoBgPaySelect=mGo.FindByFullPath("Selected/BgPaySelect");
            mGoSelected=mGo.FindByFullPath("Selected");
            mGARBEZOTextNum=mGo.GetComponent<GARBEZOText>("Normal/Num");
            mGARBEZOTextSelectNum=mGo.GetComponent<GARBEZOText>("Selected/Num");
            mGARBEZOTextLockNum= mGo.GetComponent<GARBEZOText>("Locked/LockNum");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// The red point type defaults to None, which still goes through AddRedPoint with this
        /// ShipID as the key.
        /// </summary>
        public void Refresh(Utils.ShipID shipID, Red.RedPointType redPointType=Red.RedPointType.None)
        {
            mGo.AddRedPoint(redPointType, shipID, redPointMode: Red.RedPointMode.Point);
            // Pay slots are numbered by their pay index rather than by the ShipID, and they switch
            // on the pay variants of both the normal and selected backgrounds.
            if (shipID.LevelConfigType == 2)
            {
                mGARBEZOTextNum.text = shipID.ShipPayIndexId.ToString();
                mGARBEZOTextLockNum.text = shipID.ShipPayIndexId.ToString();
                mGARBEZOTextSelectNum.text = shipID.ShipPayIndexId.ToString();
                mGoBgNormal.SetActive(false);
                mGoBgPay.SetActive(true);
                mGoBgNormalSelect.SetActive(false);
                mGoBgPaySelect.SetActive(true);
            }
            else
            {
                // Non-pay slots print the ShipID's own string form and use the normal backgrounds.
                mGARBEZOTextNum.text = shipID.ToString();
                mGARBEZOTextLockNum.text = shipID.ToString();
                mGARBEZOTextSelectNum.text = shipID.ToString();
                mGoBgNormal.SetActive(true);
                mGoBgPay.SetActive(false);
                mGoBgNormalSelect.SetActive(true);
                mGoBgPaySelect.SetActive(false);
            }
            mGo.AddRedPoint(redPointType, shipID, redPointMode: Red.RedPointMode.Point);
        }

        /// <summary>
        /// Toggles only the Selected layer; the Normal layer's visibility is not changed here.
        /// </summary>
        public void SetSelected(bool selected)
        {
            mGoSelected.SetActive(selected);
        }
    }
}
