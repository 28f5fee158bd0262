/*
 * Drives the ship-equipment upgrade window, showing the current and next level, the attribute
 * change, material and coin costs and the success rate, or a max-level view once the equipment
 * reaches its quality's cap. OnShown fetches the equipment named by Data.equipId into mEquipData,
 * which every refresh reads. Events keep the view current: an upgrade result reloads the
 * equipment, storage changes redo the whole view, and VIP changes redo only the success rate.
 * RefreshEquipInfo always ends by deciding whether to show the material auto-compose popup. The
 * upgrade button sends a request whose outcome arrives through the result event.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [GameCommon.Identifier(-415269521)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipUpgrade.prefab")]
    public class UIShipEquipUpgrade : UIBase<UIShipEquipData>
    {
        protected GameObject mGoLevelMax;
        protected GameObject mGoLevelChange;
        protected GameObject mGoAttributeGroup;
        protected GameObject mGoNoVipCondition;
        protected GameObject mGoHaveVipCondition;
        protected GameObject mGoSuccessRate;
        protected GameObject mGoFXHeroUpgrade;
        protected GameObject mGoUIShipEquipMaterialAutoCompositePop;
        protected ChildGroupController mChildGroupControllerCost;
        protected GARBEZOText mGARBEZOTextLevelCur;
        protected GARBEZOText mGARBEZOTextLevelNext;
        protected GARBEZOText mGARBEZOTextLevelMaxText;
        protected GARBEZOText mGARBEZOTextRightVipLevel;
        protected GARBEZOText mGARBEZOTextRightVipRate;
        protected GARBEZOText mGARBEZOTextLeftVipLevel;
        protected GARBEZOText mGARBEZOTextLeftVipRate;
        protected GARBEZOText mGARBEZOTextNoVipRate;
        protected ChildGroupController mChildGroupControllerUpMeterial;
        protected GameObject mBtnReturn;
        protected GameObject mBtnBtnUpgrade;
        protected GameObject mBtnFastBuy;

        /// <summary>
        /// Snapshot of the shown equipment, replaced from ShipMeta on show and after a matching
        /// upgrade result; this class never edits it.
        /// </summary>
        private alteria.ShipEquipData mEquipData;
        private UIShipAttribute mUIShipAttribute;

        private void OnAutoLoad()
        {
            mGoLevelMax = GameObject.FindByFullPath("Root/LevelChange/LevelMax");
            mGoLevelChange = GameObject.FindByFullPath("Root/LevelChange/LevelChange");
            mGoAttributeGroup = GameObject.FindByFullPath("Root/LevelChange/AttributeGroup");
            mGoNoVipCondition = GameObject.FindByFullPath("Root/SuccessRate/NoVipCondition");
            mGoHaveVipCondition = GameObject.FindByFullPath("Root/SuccessRate/HaveVipCondition");
            mGoSuccessRate = GameObject.FindByFullPath("Root/SuccessRate");
            mGoFXHeroUpgrade = GameObject.FindByFullPath("Root/BtnUpgrade/FX_Hero_Upgrade");
            mGoUIShipEquipMaterialAutoCompositePop = GameObject.FindByFullPath("Root/UIShipEquipMaterialAutoCompositePop");
            mChildGroupControllerCost = GameObject.GetComponent<ChildGroupController>("Root/Cost");
            mGARBEZOTextLevelCur = GameObject.GetComponent<GARBEZOText>("Root/LevelChange/LevelChange/LevelCur");
            mGARBEZOTextLevelNext = GameObject.GetComponent<GARBEZOText>("Root/LevelChange/LevelChange/LevelNext");
            mGARBEZOTextLevelMaxText = GameObject.GetComponent<GARBEZOText>("Root/LevelChange/LevelMax/LevelMaxText");
            mGARBEZOTextRightVipLevel = GameObject.GetComponent<GARBEZOText>("Root/SuccessRate/HaveVipCondition/VIP/Base/RightVipLevel");
            mGARBEZOTextRightVipRate = GameObject.GetComponent<GARBEZOText>("Root/SuccessRate/HaveVipCondition/VIP/Base/RightVipRate");
            mGARBEZOTextLeftVipLevel = GameObject.GetComponent<GARBEZOText>("Root/SuccessRate/HaveVipCondition/Base/Base/LeftVipLevel");
            mGARBEZOTextLeftVipRate = GameObject.GetComponent<GARBEZOText>("Root/SuccessRate/HaveVipCondition/Base/Base/LeftVipRate");
            mGARBEZOTextNoVipRate = GameObject.GetComponent<GARBEZOText>("Root/SuccessRate/NoVipCondition/Base/NoVipRate");
            mChildGroupControllerUpMeterial = GameObject.GetComponent<ChildGroupController>("Root/UpMeterial");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BtnUpgrade", OnBtnBtnUpgradeTrigger, out mBtnBtnUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/SuccessRate/HaveVipCondition/VIP/Base/FastBuy", OnBtnFastBuyTrigger, out mBtnFastBuy);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must follow OnAutoLoad, since both the attribute helper and the popup part are built
            // on objects that it looks up.
            mUIShipAttribute = new UIShipAttribute(mGoAttributeGroup);
            AddPartImmediately<UIShipEquipMaterialAutoCompositePop>(mGoUIShipEquipMaterialAutoCompositePop);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mEquipData = G.Player.GetMeta<ShipMeta>().GetShipEquip(Data.equipId);
            RefreshEquipInfo();
        }

        /// <summary>
        /// Reloads only when the result belongs to the shown equipment, yet the success or failure
        /// tip appears for any result received, and the effect for any success.
        /// </summary>
        private void OnStrengthenShipEquipResult(long equipId, bool success)
        {
            if (equipId == mEquipData.equipId)
            {
                mEquipData = G.Player.GetMeta<ShipMeta>().GetShipEquip(equipId);
                RefreshEquipInfo();
            }

            if (success)
            {
                mGoFXHeroUpgrade.Reactivate();
                UIHelper.PopTips("Text_ShipEquip_UpGradeSuccess");
            }
            else
            {
                UIHelper.PopTips("Text_ShipEquip_UpGradeDefeat");
            }
        }

        private void OnVipLevelChanged(int arg1, int arg2)
        {
            RefreshSuccessRate();
        }

        private void OnVipActivatedStateChanged()
        {
            RefreshSuccessRate();
        }

        private void OnStorageChanged(System.Collections.Generic.HashSet<int> obj)
        {
            // Storage changes can alter owned materials, so both the whole view and the compose
            // popup decision are redone.
            RefreshEquipInfo();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, bool>(GameEvent.TEventType.StrengthenShipEquipResult, OnStrengthenShipEquipResult, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.VipLevelChanged, OnVipLevelChanged, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.VipActivatedStateChanged, OnVipActivatedStateChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<System.Collections.Generic.HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call drops every handler registered above, since all of them were registered
            // with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshEquipInfo()
        {
            var cfg = CShipEquip.I(mEquipData.cfgId);
            // The level cap comes from a table keyed by equipment quality; at or above it, the
            // window switches to the max-level view and hides the upgrade, cost, material and rate
            // areas.
            var maxLv = CShipEquipUp.Instance.GroupMaxLevels.GetValueOrDefault(cfg.EquipQuality);
            if (mEquipData.level >= maxLv)
            {
                mGARBEZOTextLevelMaxText.text = GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipUpgradePop_MaxLevelTxt", mEquipData.level);
                mGoLevelMax.SetActive(true);
                mGoLevelChange.SetActive(false);
                // The true flag is passed only in the max-level case; the other branch uses the
                // default.
                mUIShipAttribute.RefreshByEquipDataWithUp(mEquipData, true);
                mBtnBtnUpgrade.SetActive(false);
                mChildGroupControllerCost.gameObject.SetActive(false);
                mChildGroupControllerUpMeterial.gameObject.SetActive(false);
                mGoSuccessRate.SetActive(false);
            }
            else
            {
                mGoLevelMax.SetActive(false);
                mGoLevelChange.SetActive(true);
                mBtnBtnUpgrade.SetActive(true);
                mChildGroupControllerCost.gameObject.SetActive(true);
                mChildGroupControllerUpMeterial.gameObject.SetActive(true);
                mGoSuccessRate.SetActive(true);
                mGARBEZOTextLevelCur.text = GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", mEquipData.level);
                mGARBEZOTextLevelNext.text = GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", mEquipData.level + 1);
                mUIShipAttribute.RefreshByEquipDataWithUp(mEquipData);
                // Costs come from the config for the next level, so equipment at level 3 reads the
                // level-4 upgrade row.
                var upCfg = CShipEquipUp.I(Utils.ShipUtils.GetShipEquipUpCfgId(mEquipData.cfgId, mEquipData.level + 1));
                var list = new System.Collections.Generic.List<IDValView>();
                list.Add(new IDValView(upCfg.ItemID, upCfg.UpMaterialNum));
                // The special item is listed only when its id is positive; otherwise only the main
                // material appears.
                if (upCfg.SpecialItemID > 0)
                {
                    list.Add(new IDValView(upCfg.SpecialItemID, upCfg.SpecialItemNum));
                }

                ItemUnitHelper.RefreshReward(mChildGroupControllerUpMeterial.gameObject, list, amountShowType: AmountShowType.ColorAndBag);
                // The coin cost is shown as item 1001 with the next level's UpCoinNum.
                ItemUnitHelper.RefreshReward(mChildGroupControllerCost.gameObject, new IDValView(1001L, upCfg.UpCoinNum), amountShowType: AmountShowType.ColorAndBag);
                RefreshSuccessRate();
            }

            // Runs in both branches; when the next-level lookup returns null, the popup is hidden.
            CheckEquipMaterialEnough();
        }

        private void CheckEquipMaterialEnough()
        {
            var upCfg = CShipEquipUp.I(Utils.ShipUtils.GetShipEquipUpCfgId(mEquipData.cfgId, mEquipData.level + 1));
            if (upCfg != null)
            {
                var num = G.Player.GetMeta<StorageMeta>().GetItemNum(upCfg.ItemID);
                // Example: with 5 needed and 2 owned, enoughFlag is false and the shortfall is 3,
                // which is both the amount passed to the compose check and the amount shown in the
                // popup.
                var enoughFlag = num >= upCfg.UpMaterialNum;
                // The dictionary comes from a pool and is returned when the using block ends; it
                // receives the compose breakdown, but this method does not read it.
                using (DictionaryPool<int, long>.Get(out var composeItems))
                {
                    var canCompose = G.Player.GetMeta<ShipMeta>().GetShipEquipMaterialCompose(upCfg.ItemID, upCfg.UpMaterialNum - num, composeItems);
                    // The popup appears, anchored to the upgrade button, only when materials are
                    // short and composition can cover the gap; every other path falls through to
                    // hide it.
                    if (!enoughFlag && canCompose)
                    {
                        ShowPart<UIShipEquipMaterialAutoCompositePop>(new UIShipEquipMaterialAutoCompositePopData
                        {
                            cfgId = upCfg.ItemID,
                            num = upCfg.UpMaterialNum - num,
                            rectTransform = mBtnBtnUpgrade.transform as RectTransform
                        });
                        return;
                    }
                }
            }
            HidePart<UIShipEquipMaterialAutoCompositePop>();
        }

        private void RefreshSuccessRate()
        {
            // Unlike the cost lookups, this reads the config row for the current level.
            var cfg = CShipEquipUp.I(Utils.ShipUtils.GetShipEquipUpCfgId(mEquipData.cfgId, mEquipData.level));
            // SpecialCondition 1 marks a VIP-gated rate, showing a base rate and a special rate
            // side by side.
            if (cfg.SpecialCondition == 1)
            {
                var vipM = G.Player.GetMeta<VipMeta>();
                // The condition holds when VIP is activated and its level is at least
                // SpecialConditionParam, so an inactive VIP never meets it.
                var meetFlag = vipM.Activated && !(vipM.Level < cfg.SpecialConditionParam);

                // The highlight color goes on whichever rate applies: the base texts when the
                // condition fails, the special texts when it holds.
                var disableColor1 = meetFlag ? "{0}" : "<color=#45A51F>{0}</color>";
                mGARBEZOTextLeftVipLevel.text = string.Format(disableColor1, GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipUpgradePop_BaseRateCondition", cfg.SpecialConditionParam));
                // Rates are stored in hundredths of a percent, so a BasicSuccessRate of 7550
                // becomes 75.50 and shows as 75.50%.
                mGARBEZOTextLeftVipRate.text = string.Format(disableColor1, GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipUpgradePop_BaseRate_SuccessRateTxt", $"{(cfg.BasicSuccessRate / 100f):N2}%"));

                var disableColor2 = meetFlag ? "<color=#45A51F>{0}</color>" : "{0}";
                mGARBEZOTextRightVipLevel.text = string.Format(disableColor2, GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipUpgradePop_SpecialRateCondition", cfg.SpecialConditionParam));
                mGARBEZOTextRightVipRate.text = string.Format(disableColor2, GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipUpgradePop_BaseRate_SuccessRateTxt", $"{(cfg.SpecialSuccessRate / 100f):N2}%"));

                // The fast-buy link, which opens the VIP window at the required level, shows only
                // while the condition is unmet.
                mBtnFastBuy.SetActive(!meetFlag);
                mGoNoVipCondition.SetActive(false);
                mGoHaveVipCondition.SetActive(true);
            }
            else
            {
                mGoNoVipCondition.SetActive(true);
                mGoHaveVipCondition.SetActive(false);
                mGARBEZOTextNoVipRate.text = GARBEZO.Localization.LocalizationMgr.Format("Text_ShipEquipUpgradePop_BaseRate_SuccessRateTxt", $"{(cfg.BasicSuccessRate / 100f):N2}%");
            }
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnUpgradeTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().ReqUpgradeShipEquip(mEquipData.equipId));
        }

        private void OnBtnFastBuyTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Takes the required VIP level from the next-level config row.
            var cfg = CShipEquipUp.I(Utils.ShipUtils.GetShipEquipUpCfgId(mEquipData.cfgId, mEquipData.level + 1));
            WndMgr.Show<UIVipMain>(new UIVipMainData
            {
                showVipLevel = cfg.SpecialConditionParam,
            });
        }
    }
}
