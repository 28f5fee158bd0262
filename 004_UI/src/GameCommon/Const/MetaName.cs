/*
 * String names for the game's meta data blocks, plus the int ranks that set their load order.
 * MetaName keeps three groups: the player's own blocks, a union's blocks under UNION_, and
 * server-side activity, arena and GvG blocks under SERVER_. Strings repeat across groups, so a
 * bare string does not tell which group or block it names. MetaOrder ranks only some of these
 * blocks, and the negative ones load first.
 */
namespace GameCommon.Const
{
    public static class MetaName
    {
        /// <summary>
        /// Player block names. Casing is mixed ("eventTrigger", "functionunlock", "worldtrend"), so
        /// each string has to be matched exactly as written here.
        /// </summary>
        public const string TIMER = "timer";
        public const string EVENT = "event";
        public const string EVENT_TRIGGER = "eventTrigger";
        public const string BASIC = "basic";

        public const string SCENE = "scene";
        public const string FUNCTION_UNLOCK = "functionunlock";
        public const string TRADE = "trade";

        public const string FURNITURE = "furniture";
        public const string TIME_CYCLE = "timecycle";
        public const string INTELLIGENCE = "intelligence";
        public const string MANUFACTURE = "manufacture";

        public const string UNION = "union";
        public const string GUIDE_TASK = "guideTask";
        public const string DAILY_TASK = "dailyTask";
        public const string GUIDE = "guide";
        public const string GIFT = "gift";
        public const string Pay = "pay";
        public const string ACTIVITY = "activity";
        public const string NUMERIC = "numeric";
        public const string BUFF = "buff";
        public const string STARFISH = "starfish";
        public const string WORLD_TREND = "worldtrend";
        public const string BLACK_MARKET = "blackmarket";
        public const string EXPLORE = "explore";
        public const string BUILDING = "building";
        public const string SOLDIER = "soldier";
        public const string VIP = "vip";
        /// <summary>
        /// Differs from UNION_MAP_MARK ("mapmark") only by case, so an ordinal comparison treats
        /// the two as different strings.
        /// </summary>
        public const string MAP_MARK = "mapMark";
        public const string ARENA = "arena";
        public const string DATE_MEMORY = "dateMemory";
        public const string SOLDIER_ENHANCE = "soldierEnhance";
        public const string STRENGTH_VERIFY = "strengthVerify";
        public const string HERO = "hero";
        public const string SHIP = "ship";
        public const string TECH = "tech";
        public const string MEMORIAL_CARD = "memorialCard";
        public const string INVADE = "invade";
        public const string ROUTE = "route";
        public const string SHOP = "shop";
        public const string TITLE = "title";
        public const string TRIGGER = "trigger";
        public const string PRIVILEGE = "privilege";
        public const string EXPD = "expd";
        public const string DAILYNEWS = "dailynews";
        public const string TROOP = "troop";
        public const string HERO_STICKER = "heroSticker";
        public const string RES = "res";
        public const string STORAGE = "storage";
        public const string MICHELIN = "michelin";
        public const string SOLDIER_EQUIP = "soldierEquip";
        public const string PIRATE_INVADE = "pirateInvade";
        public const string MAIL = "mail";
        
        
        /// <summary>
        /// Union block names. UNION_BASIC, UNION_WORLD_TREND, UNION_SHIP and UNION_EXPD equal
        /// BASIC, WORLD_TREND, SHIP and EXPD, so a lookup must already know it is reading union
        /// data.
        /// </summary>
        public const string UNION_BASIC = "basic";
        public const string UNION_MEMBERS = "members";
        public const string UNION_TECH = "uniontech";
        public const string UNION_ACTIVITY = "unionactivity";
        public const string UNION_RANK_INFO = "rank";
        public const string UNION_WONDER = "wonder";
        public const string UNION_NUMERIC = "unionnumeric";
        public const string UNION_WORLD_TREND = "worldtrend";
        public const string UNION_GIFT = "uniongift";
        public const string UNION_HELP = "unionhelp";
        public const string UNION_RALLY = "unionrally";
        public const string UNION_BUILDING = "unionbuilding";
        public const string UNION_MAP_MARK = "mapmark";
        public const string UNION_WAREHOUSE = "warehouse";
        public const string UNION_SHIP = "ship";
        public const string UNION_LOG = "log";
        public const string UNION_TELEPORT = "teleport";
        public const string UNION_PREDETERMINE = "predetermine";
        public const string UNION_SKILL = "skill";
        public const string UNION_EXPD = "expd";
        
        /// <summary>
        /// Server activity names. SERVER_ACTIVITY_BASIC and SERVER_ACTIVITY_INVADE equal BASIC and
        /// INVADE, and SERVER_ACTIVITY_RANK equals UNION_RANK_INFO.
        /// </summary>
        public const string SERVER_ACTIVITY_LUCKY_WHEEL = "luckywheel";
        public const string SERVER_ACTIVITY_RANK = "rank";
        public const string SERVER_ACTIVITY_CRAFTING = "crafting";
        public const string SERVER_ACTIVITY_VOYAGE = "voyage";
        public const string SERVER_ACTIVITY_FISHING = "fishing";
        public const string SERVER_ACTIVITY_GVG = "gvg";
        public const string SERVER_ACTIVITY_DONATE = "donate";
        public const string SERVER_ACTIVITY_BASIC = "basic";
        public const string SERVER_ACTIVITY_INVADE = "invade";
        public const string SERVER_ACTIVITY_KVK = "kvk";
        public const string SERVER_ACTIVITY_KVKBP = "kvkbp";
        public const string SERVER_ACTIVITY_CROSS_PREPARE = "crossPrepare";
        public const string SERVER_ACTIVITY_KVK_SEASON = "kvkSeason";
        public const string SERVER_ACTIVITY_TRANSPORT = "transport";
        public const string SERVER_ACTIVITY_TAVERN_ADVENTURE = "tavernAdventure";
        public const string SERVER_ACTIVITY_UNION_MERGE = "unionMerge";
        public const string SERVER_ACTIVITY_DAILY_RANK = "dailyRank";
        public const string SERVER_ACTIVITY_WISHING_POOL = "wishingPool";
        public const string SERVER_ACTIVITY_HERO_CHAMPION_ROAD = "heroChampionRoad";
        public const string SERVER_ACTIVITY_WONDER_SCORE = "wonderScore";
        /// <summary>
        /// Arena and GvG blocks reuse "rank" and "basic"; only RESULT and DEPLOY carry strings that
        /// no other constant here has.
        /// </summary>
        public const string SERVER_ARENA_RANK = "rank";
        public const string SERVER_ARENA_BASIC = "basic";
        public const string SERVER_GVG_RANK = "rank";
        public const string SERVER_GVG_BASIC = "basic";
        public const string SERVER_GVG_RESULT = "result";
        public const string SERVER_GVG_DEPLOY = "deploy";
    }

    /// <summary>
    /// A lower rank loads earlier, following the note on the first group; the ranks are sparse, not
    /// consecutive.
    /// </summary>
    public static class MetaOrder
    {
        //最先加载的
        public const int ORDER_EVENT_TASK_META = -1000;
        public const int ORDER_EVENT_META = -999;
        public const int ORDER_TIMER_META = -998;
        public const int ORDER_TIME_CYCLE_META = -997;
        /// <summary>
        /// No rank is -996, so one block can still be placed between time cycle and numeric.
        /// </summary>
        public const int ORDER_NUMERIC_META = -995;
        public const int ORDER_MAIL_META = -994;
        /// <summary>
        /// Ranks from -993 to -211 are free, which separates the event, timer and mail group from
        /// basic and VIP.
        /// </summary>
        public const int ORDER_BASIC_META = -210;
        public const int ORDER_VIP_META = -200;
        public const int ORDER_RES_META = -150;
        public const int ORDER_STORAGE_META = -140;
        /// <summary>
        /// These three ranks are consecutive, so nothing fits between them without renumbering.
        /// </summary>
        public const int ORDER_GUIDE_TASK_META = -98;
        public const int ORDER_FUNCTION_UNLOCK_META = -97;
        public const int ORDER_ACTIVITY_META = -96;

        //用到的 Meta 太杂了 所以 放到【顺序随便】的时候加载
        public const int ORDER_SOCIAL_META = 1;
        public const int ORDER_EXPLORE_META = 98;
        public const int ORDER_SCENE_META = 99;
        public const int ORDER_UNION_META = 100;

        /// <summary>
        /// At 9998 this is the highest rank here, so the player cache block comes after every other
        /// ranked block.
        /// </summary>
        public const int ORDER_PLAYER_CACHE_META = 9998;

        /// <summary>
        /// It is declared last, but 999 places union tech after union (100) and before player cache
        /// (9998).
        /// </summary>
        public const int ORDER_UNION_META_TECH = 999;
    }
}
