/*
 * A map marker that shows a text label and an icon taken from the map-mark config, and passes
 * clicks on its translate button to the public onClick callback. OnLoad finds the text, icon and
 * button by child path and adds the click listener, so SetText and SetImage only work after the
 * element has loaded.
 */
using GameCommon;
using GameCommon.Cfg;
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public class UIHUDGuildMarker : HUDUIElement
    {
        private GARBEZOTextMeshPro mGARBEZOTextMeshProTxt;
        private GARBEZOImage mGARBEZOImageIcon;
        private GameObject mBtnTranslateBtn;
        public Action onClick;

        public UIHUDGuildMarker()
        {
            
        }
        
        /// <summary>
        /// Wraps an existing GameObject instead of loading the prefab itself.
        /// </summary>
        public UIHUDGuildMarker(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZOTextMeshProTxt = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Animation/txt");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/icon");
            mBtnTranslateBtn = mGo.FindByFullPath("Root/Animation/TranslateBtn");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTranslateBtn, OnBtnTranslateBtnTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetText(string text)
        {
            mGARBEZOTextMeshProTxt.text = text;
        }

        /// <summary>
        /// If an id has no CMapMark config, the icon keeps whatever it showed before and is not
        /// cleared.
        /// </summary>
        public void SetImage( int cfgId)
        {
            var mapMarkCfg = CMapMark.I(cfgId);
            if (mapMarkCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, mapMarkCfg.MarkIcon);
            }
        }

        /// <summary>
        /// With no subscriber attached, the null-conditional call makes a click do nothing.
        /// </summary>
        void OnBtnTranslateBtnTrigger(GameObject go,PointerEventData data)
        {
            onClick?.Invoke();
        }
    }
}
