/*
 * Shows an activity's icon on a HUD marker and passes taps on it to a callback supplied by the
 * caller. OnLoad finds the icon image and the clickable head node and hooks the click. Refresh
 * looks up the activity's configuration through the player's activity data and sets the icon from
 * it; when no configuration exists, the current image is left unchanged.
 */
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Tween;
using Render.Scene;
using UnityEngine.UI;

namespace UI {
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/HUD/UIMapActvIcon.prefab")]
    public class UIHUDActvIcon : HUDUIElement {
        private GARBEZOImage mImgIcon;
        private GameObject mBtnLevelHead;

        public UIHUDActvIcon() { }

        public UIHUDActvIcon(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad() {
            mImgIcon = mGo.GetComponent<GARBEZOImage>("Root/LevelHead/Icon");
            mBtnLevelHead = mGo.FindByFullPath("Root/LevelHead");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLevelHead, OnBtnLevelHeadTrigger);
        }

        protected override void OnLoad() {
            OnAutoLoad();
        }

        private void OnBtnLevelHeadTrigger(GameObject go, PointerEventData data) {
            OnClick?.Invoke();
        }

        /// <summary>
        /// Only code outside the class sets this. When it is left unset, a tap does nothing because
        /// the handler invokes it with a null-conditional call.
        /// </summary>
        public Action OnClick { private get; set; }

        public void Refresh(long activityID) {
            CActvOnlineCfg cfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activityID);
            if (cfg == null)
                return;

            UIHelper.SetImageWithDisplayKey(mImgIcon, cfg.ActvIcon);
        }
    }
}
