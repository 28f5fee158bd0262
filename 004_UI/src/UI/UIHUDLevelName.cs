/*
 * A name label with a resource item view that raises OnClick when the name area is clicked.
 * Refresh treats name as a localization key and hands targetItem to the item view with 0 as its
 * second argument.
 */
using System;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public class UIHUDLevelName : HUDUIElement
    {
        private ItemUnitView mItemUnitViewResource;
        private GARBEZOTextMeshPro mGARBEZOTextName;
        private GameObject mBtnName;
        
        public Action OnClick;

        public UIHUDLevelName()
        {
            
        }
        
        public UIHUDLevelName(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mItemUnitViewResource = mGo.GetComponent<ItemUnitView>("Root/Name/Resource");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mBtnName = mGo.FindByFullPath("Root/Name");
            // The listener is on the Name group, which holds both the text and the resource view.
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnName, OnBtnNameTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }


        public void Refresh(string name, long targetItem)
        {
            mGARBEZOTextName.text = LocalizationMgr.Get(name);
            mItemUnitViewResource.Refresh(targetItem, 0);
        }
        void OnBtnNameTrigger(GameObject arg0, PointerEventData arg1)
        {
            // With no subscriber attached, the click is ignored.
            OnClick?.Invoke();
        }
    }
}
