/*
 * Caches, per scene name, the static units read from scene data: their positions, their IDs
 * grouped by unit type and by type ID, and their configs. Each public getter checks its own cache
 * and, on a miss, calls LoadStaticUnitData. That method builds all four maps in one pass and
 * stores them together, so the first query for a scene fills every cache for that scene. The
 * wonder ID list reads the "WorldMap" maps, then is sorted once and kept.
 */
using System.Collections.Generic;
using Extend;
using GameCommon.Cfg;
using UnityEngine;

namespace Utils
{
    public static class StaticUnitInfoUtils
    {
        /// <summary>
        /// 缓存地图中静态单位的位置
        /// </summary>
        private static Dictionary<string, Dictionary<long, Vector3>> sStaticUnitLocations =
            new Dictionary<string, Dictionary<long, Vector3>>();

        /// <summary>
        /// Returns the cached map itself rather than a copy; a scene with no static units yields an
        /// empty map, and that empty map is cached like any other.
        /// </summary>
        public static IReadOnlyDictionary<long, Vector3> GetStaticUnitLocations(string sceneName)
        {
            if (!sStaticUnitLocations.TryGetValue(sceneName, out var result))
            {
                LoadStaticUnitData(sceneName);
                // Once LoadStaticUnitData returns, it has stored an entry for this scene, so this
                // indexer lookup finds it.
                result = sStaticUnitLocations[sceneName];
            }

            return result;
        }

        /// <summary>
        /// 缓存地图中static unit的UnitType
        /// </summary>
        private static Dictionary<string, Dictionary<int, HashSet<long>>> sUnitTypeUIDs =
            new Dictionary<string, Dictionary<int, HashSet<long>>>();

        public static IReadOnlyDictionary<int, HashSet<long>> GetUnitTypeUIDs(string sceneName)
        {
            if (!sUnitTypeUIDs.TryGetValue(sceneName, out var result))
            {
                LoadStaticUnitData(sceneName);
                result = sUnitTypeUIDs[sceneName];
            }

            return result;
        }

        /// <summary>
        /// 缓存地图中static unit的TypeID
        /// </summary>
        private static Dictionary<string, Dictionary<int, HashSet<long>>> sTypeIdUIDs =
            new Dictionary<string, Dictionary<int, HashSet<long>>>();

        public static IReadOnlyDictionary<int, HashSet<long>> GetTypeIdUIDs(string sceneName)
        {
            if (!sTypeIdUIDs.TryGetValue(sceneName, out var result))
            {
                LoadStaticUnitData(sceneName);
                result = sTypeIdUIDs[sceneName];
            }

            return result;
        }

        /// <summary>
        /// 加载并排序地图中的wonder列表
        /// </summary>
        private static List<long> sSortedMapWonderList = null;

        public static IReadOnlyList<long> GetMapWonderIds()
        {
            // Built once for the whole process; loading other scenes later does not change it.
            if (sSortedMapWonderList == null)
            {
                sSortedMapWonderList = new List<long>();
                // Only units of the wonder unit type enter the list; if the world map has none,
                // the default empty set leaves the list empty.
                var ids = GetUnitTypeUIDs("WorldMap")
                    .GetValueOrDefault((int)EUnitType.Build_Wonder, new HashSet<long>());
                sSortedMapWonderList.AddRange(ids);
                sSortedMapWonderList.Sort((a, b) =>
                {
                    // 按照order从高到低排序
                    var cfgA = CUnitConfigWonder.I(GetStaticUnitConfig(a).typeID);
                    var cfgB = CUnitConfigWonder.I(GetStaticUnitConfig(b).typeID);
                    // A wonder whose type ID has no wonder config sorts as order 0. Comparing B to
                    // A gives descending order: orders 5 and 10 come out as 10, then 5.
                    int orderA = cfgA?.Order ?? 0;
                    int orderB = cfgB?.Order ?? 0;
                    return orderB.CompareTo(orderA);
                });
            }

            return sSortedMapWonderList;
        }

        /// <summary>
        /// 缓存地图中static unit对应的StaticUnitConfig
        /// </summary>
        private static Dictionary<string, Dictionary<long, StaticUnitConfig>> sStaticUnitConfigs =
            new Dictionary<string, Dictionary<long, StaticUnitConfig>>();

        /// <summary>
        /// Uses the same lazy per-scene load as the other getters; an ID not present in that scene
        /// returns the default value.
        /// </summary>
        public static StaticUnitConfig GetStaticUnitConfig(long id, string sceneName = "WorldMap")
        {
            if (!sStaticUnitConfigs.TryGetValue(sceneName, out var dict))
            {
                LoadStaticUnitData(sceneName);
                dict = sStaticUnitConfigs[sceneName];
            }

            return dict.GetValueOrDefault(id);
        }

        // 静态单位数据加载工具
        private static void LoadStaticUnitData(string sceneName)
        {
            Dictionary<long, Vector3> locations = new Dictionary<long, Vector3>();
            Dictionary<int, HashSet<long>> unitTypes = new Dictionary<int, HashSet<long>>();
            Dictionary<int, HashSet<long>> typeIds = new Dictionary<int, HashSet<long>>();
            Dictionary<long, StaticUnitConfig> configs = new Dictionary<long, StaticUnitConfig>();
            foreach (StaticUnitConfig unit in DataImportTool.GetSceneData<StaticUnitConfig>(sceneName, false))
            {
                // A repeated ID overwrites the earlier config and position, but the ID stays in
                // every type set it was already added to.
                configs[unit.ID] = unit;
                locations[unit.ID] = unit.transform.position;
                int unitType = unit.unitType;
                // Creates the set for a unit type the first time that type is seen, then keeps
                // adding to the same set.
                if (!unitTypes.TryGetValue(unitType, out var set))
                {
                    set = new HashSet<long>();
                    unitTypes[unitType] = set;
                }

                set.Add(unit.ID);
                int typeId = unit.typeID;
                if (!typeIds.TryGetValue(typeId, out var typeIdSet))
                {
                    typeIdSet = new HashSet<long>();
                    typeIds[typeId] = typeIdSet;
                }

                typeIdSet.Add(unit.ID);
            }

            // The maps are stored only after the loop finishes, so a getter never reads a partly
            // filled scene.
            sStaticUnitLocations[sceneName] = locations;
            sUnitTypeUIDs[sceneName] = unitTypes;
            sTypeIdUIDs[sceneName] = typeIds;
            sStaticUnitConfigs[sceneName] = configs;
        }
    }
}
