/*
 * Reads and caches gathering statistics loaded from per-scene JSON assets, plus one shared JSON of
 * gathering prefab layouts. Scene data is keyed by scene name and loaded on first lookup or by an
 * explicit Load. While loading, the code derives how many players each sea area needs to unlock
 * every dynamic point of a gathering config. The public getters turn a scene config ID into a
 * scene name and return 0 or nothing when the scene, sea area or gathering entry is missing. The
 * two Calc methods convert between player and point counts using a percentage in units of 1/10000.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Newtonsoft.Json;
using UnityEngine;

namespace Utils
{
    [System.Serializable]
    public class GatheringPrefabInfo
    {
        // 常量定义（类内共用）
        public const int DEFAULT_CIRCLE_RADIUS = 20;
        public const float DEFAULT_POINT_RADIUS = 3f;

        // 基础信息
        public int circleRadius;
        public int pointCount;

        // 点位配置（一一对应）
        public List<float> pointLocalPosXs = new List<float>();
        public List<float> pointLocalPosZs = new List<float>();
        public List<float> pointRadius = new List<float>();
    }
    
    public class GatheringPrefabStatsData
    {
        public Dictionary<int, GatheringPrefabInfo> gatheringPrefabInfos = new();
    }
    
    public class GatherStatsData
    {
        public Dictionary<int, int> typeID2GatheringConfigIDs = new();
        public Dictionary<int, Dictionary<int, int>> seaAreaInitialUnlockGatheringPointCounts = new();
        public Dictionary<int, Dictionary<int, int>> seaAreaDynamicUnlockGatheringPointCounts = new();
        public Dictionary<int, Dictionary<int, List<int>>> seaAreaDynamicUnlockTypeIDs = new();
        /// <summary>
        /// This dictionary is not read from JSON; Read fills it from the dynamic point counts and
        /// each gathering config's UnlockPer.
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, Dictionary<int, int>> seaAreaDynamicUnlockPointNeedPlayerCounts = new();
    }
    
    public static class GatherUtils
    {
        public const string GATHER_POINTS_ROOT_NAME = "Gather";
        
        /// <summary>
        /// A scene name with no asset still gets an entry holding an empty GatherStatsData, so
        /// later lookups do not try to load it again.
        /// </summary>
        private static Dictionary<string, GatherStatsData> sGatherStatsDataDict = new ();
        /// <summary>
        /// Loaded on the first GetGatheringPrefabInfo call and kept for the rest of the process.
        /// </summary>
        private static GatheringPrefabStatsData sGatheringPrefabStatsData;
        
        private const int WORLD_MAP_SCENE_CFG_ID = 1001;
        
        private const string GATHERING_PREFAB_STATS_DATA_ASSET_PATH = "Assets/Res/MapCommon/Unit/GatheringPrefabStatsData.json";
        
        /// <summary>
        /// Unlike the lazy lookup, this always reloads the asset and replaces any cached entry for
        /// the scene.
        /// </summary>
        public static void Load(string sceneName)
        {
            sGatherStatsDataDict[sceneName] = Read(sceneName);
        }
        
        /// <summary>
        /// Does nothing when the scene config ID is unknown.
        /// </summary>
        public static void Load(int gameSceneCfgID)
        {
            var sceneCfg = CGameScenes.I(gameSceneCfgID);
            if (sceneCfg != null)
                Load(sceneCfg.SceneName);
        }
        
        public static int GetDynamicUnlockGatheringPointCount(int gameSceneCfgID, int seaAreaFlag, int gatheringCfgID)
        {
            var gatherStatsData = GetGatherStatsData(gameSceneCfgID);
            if (gatherStatsData == null)
                return 0;
            
            if (!gatherStatsData.seaAreaDynamicUnlockGatheringPointCounts.TryGetValue(seaAreaFlag, out var dict))
                return 0;

            return dict.GetValueOrDefault(gatheringCfgID);
        }
        
        /// <summary>
        /// Same lookup as GetUnlockAllDynamicPointNeedPlayerCount, with the scene fixed to
        /// WORLD_MAP_SCENE_CFG_ID.
        /// </summary>
        public static int GetWorldMapUnlockAllDynamicPointNeedPlayerCount(int seaAreaFlag, int gatheringCfgID)
        {
            return GetUnlockAllDynamicPointNeedPlayerCount(WORLD_MAP_SCENE_CFG_ID, seaAreaFlag, gatheringCfgID);
        }
        
        public static int GetUnlockAllDynamicPointNeedPlayerCount(int gameSceneCfgID, int seaAreaFlag, int gatheringCfgID)
        {
            var gatherStatsData = GetGatherStatsData(gameSceneCfgID);
            if (gatherStatsData == null)
                return 0;

            if (!gatherStatsData.seaAreaDynamicUnlockPointNeedPlayerCounts.TryGetValue(seaAreaFlag, out var dict))
                return 0;

            return dict.GetValueOrDefault(gatheringCfgID);
        }
        
        public static int GetWorldMapGatheringConfigID(int typeID)
        {
            return GetGatheringConfigID(WORLD_MAP_SCENE_CFG_ID, typeID);
        }
        
        public static int GetGatheringConfigID(int gameSceneCfgID, int typeID)
        {
            var gatherStatsData = GetGatherStatsData(gameSceneCfgID);
            if (gatherStatsData == null)
                return 0;

            return gatherStatsData.typeID2GatheringConfigIDs.GetValueOrDefault(typeID);
        }
        
        /// <summary>
        /// Results go into the caller's dictionary, which is not cleared first. Each stored
        /// sea-area key that SeaAreaConst.IsMatched accepts for seaAreaFlag adds or replaces its
        /// entry there, but only if that area lists gatheringCfgID. A flag can therefore match
        /// several areas.
        /// </summary>
        public static void GetDynamicUnlockTypeIDs(int gameSceneCfgID, int seaAreaFlag, int gatheringCfgID, Dictionary<int, IReadOnlyList<int>> typeIDLookup)
        {
            var gatherStatsData = GetGatherStatsData(gameSceneCfgID);
            if (gatherStatsData == null)
                return;

            foreach (var (key, value) in gatherStatsData.seaAreaDynamicUnlockTypeIDs)
            {
                if (SeaAreaConst.IsMatched(seaAreaFlag, key))
                {
                    if (value.TryGetValue(gatheringCfgID, out var list))
                        typeIDLookup[key] = list;
                }
            }
        }
        
        public static GatheringPrefabInfo GetGatheringPrefabInfo(int gatheringCfgID)
        {
            if (sGatheringPrefabStatsData == null)
                sGatheringPrefabStatsData = ReadPrefab();
            
            // Returns null when the config ID has no prefab entry.
            return sGatheringPrefabStatsData.gatheringPrefabInfos.GetValueOrDefault(gatheringCfgID);
        }
        
        /// <summary>
        /// percent is in 1/10000 units and the result is rounded up, e.g. 50 players at 2000 gives
        /// 50 * 0.2 = 10 points.
        /// </summary>
        public static int CalcPlayerCount2PointCount(int playerCount, int percent)
        {
            return Mathf.CeilToInt(playerCount * (percent * 0.0001f));
        }

        /// <summary>
        /// Inverse of CalcPlayerCount2PointCount, also rounded up, e.g. 10 points at 3000 gives 10
        /// / 0.3 ≈ 33.3, so 34 players. Read calls this only when percent is above zero.
        /// </summary>
        public static int CalcPointCount2PlayerCount(int pointCount, int percent)
        {
            return Mathf.CeilToInt(pointCount / (percent * 0.0001f));
        }

        private static GatherStatsData GetGatherStatsData(int gameSceneCfgID)
        {
            var sceneCfg = CGameScenes.I(gameSceneCfgID);
            if (sceneCfg == null)
                return null;

            return GetGatherStatsData(sceneCfg.SceneName);
        }
        
        private static GatherStatsData GetGatherStatsData(string sceneName)
        {
            if (!sGatherStatsDataDict.TryGetValue(sceneName, out var ret))
            {
                ret = Read(sceneName);
                sGatherStatsDataDict[sceneName] = ret;
            }
            
            return ret;
        }

        /// <summary>
        /// A missing or empty asset yields an empty GatherStatsData rather than null, so callers
        /// can index its dictionaries without null checks.
        /// </summary>
        private static GatherStatsData Read(string sceneName)
        {
            var bytes = GARBEZO.ResourceMgr.LoadTextBytes(GetAssetPath(sceneName));
            if (bytes == null || bytes.Length <= 0)
                return new GatherStatsData();
            
            var data = DataUtility.FromJsonBytes<GatherStatsData>(bytes);
            // For every sea area that has dynamic point counts, make sure a player-count
            // dictionary exists, then fill it for each gathering ID.
            foreach (var (seaAreaCfgID, dynamicPointCount) in data.seaAreaDynamicUnlockGatheringPointCounts)
            {
                if (!data.seaAreaDynamicUnlockPointNeedPlayerCounts.TryGetValue(seaAreaCfgID, out var playerCounts))
                {
                    playerCounts = new Dictionary<int, int>();
                    data.seaAreaDynamicUnlockPointNeedPlayerCounts[seaAreaCfgID] = playerCounts;
                }

                foreach (var (gatherTypeID, pointCount) in dynamicPointCount)
                {
                    var gatheringCfg = CGathering.I(gatherTypeID);
                    // Gatherings with no config or with UnlockPer of zero or less are skipped.
                    // Lookups for them then return 0, and the division by percent never runs with
                    // zero.
                    if (gatheringCfg != null && gatheringCfg.UnlockPer > 0)
                    {
                        var needPlayerCount = CalcPointCount2PlayerCount(pointCount, gatheringCfg.UnlockPer);
                        playerCounts[gatherTypeID] = needPlayerCount;
                    }
                }
            }

            return data;
        }

        private static string GetAssetPath(string sceneName) => $"Assets/Res/MapCommon/Scene/{sceneName}/GatherStatsConfig.json";
        private static GatheringPrefabStatsData ReadPrefab()
        {
            var bytes = GARBEZO.ResourceMgr.LoadTextBytes(GATHERING_PREFAB_STATS_DATA_ASSET_PATH);
            if (bytes == null || bytes.Length <= 0)
                return new GatheringPrefabStatsData();

            return DataUtility.FromJsonBytes<GatheringPrefabStatsData>(bytes);
        }
    }
}
