/*
 * Drives the popup that raises one hero equipment item's enchantment level for the current
 * expedition season. On show it reads the equip from HeroMeta by Data.equipId and fills the
 * preview (level, season reputation, attributes) and the cost list from the season's upgrade
 * config. At max level the next-level parts and the upgrade controls are hidden. The upgrade
 * button only sends a request, the view is redrawn when the HeroEquipEnchantLevelUp event for this
 * equip arrives, and inventory change events redraw the cost list.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public partial class UIHeroEquipEnchantmentUpgradePop
    {
        private UIHeroEquipAttribute mUIHeroEquipAttribute;
        private HeroEquipTemplate mHeroEquipTemplate;
        
        /// <summary>
        /// OnAutoLoad must come first because both wrappers below are built from fields it fills.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mUIHeroEquipAttribute = new UIHeroEquipAttribute(mGoUIHeroEquipAttribute);
            mChildGroupControllerUpgradeMeterial.AddRefreshBarEvent<UIItemFastBuy>(OnRefreshUpgradeMeterial);
            mHeroEquipTemplate = new HeroEquipTemplate(mGoHeroEquipTemplate);
        }


        protected override void OnShown()
        {
            base.OnShown();
            
            // Hiding the effects here means they appear only after a level-up while the popup is
            // open, never on opening.
            mGoUpgradeEffect1.SetActive(false);
            mGoUpgradeEffect2.SetActive(false);
            RefreshAll();
        }


        protected override void OnHidden()
        {
            base.OnHidden();
            mUIHeroEquipAttribute.Clear();
        }


        /// <summary>
        /// Redraws the preview and the cost list, then attaches the red point for this equip's
        /// enchant state to the upgrade button.
        /// </summary>
        private void RefreshAll()
        {
            RefreshAttribute();
            RefreshUpgradeInfo();
            this.mBtnBtnUpgrade.AddRedPoint<long>(Red.RedPointType.HeroEquipEnchant, Data.equipId);
        }
        
        /// <summary>
        /// If the equip id no longer resolves to data, the method returns without touching the
        /// preview, so the previous contents stay.
        /// </summary>
        private void RefreshAttribute()
        {
            var equipData = G.Player.GetMeta<HeroMeta>().GetEquipData(Data.equipId);
            if (equipData == null)
            {
                return;
            }

            mHeroEquipTemplate.Refresh(equipData);
            mHeroEquipTemplate.ResetVisible(true);

            // 属性
            bool isMax = HeroUtils.IsMaxEnchantmentLevel(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID,
                equipData.enchantLevel);
            // The attribute panel is told through !isMax whether a next enchant level exists.
            mUIHeroEquipAttribute.RefreshEnchantmentUpgrade(equipData, !isMax);

            // 等级
            int seasonCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID; 
            // 当前等级
            CKvkTemplateCfg kvkCfg = CKvkTemplate.I(seasonCfgID);
            mGARBEZOTextTxtCur.text = kvkCfg != null
                ? LocalizationMgr.Format("Text_HeroEquipEnchantment_EnchantmentName",
                    LocalizationMgr.Get(kvkCfg.SeasonName))
                : "";

            // The current-level config supplies the current reputation value, and the config for
            // the next level below supplies the target value.
            var enchantmentUpgradeCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonCfgID, equipData.enchantLevel);
            UIHelper.SetLongText(mGARBEZOTextSeasonRepuCur, enchantmentUpgradeCfg.SeasonRepu);
            if (isMax)
            {
                mGoLevelMax.SetActive(true);
                mGoLevelChange.SetActive(false);
                mGoSeasonRepuArrow.SetActive(false);
                mGARBEZOTextSeasonRepuNext.gameObject.SetActive(false);
                // At max level the label shows the current level: enchantLevel 5 formats the max
                // text with 5.
                mGARBEZOTextLevelMax.text =
                    LocalizationMgr.Format("Text_HeroEquipUpgradePop_LevelMax", equipData.enchantLevel);
            }
            else
            {
                mGoLevelMax.SetActive(false);
                mGoLevelChange.SetActive(true);
                mGoSeasonRepuArrow.SetActive(true);
                mGARBEZOTextSeasonRepuNext.gameObject.SetActive(true);
                
                RefreshUpgradeInfo();
                // Example: at enchantLevel 3 the current level text uses 3, while the next-level
                // config and text use 4.
                enchantmentUpgradeCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonCfgID, equipData.enchantLevel + 1);
                UIHelper.SetLongText(mGARBEZOTextSeasonRepuNext, enchantmentUpgradeCfg.SeasonRepu);
                
                mGARBEZOTextLevelCur.text =
                    LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", equipData.enchantLevel);
                mGARBEZOTextLevelNext.text =
                    LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", equipData.enchantLevel + 1);
            }
        }

        
        /// <summary>
        /// Shows the cost list and upgrade button only when the equip exists, is below max and has
        /// a config for enchantLevel + 1, and every other case hides both and returns.
        /// </summary>
        private void RefreshUpgradeInfo()
        {
            var equipData = G.Player.GetMeta<HeroMeta>().GetEquipData(Data.equipId);

            int seasonCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID; 
            if (equipData == null || HeroUtils.IsMaxEnchantmentLevel(seasonCfgID, equipData.enchantLevel))
            {
                mGoUpgradeMeterial.SetActive(false);
                mBtnBtnUpgrade.SetActive(false);
                return;
            }

            mGoUpgradeMeterial.SetActive(true);
            mBtnBtnUpgrade.SetActive(true);

            // Costs come from the next level's config, that is, the price of reaching enchantLevel
            // + 1.
            var enchantmentUpgradeCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonCfgID, equipData.enchantLevel + 1);
            if (enchantmentUpgradeCfg == null)
            {
                mGoUpgradeMeterial.SetActive(false);
                mBtnBtnUpgrade.SetActive(false);
                return;
            }

            int costItemCount = enchantmentUpgradeCfg.CostItems.Count;
            // Resizing first makes child index i exist for each entry, and children pair with
            // entries in enumeration order: two cost entries fill children 0 and 1.
            mChildGroupControllerUpgradeMeterial.RefreshChildCount(costItemCount);
            int i = 0;
            foreach (var kv in enchantmentUpgradeCfg.CostItems)
            {
                var unit = mChildGroupControllerUpgradeMeterial.GetChildBindObject<UIItemFastBuy>(i);
                unit.Refresh(kv.Key, kv.Value, true);
                i++;
            }
        }

        
        private void OnRefreshUpgradeMeterial(int index, UIItemFastBuy unit)
        {
        }
        
        
        /// <summary>
        /// Level-ups of other equips are ignored, and for this equip the view is redrawn before the
        /// attribute and popup effects play.
        /// </summary>
        private void HeroEquipEnchantLevelUp(long equipId, int level)
        {
            if (equipId != Data.equipId)
            {
                return;
            }
            RefreshAll();
            mUIHeroEquipAttribute.PlayUpgradeEffect();
            mGoUpgradeEffect1.Reactivate();
            mGoUpgradeEffect2.Reactivate();
        }


        /// <summary>
        /// Both arguments are ignored, and any inventory change recomputes the cost display.
        /// </summary>
        private void OnStorageDetailChanged(Dictionary<long, ItemData> arg1, UpdateItemOpType arg2)
        {
            RefreshUpgradeInfo();
        }

        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.HeroEquipEnchantLevelUp, HeroEquipEnchantLevelUp, this);
            EventMgr.I.RegisterEvent<Dictionary<long, ItemData>,
                UpdateItemOpType>(TEventType.OnStorageDetailChanged,
                OnStorageDetailChanged, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every registration owned by this window, which covers both events above.
            EventMgr.I.UnregisterEvent(this);
        }


        /// <summary>
        /// Only submits the request and reports its error code, and a successful upgrade shows up
        /// later through HeroEquipEnchantLevelUp.
        /// </summary>
        private void OnBtnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            var errCode = G.Player.GetMeta<HeroMeta>().OnHeroEquipEnchantLevelUpReq(Data.equipId);
            UIHelper.CheckErrorCode(errCode);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
