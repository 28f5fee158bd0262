/*
 * Visitor reward icon in the HUD. A tap on the LevelHead node calls whatever onClick action the
 * owner set. OnRelease clears that action so the released widget stops calling back into its last
 * owner.
 */
using System;

// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;
using GARBEZO.UI;
using TMPro;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// 访客资源
    /// </summary>
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UIHUDVisitorReward")]
    public class UIHUDVisitorReward : HUDUIElement
    {
        /// <summary>图标</summary>
        GARBEZOImage mGARBEZOImageIcon000;
        GameObject mBtnLevelHead0;

        /// <summary>
        /// Set by whoever shows this widget; a null value makes taps do nothing.
        /// </summary>
        public Action onClick;

        public UIHUDVisitorReward(){}

        public UIHUDVisitorReward(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOImageIcon000 = mGo.GetComponent<GARBEZOImage>("Root/LevelHead/Icon");
            mBtnLevelHead0 = mGo.FindByFullPath("Root/LevelHead");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLevelHead0, OnBtnLevelHead0Trigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public override void OnRelease()
        {
            base.OnRelease();
            // Base release runs first, then the callback is dropped.
            onClick = null;
        }

        private void OnBtnLevelHead0Trigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke();
        }
    }
}
