/*
 * Shows a countdown and progress bar for a room's expansion on a pooled HUD element. OnLoad binds
 * the child widgets and hooks a click on the Root node, so it must run before Refresh. Refresh
 * derives the remaining time from the Room data and the game clock and hands it to RefreshSlider.
 * Each click is forwarded to the onClick callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using alteria;
using GameCommon;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDLevelUpTime.prefab")]
    public class UIHUDLevelUpTime : HUDUIElement
    {

        private GameObject mGoUpImg = null;
        private GARBEZOText mGARBEZOTextTextLevel = null;
        private Slider mSliderProgress = null;
        private GARBEZOText mGARBEZOTextTextTime = null;
        private GameObject mBtnRoot = null;
        public Action onClick;
        public UIHUDLevelUpTime()
        {

        }

        public UIHUDLevelUpTime(GameObject go) : base()
        {
            this.GameObject = go;
        }

		private void OnAutoLoad()
        {
            mGoUpImg = mGo.FindByFullPath("Root/UpImg");
            mGARBEZOTextTextLevel = mGo.GetComponent<GARBEZOText>("Root/TextLevel");
            mSliderProgress = mGo.GetComponent<Slider>("Root/SliderProgress");
            mGARBEZOTextTextTime = mGo.GetComponent<GARBEZOText>("Root/TextTime");
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }
        #region [UI Prefab Event]

        protected override void OnLoad()
        {
            OnAutoLoad();
		}

        #endregion
        private void RefreshSlider(long remainTime, long keepTime) {
            if (remainTime > 0)
            {
                this.mGARBEZOTextTextTime.text = UIHelper.GetFormatTime(remainTime);
                // The fill grows from 0 toward 1 as time runs out: keepTime 300 with remainTime 75
                // gives 1 - 0.25 = 0.75.
                this.mSliderProgress.value = 1 - (float)remainTime / keepTime;
            }
            else
            {
                // Zero or negative remaining time shows the localized finish text and a full bar.
                this.mGARBEZOTextTextTime.text = LocalizationMgr.Get("Text_Finish_UI");
                this.mSliderProgress.value = 1;
            }
        }

        public void Refresh(Room data)
        {
            // The level label is hidden on every refresh.
            this.mGARBEZOTextTextLevel.gameObject.SetActive(false);
            // Remaining time is start + duration - now: start 1000, duration 300 and now 1200
            // leave 100, which is both formatted and used for the fill.
            this.RefreshSlider(data.startExpansionTime + data.extensionKeepTime - GameTime.Time, data.extensionKeepTime);
        }

        void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            onClick?.Invoke();
        }
    }
}
