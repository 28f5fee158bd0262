/*
 * Caches the calendar row's parts from fixed child paths: the group title and its text, the slider
 * holding the activity bar, and the bar's icon, background, name text and red-point anchor.
 * OnAutoLoad, run from OnLoad, also hooks a pointer-down handler onto the bar item. That same item
 * is the RectTransform the row shifts to the activity's start day.
 */
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
    public partial class UIActivityCalendarUnit
    {
        private GameObject mGoRed;
        private GameObject mGoGroupTitle;
        private GARBEZOSlider mGARBEZOSliderSlider;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextText;
        private GARBEZOImage mGARBEZOImageBg;
        private GARBEZOText mTextTitle;
        private GameObject mBtnItem;
        public UIActivityCalendarUnit() {}
        public UIActivityCalendarUnit(GameObject go)
        {
            GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoRed = mGo.FindByFullPath("Slider/Item/Red");
            mGoGroupTitle = mGo.FindByFullPath("GroupTitle");
            mGARBEZOSliderSlider = mGo.GetComponent<GARBEZOSlider>("Slider");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Slider/Item/icon");
            mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Slider/Item/Text");
            mGARBEZOImageBg = mGo.GetComponent<GARBEZOImage>("Slider/Item/bg");
            mTextTitle = mGo.GetComponent<GARBEZOText>("GroupTitle/Text");
            // Slider/Item serves both as the click target and as the object offset along the week
            // grid.
            mBtnItem = mGo.FindByFullPath("Slider/Item");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnItem, OnBtnItemTrigger);
        }
    }
}
