/*
 * Holds shared game enums and one read-only interface. Plain enums give each member an explicit
 * value, so reordering lines keeps stored numbers. Several [Flags] enums use powers of two and
 * combine with |, while others marked [Flags] number members one apart, so combining them yields
 * another member's value. IMonumentInfo exposes a union id, an opening day and hour, battle start
 * and end times, and a vote state.
 */
using System;

namespace alteria
{
    /// <summary>
    /// Powers of two, so rewards combine: Free | SuperPack is 5, and all three together give 7.
    /// </summary>
    [Flags]
    public enum ActivityBattlePassScoreRewardType
    {
        None = 0,
        Free = 1,
        AdvancePack = 2,
        SuperPack = 4,
    }

    public enum ActivityState
    {
        None = 0,
        Opened = 1,
        Finished = 2,
    }

    /// <summary>
    /// Gold's value 3 equals Common | Silver, so HasFlag(Common) and HasFlag(Silver) are both true
    /// for Gold.
    /// </summary>
    [Flags]
    public enum ActivityTavernAdventureGlassType
    {
        None = 0,
        Common = 1,
        Silver = 2,
        Gold = 3,
    }

    public enum AutoRallyTargetType
    {
        None = 0,
        Monster = 1,
    }

    /// <summary>
    /// Account types run 0 to 19 with no gaps, and Default at 0 is what an unset field holds.
    /// </summary>
    public enum BIAccountType
    {
        Default = 0,
        IDCard = 1,
        Phone = 2,
        Email = 3,
        WeChat = 4,
        Facebook = 5,
        Google = 6,
        WeiBo = 7,
        VelroZo = 8,
        QQ = 9,
        GameCenter = 10,
        VKontakte = 11,
        HuaWei = 12,
        NineGame = 13,
        XiaoMi = 14,
        Vivo = 15,
        Oppo = 16,
        Kpgame = 17,
        Youxifan = 18,
        Apple = 19,
    }

    /// <summary>
    /// Join types run 0 to 8, and Create at 0 is the default.
    /// </summary>
    public enum BIJoinType
    {
        Create = 0,
        ApplyJoin = 1,
        InviteJoin = 2,
        BiInviteJoin = 3,
        UnionBiInvitePayJoin = 4,
        UnionBiInviteActiveJoin = 5,
        SystemInviteJoin = 6,
        UnionBiInvitePayPopJoin = 7,
        UnionBiInviteActivePopJoin = 8,
    }

    /// <summary>
    /// Lose is 0 here, while IntelligenceMonsterBattleResult puts Win at 0, so casting a value
    /// between the two swaps win and loss.
    /// </summary>
    public enum BattleResult
    {
        Lose = 0,
        Win = 1,
        Draw = 2,
    }

    /// <summary>
    /// Values rise from Unacquired 0 to Skillful 3 in declared order, so a numeric comparison such
    /// as state &gt;= Unlocked follows that order.
    /// </summary>
    public enum BlueprintState
    {
        Unacquired = 0,
        Acquired = 1,
        Unlocked = 2,
        Skillful = 3,
    }

    /// <summary>
    /// CanClaim, not InProgress, is 0 and thus the default value; DailyTaskState uses the same
    /// numbers.
    /// </summary>
    public enum BmTaskState
    {
        CanClaim = 0,
        InProgress = 1,
        Claimed = 2,
    }

    public enum BuffSourceType
    {
        None = 0,
        Activity = 1,
        Privilege = 2,
        Item = 3,
        Debuff = 4,
        PassiveSkill = 5,
        HeroChampionRoad = 6,
    }

    public enum BuyType
    {
        Gift = 0,
    }

    public enum ChatBlockAction
    {
        ChatBlockRm = 0,
        ChatBlockAdd = 1,
    }

    /// <summary>
    /// Share types run 0 to 14 without gaps, and None at 0 is the default.
    /// </summary>
    public enum ChatShareType
    {
        None = 0,
        Entity = 1,
        UnionRecruit = 2,
        Mail = 3,
        UnionHelp = 4,
        ShipEquip = 5,
        HeroEquip = 6,
        ItemInfo = 7,
        HeroInfo = 8,
        ActivityDonateInfo = 9,
        ManufactureInfo = 10,
        NewsInfo = 11,
        HeroSecret = 12,
        Visit = 13,
        HeroSticker = 14,
    }

    public enum ChatUserDefineType
    {
        None = 0,
        Marquee = 1,
        Share = 2,
        Npc = 3,
        File = 4,
    }

    public enum CrossType
    {
        None = 0,
        Invade = 1,
        KvK = 2,
    }

    public enum CustomerChatState
    {
        None = 0,
        Succeed = 1,
        Failed = 2,
    }

    public enum CustomerCreateSource
    {
        NormalProduceLine = 0,
        SpecialEvent = 1,
        SkillProduceLine = 2,
        VisitThumbsUp = 3,
    }

    /// <summary>
    /// Powers of two from Status 1 to RefuseChangeEnergy 32; Status | BuyData is 5, and all six
    /// together are 63.
    /// </summary>
    [Flags]
    public enum CustomerDataUpdateFlag
    {
        None = 0,
        Status = 1,
        ChatState = 2,
        BuyData = 4,
        VisitFurnitureData = 8,
        DialogueData = 16,
        RefuseChangeEnergy = 32,
    }

    public enum CustomerStatus
    {
        GoToShop = 0,
        WaitToServe = 1,
        Served = 2,
        Refused = 3,
        // Displaying, Deal, Dwell and Queue are named by the stall, furniture and pirate-invasion
        // systems; the code gives no values, so they follow in order.
        Displaying = 4,
        Deal = 5,
        Dwell = 6,
        Queue = 7,
    }

    /// <summary>
    /// Buyer at 0 is the default, and values run without gaps to VIPPromoter at 6.
    /// </summary>
    public enum CustomerType
    {
        Buyer = 0,
        Browser = 1,
        Seller = 2,
        Dialogue = 3,
        // WaitForBuyer, Promoter and VIPPromoter are named by WaitToServeStateCreator; the code gives
        // no values, so they follow in order.
        WaitForBuyer = 4,
        Promoter = 5,
        VIPPromoter = 6,
    }

    public enum DailyTaskState
    {
        CanClaim = 0,
        InProgress = 1,
        Claimed = 2,
    }

    /// <summary>
    /// SystemOpen is the empty set of flags.
    /// </summary>
    [Flags]
    public enum DailyTaskUpdateDataFlag
    {
        SystemOpen = 0,
        TaskData = 1,
        Score = 2,
        BoxRewardClaimState = 4,
    }

    public enum ExchangeType
    {
        HeroPiece = 0,
        ShipSkillPiece = 1,
        StarItem = 2,
    }

    /// <summary>
    /// Reasons run 0 to 7 without gaps, and CreateUnionBase at 0 is the default.
    /// </summary>
    public enum ExpdTileStateChangeReason
    {
        CreateUnionBase = 0,
        InfluenceFull = 1,
        InfluenceEmpty = 2,
        MonsterCrowdNotClear = 3,
        BattleWin = 4,
        BattleNotWin = 5,
        Abandoned = 6,
        GM = 7,
    }

    public enum FileChatType
    {
        None = 0,
        Gif = 1,
    }

    public enum FurnitureSource
    {
        None = 0,
        Gift = 1,
    }

    public enum GuideTaskStatus
    {
        Doing = 0,
        Finished = 1,
    }

    /// <summary>
    /// Left is 0, Center 1 and Right 2, so subtracting 1 maps them onto -1, 0 and 1.
    /// </summary>
    public enum GvGDir
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    /// <summary>
    /// Values rise by one from None to End, so a numeric comparison orders states as declared, for
    /// example Prepare (2) &lt; Battle (3).
    /// </summary>
    public enum GvGStates
    {
        None = 0,
        SignUp = 1,
        Prepare = 2,
        Battle = 3,
        Finish = 4,
        End = 5,
    }

    public enum HeroNumericEffectType
    {
        All = 0,
        Home = 1,
        Troop = 2,
    }

    /// <summary>
    /// 纪念碑信息
    /// </summary>
    public interface IMonumentInfo
    {
        long unionID { get; }
        int openDay { get; }
        int openHour { get; }
        long battleStartTime { get; }
        long battleEndTime { get; }
        /// <summary>
        /// The vote state uses MonumentVoteState, whose default WaitVote is 0.
        /// </summary>
        MonumentVoteState monumentState { get; }
    }

    public enum ImpeachResultType
    {
        None = 0,
        Success = 1,
        Fail = 2,
    }

    public enum ImpeachVoteType
    {
        None = 0,
        Agree = 1,
        Disagree = 2,
    }

    /// <summary>
    /// Win is 0 here, unlike BattleResult.
    /// </summary>
    public enum IntelligenceMonsterBattleResult
    {
        Win = 0,
        Lose = 1,
        CityBeDestroyed = 2,
    }

    /// <summary>
    /// Starts at Green 1, so default(IntelligenceTaskQuality), which is 0, matches no member.
    /// </summary>
    public enum IntelligenceTaskQuality
    {
        Green = 1,
        Blue = 2,
        Purple = 3,
        Orange = 4,
    }

    /// <summary>
    /// Statuses rise from NotStarted 0 to Received 3 in declared order.
    /// </summary>
    public enum IntelligenceTaskStatus
    {
        NotStarted = 0,
        Started = 1,
        Finished = 2,
        Received = 3,
    }

    /// <summary>
    /// Starts at 1, so 0 names no task type; values run without gaps to 9.
    /// </summary>
    public enum IntelligenceTaskType
    {
        KillPirate = 1,
        KillMonster = 2,
        CollectResource = 3,
        KillActvMonster = 4,
        KillActvDwarfMonster = 5,
        HeroTalentTrail = 6,
        HeroVerifyMonster = 7,
        // The task IntelligenceMeta's autocomplete looks for; the code gives it no value, so it follows the last.
        WolfFleet = 8,
        // The tasks the command room drops once their destroy time has passed; the code gives it no value, so it follows the last.
        OpenServerAchieve = 9,
    }

    public enum ItemQualityType
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        Orange = 4,
        /// <summary>
        /// HighestOneRLevel and ItemQualityTypeGreen share values with Orange and Green, so
        /// ToString or Enum.GetName on 4 or 1 may return either name, and one switch cannot list
        /// both names of a value as separate cases.
        /// </summary>
        HighestOneRLevel = Orange,
        ItemQualityTypeGreen = Green,
    }

    public enum KvkBattleState
    {
        Preview = 0,
        Prepare = 1,
        Battle = 2,
        Finish = 3,
        Destroyed = 4,
        ActivityEnd = 5,
    }

    /// <summary>
    /// Powers of two from Level 1 to SoldierType 32; Level | Skill is 9, and all six together are
    /// 63.
    /// </summary>
    [Flags]
    public enum MapHeroUpdateDataFlag
    {
        None = 0,
        Level = 1,
        StarLevel = 2,
        StarStep = 4,
        Skill = 8,
        Skin = 16,
        SoldierType = 32,
    }

    /// <summary>
    /// Marked [Flags] but numbered 0 to 7 one apart, so ShipLevel is 0, the empty value, and
    /// ShipSkin | ShipRemoveEquip gives 3, the value of ShipName.
    /// </summary>
    [Flags]
    public enum MapShipUpdateDataFlag
    {
        ShipLevel = 0,
        ShipSkin = 1,
        ShipRemoveEquip = 2,
        ShipName = 3,
        ShipEquipDurability = 4,
        ShipUpdateEquip = 5,
        ShipAssemblyPartInfo = 6,
        ShipMoveSKin = 7,
    }

    public enum MemoryChipConvertType
    {
        None = 0,
        NextMemory = 1,
        StarUpItem = 2,
    }

    public enum MonsterCreateSource
    {
        Spawner = 0,
        Intelligence = 1,
        Rally = 2,
        RallyTroop = 3,
        PackRally = 4,
        Activity = 5,
    }

    /// <summary>
    /// Vote states rise from WaitVote 0 to Finished 4 in declared order.
    /// </summary>
    public enum MonumentVoteState
    {
        WaitVote = 0,
        Voting = 1,
        WaitOpen = 2,
        Opening = 3,
        Finished = 4,
    }

    /// <summary>
    /// NPC kinds run 0 to 6 without gaps, and GuideActor at 0 is the default.
    /// </summary>
    public enum NPCKind
    {
        GuideActor = 0,
        ShopVisitor = 1,
        Thief = 2,
        HeroEvent = 3,
        UpHero = 4,
        ReciprocalTreaty = 5,
        PirateInvade = 6,
    }

    /// <summary>
    /// Marked [Flags] with values 0 to 4 one apart: Text is 0, and WonderEnd (3) equals NewSeaarea
    /// | WonderOpen.
    /// </summary>
    [Flags]
    public enum NpcChatType
    {
        Text = 0,
        NewSeaarea = 1,
        WonderOpen = 2,
        WonderEnd = 3,
        Tid = 4,
    }

    /// <summary>
    /// Starts at 1, so the default value 0 is neither Sell nor Replace.
    /// </summary>
    public enum OperateType
    {
        Sell = 1,
        Replace = 2,
    }

    public enum OrderState
    {
        Waiting = 0,
        Making = 1,
        Finish = 2,
    }

    public enum PlayerNumsState
    {
        PlayerNumsNormal = 0,
        PlayerNumsCrowd = 1,
        PlayerNumsFull = 2,
    }

    public enum RallyState
    {
        RallyStateIdle = 0,
        RallyStateReady = 1,
        RallyStateMarching = 2,
        RallyStateBattling = 3,
        RallyStateDisbanded = 4,
    }

    public enum ReserveOpenType
    {
        None = 0,
        Trap = 1,
        Pirate = 2,
    }

    public enum ResultType
    {
        Success = 0,
        Failed = 1,
    }

    public enum SceneMode
    {
        Unknown = 0,
        Expd = 1,
        Map = 2,
        Replay = 3,
    }

    /// <summary>
    /// Powers of two: East | North is 9, and all seven together are 127; None at 0 is the empty
    /// set.
    /// </summary>
    [Flags]
    public enum SeaAreaFlag
    {
        None = 0,
        East = 1,
        South = 2,
        West = 4,
        North = 8,
        Center = 16,
        SGap = 32,
        NGap = 64,
    }

    /// <summary>
    /// Marked [Flags], yet Item is 0, the empty value, so HasFlag(Item) is true for any value.
    /// </summary>
    [Flags]
    public enum ServerActivityTavernAdventureBestRecordType
    {
        Item = 0,
        Group = 1,
    }
}
