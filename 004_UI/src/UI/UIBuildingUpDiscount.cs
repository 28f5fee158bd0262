/*
 * Shows a building's discount progress as a slider and toggles a discount details bubble when
 * clicked. Show(buildingID) stores the ID, sets the slider from the building score, and starts
 * with the bubble hidden. The bubble receives the same ID each time it is shown.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(typeof(UIBuildingPopup), "Root/Dynamic/Animation/pageinfo/ContentNotMax/Cost/Discount")]
    public class UIBuildingUpDiscount : UIWidget
    {
        private int mBuildingID;
        private UIBuildingUpPromot mBuildingUpPromot;

        private GameObject mGoInfoPromot;
        private Slider mUpgradeSlider;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The whole widget is the click target that toggles the bubble.
            UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnDiscountTrigger);
            mBuildingUpPromot = new UIBuildingUpPromot(mGoInfoPromot);
        }

        public void Show(int buildingID)
        {
            Show();
            mBuildingID = buildingID;
            RefreshView();
            HideBubble();
        }

        public void ShowBubble()
        {
            mBuildingUpPromot.Show(mBuildingID);
        }
        
        public void HideBubble()
        {
            mBuildingUpPromot.Hide();
        }
        
        // 刷新View
        private void RefreshView()
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg cbuildingCfg = buildingMeta.GetBuildingCfg(mBuildingID);
            CBuildingDiscountCfg discountCfg = CBuildingDiscount.I(cbuildingCfg.Discount);
            int buildingScore = buildingMeta.GetBuildingScore(mBuildingID);
            // Score divided by the third threshold. The float cast avoids integer division: a
            // score of 30 with RequireScore3 of 120 gives 0.25 rather than 0.
            mUpgradeSlider.value = (float) buildingScore / discountCfg.RequireScore3;
        }

        // 点击 -> 切换气泡显示
        private void OnDiscountTrigger(GameObject go, PointerEventData data)
        {
            // Toggles based on the bubble's own active state.
            if (mBuildingUpPromot.IsShow)
            {
                HideBubble();
            }
            else
            {
                ShowBubble();
            }
        }

        public UIBuildingUpDiscount()
        {
        }

        public UIBuildingUpDiscount(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoInfoPromot = mGo.FindByFullPath("InfoPromot");
            mUpgradeSlider = mGo.GetComponent<Slider>("Slider");
        }
    }
}
