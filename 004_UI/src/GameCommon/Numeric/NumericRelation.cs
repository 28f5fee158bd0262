/*
 * Static lookup tables of numeric (attribute) IDs and affix IDs, grouped by the calculations that
 * use them, plus the relation map that says which IDs must be recalculated when another one
 * changes. Initializers build the tables in declaration order, and the static constructor then
 * finishes them. It merges TroopAttrs into MapAttrs, inverts ChangeRelateAttrs, adds parent-to-sub
 * links from CBuffTemplate, and copies the defend-city affix IDs into TroopExcludeAffixIds.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using System.Linq;

namespace GameCommon.Numeric
{
    public static class NumericRelation
    {
        #region 关联的属性，用于地图上的士兵属性统计，如果未用到该属性，可以无视这里

        /// <summary>
        /// 互相关联的数值
        /// 某个数值对象修改后需要修改另外某个数值对象的情况，可以在这里配置
        /// Key为需要被修改的数值ID
        /// Value为会引发修改的数值ID列表
        /// 注意：Numeric最大数值ID为99999
        /// 不支持两个数值都会引发对方数值的配置，容易产生死循环
        /// 举例，1和2相互关联，当1变化时，2也会变化，代码中会造成死循环
        /// </summary>
        public static readonly Dictionary<long, HashSet<long>> ChangeRelateAttrs = new Dictionary<long, HashSet<long>>()
        {
            { 11, new HashSet<long>() { 2000, 2001 } },
        };

        /// <summary>
        /// 可能来自联盟数值变化的 SourceType
        /// </summary>
        public static readonly HashSet<int> UnionNumericChangeSourceType = new HashSet<int>()
        {
            10,
            14,
            11,
            23,
        };

        /// <summary>
        /// Field initializers run before the static constructor body, so this set is built from the
        /// declared keys (just 11). It does not pick up the keys of the inverted map that later
        /// replaces ChangeRelateAttrs.
        /// </summary>
        public static readonly HashSet<long> RelateAttrs = ChangeRelateAttrs.Keys.ToHashSet();

        /// <summary>
        /// 获取这个数值前，需要先获取属性哪些属性的最大值，先获取最大值再相关属性
        /// </summary>
        public static readonly Dictionary<long, long> MaxRelations = new Dictionary<long, long>() { { 10, 11 } };

        /// <summary>
        /// 在地图上直接修改的属性，直接修改属性则不触发相关属性修改
        /// </summary>
        public static readonly HashSet<long> DirectlyChangeAttrs = new HashSet<long>() { 10, 12, 2, 3, 4, 5, 6, 7, 8, 9 };

        /// <summary>
        /// 守城部队特殊处理
        /// </summary>
        public static readonly HashSet<int> DefendCityAffixIds = new()
        {
            220009,
            920001,
            920002,
            920003,
            220019,
            920011,
            920012,
            920013
        };

        /// <summary>
        /// Maps each defend-city affix ID to the general ID it converts to. Its keys are the same
        /// eight IDs as DefendCityAffixIds, so the two tables have to be kept in step.
        /// </summary>
        public static readonly Dictionary<int, int> DefendCityConvert = new()
        {
            { 220009, 220000 },
            { 920001, 220001 },
            { 920002, 220002 },
            { 920003, 220003 },
            { 220019, 220010 },
            { 920011, 220011 },
            { 920012, 220012 },
            { 920013, 220013 }
        };

        public static readonly HashSet<int> TroopExcludeAffixIds = new();

        /// <summary>
        /// 对于单个士兵伤害计算使用到属性
        /// </summary>
        public static readonly HashSet<long> TroopAttrs = new HashSet<long>()
        {
            1020, 1021, 1013, 2000, 2001,
            2010, 2011, 2012, 2013, 2014, 2015,
            2020, 2021, 2022, 2023, 2024, 2025, 2026, 2027,
            2016, 2101, 2102, 5001, 5002, 5015,
            2028, 2029, 2030, 2031, 2036, 2037,
            2040, 2041, 2042, 2043, 2044, 2045, 2002, 2003,
            2050, 2051, 2052, 2053, 2054, 2055, 2056, 2057, 2058, 2060, 2061
        };

        public static readonly HashSet<int> NotEffectSeasonRecommendSceneTypes = new HashSet<int>()
        {
            7, 5, 1,
        };

        public static readonly HashSet<long> SingleShipEquipAttrs = new HashSet<long>()
        {
            2100
        };

        /// <summary>
        /// 联盟地图效果需要参与的属性,这些属性对应的effectType不能乱修改
        /// </summary>
        public static readonly HashSet<long> MapAttrs = new HashSet<long> {
            11, 10,
        };

        public static readonly HashSet<long> UnionAttrs = new HashSet<long>
        {
            3001, 3003, 3002, 3004,
        };

        public static readonly HashSet<long> UnionShipOnlyUnionUsedAttrs = new HashSet<long>()
        {
            3005, //联盟变身响应实时船只速度
            3006, //联盟响应实时船只速度调整值
            3007, //联盟响应实时出城船只等级
        };

        public static readonly HashSet<long> UnionTechExcludeTroopAttrs = new HashSet<long>()
        {
            1013 //联盟科技带兵量下限忽略科技影响
        };

        public static readonly HashSet<long> UnionShipLevelIncludeTroopAttrs = new HashSet<long>()
        {
            2000, 2001
        };

        /// <summary>
        /// 联盟船只战力重算属性对应的伤害计算属性
        /// </summary>
        public static readonly HashSet<long> UnionShipTroopAttrs = new HashSet<long>()
        {
            2000, 
            2001,
            1021,
            1013
        };

        /// <summary>
        /// 英雄影响的战斗属性
        /// </summary>
        public static readonly HashSet<long> HeroTroopAttrs = new HashSet<long>()
        {
            1020, 2000, 2001, 2010,
            2011, 2012, 2013, 2014,
            2020, 2021, 2022, 2023,
            2101, 2102, 1100, 1101
        };

        public static readonly HashSet<long> HeroCommonTroopAttrs = new HashSet<long>
        {
            1007,
        };

        public static readonly HashSet<long> NeedStatisticSourceAttrs = new HashSet<long>()
        {
            1002,
            1007,
        };
        #endregion

        /// <summary>
        /// Runs once, on first access to any member. If it throws, for example while reading
        /// CBuffTemplate.Instance, every later access to NumericRelation throws
        /// TypeInitializationException.
        /// </summary>
        static NumericRelation()
        {
            // MapAttrs grows from {10, 11} to also contain every troop attribute ID.
            MapAttrs.UnionWith(TroopAttrs);

            // Inverts the declared map. The declared {11: {2000, 2001}} (affected → triggers)
            // becomes {2000: {11}, 2001: {11}}, keyed by the changing ID and listing the IDs to
            // update.
            var changedToRelated = new Dictionary<long, HashSet<long>>();
            foreach (var pair in ChangeRelateAttrs)
            {
                foreach (var relatedType in pair.Value)
                {
                    if (!changedToRelated.TryGetValue(relatedType, out var relatedSet))
                    {
                        relatedSet = new HashSet<long>();
                        changedToRelated[relatedType] = relatedSet;
                    }
                    relatedSet.Add(pair.Key);
                }
            }

            // Adds parent → sub links from the buff template into the same map, so a change to a
            // parent ID also lists its sub IDs. If a parent is already a trigger key, its subs
            // join the existing set.
            foreach (var pair in CBuffTemplate.Instance.Parent2SubNumericIDs)
            {
                var parentType = pair.Key;
                var subTypes = pair.Value.Vals;
                if (!changedToRelated.TryGetValue(parentType, out var subSet))
                {
                    subSet = new HashSet<long>();
                    changedToRelated[parentType] = subSet;
                }
                subSet.UnionWith(subTypes);
            }

            // A static constructor may assign a readonly field. From here on ChangeRelateAttrs is
            // keyed by trigger, the reverse of the layout the summary on its declaration
            // describes.
            ChangeRelateAttrs = changedToRelated;
            TroopExcludeAffixIds.UnionWith(DefendCityAffixIds);
        }
    }
}
