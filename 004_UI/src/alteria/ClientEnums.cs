// Enums that the client code names in alteria but no message file declares. Only the members
// the code uses are here, numbered in order (None/Unknown/No... at 0).
namespace alteria
{
    public enum ActivityType
    {
        Exchange = 1,
        Bounty = 2,
        Community = 3,
        Crafting = 4,
        CrossPrepareActivity = 5,
        Transport = 6,
        UnionMergeActivity = 7,
        ActvHeroUpRoute = 8,
        ActvInvasaion = 9,
        ActvKvk = 10,
        ActivityTypeGvG = 11,
        WonderScore = 12,
        IntelligenceLevelUp = 13,
        ActivityTypeDwarfSave = 14,
        ActivityTypeKvKBattlePass = 15,
        RemoteInvade = 16,
        KvkBattlePass = 17,
        PwCapActv = 18,
        RomanceTask = 19,
        ActvHeroChampionRoad = 20,
        LevelGrowth = 21,
        ActvDailyRank = 22,
        ActvDiamondRebate = 23,
        MultStActv = 24,
        ActivityHeroSecrets = 25,
        ActivityHeroUp = 26,
        ActivityHeroUpRoute = 27,
        ActvDonate = 28,
        ActvDwarf = 29,
        ActvExchange = 30,
        ActvExchangeHeroPiece = 31,
        ActvExercise = 32,
        ActvExpdSeasonHero = 33,
        ActvFinishing = 34,
        ActvGvG = 35,
        ActvHeroSecret = 36,
        ActvHeroSecretSkillSell = 37,
        BattlePass = 38,
        BattlePassScore = 39,
        BossBattle = 40,
        CrossPrepare = 41,
        Exercise = 42,
        Fishing = 43,
        GameMail = 44,
        KvkActivity = 45,
        KvkExpedWonderActivity = 46,
        KvkSeasonActivity = 47,
        KvkTask = 48,
        LuckyWheel = 49,
        PaySign = 50,
        ProgressPack = 51,
        Puzzle = 52,
        Revive = 53,
    }

    public enum eActivityType
    {
        Diamond_Rebate = 1,
        HeroBadgeAccess = 2,
        HeroSkillTryOut = 3,
        HeroUp = 4,
        HeroUpRoute = 5,
        Intelligence = 6,
        Invade = 7,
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

    public enum SpeedUpType
    {
        ST_Building = 1,
        ST_Hospital = 2,
        ST_Recruit = 3,
        ST_Tech = 4,
        Research = 5,
        TechUpgrade = 6,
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
