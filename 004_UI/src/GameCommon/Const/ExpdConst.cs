/*
 * Gathers constants for map exploration: log colour ids, tile data and tile type ids, LOD levels,
 * monster values, log ids, and a lookup from tile state change reasons to log ids. MistActive and
 * BriefActive are the only members with behaviour. In debug builds each reads a stored preference
 * once, caches it in a nullable static field, and writes any change to both the cache and player
 * prefs. Outside debug builds they return fixed values, mist on and brief off, and ignore
 * assignments.
 */
using System.Collections.Generic;
using alteria;

namespace GameCommon.Const
{
    public static class ExpdConst
    {
        /// <summary> 怪兽头像</summary>
        public const string EXPD_MONSTER_HEAR_ICON = "DK_img_research_monsteravatar";
        
        /// <summary> 战报颜色id </summary>
        public const int EXPD_LOG_COLOR_ID_1 = 1;
        public const int EXPD_LOG_COLOR_ID_2 = 2;
        public const int EXPD_LOG_COLOR_ID_3 = 3;
        public const int EXPD_LOG_COLOR_ID_4 = 4;
        public const int EXPD_LOG_COLOR_ID_5 = 5;
        public const int EXPD_LOG_COLOR_ID_11 = 11;
        public const int EXPD_LOG_COLOR_ID_12 = 12;
        public const int EXPD_LOG_COLOR_ID_21 = 21;
        public const int EXPD_LOG_COLOR_ID_31 = 31;
        public const int EXPD_LOG_COLOR_ID_41 = 41;
        public const int EXPD_LOG_COLOR_ID_51 = 51;
        /// <summary>
        /// The same tile kinds carry different numbers here than in the TILE_TYPE_ set below:
        /// throne is 1 here and 4 there, so the two sets are not interchangeable.
        /// </summary>
        public const int TILE_DATA_ID_THRONE = 1;
        public const int TILE_DATA_ID_MONUMENT = 2;
        public const int TILE_DATA_ID_UNION_BASE = 3;
        public const int TILE_DATA_ID_RES = 4;
        public const int TILE_DATA_ID_MONSTER_CROWD = 5;
        public const int TILE_DATA_ID_MONSTER = 6;
        public const int TILE_DATA_ID_OWN_GARRISON = 7;
        public const int TILE_DATA_ID_OTHER_GARRISON = 8;
        public const int TILE_DATA_ID_UNION_MARK = 9;

        private const string ENABLE_SHOW_MIST_KEY = "EnableShowMist";
        /// <summary>
        /// Null means not yet read. The first debug-mode get fills it, so a prefs value changed
        /// without this setter is not seen afterwards.
        /// </summary>
        private static bool? sMistActive = null;
        
        private const string ENABLE_SHOW_BRIEF_KEY = "EnableShowBrief";
        private static bool? sBriefActive = null;

        public static bool MistActive
        {
            get 
            {
                if (GARBEZO.AppInfos.IsDebug)
                {
                    // ??= reads prefs only while the cache is null, and the default true applies
                    // when no value is stored.
                    return sMistActive ??= GamePlayerPrefs.GetBool(ENABLE_SHOW_MIST_KEY, true);
                }
                
                // Release builds always show mist, whatever is stored in prefs.
                return true;
            }
            set
            {
                // Outside debug builds the set is dropped, so neither the cache nor prefs change.
                if (GARBEZO.AppInfos.IsDebug)
                {
                    sMistActive = value;
                    GamePlayerPrefs.Set(ENABLE_SHOW_MIST_KEY, value);
                }
            }
        }
        
        public static bool BriefActive
        {
            get 
            {
                if (GARBEZO.AppInfos.IsDebug)
                {
                    // The default is false, the opposite of mist, when no brief preference is
                    // stored.
                    return sBriefActive ??= GamePlayerPrefs.GetBool(ENABLE_SHOW_BRIEF_KEY, false);
                }
                
                return false;
            }
            set
            {
                if (GARBEZO.AppInfos.IsDebug)
                {
                    sBriefActive = value;
                    GamePlayerPrefs.Set(ENABLE_SHOW_BRIEF_KEY, value);
                }
            }
        }
        
        /// <summary>
        /// A lower number means more detail: 1 is high and 3 is low.
        /// </summary>
        public const int LOD_HIGH = 1;
        public const int LOD_MEDIUM = 2;
        public const int LOD_LOW = 3;
        
        public const int TILE_TYPE_NORMAL = 1;
        public const int TILE_TYPE_RES = 2;
        public const int TILE_TYPE_MONUMENT = 3;
        public const int TILE_TYPE_THRONE = 4;
        
        public const int EXPD_CROWD_MONSTER_TYPE = 1;
        public const int EXPD_MONSTER_COLLIDER_RADIUS = 2;
        public const int EXPD_MONSTER_OCCUPY_RADIUS = 3;
        
        public const int TILE_DISTANCE_INVALID = 0;
        public const int TILE_DISTANCE_START = 1;
        
        public const int EXPD_LOG_ID_UNION_CLEAR_TILE = 1;
        public const int EXPD_LOG_ID_CLEAR_TILE = 2;
        public const int EXPD_LOG_ID_UNION_OCCUPY_TILE = 3;
        public const int EXPD_LOG_ID_UNION_GIVE_UP_TILE = 4;
        public const int EXPD_LOG_ID_UNION_GET_TILE = 5;
        public const int EXPD_LOG_ID_NO_UNION_OCCUPY_TILE = 6;
        public const int EXPD_LOG_ID_TILE_UNION_FIGHT_START = 7;
        public const int EXPD_LOG_ID_TILE_VALUE_CHANGE = 8;
        public const int EXPD_LOG_ID_PLAYER_CLEAR_FOG = 9;
        public const int EXPD_LOG_ID_CROWD_MONSTER_APPEAR = 10;
        public const int EXPD_LOG_ID_PLAYER_PLACE_MARK = 11;
        public const int EXPD_LOG_ID_PLAYER_USE_INVEST_ITEM = 12;
        public const int EXPD_LOG_ID_UNION_BASE_MOVE = 13;

        /// <summary>
        /// Stands apart from the consecutive log ids 1 to 13 above.
        /// </summary>
        public const int EXPD_LOG_TILE_VALUE_REFRESH_TIME_CYCLE = 99;
        
        /// <summary>
        /// Only four reasons are mapped. Any other reason has no entry, so the indexer throws
        /// KeyNotFoundException for it.
        /// </summary>
        public static readonly Dictionary<ExpdTileStateChangeReason, int> ExpdTileStateChangeReasonToLogID = new Dictionary<ExpdTileStateChangeReason, int>()
        {
            { ExpdTileStateChangeReason.InfluenceEmpty, EXPD_LOG_ID_UNION_CLEAR_TILE },
            { ExpdTileStateChangeReason.MonsterCrowdNotClear, EXPD_LOG_ID_CLEAR_TILE },
            { ExpdTileStateChangeReason.InfluenceFull, EXPD_LOG_ID_UNION_OCCUPY_TILE },
            { ExpdTileStateChangeReason.Abandoned, EXPD_LOG_ID_UNION_GIVE_UP_TILE }
        };
        
        /// <summary> 据点还没建 </summary>
        public const int MONUMENT_UNDEFINED_HOUR = -1;
    }
}
