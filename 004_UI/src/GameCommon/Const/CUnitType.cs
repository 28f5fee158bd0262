using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Const
{
    /// <summary>
    /// Map unit type ids. The type values must stay in step with the server's unit definitions, and
    /// the sets below group those types by how they behave.
    /// </summary>
    public static class CUnitType
    {
        /// <summary>
        /// This set is built before the constants below it. That works only because these are const
        /// fields, which are compile-time values.
        /// </summary>
        public static HashSet<int> BuildingTroopTypes = new HashSet<int>()
            {
                KVK_TOWER,
                KVK_TEMPLE,
                WONDER,
                EXPD_MONUMENT,
                EXPD_THRONE,
                EXPD_TILE
            };

        //详情信息在右侧显示的建筑类型
        public static readonly HashSet<int> RightShowBuildingBattleInfos = new HashSet<int>()
            {
                EXPD_MONUMENT,
                EXPD_THRONE,
                KVK_TEMPLE
            };
        
        //类型定义需要与 common/maptypes/units.go 同步
        public const int NONE = 0; //未确定
        /// <summary>
        /// The value 1 is skipped: no unit type uses it. BUILDING_TYPE_* is a separate numbering,
        /// and its CITY is 1.
        /// </summary>
        public const int CITY = 2; //城市
        public const int KVK_TOWER = 3; //KVK国王塔
        public const int KVK_TEMPLE = 4; //KVK神庙
        public const int WONDER = 5;//奇观
        public const int MONSTER = 6; //怪物
        public const int TROOP = 7; //部队
        public const int BOSS = 9;//野外世界BOSS

        public const int GATHERING_CIRCLE = 10; //集结圈
        public const int RALLY_MONSTER = 11; //集结时临时山贼
        public const int UNION_TRAP = 12; //联盟陷阱
        public const int REPLAY = 13; //回放部队
        public const int INTELLIGENCE = 14; //情报
        public const int MAP_MARK = 15; //地图标记
        public const int UNION_SHIP = 16; //联盟船
        public const int UNION_PIRATE = 17; //联盟海盗
        // 远征
        public const int EXPD_UNION_BASE = 18; // 远征-联盟据点
        public const int EXPD_MONUMENT = 19; // 远征-方尖碑
        public const int EXPD_THRONE = 20; // 远征-王座
        public const int EXPD_TILE = 21; // 远征-基础
        public const int EXPD_TP = 22; // 远征-传送点
        public const int EXPD_MONSTER = 23; // 远征-怪物
        public const int ACTIVITY_TOP = 24; // 联盟争霸 -大本
        // Names the map's display code gives: the activity boss is the unit that carries the
        // activity-top info, the stronghold the expedition union base; nothing gives the others'
        // numbers, so they follow in order.
        public const int UNITTYPE_ACTBOSS = ACTIVITY_TOP;
        public const int UNITTYPE_STRONGHOLD = EXPD_UNION_BASE;
        public const int UNITTYPE_RELICS = 25;
        public const int UNITTYPE_RANKMONSTER = 26;
        public const int UNITTYPE_GHOSTSHIP = 27;
        public const int UNITTYPE_SAILOR = 28;
        // Names the rally and rank screens give. The clone is the expedition echo monster (named by
        // UIHelper.GetExpdMonsterName, drawn with the troop clone shadow); the major city is the
        // owner whose typeID reads CUnitConfigWonder. Nothing gives the fortress structure a
        // number, so it follows UNITTYPE_SAILOR.
        public const int Clone = EXPD_MONSTER;
        public const int MajorCity = WONDER;
        public const int FortressStruct = 29;
        public static class T
        {
            // UIMainTroops names the KvK wonder 20 where its other copy names it T.KvkWonder; the
            // code gives the throne no number, so it follows FortressStruct.
            public const int KvkWonder = EXPD_THRONE;
            public const int KvkThrone = 30;
        }
        /// <summary>
        /// Observer uses 100 so it stays apart from the normal unit type range.
        /// </summary>
        public const int OBSERVER = 100; // 观察者

        //建筑类型
        public const int BUILDING_TYPE_CITY = 1; //城市
        public const int BUILDING_TYPE_UNION = 2; //联盟大厅
        public const int BUILDING_TYPE_KVK_TOWER = 3; //KVK国王塔
        public const int BUILDING_TYPE_KVK_TEMPLE = 4; //KVK神庙
        //远征
        public const int BUILDING_TYPE_EXPD_UNION_BASE = 5; //联盟据点
        public const int BUILDING_TYPE_EXPD_MONUMENT = 6; //方尖碑
        public const int BUILDING_TYPE_EXPD_THRONE = 7; //王座
        public const int BUILDING_TYPE_EXPD_TILE = 8; //魔晶背板
        public const int BUILDING_TYPE_EXPD_TP = 9; //传送点
        public const int BUILDING_TYPE_VIEW = 10; //视野建筑
        public const int BUILDING_TYPE_ACTIVITY_TOP = 11; // 联盟争霸 -大本

        //怪物类型
        public const int MONSTER_TYPE_BOSS = 1;
        public const int MONSTER_TYPE_MONSTER = 2;
        public const int MONSTER_TYPE_RALLY = 3;
        public const int MONSTER_TYPE_UNION_BOSS = 4;
        public const int MONSTER_TYPE_ROBOT = 5;//机器人
        public const int MONSTER_TYPE_UNION_PIRATE = 6;//联盟海盗
        public const int MONSTER_TYPE_RALLY_PACK = 7;//战车

        public const int EXPD_TP_TYPE_ID = 9001; //传送点id
        public const int VIEW_TYPE_ID = 10001; //哨塔id
        public const int ACTIVITY_HERO_CHAMPION_ROAD_TYPE_ID = 11001; //英雄争霸-英雄胜利之道 id
        public const int FOLLOWER_NPC_START_TYPE_ID = 402001; //跟随NPC type开始

        public const int ATTACK_TYPE_SINGLE = 1; // 主打单体
        public const int ATTACK_TYPE_RALLY = 2; // 主打集结
        public const int ATTACK_TYPE_ALL = 3; // 全体

        private static readonly System.Collections.Generic.Dictionary<int, string> sTypeNames = new System.Collections.Generic.Dictionary<int, string>()
        {
            {CITY, "City"},
            {WONDER, "Wonder"},
            {MONSTER, "Monster"},
            {TROOP, "Troop"},
            {BOSS, "Boss"},
            {GATHERING_CIRCLE, "GatheringCircle"},
            {RALLY_MONSTER, "RallyMonster"},
            {UNION_TRAP, "UnionTrap"},
            {REPLAY, "Replay"},
            {MAP_MARK, "MapMark"},
            {UNION_SHIP, "UnionShip"},
            {UNION_PIRATE, "UnionPirate"},
            {KVK_TOWER, "KvkTower"},
            {KVK_TEMPLE, "KvkTemple"},
            {EXPD_UNION_BASE, "ExpdUnionBase"},
            {EXPD_MONUMENT, "ExpdMonument"},
            {EXPD_THRONE, "ExpdThrone"},
            {EXPD_TILE, "ExpdTile"},
            {EXPD_TP, "ExpdTp"},
            {EXPD_MONSTER, "ExpdMonster"},
            {ACTIVITY_TOP, "ActivityTop"},
        };
        /// <summary>
        /// Returns null for types with no entry, which includes NONE, INTELLIGENCE, BOSS-free
        /// lookups like OBSERVER, and every BUILDING_TYPE_* value.
        /// </summary>
        public static string TypeNameOf(int unitType)
        {
            return sTypeNames.GetValueOrDefault(unitType);
        }

        //客户端需要同步 Position 信息的 unitType
        private static HashSet<int> sNotifyClientPositionChangedUnitTypes = new HashSet<int>()
        {
            RALLY_MONSTER, // 集结怪
            EXPD_UNION_BASE, // 远征-联盟据点, 这个是放在箱子里, 需要通知客户端同步
        };

        /// <summary>
        /// Types whose position changes must be sent to the client, such as an expedition base that
        /// moves together with its container.
        /// </summary>
        public static bool IsNotifyClientPositionChangedUnitType(int unitType)
        {
            return sNotifyClientPositionChangedUnitTypes.Contains(unitType);
        }

        /// <summary>
        /// Types saved to the database. Anything not in this set is lost when the map unit goes
        /// away.
        /// </summary>
        public static bool IsPersistentUnitType(int unitType)
        {
            return sNeedPersistUnitTypes.Contains(unitType);
        }

        /// <summary>
        /// Expedition units whose lifetime follows an expedition tile. EXPD_TILE itself is not in
        /// this set.
        /// </summary>
        public static bool IsManagedByExpdTile(int unitType)
        {
            return sManagedByExpdTile.Contains(unitType);
        }

        /// <summary>
        /// Types that open an info panel when tapped. TROOP is left out.
        /// </summary>
        public static bool IsNeedClickPopUI(int unitType)
        {
            return sNeedClickPopUIUnitTypes.Contains(unitType);
        }

        //需要保存到数据库中的 unitType
        public static HashSet<int> sNeedPersistUnitTypes = new HashSet<int>()
        {
            CITY,//城市
            WONDER,//奇观
            TROOP,//部队
            BOSS,//野外世界BOSS
            GATHERING_CIRCLE,//集结圈
            UNION_TRAP,//领盟陷阱
            UNION_SHIP,//联盟船
            KVK_TEMPLE, //KVK神庙
            KVK_TOWER, //KVK国王塔
            EXPD_UNION_BASE, // 远征-联盟据点
            EXPD_THRONE, // 远征-王座
            EXPD_MONUMENT, // 远征-方尖碑
            EXPD_TILE, // 远征-贴图机关
            EXPD_TP, //远征-传送点
            ACTIVITY_TOP, // 联盟争霸 -大本
        };

        //远征被移除缓存也需要移除持久化的单位
        public static HashSet<int> ExpdRemovePersistUnitTypes = new HashSet<int>()
        {
            EXPD_UNION_BASE,
            EXPD_THRONE,
            EXPD_MONUMENT,
            EXPD_TILE
        };

        //远征怪物类型
        public static HashSet<int> ExpdUnitTypes = new HashSet<int>()
        {
            EXPD_UNION_BASE,
            EXPD_THRONE,
            EXPD_MONUMENT,
            EXPD_TILE,
            EXPD_MONSTER
        };

        //部队可以作为远征目标的类型
        public static HashSet<int> TroopExpdTargetTypes = new HashSet<int>()
        {
            EXPD_MONUMENT,
            EXPD_TILE,
            EXPD_THRONE,
            EXPD_UNION_BASE,
            EXPD_MONSTER
        };

        /// <summary>
        /// Like ExpdUnitTypes, except EXPD_TILE is excluded.
        /// </summary>
        private static HashSet<int> sManagedByExpdTile = new HashSet<int>()
        {
            EXPD_UNION_BASE,
            EXPD_THRONE,
            EXPD_MONUMENT,
            EXPD_MONSTER, // 远征-怪物
        };

        // 远征的建筑类型
        public static HashSet<int> sExpdBuildingTypes = new HashSet<int>()
        {
            EXPD_UNION_BASE, EXPD_MONUMENT, EXPD_THRONE
        };

        //需要点击弹出信息UI的类型
        public static HashSet<int> sNeedClickPopUIUnitTypes = new HashSet<int>()
        {
            CITY,
            WONDER,
            MONSTER,
            BOSS,
            RALLY_MONSTER,
            EXPD_MONSTER,
            UNION_TRAP,
            UNION_SHIP,
            KVK_TEMPLE, //KVK神庙
            KVK_TOWER, //KVK国王塔
            EXPD_TP, //远征-传送点
            EXPD_MONUMENT, // 远征-方尖碑
            EXPD_THRONE, // 远征-王座
            EXPD_UNION_BASE, // 远征-联盟据点
            ACTIVITY_TOP, // 联盟争霸 -大本
        };

        /// <summary>
        /// Each read allocates a new set, so mutating the result has no lasting effect.
        /// MONSTER_TYPE_RALLY_PACK (7) is a monster subtype, and 7 is also the TROOP unit type, so
        /// troops match here too.
        /// </summary>
        public static HashSet<int> NeedUpdateAOITimerUnitTypes
        {
            //需要更新AOI定时器的类型
            get
            {
                return new HashSet<int>()
                {
                    MONSTER_TYPE_RALLY_PACK,
                    UNION_SHIP,
                    UNION_PIRATE,
                };
            }
        }

        // 远征 迷雾            东    西     南      北
        public static HashSet<int> sNeedShowStormType = new HashSet<int>()
        {
            EXPD_MONUMENT, // 远征-方尖碑
            EXPD_THRONE, // 远征-王座
        };
    }
}
