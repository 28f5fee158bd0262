// Enums that the client code names in alteria but no message file declares. Only the members
// the code uses are here, numbered in order (None/Unknown/No... at 0), except the activity types
// below, which take ActivityConst's values.
namespace alteria
{
    /// <summary>
    /// Activity type ids, read as ints (GetActivityIdsByType, [ActivityTriggerCondition]) against
    /// CActvOnline's ActvType, so each is ActivityConst's TRIGGER_TYPE_ for the same activity
    /// (matched by name and by the condition class that registers it); names of one activity share it.
    /// </summary>
    public static class ActivityType
    {
        public const int Exchange = GameCommon.Const.ActivityConst.TRIGGER_TYPE_EXCHANGE;
        public const int Bounty = GameCommon.Const.ActivityConst.TRIGGER_TYPE_BOUNTY;
        public const int Community = GameCommon.Const.ActivityConst.TRIGGER_TYPE_COMMUNITY;
        public const int Crafting = GameCommon.Const.ActivityConst.TRIGGER_TYPE_CRAFTING;
        public const int CrossPrepareActivity = GameCommon.Const.ActivityConst.TRIGGER_TYPE_CROSS_PREPARE;
        public const int Transport = GameCommon.Const.ActivityConst.TRIGGER_TYPE_TRANSPORT;
        public const int UnionMergeActivity = GameCommon.Const.ActivityConst.TRIGGER_TYPE_UNION_MERGE;
        public const int ActvHeroUpRoute = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_UP_ROUTE;
        public const int ActvInvasaion = GameCommon.Const.ActivityConst.TRIGGER_TYPE_INVADE;
        public const int ActvKvk = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK;
        public const int ActivityTypeGvG = GameCommon.Const.ActivityConst.TRIGGER_TYPE_GVG;
        public const int WonderScore = GameCommon.Const.ActivityConst.TRIGGER_TYPE_WONDER_SCORE;
        public const int IntelligenceLevelUp = GameCommon.Const.ActivityConst.TRIGGER_TYPE_INTELLIGENCE;
        public const int ActivityTypeDwarfSave = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DWARF;
        public const int ActivityTypeKvKBattlePass = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_BATTLE_PASS;
        public const int RemoteInvade = GameCommon.Const.ActivityConst.TRIGGER_TYPE_INVADE;
        public const int KvkBattlePass = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_BATTLE_PASS;
        public const int PwCapActv = GameCommon.Const.ActivityConst.TRIGGER_TYPE_RANK_POWER_CAP;
        public const int RomanceTask = GameCommon.Const.ActivityConst.TRIGGER_TYPE_ROMANCE_TASK;
        public const int ActvHeroChampionRoad = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_CHAMPION_ROAD;
        public const int LevelGrowth = GameCommon.Const.ActivityConst.TRIGGER_TYPE_GROWTH;
        public const int ActvDailyRank = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DAILY_RANK;
        public const int ActvDiamondRebate = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DIAMOND_REBATE;
        public const int MultStActv = GameCommon.Const.ActivityConst.TRIGGER_TYPE_MULTI_STAGE_RANK;
        public const int ActivityHeroSecrets = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_SECRET;
        public const int ActivityHeroUp = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_UP;
        public const int ActivityHeroUpRoute = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_UP_ROUTE;
        public const int ActvDonate = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DONATE;
        public const int ActvDwarf = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DWARF;
        public const int ActvExchange = GameCommon.Const.ActivityConst.TRIGGER_TYPE_EXCHANGE;
        public const int ActvExchangeHeroPiece = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_PIECE_EXCHANGE;
        public const int ActvExercise = GameCommon.Const.ActivityConst.TRIGGER_TYPE_EXERCISE;
        public const int ActvExpdSeasonHero = GameCommon.Const.ActivityConst.TRIGGER_TYPE_EXPD_SEASON_HERO;
        public const int ActvFinishing = GameCommon.Const.ActivityConst.TRIGGER_TYPE_FISHING;
        public const int ActvGvG = GameCommon.Const.ActivityConst.TRIGGER_TYPE_GVG;
        public const int ActvHeroSecret = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_SECRET;
        public const int ActvHeroSecretSkillSell = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_SKILL_SELL;
        public const int BattlePass = GameCommon.Const.ActivityConst.TRIGGER_TYPE_BATTLE_PASS;
        public const int BattlePassScore = GameCommon.Const.ActivityConst.TRIGGER_TYPE_BATTLE_PASS_SCORE;
        public const int BossBattle = GameCommon.Const.ActivityConst.TRIGGER_TYPE_SHIP_EQUIP_EXERCISE;
        public const int CrossPrepare = GameCommon.Const.ActivityConst.TRIGGER_TYPE_CROSS_PREPARE;
        public const int Exercise = GameCommon.Const.ActivityConst.TRIGGER_TYPE_EXERCISE;
        public const int Fishing = GameCommon.Const.ActivityConst.TRIGGER_TYPE_FISHING;
        public const int GameMail = GameCommon.Const.ActivityConst.TRIGGER_TYPE_MAIL;
        public const int KvkActivity = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK;
        public const int KvkExpedWonderActivity = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_MONUMENT;
        public const int KvkSeasonActivity = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_SEASON;
        public const int KvkTask = GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_TASK;
        public const int LuckyWheel = GameCommon.Const.ActivityConst.TRIGGER_TYPE_LUCKY_WHEEL;
        public const int PaySign = GameCommon.Const.ActivityConst.TRIGGER_TYPE_PAY_SIGN;
        public const int ProgressPack = GameCommon.Const.ActivityConst.TRIGGER_TYPE_PROGRESS_PACK;
        public const int Puzzle = GameCommon.Const.ActivityConst.TRIGGER_TYPE_PUZZLE;
        public const int Revive = GameCommon.Const.ActivityConst.TRIGGER_TYPE_REVIVE;
    }

    /// <summary>
    /// Activity type ids, read as ints (GetActivityIdsByType, [ActivityTriggerCondition]); the
    /// values are ActivityConst's, as in ActivityType above.
    /// </summary>
    public static class eActivityType
    {
        public const int Diamond_Rebate = GameCommon.Const.ActivityConst.TRIGGER_TYPE_DIAMOND_REBATE;
        public const int HeroBadgeAccess = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_VERIFY;
        public const int HeroSkillTryOut = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_SKILL_TRY_OUT;
        public const int HeroUp = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_UP;
        public const int HeroUpRoute = GameCommon.Const.ActivityConst.TRIGGER_TYPE_HERO_UP_ROUTE;
        public const int Intelligence = GameCommon.Const.ActivityConst.TRIGGER_TYPE_INTELLIGENCE;
        public const int Invade = GameCommon.Const.ActivityConst.TRIGGER_TYPE_INVADE;
    }

    public enum ActivityTypeEnum
    {
        UnionMerge = 1,
        WonderOrb = 2,
    }

    public enum AllianceBehemothMonsterType
    {
        GhostShip = 1,
    }

    public enum BmIdentifyDecisionType
    {
        HighestValuation = 1,
    }

    public enum EMsgUnitType
    {
        UnitUnionShip = 1,
    }

    public enum EUnionClassID
    {
        UCIDPresident = 1,
    }

    public enum EUnionTechEffectType
    {
        UnionTechEffectCreateShip = 1,
        // UnionMeta's tier unlock and R4 teleport-warning effects; the code gives no values, so they follow.
        UnlockTier = 2,
        NotifyWarning = 3,
    }

    /// <summary>
    /// Union research effect kinds that UnionUtils names, keys of the same table as
    /// EUnionTechEffectType; the code gives no value, so it follows UnionTechEffectCreateShip.
    /// </summary>
    public enum UnionResearchAffixType
    {
        AffixSoldierAtk = 2,
    }

    /// <summary>
    /// Map unit types that take time votes (UnionUtils.GetUnitVoteInterval): the builder is the
    /// wonder (CUnitType.WONDER, the type UIActvTimeVote checks), the monster CUnitType.MONSTER;
    /// the code gives the barbarian no value, so it follows CUnitType's last unit type.
    /// </summary>
    public enum OpenServerStatueUnitType
    {
        OpenServerStatueUnitBuilder = GameCommon.Const.CUnitType.WONDER,
        OpenServerStatueUnitMonster = GameCommon.Const.CUnitType.MONSTER,
        OpenServerStatueUnitBarbarian = GameCommon.Const.CUnitType.UNITTYPE_SAILOR + 1,
    }

    /// <summary>
    /// Kinds of an IIDVal entry (its Typ); ship equipment is the Typ ItemUnitView shows as such,
    /// StorageConst's item type.
    /// </summary>
    public enum EInventoryType
    {
        ShipEquip = GameCommon.Const.StorageConst.ITEM_TYPE_SHIP_EQUIP,
    }

    public enum ItemCfgID
    {
        ItemCfgIDUnknown = 0,
        ItemCfgIDMetalBlock = 1,
    }

    public enum ItemType
    {
        Blueprint = 1,
        IT_SpeedUp = 2,
        Money = 3,
        ItemType_Item = 4,
        ItemType_Manufacture = 5,
        StoragebagExpand = 6,
        HeroEquip = 7,
        Chest = 8,
        Furniture_LivingRoom = 9,
        Furniture_Bedroom = 10,
        Furniture_BathRoom = 11,
        Furniture_Kitchen = 12,
        Furniture_StudyRoom = 13,
        Furniture_Garden = 14,
        ITEM = 15,
        SpeedUpItem = 16,
        ShipEquip = 17,
        ItemEquip = 18,
        ItemHeroEquip = 19,
        Item = 20,
        ItemTypeShipEquip = 21,
        ItemTypeHeroEquip = 22,
        EQUIP = 23,
        GiftPack = GameCommon.Const.StorageConst.ITEM_TYPE_CHEST, // CItem's Type of a pack bought to be opened at once, as StorageConst numbers it
    }

    /// <summary>
    /// Kvk map log ids (CKVKMapLog rows, MapSceneExpdLogInfo.logID) that UIHelper names; the code
    /// gives no values.
    /// </summary>
    public enum KvkLogType
    {
        btid_Occupy = 1,
        btid_Crash = 2,
        btid_JoinExpd = 3,
        btid_KickOutExpd = 4,
        btid_OccupyExpd = 5,
        btid_AbandonExpd = 6,
        btid_OpenExpd = 7,
        btid_UnionTerritoryChange = 8,
        btid_AttackStart = 9,
        btid_Sos = 10,
        btid_UnionLeaderNomated = 11,
        btid_ExpdInvest = 12,
        btid_LeaderAppoint = 13,
    }

    /// <summary>
    /// Expedition map log ids (MapSceneExpdLogInfo.logID) that ExpdUtils names; the code gives no
    /// values.
    /// </summary>
    public enum ExpdLogType
    {
        ExpdLogTypeKill = 1,
    }

    public enum MailBoxType
    {
        NoMailBoxType = 0,
        Intelligence = 1,
        Route = 2,
    }

    public enum MailFlag
    {
        MailFlagGot = 1,
    }

    public enum MapMarkType
    {
        // MapMarkMeta hands marks of type 2 to the union module and keeps 1 as personal.
        MarkTypeUnion = 2,
    }

    public enum MarqueePushType
    {
        MarqueePushTypeLocalPush = 1,
    }

    /// <summary>
    /// Numeric ids (NumericWatcher keys, NumericValueDictionary entries). Those that
    /// GameCommon.Numeric.NumericType names too take its ids, as NumericValueDictionary reads HP,
    /// MaxHP and RallyMaxHP under them; the others follow in order.
    /// </summary>
    public enum NumericType
    {
        kNumericHp = (int)GameCommon.Numeric.NumericType.HP,
        kNumericMaxHp = (int)GameCommon.Numeric.NumericType.MaxHP,
        kNumericRallyMaxHp = (int)GameCommon.Numeric.NumericType.RallyMaxHP,
        kNumericAtk = (int)GameCommon.Numeric.NumericType.ATK,
        kNumericDfd = (int)GameCommon.Numeric.NumericType.DEF,
        kNumericSoldier = 13,
        kNumericMyshicDamageTiltPct = 14,
        kNumericRadarMapDebuffSpeed = 15,
        kNumericRadarMapDebuffAccelerate = 16,
        kNumericRebelCityExplorePct = 17,
        kNumericRebelCityExploreNumUpCoefficient = 18,
        kNumericRebelCityExploreLoadCapacity = 19,
    }

    public enum PackType
    {
        DailyPack = 1,
        INVESTMENT = 2,
        COMMON = 3,
        Event25 = 4,
        SoldierSpeedUpPackage = 5,
        GrowPackage = 6,
        WEEKLY_MEMBERSHIP = 7,
        TimeLimited = 8,
        GemBuyItem = 9,
        WeeklyCard = 10,
        GrowthFund = 11,
        ChainGift = 12,
    }

    /// <summary>
    /// A union member's class (classCfgID); R4 is class 4, the row UIAlliancePermission shows for it.
    /// </summary>
    public enum PlayerClass
    {
        R4 = 4,
    }

    public enum RankType
    {
        RTUnionTechScore = 1,
    }

    public enum SceneUnitType
    {
        KvkTower = 1,
        KvkTemple = 2,
        ExpeditionTile = 3,
        ExpeditionMonument = 4,
        ExpeditionThrone = 5,
        Wonder = 6,
    }

    /// <summary>
    /// Alliance ranks as UnionMeta.ClassID holds them: R4 is class 4, the rank UnionMeta's own
    /// authority checks compare against.
    /// </summary>
    public enum SigleAllianceBossClass
    {
        KBigR4 = 4,
    }

    public enum SigleAllianceFunctionType
    {
        kSupportShip = 1,
    }

    /// <summary>
    /// Skin kinds (CSkin's SkinType2SkinIds keys), as GameCommon.Const.SkinConst numbers them.
    /// </summary>
    public enum eSkinType
    {
        MoveTrail = GameCommon.Const.SkinConst.SHIP_MOVE_SKIN_TYPE,
    }

    /// <summary>
    /// Shop ids for UIShopData.SelectedShopID; the route map's shop is ShopConst's route shop, the
    /// one UIRoute opens.
    /// </summary>
    public enum TShopID
    {
        Rune = 130, // ShopConst.ROUTE_SHOP_ID
    }

    /// <summary>
    /// Reward kinds of the skin preview: an item's UseEffect, so those ItemUseEffect names take its
    /// values; the kinds without a preview have none there and follow its last, in order.
    /// </summary>
    public enum EItemUseEffectEnum
    {
        Avatar = GameCommon.Const.ItemUseEffect.EffectTypeFrame,
        ShipSkin = GameCommon.Const.ItemUseEffect.EffectTypeShipSkin,
        FurnitureSkin = GameCommon.Const.ItemUseEffect.EffectTypeFurniture,
        CitySkin = GameCommon.Const.ItemUseEffect.EffectTypeSkin,
        MemorialCard = GameCommon.Const.ItemUseEffect.EffectTypeMemorialCard,
        FurnitureDecorateSkin = GameCommon.Const.ItemUseEffect.EffectTypeFurnitureDecorateSkin,
        PlayerTitle = GameCommon.Const.ItemUseEffect.EffectTypeTitle,
        FurnitureSkinItem = GameCommon.Const.ItemUseEffect.EffectTypeFurnitureSkin,
        MiniGameScore = GameCommon.Const.ItemUseEffect.SeaUnLockSkin + 1,
        BizhiShop,
        SpeBizhiShop,
        TemporaryAffair,
        TaskCard,
    }

    /// <summary>
    /// Skin kinds (CSkin's SkinType), as GameCommon.Const.SkinConst numbers them.
    /// </summary>
    public enum ESkinTypeEnum
    {
        ShipMove = GameCommon.Const.SkinConst.SHIP_MOVE_SKIN_TYPE,
    }

    /// <summary>
    /// Ship ids for ShipMeta.GetShipData. The code gives no value; ship ids start at 1
    /// (ShipConst.GetShipID).
    /// </summary>
    public enum ELittleShipTypeEnum
    {
        ShipBig = 1,
    }

    /// <summary>
    /// Speed-up item subtypes (CItem's SubType) as StorageConst numbers them; the general one is
    /// its universal subtype.
    /// </summary>
    public enum ItemSubType
    {
        SpeedupType = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_UNIVERSAL,
    }

    /// <summary>
    /// The hospital's speed-up item subtypes, as SoldierMeta.GetSpeedUpItemTotalTime counts them
    /// (StorageConst's cure and universal); SpeedUp is the cure subtype that UISpeedupPopup matches
    /// items against.
    /// </summary>
    public enum ItemSpeedUpTypeEnum
    {
        Both = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_UNIVERSAL,
        SpeedUpTime = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_CURE,
        SpeedUp = SpeedUpTime,
    }

    /// <summary>
    /// Timer kinds that UISpeedupPopup matches speed-up items against by their SubType, so they
    /// take StorageConst's speed-up subtypes (UIBuildingPopup passes 2, UISoldierBarrack 3, and
    /// SpeedUpMeta takes ST_Building..ST_Hospital as the valid range); the two tech names are ST_Tech.
    /// </summary>
    public enum SpeedUpType
    {
        ST_Building = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_BUILDING,
        ST_Hospital = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_CURE,
        ST_Recruit = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_RECRUIT,
        ST_Tech = GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_RESEARCH,
        Research = ST_Tech,
        TechUpgrade = ST_Tech,
    }

    public enum TGSMailType
    {
        MailTypeGvGBattleReport = 1,
    }

    public enum TimeCycleType
    {
        StarfishFisherman = 1,
        StarfishAcquirer = 2,
        TimeCycleTrapFightInterval = 3,
    }

    public enum UnionClass
    {
        Vice = 1,
    }

    /// <summary>
    /// Union tech effects (UnionMeta.IsUnlockUnionEffect). The ship and trap teleports take 7 and 3,
    /// the effects UIAllianceShip and UIAllianceTrap check before the same teleports; the code gives
    /// R4Teleport no value, so it takes the next free one.
    /// </summary>
    public enum UnionEffect
    {
        TrapCityUUIDGoToGlobal = 3,
        UnionShipUUIDGoToGlobal = 7,
        R4Teleport = 8,
    }

    public enum UnitType
    {
        Stall = 1,
        Customer = 2,
        ServerMap = 3,
        Visitor = 4,
        Furniture = 5,
        NPC = 6,
        ThiefNPC = 7,
        UpHeroNPC = 8,
        ReciprocalTreatyNPC = 9,
        Room = 10,
        UnitCity = 11,
        UnitGarrison = 12,
        Pit = 13,
        ExpdFort = 14,
        ExpdPit = 15,
        ExpdMonster = 16,
        ExpdUnlockTile = 17,
        ExpdWonder = 18,
        RallyBigMonster = 19,
        UnitGather = 20,
        UnitRally = 21,
        Wonder = 22,
        UnitUnionWar = 23,
        UnitResourcePoint = 24,
        UnitMonster = 25,
        ExpdActivityWonder = 26,
        MonsterCampingAi = 27,
        ExpdTile = 28,
        GatheringCircle = 29,
        City = 30,
        Chat = 31,
        AncientCall = 32,
        Ocean = 33,
        ExploreJob = 34,
        KvkThrone = 35,
        MapMark = 36,
        BigMonsterPile = 37,
        MonsterStronghold = 38,
        Scout = 39,
        Union = 40,
        UnitOut = 41,
        ExpdMonument = 42,
        ExpdThrone = 43,
        MainCity = 44,
        UnitUnionShip = 45,
        UnitExpeditionPortal = 46,
        Hero = 47,
        EXPD_MONUMENT = 48,
        EXPD_THRONE = 49,
        TroopUnit = 50,
        UnionShip = 51,
        UnionShipPirate = 52,
        Boss = 53,
        UtExpdUnionBase = 54,
        UtExpdMapMark = 55,
        UtExpdTile = 56,
        MapUnitTypePlayer = 57,
        MapUnitTypeMonster = 58,
        MapUnitTypeMonsterBattleField = 59,
        MapUnitTypeWildMonster = 60,
        MapUnitTypeWildTown = 61,
        kUnitTypeHeroTroop = 62,
        kUnitTypeMonster = 63,
        kUnitTypeTroop = 64,
        kUnitTypeBuilding = 65,
        UNION_SHIP = 66,
        TROOP = 67,
        UNION_PIRATE = 68,
        REPLAY = 69,
        ManorUnionWar = 70,
        ResourceCollectionPoint = 71,
        VigilanceBuilding = 72,
        HolySite = 73,
        HolySiteSlot = 74,
        ThroughTeleport = 75,
        KvkUnionMonster = 76,
        UnionPlayer = 77,
        ZombieMonster = 78,
        ResourceAdamantBlock = 79,
        BattleTroop = 80,
        ExpdTroop = 81,
        EchoMonster = 82,
        General = 83,
        Catapult = 84,
        FireBallTower = 85,
        TownBuilding = 86,
        // The map code compares these with the server's unit types: those with a CUnitType
        // counterpart take its value, the others follow in order.
        Monster = GameCommon.Const.CUnitType.MONSTER,
        Troops = GameCommon.Const.CUnitType.TROOP,
        Rally = GameCommon.Const.CUnitType.GATHERING_CIRCLE,
        Trap = GameCommon.Const.CUnitType.UNION_TRAP,
        Pier = GameCommon.Const.CUnitType.UNION_SHIP,
        UnionPirate = GameCommon.Const.CUnitType.UNION_PIRATE,
        RockTile = GameCommon.Const.CUnitType.EXPD_TILE,
        UnionPirateForUnion = 87,
        ResourceHouse = 88,
        Soldier = 89,
        Beast = 90,
        Mercenary = 91,
    }

    /// <summary>
    /// The kind of an IIDVal entry (its Typ). An item is 1, the itemType that the code gives
    /// EndowItemData for items.
    /// </summary>
    public enum DropType
    {
        ITEM = 1,
    }
}
