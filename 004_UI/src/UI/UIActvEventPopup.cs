/*
 * Shows a popup for one voyage-activity event, looked up by Data.EventId in the CActvVoyageEvent
 * config, with a localized description and, for one event type, an item slot. OnLoad wires the
 * prefab nodes once. OnShown fills the text each time the window appears and, in auto mode, starts
 * a timer that closes the window. Clicking the mask also closes it. OnHidden fires
 * OnVoyageEventUIClose with the event id and deletes any pending timer, so listeners hear of the
 * close whichever way it happened.
 */
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1268514709)]
    [UIDescribe(@"Assets/Res/UI/Prefab/ActvVoyage/UIActvEventPopup.prefab", "Window", UILabel.None)]
    public class UIActvEventPopup : UIBase<UIActvEventPopupData>
    {
        private UIItemTemplate mUIItemTemplate;

        /// <summary>
        /// Handle returned by G.Timer.AddTimer; zero means no timer is pending, and OnHidden relies
        /// on that before deleting it.
        /// </summary>
        private long mTimer;

        #region AUTO GENERATED

        protected GameObject mGoUIItemTemplate;
        protected GARBEZOImage mGARBEZOImageImg;
        protected GARBEZOText mGARBEZOTextTextLeft;
        protected GameObject mBtnMask;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Content/UIItemTemplate");
            mGARBEZOImageImg = GameObject.GetComponent<GARBEZOImage>("Root/Img");
            mGARBEZOTextTextLeft = GameObject.GetComponent<GARBEZOText>("Root/TextLeft");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "mask", OnBtnMaskTrigger, out mBtnMask);
        }

        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIItemTemplate = new UIItemTemplate(mGoUIItemTemplate);
        }

        protected override void OnShown()
        {
            base.OnShown();
            CActvVoyageEventCfg cfg = CActvVoyageEvent.I(Data.EventId);
            // With no config row this returns before the auto-close timer is set, so the popup
            // stays until the mask is clicked.
            if (cfg == null)
            {
                return;
            }

            // The item slot is hidden first so only type 1 shows it; any type other than 1, 2 or 3
            // also leaves the text from the previous show untouched.
            mUIItemTemplate.Hide();
            switch (cfg.EventType)
            {
                case 3:
                    mGARBEZOTextTextLeft.text =
                        LocalizationMgr.Format("Text_ActvVoyage_Event_Desc_3", cfg.EventParameter1);
                    break;
                case 1:
                    mUIItemTemplate.Show();
                    // For type 1, parameter 1 is used as the item id and parameter 2 as its count,
                    // both in the slot and in the description.
                    mUIItemTemplate.ItemUnitView.Refresh(cfg.EventParameter1, cfg.EventParameter2);
                    mGARBEZOTextTextLeft.text = LocalizationMgr.Format("Text_ActvVoyage_Event_Desc_2", 
                        LocalizationMgr.Get(CItem.I(cfg.EventParameter1)?.Name??""), cfg.EventParameter2);
                    break;
                case 2:
                    mGARBEZOTextTextLeft.text = LocalizationMgr.Format("Text_ActvVoyage_Event_Desc_1",
                        cfg.EventParameter1);
                    break;
            }
            
            if (Data.isAuto)
            {
                // ActvVoyagePopupShowTime is indexed by speed minus one, so speed 1 reads the
                // first entry; speed must be at least 1 and within the array.
                mTimer = G.Timer.AddTimer(CConstCfg.Instance.ActvVoyagePopupShowTime[Data.speed - 1], CloseUI);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            EventMgr.I.FireEvent(TEventType.OnVoyageEventUIClose, Data.EventId);
            if (mTimer != 0)
            {
                G.Timer.DelTimer(mTimer);
                mTimer = 0;
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        private void CloseUI(float a)
        {
            CloseSelf();
        }
        private void OnBtnMaskTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
    }
}
