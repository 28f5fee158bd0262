/*
 * HUD element showing a room's expansion countdown. It has a time label, a progress slider that
 * fills as the remaining time shrinks, and a clickable root that raises onClick. Refresh derives
 * the remaining time from the room's start and keep times and the current game time.
 */
using alteria;
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(typeof(UIHUDMapWidgets), "Templates/UILevelUpTime")]
    public class UILevelUpUnit : HUDUIElement
    {
        GameObject mGoUpImg;
        Slider mSliderProgress;
        GARBEZOText mGARBEZOTextTextTime;
        GARBEZOText mGARBEZOTextTextLevel;
        GameObject mBtnRoot;

        public System.Action onClick;

        public UILevelUpUnit()
        {

        }
        public UILevelUpUnit(GameObject go) : base()
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoUpImg = mGo.FindByFullPath("Root/UpImg");
            mSliderProgress = mGo.GetComponent<Slider>("Root/SliderProgress");
            mGARBEZOTextTextTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/TextTime");
            mGARBEZOTextTextLevel = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/TextLevel");
            mBtnRoot = mGo.FindByFullPath("Root");
            // Root is the parent of the other widgets, so a click anywhere on the element invokes
            // onClick.
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

        }

        private void RefreshSlider(long remainTime,long keepTime)
        {
            if(remainTime > 0)
            {
                mGARBEZOTextTextTime.text = UIHelper.GetFormatTime(remainTime);
                // The fill is the elapsed share of keepTime. For example, keepTime 600 with 150
                // remaining gives 1 - 0.25 = 0.75.
                mSliderProgress.value = 1.0f - (float)remainTime / (float)keepTime;
            }
            else
            {
                // Zero or negative remaining time shows the localized finish text and a full bar.
                mGARBEZOTextTextTime.text = LocalizationMgr.Get("Text_Finish_UI");
                mSliderProgress.value = 1.0f;
            }
        }

        public void Refresh(Room data)
        {
            mGARBEZOTextTextLevel.gameObject.SetActive(false);
            // Remaining time is start + keep - now. For example, start 1000, keep 600 and now 1300
            // leave 300, which fills half the bar.
            RefreshSlider(data.startExpansionTime + data.extensionKeepTime - GameTime.Time, data.extensionKeepTime);
        }

        private void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            this.onClick?.Invoke();
        }
    }
}
