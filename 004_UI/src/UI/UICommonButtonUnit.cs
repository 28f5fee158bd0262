/*
 * A reusable popup button widget that, once loaded, finds its bg, title and icon children and
 * forwards pointer clicks to onClick with itself as the argument. Callers set its background image
 * from a color enum, its title text and its visibility.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribeAttribute(typeof(UIConfirmPopup), "Root/Btns/UIBtnCancel")]
    public class UICommonButtonUnit : UIWidget
    {
        public Action<UICommonButtonUnit> onClick = null;
        private GARBEZOImage mGARBEZOImageBg;
        private GARBEZOText mGARBEZOTextTitle0;
        private GARBEZOImage mGARBEZOImageIcon;
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        /// <summary>
        /// Maps the color to a background display key; values not listed give an empty string,
        /// which is passed on unchanged.
        /// </summary>
        public void SetButtonIcon(ButtonColorEnum colorEnum)
        {
            string colorStr = colorEnum switch
            {
                ButtonColorEnum.Blue => "DK_button_global_rounded_blue",
                ButtonColorEnum.Disabled => "DK_button_global_rounded_disabled",
                ButtonColorEnum.Purple => "DK_button_global_rounded_purple",
                ButtonColorEnum.Green => "DK_button_global_rounded_green",
                ButtonColorEnum.Red => "DK_button_global_rounded_red",
                ButtonColorEnum.Yellow => "DK_button_global_rounded_yellow",
                _ => string.Empty
            };
            
            var dk = colorStr;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBg, dk, false);
        }

        public void RefreshButtonTitle(string btnTitle)
        {
            mGARBEZOTextTitle0.text = btnTitle;
        }

        public void SetVisible(bool isVisible)
        {
            this.GameObject.SetActive(isVisible);
        }
        private void OnBtnUIBtnClickTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke(this);
        }
        public UICommonButtonUnit() :base() {}
        public UICommonButtonUnit(GameObject go)
        {
            this.GameObject = go;
        }

        /// <summary>
        /// Runs from OnLoad; until then the image and text fields are null, so SetButtonIcon and
        /// RefreshButtonTitle need the widget loaded first.
        /// </summary>
        private void OnAutoLoad()
        {
            mGARBEZOImageBg = mGo.GetComponent<GARBEZOImage>("bg");
            mGARBEZOTextTitle0 = mGo.GetComponent<GARBEZOText>("title");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("icon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnUIBtnClickTrigger, false);
        }
    }
}
