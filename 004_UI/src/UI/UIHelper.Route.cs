/*
 * Opens route-related windows and builds display strings for route levels and ship equipment
 * affixes. The window helpers only wrap their arguments in data objects for WndMgr.Show or Push.
 * For each term, both affix builders assemble a format argument list, with an optional skill
 * description first and then one value per affix id, and format the term's description with it.
 * GetEquipAffixInfos reads values from an equipment instance, while GetEquipCfgAffixInfos reads
 * them from the equipment's config and can pad the result.
 */
using alteria;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using System.Collections.Generic;
using GARBEZO.Localization;

namespace UI
{
    public static partial class UIHelper
    {
        public static void ShowRouteRank(int routeCfgID)
        {
            var data = new UIRouteRankData
            {
                RouteCfgId = routeCfgID
            };
            WndMgr.Show<UIRouteRank>(data);
        }

        public static void ShowUIMapCreateTroopByRouteAndChallenge(int routeCfgID)
        {
            var data = new UIMapCreateTroopData()
            {
                createData = new UITroopCreateDataRoute(routeCfgID)
            };
            WndMgr.Show<UIMapCreateTroop>(data);
        }

        public static void ShowRouteReport(int routeCfgID, long activityId = 0)
        {
            var data = new UIRouteReportData
            {
                RouteCfgId = routeCfgID,
                ActivityId = activityId
            };
            WndMgr.Show<UIRouteReport>(data);
        }

        public static void ShowRouteSweepRewardReceive(int routeCfgID, int finishLevel)
        {
            UIRouteSettlementData uiRouteSettlementData = new UIRouteSettlementData();
            uiRouteSettlementData.routeCfgID = routeCfgID;
            uiRouteSettlementData.finishLevel = finishLevel;
            // Unlike the other route helpers, this one uses WndMgr.Push rather than Show.
            WndMgr.Push<UIRouteSettlement>(uiRouteSettlementData);
        }

        public static string GetRouteLevelStr(int level, bool showLevel, long activityId = 0)
        {
            // Activity routes show a flat level number instead of the route/floor split.
            if (activityId > 0)
            {
                return LocalizationMgr.Format("Text_HeroUpRoute_Level_Info", level);
            }

            // Levels split into routes of ten floors, counted from 1: level 23 gives route 3,
            // floor 3, and level 20 gives route 2, floor 10 after the correction below, not route
            // 3, floor 0.
            var route = level / 10 + 1;
            var floot = level % 10;
            if (floot == 0)
            {
                route--;
                floot = 10;
            }

            var str = LocalizationMgr.Format("Text_Route_Level_Num_01", route, floot);
            if (showLevel)
            {
                // With showLevel set, the route/floor text is wrapped in a second template.
                return LocalizationMgr.Format("Text_Route_Level_Num", str);
            }

            return str;
        }

        public static List<string> GetEquipAffixInfos(ShipEquipData equipData, bool showUp = false,
            bool needShowAddPlus = false, bool useMaxLevel = false, List<int> termIds = null,
            bool lastSkillLevel = false)
        {
            // Unpacks the equipment's cfg id, level and affix data into the overload below.
            return GetEquipAffixInfos(equipData.cfgId, equipData.level, equipData.affixDatas, showUp, needShowAddPlus,
                useMaxLevel, termIds, lastSkillLevel);
        }

        /// <summary>
        /// 这里是加号概念
        /// </summary>
        public static List<string> GetEquipAffixInfos(int cfgId, int level, List<ShipEquipAffixData> affixDatas,
            bool showUp = false, bool needShowAddPlus = false, bool useMaxLevel = false, List<int> termIds = null, bool lastSkillLevel = false)
        {
            var shipEquipCfg = CShipEquip.I(cfgId);
            // A null CShipEquip result gives an empty list.
            if (shipEquipCfg == null)
            {
                return new List<string>();
            }

            if (useMaxLevel)
            {
                // useMaxLevel replaces the given level, so the values shown are those of fully
                // upgraded equipment.
                level = Utils.ShipUtils.GetShipEquipMaxLevel(cfgId);
            }

            var list = new List<string>(affixDatas.Count);
            foreach (var affixData in affixDatas)
            {
                var termId = affixData.termId;
                // Terms whose CShipTerm.I result is null are skipped, so the list can be shorter
                // than affixDatas; termIds still stays aligned with it.
                var termCfg = CShipTerm.I(termId);

                if (termCfg != null)
                {
                    var termDic = affixData.baseAttrVals;

                    var affixIds = termCfg.AffixIds;
                    var affixLevelUps = termCfg.AffixLevelUps;

                    var count = affixIds.Count + 1;
                    List<object> format = new List<object>(count);
                    // A skill description becomes the first format argument only when the term has
                    // a skill and this affix has a skill level above 0.
                    if (termCfg.Skill > 0 && affixData.skillLevel > 0)
                    {
                        var skillLevel = 0;
                        // lastSkillLevel shows the previous skill level, e.g. skill level 3 gives
                        // the id for level 2; level 1 is never lowered.
                        if (affixData.skillLevel >= 2 && lastSkillLevel)
                        {
                            skillLevel = HeroUtils.GenHeroSkillID(termCfg.Skill, affixData.skillLevel - 1);
                        }
                        else
                        {
                            skillLevel = HeroUtils.GenHeroSkillID(termCfg.Skill, affixData.skillLevel);
                        }

                        format.Add(GetHeroSkillDesc(skillLevel));
                    }

                    for (int i = 0; i < affixIds.Count; i++)
                    {
                        var affixId = affixIds[i];
                        var str = affixLevelUps[i];
                        // Each value is the stored base plus its per-level increase times the
                        // level: base 100, increase 5 and level 3 give 115. A missing base counts
                        // as 0.
                        var value = termDic.GetValueOrDefault(affixId) + str * level;
                        var showStr = GetAffixShowVal(affixId, value, needShowAddPlus);
                        // showUp appends the per-level increase in green brackets; a zero increase
                        // adds nothing.
                        if (showUp && str != 0)
                        {
                            showStr += "<color=#45A51F>(" + GetAffixShowVal(affixId, str, true) + ")</color>";
                        }

                        format.Add(showStr);
                    }

                    // Arguments follow the skill-first, then AffixIds order, so the placeholders
                    // in Des are filled in that sequence.
                    var des = LocalizationMgr.Format(termCfg.Des, format.ToArray());
                    list.Add(des);

                    // termIds gets one id for each string added, which keeps the two lists in
                    // step.
                    termIds?.Add(termId);
                }
            }

            return list;
        }

        public static List<string> GetEquipCfgAffixInfos(int cfgId, bool needShowAddPlus = false,
            bool addRandomAffix = true, List<int> termIds = null, bool useMaxLevel = false)
        {
            var shipEquipCfg = CShipEquip.I(cfgId);
            if (shipEquipCfg == null)
            {
                return new List<string>();
            }

            // Level stays 0 unless useMaxLevel is set, so the values shown are the config's base
            // values.
            var level = 0;
            if (useMaxLevel)
            {
                level = Utils.ShipUtils.GetShipEquipMaxLevel(cfgId);
            }

            var affixCount = CShipEquipQuality.I(shipEquipCfg.EquipQuality).TermCount;
            var list = new List<string>(affixCount);
            var count = shipEquipCfg.ShipTermID.Count;
            for (int j = 0; j < count; j++)
            {
                var termId = shipEquipCfg.ShipTermID[j];
                // ShipTermID and TermBaseNumID are read at the same index and are used as parallel
                // lists.
                var termBaseNumId = shipEquipCfg.TermBaseNumID[j];
                var termCfg = CShipTerm.I(termId);

                if (termCfg != null)
                {
                    var affixIds = termCfg.AffixIds;
                    List<object> format = new List<object>(affixIds.Count + 1);
                    if (termCfg.Skill > 0)
                    {
                        // Config previews always use skill level 1.
                        var skillLevel = HeroUtils.GenHeroSkillID(termCfg.Skill, 1);
                        format.Add(GetHeroSkillDesc(skillLevel));
                    }

                    for (int i = 0; i < affixIds.Count; i++)
                    {
                        var affixId = affixIds[i];
                        var affixLevelUp = termCfg.AffixLevelUps[i];
                        // The base value for affix i comes from the term's base-number row; the
                        // level times its increase is added on top.
                        var affixVal = Utils.ShipUtils.GetShipTermBaseValue(termBaseNumId, i);
                        // 策划要求，由于词条升级都是一级一升，所以可以直接传1级的，下面代码也可以显示1级词条效果
                        var showVal = GetAffixShowVal(affixId, affixVal + affixLevelUp * level, needShowAddPlus);
                        format.Add(showVal);
                    }

                    var des = LocalizationMgr.Format(termCfg.Des, format.ToArray());
                    list.Add(des);

                    termIds?.Add(termId);
                }
            }

            // Pads with empty strings up to the quality's TermCount so the list keeps a fixed
            // length when fewer terms are configured, and adds 0 to termIds for each padded slot;
            // if count already reaches TermCount nothing is added.
            if (addRandomAffix)
            {
                // 保持固定数量
                for (int i = count; i < affixCount; i++)
                {
                    list.Add(string.Empty);

                    termIds?.Add(0);
                }
            }

            return list;
        }
    }
}
