// Enums that the client code names in alteria but no message file declares. Only the members
// the code uses are here, numbered in order (None/Unknown/No... at 0).
namespace alteria
{
    /// <summary>
    /// Activity type ids, read as ints (GetActivityIdsByType, [ActivityTriggerCondition]).
    /// </summary>
    public static class ActivityType
    {
        public const int Exchange = 1;
        public const int Bounty = 2;
        public const int Community = 3;
        public const int Crafting = 4;
        public const int CrossPrepareActivity = 5;
        public const int Transport = 6;
        public const int UnionMergeActivity = 7;
        public const int ActvHeroUpRoute = 8;
        public const int ActvInvasaion = 9;
        public const int ActvKvk = 10;
        public const int ActivityTypeGvG = 11;
        public const int WonderScore = 12;
        public const int IntelligenceLevelUp = 13;
        public const int ActivityTypeDwarfSave = 14;
        public const int ActivityTypeKvKBattlePass = 15;
        public const int RemoteInvade = 16;
        public const int KvkBattlePass = 17;
        public const int PwCapActv = 18;
        public const int RomanceTask = 19;
        public const int ActvHeroChampionRoad = 20;
        public const int LevelGrowth = 21;
        public const int ActvDailyRank = 22;
        public const int ActvDiamondRebate = 23;
        public const int MultStActv = 24;
        public const int ActivityHeroSecrets = 25;
        public const int ActivityHeroUp = 26;
        public const int ActivityHeroUpRoute = 27;
        public const int ActvDonate = 28;
        public const int ActvDwarf = 29;
        public const int ActvExchange = 30;
        public const int ActvExchangeHeroPiece = 31;
        public const int ActvExercise = 32;
        public const int ActvExpdSeasonHero = 33;
        public const int ActvFinishing = 34;
        public const int ActvGvG = 35;
        public const int ActvHeroSecret = 36;
        public const int ActvHeroSecretSkillSell = 37;
        public const int BattlePass = 38;
        public const int BattlePassScore = 39;
        public const int BossBattle = 40;
        public const int CrossPrepare = 41;
        public const int Exercise = 42;
        public const int Fishing = 43;
        public const int GameMail = 44;
        public const int KvkActivity = 45;
        public const int KvkExpedWonderActivity = 46;
        public const int KvkSeasonActivity = 47;
        public const int KvkTask = 48;
        public const int LuckyWheel = 49;
        public const int PaySign = 50;
        public const int ProgressPack = 51;
        public const int Puzzle = 52;
        public const int Revive = 53;
    }

    /// <summary>
    /// Activity type ids, read as ints (GetActivityIdsByType, [ActivityTriggerCondition]).
    /// </summary>
    public static class eActivityType
    {
        public const int Diamond_Rebate = 1;
        public const int HeroBadgeAccess = 2;
        public const int HeroSkillTryOut = 3;
        public const int HeroUp = 4;
        public const int HeroUpRoute = 5;
        public const int Intelligence = 6;
        public const int Invade = 7;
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
        MarkTypeUnion = 1,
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
