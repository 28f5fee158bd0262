/*
 * Pooled HUD element for a map level head: Refresh sets its icon from a display key, and a click
 * on the LevelHead node calls the OnClick callback. OnLoad must run first so that the icon and the
 * click target are bound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;

namespace UI
{
    /// <summary>
    /// Describes this element as a node under UIHUDMapWidgets, which registers it with the
    /// Templates/UIMapLevelHead template.
    /// </summary>
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIMapLevelHead")]
    public class UIHUDMapLevelInfo : HUDUIElement
    {

        private GameObject mGoLevelHead = null;
        private GARBEZOImage mGARBEZOImageIcon = null;
        private GameObject mBtnLevelHead = null;
        public Action OnClick;
        public UIHUDMapLevelInfo()
        {

        }

        public UIHUDMapLevelInfo(GameObject go) : base()
        {
            this.GameObject = go;
        }

		private void OnAutoLoad()
        {
            mGoLevelHead = mGo.FindByFullPath("Root/LevelHead");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/LevelHead/Icon");
            // Same node as mGoLevelHead; this reference is the one that gets the pointer-click
            // listener.
            mBtnLevelHead = mGo.FindByFullPath("Root/LevelHead");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnLevelHead, OnBtnLevelHeadTrigger);
        }
        #region [UI Prefab Event]
        protected override void OnLoad()
        {
            OnAutoLoad();
		}
        #endregion


        public void Refresh(string iconDisplayKey)
        {
            UIHelper.SetImageWithDisplayKey(this.mGARBEZOImageIcon, iconDisplayKey);
        }

        void OnBtnLevelHeadTrigger(GameObject arg0, PointerEventData arg1)
        {
            OnClick?.Invoke();
        }
    }
}
