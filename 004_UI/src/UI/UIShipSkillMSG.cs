/*
 * Shows a dialog for one skill on one ship: the skill details plus controls chosen from the
 * player's data for that skill. RefreshView runs on each show, reading the assembly skill data by
 * config id and the item config of the skill's UpItem. An owned skill gets a replace button and,
 * if equipped, a note. An unowned skill gets either an obtain button or a not-have note. Confirm
 * sends a replace request and closes on success. Obtain opens the item source view for the level-1
 * cost.
 */
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1600554643)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkillMSG.prefab")]
    public class UIShipSkillMSG : UIBase<UIShipSkillMSGData>
    {
        protected GameObject mGoUIShipSkillInfo;
        protected GameObject mGoNotHaveSkill;
        protected GameObject mGoSkillEquipped;
        protected GARBEZO.UI.GARBEZOText mTextEquip;
        protected GameObject mBtnClose;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnItemObtain;

        private UIShipSkillInfo mUIShipSkillInfo;

        private void OnAutoLoad()
        {
            this.mGoUIShipSkillInfo = this.GameObject.FindByFullPath("Root/Content/SkillInfo/UIShipSkillInfo");
            this.mGoNotHaveSkill = this.GameObject.FindByFullPath("Root/Content/NotHaveSkill");
            this.mGoSkillEquipped = this.GameObject.FindByFullPath("Root/Content/SkillEquipped");
            this.mTextEquip = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/SkillEquipped/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content/BtnClose", OnBtnCloseTrigger, out this.mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content/BtnConfirm", OnBtnConfirmTrigger, out this.mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content/BtnItemObtain", OnBtnItemObtainTrigger, out this.mBtnItemObtain);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            this.mUIShipSkillInfo = new UIShipSkillInfo(this.mGoUIShipSkillInfo);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            this.mUIShipSkillInfo.Hide();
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

        private void RefreshView()
        {
            var assemblySkillData = G.Player.GetMeta<ShipMeta>().GetShipAssemblySkillData(Data.skillCfgId);
            // Missing skill data counts as level 0.
            var assemblySkillLevel = assemblySkillData?.level ?? 0;
            // Replace is offered only for an owned skill not already on this ship. For example, a
            // level-2 skill equipped on ship 5 hides Confirm in the window for ship 5 but shows it
            // for ship 7.
            this.mBtnConfirm.SetActive(assemblySkillLevel > 0 && assemblySkillData?.equippedShipID != Data.shipId);
            // The equipped note is shown for any positive equippedShipID, including this ship's
            // own id.
            this.mGoSkillEquipped.SetActive(assemblySkillLevel > 0 && assemblySkillData?.equippedShipID > 0);
            // The text is formatted on every refresh, even when the note is hidden. The id is null
            // when there is no skill data.
            this.mTextEquip.text = LocalizationMgr.Format("Text_Skill_Equiped_Other_Ship",  assemblySkillData?.equippedShipID);
            this.mUIShipSkillInfo.ShowSkill(this.Data.shipId, this.Data.skillCfgId);
            // Becomes true only when both configs exist and the item lists at least one obtain id.
            var hasObtainId = false;
            var cfg = CShipSkill.I(Data.skillCfgId);
            if (cfg != null)
            {
                var itemCfg = CItem.I(cfg.UpItem);
                if (itemCfg != null)
                {
                    hasObtainId = itemCfg.ObtainID.Count > 0;
                }
            }
            // For an unowned skill, exactly one of the not-have note and the obtain button is
            // shown; both are hidden once the skill is owned.
            this.mGoNotHaveSkill.SetActive(assemblySkillLevel == 0 && !hasObtainId);
            this.mBtnItemObtain.SetActive(assemblySkillLevel == 0 && hasObtainId);
        }

        #region 事件

        //替换技能
        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // A failed request shows a tip and leaves the dialog open. A successful one closes it.
            var errCode = G.Player.GetMeta<ShipMeta>().ReqReplaceShipAssemblySkill(Data.skillCfgId, Data.shipId);
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
            else
            {
                CloseSelf();
            }
        }

        private void OnBtnItemObtainTrigger(GameObject go, PointerEventData data)
        {
            var cfg = CShipSkill.I(Data.skillCfgId);
            if (cfg != null)
            {
                // The amount requested is the level-1 strengthen ItemNum, the same cost the list
                // windows check before composing.
                var needNum = CShipSkillStrengthenLevel.I(1).ItemNum;
                UIHelper.ShowItemObtain(cfg.UpItem, needNum);
            }
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    } // end class
} // end namespace
