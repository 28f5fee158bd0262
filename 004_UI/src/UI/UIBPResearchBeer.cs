/*
 * A guide window that closes itself when its continue button is pressed. OnLoad attaches the
 * button listener, and the other lifecycle overrides only defer to the base class.
 */
using UI;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using UnityEngine.EventSystems;
using GameCommon;
using TGS;
using alteria;
using Logic;
using GameCommon.Cfg;
using GARBEZO.Localization;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Guide/UIBPResearchBeer.prefab", "Window", UILabel.Guide)]
    public class UIBPResearchBeer : UIBase
    {
        protected GameObject mBtnContinue;

        private void OnAutoLoad()
        {
            // Binds to pointer down, not release, so the window closes as soon as the button is
            // touched; the found button object is also kept in mBtnContinue.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/CollectContent/Btn_Continue", OnBtnContinueTrigger, out mBtnContinue);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // The base class unregisters first, then every event registration keyed on this window
            // is removed through EventMgr.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        
        }
        
        /// <summary>
        /// The only action here is closing this window, and it ignores both arguments.
        /// </summary>
        private void OnBtnContinueTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
