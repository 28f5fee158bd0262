/*
 * HUD info panel for a town building. Show records the building's unit handle and fills a single
 * child info item with that building's ID. A tap on the item calls TapBuilding on the stored
 * building, and OnHide resets the handle to its default value.
 */
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

#pragma warning disable CS0169
namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDBuildingInfo")]
    public class UIHUDBuildingInfo : HUDUIElement
    {
        private GameObject mGoBuildingInfoItem;
        private GameObject mBtnBuildingInfoItem;
        private Render.Scene.LocalUnitHandle mUnitHandle;
        private UIBuildingInfoItem mBuildingInfoItem;

        public UIHUDBuildingInfo() { }

        public UIHUDBuildingInfo(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBuildingInfoItem = mGo.FindByFullPath("BuildingInfoItemTemplate");
            // Both fields refer to the same node, which serves as the info item's root and as the
            // click target.
            mBtnBuildingInfoItem = mGo.FindByFullPath("BuildingInfoItemTemplate");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBuildingInfoItem, OnBtnBuildingInfoItemTrigger);
        }


        protected override void OnLoad()
        {
            OnAutoLoad();
            // This must run after OnAutoLoad, which finds the node the item is attached to.
            mBuildingInfoItem = (UIBuildingInfoItem) WidgetContainer.AddSingle<UIBuildingInfoItem>(mGoBuildingInfoItem);
        }

        protected override void OnHide()
        {
            mUnitHandle = default(Render.Scene.LocalUnitHandle);
            base.OnHide();
        }

        public void Show(Render.Scene.LocalUnitHandle unitHandle)
        {
            Show();
            mUnitHandle = unitHandle;
            
            mBuildingInfoItem.Show(unitHandle.GetComponent<Render.Scene.TownBuildingComp>().BuildingConfig.buildingID);
        }

        private void OnBtnBuildingInfoItemTrigger(GameObject go, PointerEventData data)
        {
            // The null-conditional call does nothing when the handle yields no TownBuildingComp.
            mUnitHandle.GetComponent<Render.Scene.TownBuildingComp>()?.TapBuilding();
        }
    }
}
