/*
 * Shows a pop-up that displays one skill, taken from skillCfgId in the window data, through a
 * single UIShipSkill widget; the close button is its only input. OnLoad finds the nodes and
 * creates the widget, OnShown fills it through RefreshView, and OnHidden hides it.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [Identifier(-1922577747)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkillGain.prefab")]
    public class UIShipSkillGain : UIBase<UIShipSkillGainData>
    {
        protected GameObject mGoUIShipSkill;
        protected GameObject mBtnClose;

        private UIShipSkill mUIShipSkill;

        private void OnAutoLoad()
        {
            this.mGoUIShipSkill = this.GameObject.FindByFullPath("Root/Content/SkillGain/UIShipSkill");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content/BtnClose", OnBtnCloseTrigger, out this.mBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The widget wraps the existing prefab node found in OnAutoLoad, so OnAutoLoad has to
            // run first.
            this.mUIShipSkill = new UIShipSkill(this.mGoUIShipSkill);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            this.mUIShipSkill.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Clears any handlers owned by this window. RegisterEvent adds none of its own.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            // No callback is passed, unlike the list windows. The flags are display options handed
            // to ShowInfo.
            this.mUIShipSkill.ShowInfo(Data.skillCfgId, null, false, true, false, true, false, false);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

    } // end class
} // end namespace
