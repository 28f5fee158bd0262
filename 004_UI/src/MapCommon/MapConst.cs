/*
 * Shared constants for the map code: storage collection names, scene config IDs and names, fixed
 * frame timing, AOI radii and thresholds, AOI tag bits, and expedition type and area IDs.
 */
namespace MapCommon
{
    public static class MapConst
    {
        public const string UNIT_COLLECTION_NAME = "Unit";
        public const string SERVER_GVG_ROOM_COLLECTION_NAME = "ServerGvGRoom";
        public const int FRAME_RATE = 60;
        /// <summary>
        /// Written as 1/60 (about 0.0167 s) rather than derived from FRAME_RATE, so the two must be
        /// changed together.
        /// </summary>
        public const float DeltaTime = 1.0f / 60;
        public static readonly int[] CanGatherGameSceneCfgIDs = new int[]{1001};
        public const int WORLD_MAP_SCENE_CFG_ID = 1001;
        public const int KVK_MAP_SCENE_CFG_ID = 1002;
        public const string WORLD_MAP_SCENE_NAME = "WorldMap";
        public const string KVK_MAP_SCENE_NAME = "KvKMap";
        public const int PLAYER_UNIT_TYPE_ID = 1001;
        public const int PLAYER_CITY_UNIT_TYPE_ID = 1101;
        
        /// <summary>
        /// AOIManager spaces its landmark nodes this far apart and pads the map by this much on
        /// each side.
        /// </summary>
        public const float MAX_AOI_RADIUS = 400.0f;
        public const float AOI_SWAP_GAP = 30.0f;
        public const float MOVE_AOI_THRESHOLD = 0.5f;
        public const float MARCH_AOI_THRESHOLD = 30.0f;
        /// <summary>
        /// Each tag is a single bit, so tags combine with bitwise OR and are tested with AND.
        /// </summary>
        public const ulong AOI_TAG_VIEW = 1UL << 1;
        public const ulong AOI_TAG_CITY = 1UL << 2;
        public const ulong AOI_TAG_RALLY_MONSTER = 1UL << 3;
        public const ulong AOI_TAG_UNION_SHIP = 1UL << 4;
        public const ulong AOI_TAG_TROOP = 1UL << 5;
        public const ulong AOI_TAG_EXPD_TILE = 1UL << 6;
        public const ulong AOI_TAG_STATIC = 1UL << 30;

        /// <summary>
        /// Bits 30, 2, 3 and 5 combined, which is 0x4000002C.
        /// </summary>
        public const ulong VIEW_INTEREST_TAGS = AOI_TAG_STATIC | AOI_TAG_CITY | AOI_TAG_RALLY_MONSTER | AOI_TAG_TROOP;
        public const ulong UNION_SHIP_INTEREST_TAGS = AOI_TAG_TROOP;
        
        public const float PLAYER_AOI_RADIUS = 90.0f;
        public const float EXPD_TILE_AOI_RADIUS = 360.0f;
        public const float VIEW_SIZE = 180.0f;

        public const int EXPD_UNION_BASE_TYPE_ID = 5001; // MonsterID: 联盟基地
        public const int EXPD_TILE_UNIT_TYPE_ID = 8001; // MonsterType: 战争迷雾
        
        // 探险下列怪物类型子怪物的数据, 需配置 TileMonsterInfo

        public const int EXPD_MONSTER_AREA_1 = 1; // Area1: 默认地格
        public const int EXPD_MONSTER_AREA_2 = 2; // Area2: 提前揭露地格
        public const int EXPD_MONSTER_AREA_3 = 3; // Area3: 3级及以下单体怪
        public const int EXPD_MONSTER_AREA_4 = 4; // Area4: 3级以上3个怪中取1
    }
}
