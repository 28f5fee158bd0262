/*
 * Defines the numeric activity type codes (TRIGGER_TYPE_ 1 to 59), alias names that reuse those
 * same numbers, and HashSet<int> groups that sort the codes into sea-area, union, single-server
 * and cross-server kinds, plus several single-purpose lists. Every static field initializer runs
 * before the static constructor. The constructor then fills UnionActivityTypes and
 * AllServerActivityTypes from the hand-written sets, so both are complete before any static field
 * of the class is first read. The rest are per-feature tuning numbers, asset and text keys, a
 * puzzle cell ID formula, and two switches that turn a crafting quality into an effect asset name.
 */
using System.Collections.Generic;
using alteria;

namespace GameCommon.Const
{
    public class ActivityConst
    {
        /// <summary>
        /// Activity type codes run from 1 to 59 with no gaps, and each value appears once. The
        /// aliases and sets below refer to these names, so changing a number here moves every alias
        /// and set member that uses it.
        /// </summary>
        public const int TRIGGER_TYPE_SIGN = 1;
        public const int TRIGGER_TYPE_GROWTH = 2;
        public const int TRIGGER_TYPE_WONDER_TASK = 3;
        public const int TRIGGER_TYPE_ROMANCE_TASK = 4;
        public const int TRIGGER_TYPE_TASK = 5;
        public const int TRIGGER_TYPE_SINGLE_STAGE_RANK = 6;
        public const int TRIGGER_TYPE_MULTI_STAGE_RANK = 7;
        public const int TRIGGER_TYPE_EXERCISE = 8;
        public const int TRIGGER_TYPE_INTELLIGENCE = 9;
        public const int TRIGGER_TYPE_LUCKY_WHEEL = 10;
        public const int TRIGGER_TYPE_BATTLE_PASS = 11;
        public const int TRIGGER_TYPE_UNION_SINGLE_RANK = 12;
        public const int TRIGGER_TYPE_EXCHANGE = 13;
        public const int TRIGGER_TYPE_RESIGN = 14;
        public const int TRIGGER_TYPE_CRAFTING = 15;
        public const int TRIGGER_TYPE_SHIP_EQUIP_EXERCISE = 16;
        public const int TRIGGER_TYPE_FISHING = 17;
        public const int TRIGGER_TYPE_PUZZLE = 18;
        public const int TRIGGER_TYPE_INVADE = 19;
        public const int TRIGGER_TYPE_KVK = 20;
        public const int TRIGGER_TYPE_HERO_PIECE_EXCHANGE = 21;
        public const int TRIGGER_TYPE_BATTLE_PASS_SCORE = 22;
        public const int TRIGGER_TYPE_REVIVE = 23;
        public const int TRIGGER_TYPE_CROSS_PREPARE = 24;
        public const int TRIGGER_TYPE_MAIL = 25;
        public const int TRIGGER_TYPE_WISHING = 26;
        public const int TRIGGER_TYPE_PAY_SIGN = 27;
        public const int TRIGGER_TYPE_VOYAGE = 28;
        public const int TRIGGER_TYPE_PROGRESS_PACK = 29;
        public const int TRIGGER_TYPE_KVK_SEASON = 30;
        public const int TRIGGER_TYPE_DONATE = 31;
        public const int TRIGGER_TYPE_TRANSPORT = 32;
        public const int TRIGGER_TYPE_KVK_BATTLE_PASS = 33;
        public const int TRIGGER_TYPE_HERO_UP = 34;
        public const int TRIGGER_TYPE_RANK_POWER_CAP = 35;
        public const int TRIGGER_TYPE_KVK_MONUMENT = 36;
        public const int TRIGGER_TYPE_BOUNTY = 37;
        public const int TRIGGER_TYPE_TAVERN_ADVENTURE = 38;
        public const int TRIGGER_TYPE_KVK_TASK = 39;
        public const int TRIGGER_TYPE_DIAMOND_REBATE = 40;
        public const int TRIGGER_TYPE_EXPD_SEASON_HERO = 41;
        public const int TRIGGER_TYPE_UNION_TASK = 42;
        public const int TRIGGER_TYPE_HERO_SECRET = 43;
        public const int TRIGGER_TYPE_HERO_UP_ROUTE = 44;
        public const int TRIGGER_TYPE_COMMUNITY = 45;
        public const int TRIGGER_TYPE_UNION_MERGE = 46;
        public const int TRIGGER_TYPE_HERO_SKILL_SELL = 47;
        public const int TRIGGER_TYPE_DAILY_RANK = 48;
        public const int TRIGGER_TYPE_ACTIVITY_UNDERPANTS = 49;
        public const int TRIGGER_TYPE_WISHING_POOL = 50;
        public const int TRIGGER_TYPE_HERO_SKILL_TRY_OUT = 51;
        public const int TRIGGER_TYPE_DWARF = 52;
        public const int TRIGGER_TYPE_GVG = 53;
        public const int TRIGGER_TYPE_SCORE_GUILD_INTERNAL = 54;
        public const int TRIGGER_TYPE_HERO_CHAMPION_ROAD = 55;
        public const int TRIGGER_TYPE_VISIT_PACK = 56;
        public const int TRIGGER_TYPE_SOLDIER_EQUIP_TASK = 57;
        public const int TRIGGER_TYPE_HERO_VERIFY = 58;
        public const int TRIGGER_TYPE_WONDER_SCORE = 59;
        // The activity types that ActivityUtils.GetActivityUnitConfig switches on (CActvOnline.ActvType,
        // read against the TRIGGER_TYPE_ values as the sets below are).
        public const int Exercise = TRIGGER_TYPE_EXERCISE;
        /// <summary>
        /// Each alias equals a TRIGGER_TYPE_ value, so a value read under either name matches the
        /// same branch. For the same reason, a switch that lists both Exercise and
        /// TRIGGER_TYPE_EXERCISE as case labels does not compile, because they are duplicate case
        /// values.
        /// </summary>
        public const int ShipEquipSell = TRIGGER_TYPE_SHIP_EQUIP_EXERCISE;
        // the activity types ActivityMeta reads under these names
        public const int Kvk = TRIGGER_TYPE_KVK;
        public const int Intelligence = TRIGGER_TYPE_INTELLIGENCE;
        public const int GachaLuckyWheel = TRIGGER_TYPE_LUCKY_WHEEL;
        public const int Exchange = TRIGGER_TYPE_EXCHANGE;
        public const int ExchangeHeroPiece = TRIGGER_TYPE_HERO_PIECE_EXCHANGE;
        public const int Crafting = TRIGGER_TYPE_CRAFTING;
        public const int Puzzle = TRIGGER_TYPE_PUZZLE;
        public const int BattlePassScore = TRIGGER_TYPE_BATTLE_PASS_SCORE;
        public const int ReviveActivity = TRIGGER_TYPE_REVIVE;
        public const int ProgressPack = TRIGGER_TYPE_PROGRESS_PACK;
        public const int KvkBattlePass = TRIGGER_TYPE_KVK_BATTLE_PASS;
        /// <summary>
        /// GemRebate is TRIGGER_TYPE_DIAMOND_REBATE (40), and ContinuousVoyage further down is
        /// TRIGGER_TYPE_VOYAGE (28). Several aliases use different words from their codes, so
        /// search by value when tracing one.
        /// </summary>
        public const int GemRebate = TRIGGER_TYPE_DIAMOND_REBATE;
        public const int KvkHighLandMonument = TRIGGER_TYPE_KVK_MONUMENT;
        public const int HeroSkillSell = TRIGGER_TYPE_HERO_SKILL_SELL;
        public const int Underpants = TRIGGER_TYPE_ACTIVITY_UNDERPANTS;
        public const int Dwarf = TRIGGER_TYPE_DWARF;
        public const int ContinuousVoyage = TRIGGER_TYPE_VOYAGE;
        public const int Donate = TRIGGER_TYPE_DONATE;
        public const int TavernAdventure = TRIGGER_TYPE_TAVERN_ADVENTURE;
        public const int HeroSecret = TRIGGER_TYPE_HERO_SECRET;
        public const int HeroUpRoute = TRIGGER_TYPE_HERO_UP_ROUTE;
        public const int Transport = TRIGGER_TYPE_TRANSPORT;
        public const int UnionMerge = TRIGGER_TYPE_UNION_MERGE;
        public const int WishingPool = TRIGGER_TYPE_WISHING_POOL;
        public const int HeroChampionRoad = TRIGGER_TYPE_HERO_CHAMPION_ROAD;
        /// <summary>
        /// HeroUpTaskActivity is TRIGGER_TYPE_HERO_UP (34), not TRIGGER_TYPE_HERO_UP_ROUTE (44),
        /// which has its own alias HeroUpRoute.
        /// </summary>
        public const int HeroUpTaskActivity = TRIGGER_TYPE_HERO_UP;
        public const int SeasonActivity = TRIGGER_TYPE_KVK_SEASON;
        public const int VisitPackGift = TRIGGER_TYPE_VISIT_PACK;
        public const int GvG = TRIGGER_TYPE_GVG;
        // named by ActivityMeta.Core with no TRIGGER_TYPE_ counterpart: the code gives no value, so these follow the last one
        public const int ActivityPiecesLimit = 60;
        public const int ActivityTaskFundLottery = 61;
        /// <summary>
        /// This set and the next both hold only TRIGGER_TYPE_UNION_SINGLE_RANK (12). They are
        /// separate instances, so adding a type to one leaves the other unchanged.
        /// </summary>
        public static readonly HashSet<int> UnionSubActivityRewardNeedCheckHasUnion = new HashSet<int>
        {
            TRIGGER_TYPE_UNION_SINGLE_RANK
        };

        public static readonly HashSet<int> UnionProgressRewardNeedCheckHasUnion = new HashSet<int>
        {
            TRIGGER_TYPE_UNION_SINGLE_RANK
        };

        /// <summary>
        /// Only Daily (1) is named; any other number cast to this enum is still a legal value but
        /// matches no member.
        /// </summary>
        public enum ActivityExchangeRefreshType
        {
            Daily = 1,
        }

        /// <summary>
        /// None is 0, which is also the default value of an unset field of this enum type.
        /// </summary>
        public enum ExtraRewardType
        {
            None    = 0,
            Monster = 1,
            BeInvited = 2,
        }

        public const int ACTIVITY_BP_GROUP_ID = 100;
        /// <summary>
        /// Declared empty here. The static constructor copies SeaAreaUnionActivityTypes into it, so
        /// once the class is initialised it holds the same nine types, but as its own instance.
        /// </summary>
        public static readonly HashSet<int> UnionActivityTypes = new HashSet<int>();

        /// <summary>
        /// UNION_SINGLE_RANK is also in SeaAreaActivityTypes, and GVG is also in
        /// CrossServerActivityTypes, so one type can belong to several of these groups.
        /// </summary>
        public static readonly HashSet<int> SeaAreaUnionActivityTypes = new HashSet<int>
        {
            TRIGGER_TYPE_UNION_SINGLE_RANK,
            TRIGGER_TYPE_BOUNTY,
            TRIGGER_TYPE_DONATE,
            TRIGGER_TYPE_TRANSPORT,
            TRIGGER_TYPE_UNION_TASK,
            TRIGGER_TYPE_KVK_MONUMENT,
            TRIGGER_TYPE_UNION_MERGE,
            TRIGGER_TYPE_SCORE_GUILD_INTERNAL,
            TRIGGER_TYPE_GVG,
        };

        public static readonly HashSet<int> SeaAreaActivityTypes = new HashSet<int>
        {
            TRIGGER_TYPE_SINGLE_STAGE_RANK,
            TRIGGER_TYPE_MULTI_STAGE_RANK,
            TRIGGER_TYPE_EXERCISE,
            TRIGGER_TYPE_UNION_SINGLE_RANK,
            TRIGGER_TYPE_CRAFTING,
            TRIGGER_TYPE_FISHING,
            TRIGGER_TYPE_VOYAGE,
            TRIGGER_TYPE_RANK_POWER_CAP,
            TRIGGER_TYPE_HERO_SECRET,
            TRIGGER_TYPE_HERO_SKILL_SELL,
            TRIGGER_TYPE_HERO_SKILL_TRY_OUT,
            TRIGGER_TYPE_DWARF,
            TRIGGER_TYPE_WONDER_SCORE,
        };

        public static readonly HashSet<int> SingleServerActivityTypes = new HashSet<int>
        {
            TRIGGER_TYPE_LUCKY_WHEEL,
            TRIGGER_TYPE_HERO_CHAMPION_ROAD,
        };


        /// <summary>
        /// Every member here (KVK, INVADE, KVK_SEASON) is also in CrossServerActivityTypes, which
        /// adds CROSS_PREPARE, WISHING_POOL and GVG.
        /// </summary>
        public static readonly HashSet<int> GlobalServerNewActivityRefreshChatActivityTypes = new HashSet<int>
        {
            TRIGGER_TYPE_KVK,
            TRIGGER_TYPE_INVADE,
            TRIGGER_TYPE_KVK_SEASON
        };

        /// <summary>
        /// Starts empty and is filled by the static constructor with the union of the sea-area,
        /// single-server, union and cross-server sets. A type listed in none of them, such as
        /// TRIGGER_TYPE_SIGN or TRIGGER_TYPE_TASK, is not a member.
        /// </summary>
        public static readonly HashSet<int> AllServerActivityTypes = new HashSet<int>();

        public static readonly HashSet<int> CrossServerActivityTypes = new HashSet<int>
        {
            TRIGGER_TYPE_KVK,
            TRIGGER_TYPE_INVADE,
            TRIGGER_TYPE_CROSS_PREPARE,
            TRIGGER_TYPE_KVK_SEASON,
            TRIGGER_TYPE_WISHING_POOL,
            TRIGGER_TYPE_GVG
        };

        public static readonly HashSet<int> RemoveServerActivitySkipTypes = new HashSet<int>
        {
            TRIGGER_TYPE_REVIVE
        };

        public static readonly HashSet<int> ResetScoreActivitySkipTypes = new HashSet<int>
        {
            TRIGGER_TYPE_RANK_POWER_CAP
        };

        public static readonly HashSet<int> ResetScoreActivitySkipReceivedTypes = new HashSet<int>
        {
            TRIGGER_TYPE_SCORE_GUILD_INTERNAL
        };

        public static readonly HashSet<int> NeedGetActivityProgress = new HashSet<int>
        {
            TRIGGER_TYPE_UNION_SINGLE_RANK,
        };

        /// <summary>
        /// Holds both TRIGGER_TYPE_MULTI_STAGE_RANK (7) and TRIGGER_TYPE_CROSS_PREPARE (24), so a
        /// membership test against this set treats the two alike.
        /// </summary>
        public static readonly HashSet<int> MultiStageRank = new HashSet<int> { TRIGGER_TYPE_MULTI_STAGE_RANK,TRIGGER_TYPE_CROSS_PREPARE};

        public static readonly HashSet<int> ShowRewardBtnInRank = new HashSet<int>
        {
            TRIGGER_TYPE_EXERCISE,
        };

        public static readonly HashSet<int> ShowActvSevenTipIds = new HashSet<int>
        {
            100001,
            100003
        };

        /// <summary>
        /// Packs a puzzle cell into one int, e.g. row 3, col 7 gives 3 × 1000 + 7 = 3007. A col of
        /// 1000 or more would spill into the row part and collide with another cell.
        /// </summary>
        public static int GenPuzzleRowColID(int row, int col) => row * PUZZLE_MAGIC_NUM + col;
        /// <summary>
        /// Both values are day counts; multiplied by OneDayMs they give milliseconds, e.g. -2 ×
        /// 86,400,000 = -172,800,000 ms.
        /// </summary>
        public const int CalendarShowOffsetDays = -2;
        public const int CalendarShowDurationDays = 7;
        /// <summary>
        /// 24 × 3600 × 1000 = 86,400,000 is computed in int arithmetic, fits below int.MaxValue and
        /// then widens to long. A constant int product that overflowed would be a compile error
        /// here.
        /// </summary>
        public const long OneDayMs = 24 * 3600 * 1000;
        public const int CalendarActivityID = -1;

        public const int SHIP_EQUIP_EXERCISE_ONE_TIMES = 1;
        public const int SHIP_EQUIP_EXERCISE_TEN_TIMES = 10;

        /// <summary>
        /// As a const it is inlined, so GenPuzzleRowColID can use it even though it is declared
        /// further down.
        /// </summary>
        public const int PUZZLE_MAGIC_NUM = 1000;

        public const int ACTIVITY_PUZZLE_TYPE_ROW = 1;
        public const int ACTIVITY_PUZZLE_TYPE_COLUMN = 2;
        public const int ACTIVITY_PUZZLE_TYPE_DIAGONAL = 3;

        /// <summary>
        /// These start again at 0 and are separate from the activity type codes:
        /// TRIGGER_TYPE_TIME_TODAY and TRIGGER_TYPE_SIGN are both 1, so the two families must not
        /// be compared with each other.
        /// </summary>
        public const int TRIGGER_TYPE_TIME_NONE = 0;
        public const int TRIGGER_TYPE_TIME_TODAY = 1;
        public const int TRIGGER_TYPE_TIME_CURRENT = 2;

        // 活动兑换道具类型
        public const int ACTIVITY_EXCHANGE_ITEM_TYPE_ITEM = 1;
        public const int ACTIVITY_EXCHANGE_ITEM_TYPE_BLUEPRINT = 2;

        //活动航海岛屿数量
        public const int ACTIVITY_VOYAGE_ISLAND_NUM = 24;
        public const int ACTIVITY_VOYAGE_MAX_STEP = 6;
        //航海岛屿类型
        public const int ACTIVITY_VOYAGE_LAND_TYPE_FIRST = 1;
        public const int ACTIVITY_VOYAGE_LAND_TYPE_TREASURE = 2;
        public const int ACTIVITY_VOYAGE_LAND_TYPE_MYSTICAL = 3;
        public const int ACTIVITY_VOYAGE_LAND_TYPE_GEM = 4;
        public const int ACTIVITY_VOYAGE_LAND_TYPE_LUCKY = 5;
        /// <summary>
        /// Only GEM (4) and LUCKY (5) are in this set; FIRST, TREASURE and MYSTICAL are not.
        /// </summary>
        public static HashSet<int> ACTIVITY_VOYAGE_CAN_LEVEL_UP_LAND_TYPE = new HashSet<int>()
        {
            ACTIVITY_VOYAGE_LAND_TYPE_GEM,
            ACTIVITY_VOYAGE_LAND_TYPE_LUCKY
        };

        /// <summary>
        /// Holds TREASURE (2) and MYSTICAL (3). No land type is in both this set and the level-up
        /// set, and FIRST (1) is in neither.
        /// </summary>
        public static HashSet<int> ACTIVITY_VOYAGE_SHOW_EVENT_INFO_LAND_TYPE = new HashSet<int>()
        {
            ACTIVITY_VOYAGE_LAND_TYPE_TREASURE,
            ACTIVITY_VOYAGE_LAND_TYPE_MYSTICAL
        };
        // 航海事件类型
        public const int ACTIVITY_VOYAGE_EVENT_TYPE_REWARD = 1;
        public const int ACTIVITY_VOYAGE_EVENT_TYPE_RETREAT = 2;
        public const int ACTIVITY_VOYAGE_EVENT_TYPE_EXP = 3;

        public const int ACTIVITY_VOYAGE_FIRST_ISLAND_INDEX = 1;
        public const int ACTIVITY_VOYAGE_FIRST_ISLAND_REWARD_COUNT = 2;

        //活动运输船的质量 
        public const int ACTIVITY_TRANSPORT_SHIP_QUALITY_LEGEND = 4;
        public const int ACTIVITY_TRANSPORT_MAX_PLUNDER_NUM = 2;

        //高级护送
        public const int ACTIVITY_TRANSPORT_HIGH_QUALITY = 1;
        //低级护送
        public const int ACTIVITY_TRANSPORT_LOW_QUALITY = 0;
        //高级护送最低要求
        public const int ACTIVITY_TRANSPORT_HIGH_QUALITY_LOWEST_VALUE = 3;
        //匹配高级护送所需要数量
        public const int ACTIVITY_TRANSPORT_PLUNDER_MATCH_HIGH_QUALITY_NUM = 2;
        //匹配所需要的数量3级开始
        public const int ACTIVITY_TRANSPORT_PLUNDER_MATCH_NUM = 5;
        
        //筛选船舶的使用的道具
        public static readonly HashSet<long> ActivtyTransportNumberType = new HashSet<long>
        {
            5011,5012,5013,5010
        };
        //每次护送的最大数量 内政大厅+通用残影
        public const int ACTIVITY_TRANSPORT_ESCORT_MAX_NUM = 4;

        // 酒馆冒险游戏，最大的酒杯数量
        public const int ACTIVITY_TAVERN_ADVENTURE_MAX_GLASS_NUM = 9;

        public const int ACTIVITY_DIAMOND_REBATE_DAY_MIN = 1; //首充档的天数
        public const int ACTIVITY_DIAMOND_REBATE_DAY_MAX = 5; //万钻名单的天数
        
        public const int HERO_SECRET_QUESTION_ITEM_ID = 1095;//1095，重置问卷道具ID
        /// <summary>
        /// START, FAVOR, SKILL and SKIN are the distinct bits 1, 2, 4 and 8, so several can be
        /// combined with | and tested with &amp;. For example, FAVOR | SKIN = 10, and 10 &amp;
        /// SKILL = 0.
        /// </summary>
        public const int HERO_SECRET_EXTRA_ACTIVATION_START = 1;//问卷引导激活入口
        public const int HERO_SECRET_EXTRA_ACTIVATION_FAVOR = 2;//跳转问卷激活入口_好感度
        public const int HERO_SECRET_EXTRA_ACTIVATION_SKILL = 4;//跳转问卷激活入口_技能
        public const int HERO_SECRET_EXTRA_ACTIVATION_SKIN = 8;//跳转问卷激活入口_皮肤
        
        public const int HERO_UP_ROUTE_GROUP_LEVEL_NUM = 10;	// 每分组难度数量
        public const int HERO_UP_ROUTE_CURE_ITEM_ID = 57001;//清除伤病道具ID
        
        public const int KVK_BP_TASK_GROUP_STATE_FINISH = 1;
        public const int KVK_BP_TASK_GROUP_STATE_PROGRESSING = 2;
        public const int KVK_BP_TASK_GROUP_STATE_RECEIVED = 3;
        public const int DAILY_RANK_RANK_ID = 615;
        public const int DAILY_RANK_MAIL_ID = 1000018;	// 每日排行公共邮件ID
        public const int WISHING_POOL_MAX_PLAYER_NUM = 6;	// 役船邀请功能最多同时游历玩家数量
        public const int STAGE_CONDITION_TYPE_COMBAT = 1; // 条件类型-战力
        public const int STAGE_CONDITION_TYPE_ATK = 2;  // 条件类型-攻击力
        public const int STAGE_CONDITION_TYPE_DEF = 3;  // 条件类型-防御力
        public const int STAGE_CONDITION_TYPE_ACTION = 4; // 条件类型-行动力

        public const int ACTV_WONDER_SCORE_WONDER = 1;  // 奇迹设计图活动
        public const int ACTV_WONDER_SCORE_KVK = 2;     // KVK设计图活动

        public const string KEY_ACTV_TOP_BORDER = "DK_img_cm_bg_1";     // 上边框
        public const string KEY_ACTV_BOTTOM_BORDER = "DK_img_cm_bg_2";  // 下边框
        public const string KEY_ACTV_EXIT_BTN = "DK_img_cm_anniu_return";// 退出按钮
        public const string KEY_ACTV_TAB_LIGHT = "DK_img_gift_btn_1";   // 前景
        public const string KEY_ACTV_TAB_DARK = "DK_img_gift_btn_2";    // 背景
        public const string KEY_ACTV_MASK_BG = "DK_img_Activity_bg";    // 蒙板
        
        /// <summary>
        /// Only Left, Center and Right have entries. Reading any other GvGDir through the indexer
        /// throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static readonly Dictionary<GvGDir, string> GvGDir2Tid = new Dictionary<GvGDir, string>
        {
            { GvGDir.Left, "Text_GvG_LeftRoad" },
            { GvGDir.Center, "Text_GvG_MidRoad" },
            { GvGDir.Right, "Text_GvG_RightRoad" },
        };

        static ActivityConst()
        {
            // UnionActivityTypes must be filled before it is merged into AllServerActivityTypes
            // below. Moved after that merge, it would leave out types found only in the union set,
            // such as TRIGGER_TYPE_BOUNTY.
            UnionActivityTypes.UnionWith(SeaAreaUnionActivityTypes);
            // UnionWith skips values already present, so a type listed in several groups, such as
            // UNION_SINGLE_RANK or GVG, appears once.
            AllServerActivityTypes.UnionWith(SeaAreaActivityTypes);
            AllServerActivityTypes.UnionWith(SingleServerActivityTypes);
            AllServerActivityTypes.UnionWith(UnionActivityTypes);
            AllServerActivityTypes.UnionWith(CrossServerActivityTypes);
        }

        /// <summary>
        /// Qualities 1 to 4 each map to one effect asset name; any other quality, including 0 or 5,
        /// gives string.Empty.
        /// </summary>
        public static string GetActivityCraftingEffect(int quality)
        {
            switch (quality)
            {
                case 1:
                    return "DK_Fx_baoxiang_open_green";
                case 2:
                    return "DK_Fx_baoxiang_open_blue";
                case 3:
                    return "DK_Fx_baoxiang_open_purple";
                case 4:
                    return "DK_Fx_baoxiang_open_orange";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same quality table as GetActivityCraftingEffect, with a _short suffix. The two
        /// switches have to cover the same qualities to stay in step.
        /// </summary>
        public static string GetActivityCraftingShortEffect(int quality)
        {
            switch (quality)
            {
                case 1:
                    return "DK_Fx_baoxiang_open_green_short";
                case 2:
                    return "DK_Fx_baoxiang_open_blue_short";
                case 3:
                    return "DK_Fx_baoxiang_open_purple_short";
                case 4:
                    return "DK_Fx_baoxiang_open_orange_short";
                default:
                    return string.Empty;
            }
        }
    }
}
