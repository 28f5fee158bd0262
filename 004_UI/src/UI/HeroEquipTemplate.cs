/*
 * Draws one hero equipment slot: the item icon plus markers for the wearing hero, lock, level,
 * enchantment and troop type. Refresh and RefreshWarehouse set mIDVal, refresh the ItemUnitView
 * and then switch each marker through the Set methods, while Reset and ResetVisible turn markers
 * back off. Equipment details appear only when a CHeroEquip config exists for the item. A click on
 * the icon is forwarded through onClick with this template, so listeners can read mIDVal from it.
 */
using System;
using GameCommon;
using GameCommon.Hero;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Role/HeroEquipTemplate.prefab")]
    public class HeroEquipTemplate : UIWidget
    {
        // Auto Generated Code Start
        private GameObject   mGoEquipRoot             = null;
        private GameObject   mGoState                 = null;
        private GameObject   mGoLock                  = null;
        private GameObject   mGoInstallState          = null;
        private GameObject   mGoEnchantment           = null;
        private ItemUnitView mItemUnitViewRoot           = null;
        private GARBEZOText      mGARBEZOTextTextLv             = null;
        private GARBEZOImage     mGARBEZOImageInstallHero       = null;
        private GARBEZOImage     mGARBEZOImageEnchantment       = null;
        private GARBEZOText      mGARBEZOTextEnchantmentLv       = null;
        private GARBEZOImage     mGARBEZOImageTroopType          = null;

        private void OnAutoLoad()
        {
            mGoEquipRoot             = mGo.FindByFullPath("Root/EquipRoot");
            mGoState                 = mGo.FindByFullPath("Root/EquipRoot/State");
            mGoLock                  = mGo.FindByFullPath("Root/EquipRoot/Lock");
            mGoInstallState          = mGo.FindByFullPath("Root/EquipRoot/InstallState");
            mGoEnchantment           = mGo.FindByFullPath("Root/EquipRoot/Enchantment");
            mItemUnitViewRoot           = mGo.GetComponent<ItemUnitView>("Root");
            mGARBEZOTextTextLv             = mGo.GetComponent<GARBEZOText>("Root/EquipRoot/level/TextLv");
            mGARBEZOImageInstallHero       = mGo.GetComponent<GARBEZOImage>("Root/EquipRoot/InstallState/InstallHero");
            mGARBEZOImageEnchantment       = mGo.GetComponent<GARBEZOImage>("Root/EquipRoot/Enchantment");
            mGARBEZOTextEnchantmentLv       = mGo.GetComponent<GARBEZOText>("Root/EquipRoot/Enchantment/EnchantmentLv");
            mGARBEZOImageTroopType          = mGo.GetComponent<GARBEZOImage>("Root/TroopType");
        }
        // Auto Generated Code End
        #region 变量

        public IIDVal mIDVal;
        /// <summary>
        /// Raised with the template itself when the icon is clicked; OnLoad routes the ItemUnitView
        /// click here.
        /// </summary>
        public Action<HeroEquipTemplate> onClick;
        #endregion

        #region 构造/析构
        public HeroEquipTemplate()
        {

        }

        public HeroEquipTemplate(GameObject go)
        {
            GameObject = go;
        }
        #endregion
        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Assignment replaces any handler already on the ItemUnitView, so this template's
            // handler is the one that runs.
            mItemUnitViewRoot.onClick = OnBtnRootTrigger;
        }
        #endregion
        
        public void RefreshWarehouse(IIDVal idVal,bool needRedPoint = true)
        {
            // Reset clears every marker first, so only what RefreshEquipRoot sets afterwards is
            // shown.
            Reset();
            mIDVal = idVal;
            mItemUnitViewRoot.Refresh(idVal);

            var equip = idVal as HeroEquipData;
            // The root is made visible before the config check, so an item without a config shows
            // an empty root with all markers off.
            SetEquipRootVisible(true);
            RefreshEquipRoot(equip);
        }

        private void RefreshEquipRoot(HeroEquipData equip)
        {
            var equipCfg = CHeroEquip.I(equip.cfgId);
            if (equipCfg == null)
            {
                return;
            }

            var maxLevel = HeroUtils.GetEquipNormalMaxLevel(equip.cfgId);
            // A heroId above zero marks the piece as worn; SetEquippedSign also hides the mark if
            // that hero is not found.
            SetEquippedSign(equip.heroId > 0, equip.heroId);
            SetLevelVisible(true, equip.normalLevel, maxLevel);
            SetEquipLock(true, equip.locked);
            SetEnchantment(equip.cfgId, equip.enchantLevel);
        }
        /// <summary>
        /// 设置装备模板信息
        /// </summary>
        /// <param name="idVal"></param>
        /// <param name="showEquipBase"></param>
        public void Refresh(IIDVal idVal, bool showEquipBase = false,bool isShare=false)
        {
            if (idVal == null)
            {
                return;
            }
            
            // Base info is only allowed for ItemHeroEquip items; for any other type the flag is
            // dropped and the root ends up hidden.
            if (showEquipBase && idVal.Typ != (int)ItemType.ItemHeroEquip)
            {
                showEquipBase = false;
            }

            mIDVal = idVal;
            mItemUnitViewRoot.Refresh(idVal);
            var cfg = CHeroEquip.I((int) idVal.CfgID);
            if (cfg == null)
            {
                // With no equipment config, the icon is still shown, but the equip root is
                // hidden.
                SetEquipRootVisible(false);
                return;
            }

            if (showEquipBase) //是装备
            {
                var maxLevel = HeroUtils.GetEquipNormalMaxLevel((int) idVal.CfgID);
                SetEquipRootVisible(true);
                if (idVal is HeroEquipData equipData)
                {
                    // Shared data skips the worn and lock markers, which are left as they were
                    // before this call.
                    if (!isShare)
                    {
                        SetEquippedSign(equipData.heroId > 0, equipData.heroId);
                        SetEquipLock(true, equipData.locked);
                    }
                    SetEnchantment(equipData.cfgId, equipData.enchantLevel);
                    SetLevelVisible(true, equipData.normalLevel, maxLevel);
                    return;
                }
                else if (idVal is HeroMapEquipData mapEquipData)
                {
                    SetEquippedSign(false, 0);
                    SetLevelVisible(true, mapEquipData.normalLevel, maxLevel);
                    SetEquipLock(false, false);
                    SetEnchantment(mapEquipData.cfgId,mapEquipData.enchantLevel);
                    return;
                }
            }

            // Reached when base info is off or the data is neither equipment type, which hides the
            // whole root.
            SetEquipRootVisible(false);
        }

        /// <summary>
        /// Clears the worn mark and the selection; level and lock are hidden only when asked, so
        /// callers can keep them.
        /// </summary>
        public void ResetVisible(bool hideLevel = true, bool hideLock = true)
        {
            SetEquippedSign(false, 0);
            SetSelected(false);
            if (hideLevel)
            {
                SetLevelVisible(false);
            }

            if (hideLock)
            {
                SetEquipLock(false, false);
            }
        }

        /// <summary>
        /// Returns the slot to its empty state; enchantment level 0 is what hides the enchantment
        /// node.
        /// </summary>
        public void Reset()
        {
            mIDVal = null;
            mItemUnitViewRoot.Reset();
            SetEquipRootVisible(false);
            SetGray(false);
            SetLevelVisible(false);
            SetSelected(false);
            SetEquippedSign(false, 0);
            SetEquipLock(false, false);
            SetEnchantment(0,0);
        }

        public void SetEquipRootVisible(bool visible)
        {
            mGoEquipRoot.SetActive(visible);
        }

        public void SetGray(bool isGray)
        {
            UIHelper.SetGray(GameObject, isGray);
        }

        public void SetLevelVisible(bool visible, int level = 0, int maxLevel = 0)
        {
            mGARBEZOTextTextLv.gameObject.SetActive(visible);
            if (visible)
            {
                // The max text is used only when a positive max is known: level 30 with max 30
                // shows the max text, while max 0 always shows the level.
                if (maxLevel > 0 && level >= maxLevel)
                {
                    mGARBEZOTextTextLv.text = LocalizationMgr.Format("Text_IconLevelMax");
                }
                else
                {
                    mGARBEZOTextTextLv.text = LocalizationMgr.Format("Text_HeroEquipPop_Level",level);
                }
            }
        }

        public void SetSelected(bool selected)
        {
            mItemUnitViewRoot.SetSelected(selected);
        }

        public void SetEquippedSign(bool equipped, long heroId)
        {
            mGoInstallState.SetActive(equipped);
            if (equipped)
            {
                // The null-conditional chain yields null when Player is null, so a missing player
                // or an unknown hero hides the mark.
                var heroData = Logic.G.Player?.GetMeta<HeroMeta>().GetHeroWithID(heroId);
                if (heroData == null)
                {
                    mGoInstallState.SetActive(false);
                    return;
                }

                var heroCfg = CHero.I(heroData.cfgID);
                
                mGARBEZOImageInstallHero.SetImageWithDisplayKey(heroCfg.DKHeadIcon, false);
            }
        }

        /// <summary>
        /// Only hiding acts here: false clears the troop type on the icon, and true leaves it as
        /// the ItemUnitView set it.
        /// </summary>
        public void SetEquipSoliderSign(bool visible)
        {
            if (!visible)
            {
                mItemUnitViewRoot.SetTroopType(string.Empty);
            }
        }

        /// <summary>
        /// The lock node is active only when both visible and isLock are true; visible false hides
        /// it whatever isLock is.
        /// </summary>
        public void SetEquipLock(bool visible, bool isLock)
        {
            mGoLock.SetActive(visible);
            if (visible)
            {
                mGoLock.SetActive(isLock);
            }
        }

        /// <summary>
        /// A level of zero or below hides the node; a positive level lets UIHelper fill the text
        /// and image for that config and level.
        /// </summary>
        public void SetEnchantment(int cfgId, int lv)
        {
            mGoEnchantment.SetActive(lv>0);
            if (lv > 0)
            {
                UIHelper.RefreshHeroEquipEnchantmentInfo(cfgId, lv, mGoEnchantment, mGARBEZOTextEnchantmentLv,
                    mGARBEZOImageEnchantment);
            }
        }

        // [Inspector] GameObject[Root] click event
        private void OnBtnRootTrigger(ItemUnitView unit)
        {
            onClick?.Invoke(this);
        }
    }
}
