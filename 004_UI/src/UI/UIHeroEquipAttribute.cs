/*
 * Shows an equipment's affix descriptions in three sections: base, special and enchantment. Each
 * section is a nested UIHeroEquipAttributeUnit that owns a ChildGroupController of affix rows.
 * OnLoad must run before any refresh call, because it finds the three section objects and wraps
 * them in units. RefreshSelfEquip and Refresh read the cfg id and levels from their data objects
 * and pass them to RefreshByCfgLevel. RefreshByCfgLevel fills three reusable string lists through
 * UIHelper and shows only the sections that received text. The two upgrade views instead show a
 * single section built from affix ids or an id-to-amount map, and can append the change to the
 * next level in a colored span.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Binds this widget to the equip attribute prefab; the three section objects are looked up by
    /// path under its root GameObject.
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Role/UIHeroEquipAttribute.prefab")]
    public class UIHeroEquipAttribute : UIWidget
    {
        /// <summary>
        /// Section roots assigned in OnAutoLoad; each name matches its lookup path exactly,
        /// including the SpecailAttribute spelling.
        /// </summary>
        private GameObject mGoBaseAttribute;
        private GameObject mGoSpecailAttribute;
        private GameObject mGoEnchantment;

        /// <summary>
        /// One unit per section, created in OnLoad, so every public method here assumes OnLoad has
        /// already run.
        /// </summary>
        private UIHeroEquipAttributeUnit mBaseAttributeUnit;
        private UIHeroEquipAttributeUnit mSpecialAttributeUnit;
        private UIHeroEquipAttributeUnit mEnchantmentAttributeUnit;

        /// <summary>
        /// Reusable buffers for RefreshByCfgLevel; they are cleared before each fill so lines from
        /// a previous equip never carry over.
        /// </summary>
        private List<string> mBaseAffixDes = new();
        private List<string> mSpecialAffixDes = new();
        private List<string> mEnchantmentAffixDes = new();

        public UIHeroEquipAttribute()
        {
        }

        /// <summary>
        /// Wraps an existing GameObject, the same way the nested units wrap their section roots.
        /// </summary>
        public UIHeroEquipAttribute(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBaseAttribute = mGo.FindByFullPath("BaseAttribute");
            mGoSpecailAttribute = mGo.FindByFullPath("SpecailAttribute");
            mGoEnchantment = mGo.FindByFullPath("Enchantment");
        }

        /// <summary>
        /// Order matters: OnAutoLoad must assign the section objects before they are wrapped in
        /// units.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mBaseAttributeUnit = new UIHeroEquipAttributeUnit(mGoBaseAttribute);
            mSpecialAttributeUnit = new UIHeroEquipAttributeUnit(mGoSpecailAttribute);
            mEnchantmentAttributeUnit = new UIHeroEquipAttributeUnit(mGoEnchantment);
        }

        /// <summary>
        /// 清除当前数据
        /// </summary>
        public void Clear()
        {
            // Hides each section first, then stops running row effects through each unit's Clear.
            mBaseAttributeUnit.Hide();
            mSpecialAttributeUnit.Hide();
            mEnchantmentAttributeUnit?.Hide();
            mBaseAttributeUnit.Clear();
            mSpecialAttributeUnit.Clear();
            mEnchantmentAttributeUnit?.Clear();
        }

        /// <summary>
        /// 刷新HeroEquipData数据
        /// </summary>
        public void RefreshSelfEquip(HeroEquipData equipData, bool needShowAddPlus = true, bool showMaxLevel = false,
            HeroData heroData = null)
        {
            // A null equip only empties the base section's rows; the special and enchantment
            // sections keep whatever they last showed.
            if (equipData == null)
            {
                mBaseAttributeUnit.Refresh(null);
                return;
            }

            // For an equipped item (heroId > 0) the owner is looked up so affix text can depend on
            // that hero; a heroData passed by the caller is used instead.
            if (equipData.heroId > 0 && heroData == null)
            {
                heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(equipData.heroId);
            }

            RefreshByCfgLevel(equipData.cfgId, equipData.normalLevel, equipData.enchantLevel, needShowAddPlus,
                showMaxLevel, heroData);
        }

        /// <summary>
        /// Same flow as RefreshSelfEquip for map equipment, but without the owner lookup, so
        /// heroData stays whatever the caller passed.
        /// </summary>
        public void Refresh(HeroMapEquipData equipData, bool needShowAddPlus = true, bool showMaxLevel = false,
            HeroData heroData = null)
        {
            if (equipData == null)
            {
                mBaseAttributeUnit.Refresh(null);
                return;
            }

            RefreshByCfgLevel(equipData.cfgId, equipData.normalLevel, equipData.enchantLevel, needShowAddPlus,
                showMaxLevel, heroData);
        }

        /// <summary>
        /// Resolves the cfg, optionally swaps in the group's max level, then has UIHelper sort the
        /// affix text into the three buffers. Each section is shown only when its buffer is
        /// non-empty.
        /// </summary>
        public void RefreshByCfgLevel(int cfgId, int level, int enchantLevel, bool needShowAddPlus = true,
            bool showMaxLevel = false, HeroData heroData = null)
        {
            var equipCfg = CHeroEquip.I(cfgId);
            if (showMaxLevel)
            {
                // Example: if the cfg's LevelData group has a max level of 20, level becomes 20
                // whatever was passed in; a group missing from GroupMaxLevels gives 0.
                level = CHeroEquipLevel.Instance.GroupMaxLevels.GetValueOrDefault(equipCfg.LevelData,
                    defaultValue: 0);
            }

            mBaseAffixDes.Clear();
            mSpecialAffixDes.Clear();
            mEnchantmentAffixDes.Clear();
            // Fills the three lists in place; needShowAddPlus and heroData are passed through
            // unchanged.
            UIHelper.FillHeroEquipAffixDes(cfgId, level, enchantLevel, mBaseAffixDes, mSpecialAffixDes,
                mEnchantmentAffixDes, needShowAddPlus, heroData);
            // An empty section is only hidden, not refreshed, so its old rows stay in place while
            // invisible.
            if (mBaseAffixDes.Count == 0)
            {
                mBaseAttributeUnit.Hide();
            }
            else
            {
                mBaseAttributeUnit.Show();
                mBaseAttributeUnit.Refresh(mBaseAffixDes);
            }

            if (mSpecialAffixDes.Count == 0)
            {
                mSpecialAttributeUnit.Hide();
            }
            else
            {
                mSpecialAttributeUnit.Show();
                mSpecialAttributeUnit.Refresh(mSpecialAffixDes);
            }

            if (mEnchantmentAffixDes.Count == 0)
            {
                mEnchantmentAttributeUnit.Hide();
            }
            else
            {
                mEnchantmentAttributeUnit.Show();
                mEnchantmentAttributeUnit.Refresh(mEnchantmentAffixDes);
            }
        }

        /// <summary>
        /// Base-only upgrade view: hides the other two sections and lists the base affixes at the
        /// current normal level, optionally paired with those at normalLevel + 1.
        /// </summary>
        public void RefreshNormalUpgrade(HeroEquipData equipData, bool showNextLevel = false)
        {
            mSpecialAttributeUnit.Hide();
            mEnchantmentAttributeUnit.Hide();
            mBaseAttributeUnit.Show();

            if (equipData == null)
            {
                mBaseAttributeUnit.Refresh(null);
                return;
            }

            // Affix ids come from HeroUtils for this cfg and level; with showNextLevel, the unit
            // pairs them by index with the next level's list.
            var curAffixIds = HeroUtils.GetHeroEquipBaseAffixIds(equipData.cfgId, equipData.normalLevel);


            if (showNextLevel)
            {
                var nextAffixIds = HeroUtils.GetHeroEquipBaseAffixIds(equipData.cfgId, equipData.normalLevel + 1);
                // Each row gets the rise in its parameter appended; for example, a parameter of 10
                // now and 12 at the next level appends a value formatted from 12 - 10 = 2.
                mBaseAttributeUnit.Refresh(curAffixIds, nextAffixIds);
            }
            else
            {
                mBaseAttributeUnit.Refresh(curAffixIds);
            }
        }

        /// <summary>
        /// Enchantment-only upgrade view, driven by the current season's upgrade config for the
        /// equip's enchant level.
        /// </summary>
        public void RefreshEnchantmentUpgrade(HeroEquipData equipData, bool showNextLevel = false)
        {
            mSpecialAttributeUnit.Hide();
            mBaseAttributeUnit.Hide();
            mEnchantmentAttributeUnit.Show();
            if (equipData == null)
            {
                mEnchantmentAttributeUnit.Refresh(null);
                return;
            }

            // The upgrade config is looked up by the season id from ExpdMeta together with the
            // enchant level, not from the equip cfg.
            var seasonId = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            var upgradeCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonId, equipData.enchantLevel);
            // A single fixed affix id mapped to this level's BuffNum; a missing config gives 0
            // instead of failing.
            var curAffixIds = new Dictionary<int, int>
            {
                { 250191, upgradeCfg?.BuffNum ?? 0 }
            };


            if (showNextLevel)
            {
                var nextAffixIds = new Dictionary<int, int>();
                // At the max enchant level the next map stays empty, so the unit appends no
                // change.
                if (!HeroUtils.IsMaxEnchantmentLevel(seasonId, equipData.enchantLevel))
                {
                    var nextUpgradeCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonId, equipData.enchantLevel + 1);
                    nextAffixIds[250191] = nextUpgradeCfg?.BuffNum ?? 0;
                }

                // Example: BuffNum 3 now and 5 at the next level shows the current affix plus a
                // value formatted from 5 - 3 = 2.
                mEnchantmentAttributeUnit.RefreshWithEnchantment(curAffixIds, nextAffixIds);
            }
            else
            {
                mEnchantmentAttributeUnit.RefreshWithEnchantment(curAffixIds);
            }
        }

        /// <summary>
        /// Effects play only on rows of the base section.
        /// </summary>
        public void PlayUpgradeEffect()
        {
            mBaseAttributeUnit.PlayEffect();
        }


        /// <summary>
        /// Section unit: a title text plus a ChildGroupController whose children are
        /// UIHeroEquipAffixUnit rows, one per affix line.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroEquipAttribute), "BaseAttribute")]
        private class UIHeroEquipAttributeUnit : UIWidget
        {
            private GARBEZOText mGARBEZOTextTitle;
            private ChildGroupController mChildGroupControllerAttribute;

            /// <summary>
            /// Scratch list of ids sorted in place; the enchantment overloads iterate it, so their
            /// rows follow ascending affix id.
            /// </summary>
            private List<int> mAttributeIds = new();

            public UIHeroEquipAttributeUnit()
            {
            }

            public UIHeroEquipAttributeUnit(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText GARBEZOTextTitle => mGARBEZOTextTitle;

            public ChildGroupController ChildGroupControllerAttribute => mChildGroupControllerAttribute;


            private void OnAutoLoad()
            {
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Title");
                mChildGroupControllerAttribute = mGo.GetComponent<ChildGroupController>("attribute");
            }

            /// <summary>
            /// Registers the row callback and starts with zero rows, so a section shows nothing
            /// until a Refresh call.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mChildGroupControllerAttribute.AddRefreshBarEvent<UIHeroEquipAffixUnit>(OnRefreshAffixUnit);
                mChildGroupControllerAttribute.RefreshChildCount(0);
            }

            public void PlayEffect()
            {
                // Loops only over rows within the current data count.
                int max = mChildGroupControllerAttribute.CurrentDataCount();
                for (int i = 0; i < max; i++)
                {
                    mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i).PlayEffect();
                }
            }

            public void Clear()
            {
                StopEffect();
            }

            public void StopEffect()
            {
                int max = mChildGroupControllerAttribute.CurrentDataCount();
                for (int i = 0; i < max; i++)
                {
                    // A row with no bound object is skipped.
                    mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i)?.StopPlayEffect();
                }
            }


            /// <summary>
            /// Builds each row from the attribute cfg: the group's AttributeEffect template is
            /// formatted with the value shown by UIHelper. Null or empty input removes all rows.
            /// </summary>
            public void Refresh(IList<int> equipAffixIds, bool needShowAddPlus = true)
            {
                if (equipAffixIds == null || equipAffixIds.Count == 0)
                {
                    mChildGroupControllerAttribute.RefreshChildCount(0);
                    return;
                }

                //sort
                mAttributeIds.Clear();
                mAttributeIds.AddRange(equipAffixIds);
                mAttributeIds.Sort();
                // The child count is set before indexing so that GetChildBindObject(i) exists for
                // each i in the loop.
                mChildGroupControllerAttribute.RefreshChildCount(equipAffixIds.Count);
                for (int i = 0; i < equipAffixIds.Count; i++)
                {
                    var unit = mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i);
                    var cfg = CHeroEquipAttribute.I(equipAffixIds[i]);
                    var gid = cfg.GroupID;
                    var value =
                        UIHelper.GetAffixShowVal(cfg.EffectTemplate, cfg.EffectParam, needShowAddPlus);
                    var affixDes =
                        LocalizationMgr.Format(
                            CHeroEquipAttributeGroup.I(gid).AttributeEffect, value);
                    unit.Refresh(affixDes);
                }
            }

            /// <summary>
            /// Takes ready-made lines, such as those built by RefreshByCfgLevel, one row per string
            /// in list order.
            /// </summary>
            public void Refresh(IList<string> affixIdDes)
            {
                if (affixIdDes == null || affixIdDes.Count == 0)
                {
                    mChildGroupControllerAttribute.RefreshChildCount(0);
                    return;
                }

                mChildGroupControllerAttribute.RefreshChildCount(affixIdDes.Count);
                for (int i = 0; i < affixIdDes.Count; i++)
                {
                    var unit = mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i);
                    unit.Refresh(affixIdDes[i]);
                }
            }

            /// <summary>
            /// Like the single-list overload, but reads equipNextAffixIds at the same index. A
            /// positive next id appends the parameter rise in a colored span; zero or a negative id
            /// appends nothing.
            /// </summary>
            public void Refresh(IList<int> equipAffixIds, IList<int> equipNextAffixIds,
                bool needShowAddPlus = true)
            {
                if (equipAffixIds == null || equipAffixIds.Count == 0)
                {
                    mChildGroupControllerAttribute.RefreshChildCount(0);
                    return;
                }

                //sort
                mAttributeIds.Clear();
                mAttributeIds.AddRange(equipAffixIds);
                mAttributeIds.Sort();
                mChildGroupControllerAttribute.RefreshChildCount(equipAffixIds.Count);
                for (int i = 0; i < equipAffixIds.Count; i++)
                {
                    var unit = mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i);
                    var cfg = CHeroEquipAttribute.I(equipAffixIds[i]);
                    var gid = cfg.GroupID;
                    var value =
                        UIHelper.GetAffixShowVal(cfg.EffectTemplate, cfg.EffectParam, needShowAddPlus);
                    var nextBuffID = equipNextAffixIds[i];
                    if (nextBuffID > 0)
                    {
                        var nextCfg = CHeroEquipAttribute.I(nextBuffID);
                        var nextVal = UIHelper.GetAffixShowVal(nextCfg.EffectTemplate,
                            nextCfg.EffectParam - cfg.EffectParam, true);
                        value += "<color=#45A51F>(" + nextVal + ")</color>";
                    }

                    var affixDes =
                        LocalizationMgr.Format(
                            CHeroEquipAttributeGroup.I(gid).AttributeEffect, value);
                    unit.Refresh(affixDes);
                }
            }

            /// <summary>
            /// Map overload: each key is an affix id and each value its amount.
            /// UIHelper.GetAffixInfo builds the text for each pair in ascending key order.
            /// </summary>
            public void RefreshWithEnchantment(Dictionary<int, int> equipAffixIds, bool needShowAddPlus = true)
            {
                if (equipAffixIds == null || equipAffixIds.Count == 0)
                {
                    mChildGroupControllerAttribute.RefreshChildCount(0);
                    return;
                }

                mAttributeIds.Clear();
                mAttributeIds.AddRange(equipAffixIds.Keys);
                mAttributeIds.Sort();
                mChildGroupControllerAttribute.RefreshChildCount(equipAffixIds.Count);
                // Iterates the sorted key list, so row i holds the i-th smallest affix id.
                for (int i = 0; i < mAttributeIds.Count; i++)
                {
                    var unit = mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i);
                    var id = mAttributeIds[i];
                    var affixDes = UIHelper.GetAffixInfo(id, equipAffixIds[id], needShowAddPlus);
                    unit.Refresh(affixDes);
                }
            }

            public void RefreshWithEnchantment(Dictionary<int, int> equipAffixIds, Dictionary<int, int> equipNextAffixIds,
                bool needShowAddPlus = true)
            {
                if (equipAffixIds == null || equipAffixIds.Count == 0)
                {
                    mChildGroupControllerAttribute.RefreshChildCount(0);
                    return;
                }

                mAttributeIds.Clear();
                mAttributeIds.AddRange(equipAffixIds.Keys);
                mAttributeIds.Sort();
                mChildGroupControllerAttribute.RefreshChildCount(equipAffixIds.Count);
                for (int i = 0; i < equipAffixIds.Count; i++)
                {
                    var unit = mChildGroupControllerAttribute.GetChildBindObject<UIHeroEquipAffixUnit>(i);
                    var id = mAttributeIds[i];
                    var affixDes = UIHelper.GetAffixInfo(id, equipAffixIds[id], needShowAddPlus);
                    // Ids missing from the next map read as 0 and get no appended change, which is
                    // how the max-level case shows only the current value.
                    var nextBuffID = equipNextAffixIds.GetValueOrDefault(id, defaultValue: 0);
                    if (nextBuffID > 0)
                    {
                        // The appended value is the next amount minus the current amount for the
                        // same id.
                        var nextVal = UIHelper.GetAffixShowVal(id, nextBuffID - equipAffixIds[id], true);
                        affixDes += "<color=#45A51F>(" + nextVal + ")</color>";
                    }

                    unit.Refresh(affixDes);
                }
            }

            /// <summary>
            /// The Refresh overloads fill rows directly; this callback leaves them unchanged.
            /// </summary>
            private void OnRefreshAffixUnit(int index, UIHeroEquipAffixUnit unit)
            {
            }
        }
    }
}
