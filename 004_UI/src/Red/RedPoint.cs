/*
 * Defines the red point kinds the UI knows, plus a small struct that stores one kind together with
 * a timing value. Attributes pair most kinds with a FunctionType, and some kinds also get read or
 * final rules. RedPointRead comes in two forms: one takes a reader type, the other a
 * RecordTimeType. RedPointFinal is given ReadDataNextCanUse wherever it appears. The enum holds no
 * logic of its own; the attributes only attach metadata to its members.
 */
using System;
using GameCommon.Const;

namespace Red
{
    /// <summary>
    /// Members have no explicit values, so each takes its position as its integer value, with None
    /// at 0. Adding or removing a member anywhere but the end renumbers every later member, which
    /// changes any value that has been kept as an int.
    /// </summary>
    public enum RedPointType
    {
        /// <summary>
        /// None is 0, so it is the default for any field of this type, including redPointType in a
        /// new RedTimingData.
        /// </summary>
        None,

        /// <summary>
        /// RedPointFunction links a kind to a FunctionType, and several kinds can share one
        /// FunctionType.
        /// </summary>
        [RedPointFunction(FunctionType.Adventure)]
        Adventure,//驱逐
        /// <summary>
        /// Blueprints carries no attribute at all, so no FunctionType link is declared for it here.
        /// </summary>
        Blueprints,
        [RedPointFunction(FunctionType.NewbieTask)]
        NewbieTask,//新人任务
        /// <summary>
        /// Warehouse combines two attributes: the function link and a RedPointRead given the
        /// ReadDataNewItem type rather than a RecordTimeType.
        /// </summary>
        [RedPointFunction(FunctionType.Warehouse), RedPointRead(typeof(ReadDataNewItem))]
        Warehouse,//仓库
        /// <summary>
        /// Every member from here to ActivityGuideReward names FunctionType.Activity except Pack
        /// and TaskPack. ChainPack and GroupActivity also use Activity, even though their names
        /// lack the prefix.
        /// </summary>
        [RedPointFunction(FunctionType.Activity)]
        Activity,//活动
        [RedPointFunction(FunctionType.Activity)]
        ActivityStage,//阶段
        [RedPointFunction(FunctionType.Activity)]
        ActivityProgress,//进度
        [RedPointFunction(FunctionType.Activity)]
        ActivitySubItem,
        [RedPointFunction(FunctionType.Activity)]
        ActivityRomance,
        [RedPointFunction(FunctionType.Activity)]
        ActivityLuckyWheelFreeCount,
        [RedPointFunction(FunctionType.Activity)]
        ActivityLuckyWheel,
        [RedPointFunction(FunctionType.Activity)]
        ActivityLuckyWheelTurnCount,
        [RedPointFunction(FunctionType.Activity)]
        ActivityRevive,
        [RedPointFunction(FunctionType.Activity)]
        ActivityReviveRate,
        [RedPointFunction(FunctionType.Activity)]
        ActivityReviveHelp,
        [RedPointFunction(FunctionType.Activity)]
        ActivityGvGSign,
        [RedPointFunction(FunctionType.Activity)]
        ActivityCrafting,
        [RedPointFunction(FunctionType.Activity)]
        ActivityProgressPackFinalReward,
        [RedPointFunction(FunctionType.Activity)]
        ActivityDonateRequest,
        [RedPointFunction(FunctionType.Activity)]
        ActivityDonateNeedDay,
        [RedPointFunction(FunctionType.Activity)]
        ActivityKvkBpTask,
        [RedPointFunction(FunctionType.Activity)]
        ActivityKvkBpFreeBox,
        [RedPointFunction(FunctionType.Activity)]
        ActivityKvkBpPackBox,
        [RedPointFunction(FunctionType.Activity)]
        ActivityKvkMonumentTask,
        [RedPointFunction(FunctionType.Activity)]
        ActivityBountyUnionReward,
        [RedPointFunction(FunctionType.Activity)]
        ActivityScoreGuildInternalReward,
        [RedPointFunction(FunctionType.Activity)]
        ChainPack,
        [RedPointFunction(FunctionType.Activity)]
        GroupActivity,
        [RedPointFunction(FunctionType.Activity)]
        ActivityHeroSecret,
        [RedPointFunction(FunctionType.Activity)]
        ActivityHeroSecretQuestion,
        [RedPointFunction(FunctionType.Activity)]
        ActivityTransportShip,
        [RedPointFunction(FunctionType.Activity)]
        ActivityUnionMergeVote,
        [RedPointFunction(FunctionType.Activity)]
        ActivityGvGLottery,
        [RedPointFunction(FunctionType.Activity)]
        ActivityGvGLotteryTicket,
        [RedPointFunction(FunctionType.Activity)]
        ActivityGvGLotteryTicketMulti,
        [RedPointFunction(FunctionType.Activity)]
        ActivityUnderpants,
        [RedPointFunction(FunctionType.Activity)]
        ActivityVisitPackStage,
        /// <summary>
        /// Pack and TaskPack have no attributes, although the members around them all point at
        /// FunctionType.Activity.
        /// </summary>
        Pack,
        TaskPack,
        [RedPointFunction(FunctionType.Activity)]
        ActivityFishingWeapon,
        [RedPointFunction(FunctionType.Activity)]
        ActivityFishingWeaponList,
        [RedPointFunction(FunctionType.Activity)]
        ActivityGuideReward,
        /// <summary>
        /// Town and Building share FunctionType.Town, and Tech, SoldierEquip, SoldierGift and
        /// Soldier reuse it further down.
        /// </summary>
        [RedPointFunction(FunctionType.Town)]
        Town,//王都
        [RedPointFunction(FunctionType.Town)]
        Building,//建筑队列
        [RedPointFunction(FunctionType.DailyTask)]
        DailyTask, //每日任务
        /// <summary>
        /// Character and the Hero members after it, up to HeroGachaCharacter, all use
        /// FunctionType.Character.
        /// </summary>
        [RedPointFunction(FunctionType.Character)]
        Character,//英雄角色
        [RedPointFunction(FunctionType.Character)]
        HeroFusion,//英雄角色-融合
        [RedPointFunction(FunctionType.Character)]
        HeroStar,//英雄角色-升星
        [RedPointFunction(FunctionType.Character)]
        HeroSkill,//英雄角色-技能
        [RedPointFunction(FunctionType.Character)]
        HeroUpgrade,//英雄角色-升级/突破
        [RedPointFunction(FunctionType.Character)]
        HeroTalentTrail,
        
        /// <summary>
        /// RedPointFinal, here and on every other member that carries it, is given
        /// ReadDataNextCanUse and always sits beside a RedPointFunction, never in place of it.
        /// </summary>
        [RedPointFunction(FunctionType.Character),RedPointFinal(typeof(ReadDataNextCanUse))]
        HeroUpgradeCharacter,//英雄角色-升级/突破 子-英雄

        [RedPointFunction(FunctionType.Character),RedPointFinal(typeof(ReadDataNextCanUse))]
        HeroUpgradeSkillCharacter,//英雄角色-升级/突破 子-英雄技能

        [RedPointFunction(FunctionType.Character)]
        HeroCommonLevelUpgrade,//英雄角色-调整等级

        [RedPointFunction(FunctionType.Character)]
        HeroGift,//英雄角色-好感
        
        [RedPointFunction(FunctionType.Character)]
        HeroGiftGive,//英雄角色-好感 送礼
        
        [RedPointFunction(FunctionType.Character)]
        HeroGiftFavor,//英雄角色-好感 好感度
        [RedPointFunction(FunctionType.Character)]
        HeroGiftTotalFavorAndStory,
        [RedPointFunction(FunctionType.Character)]
        HeroGiftTotalFavor,
        [RedPointFunction(FunctionType.Character)]
        HeroStory,

        [RedPointFunction(FunctionType.Character) , RedPointFinal(typeof(ReadDataNextCanUse))]
        HeroGiftCharacter,//英雄角色-好感 好感节点

        [RedPointFunction(FunctionType.Character)]
        HeroGacha,//英雄角色-扭蛋

        [RedPointFunction(FunctionType.Character),RedPointFinal(typeof(ReadDataNextCanUse))]
        HeroGachaCharacter,//英雄角色-扭蛋-英雄
        
        /// <summary>
        /// Despite the Hero name, FreeHeroSkillCount uses FunctionType.ActiveSkill rather than
        /// Character.
        /// </summary>
        [RedPointFunction(FunctionType.ActiveSkill)]
        FreeHeroSkillCount,//英雄角色-指挥官技能-免费领取红点
        
        //装修功能属于设计！ 但是按钮红点没有类型
        [RedPointFunction(FunctionType.Design)]
        Design,//装修/设计
        /// <summary>
        /// MysteryShop uses the RecordTimeType form of RedPointRead with Day, as do
        /// StarfishAcquirer, StarfishFisherman, ExclusiveRally and UnionWarehouseDonate.
        /// </summary>
        [RedPointFunction(FunctionType.MysteryShop), RedPointRead(RecordTimeType.Day)]
        MysteryShop,
        /// <summary>
        /// ShopItem is linked to FunctionType.Menu, while the Menu member further down has no
        /// attribute.
        /// </summary>
        [RedPointFunction(FunctionType.Menu)]
        ShopItem,
        [RedPointFunction(FunctionType.Design)]
        Furniture,
        [RedPointFunction(FunctionType.Chat)]
        Chat,
        [RedPointFunction(FunctionType.Union)]
        Union,

        [RedPointFunction(FunctionType.Union)]
        UnionImpeach,
        [RedPointFunction(FunctionType.Union)]
        UnionInvite,
        [RedPointFunction(FunctionType.Union)]
        UnionInviteGuild,
        [RedPointFunction(FunctionType.Union)]
        UnionHelp,
        [RedPointFunction(FunctionType.Union)]
        UnionApply,
        [RedPointFunction(FunctionType.Union)]
        UnionApplyGuild,
        [RedPointFunction(FunctionType.Union)]
        UnionApplyMember,
        [RedPointFunction(FunctionType.Union)]
        UnionRally,
        [RedPointFunction(FunctionType.Union)]
        UnionDonate,
        [RedPointFunction(FunctionType.Union)]
        UnionTrap,
        [RedPointFunction(FunctionType.Union)]
        UnionTrapReward,
        [RedPointFunction(FunctionType.Union)]
        UnionTechItem,
        [RedPointFunction(FunctionType.Union)]
        UnionTotalGift,
        [RedPointFunction(FunctionType.Union)]
        UnionShip,
        [RedPointFunction(FunctionType.Union)]
        UnionShipCreate,
        [RedPointFunction(FunctionType.Union)]
        UnionShipUpgrade,
        [RedPointFunction(FunctionType.Union)]
        UnionMpBoxReward,
        /// <summary>
        /// UnionGift and UnionGiftChest use FunctionType.GuildGift, unlike the Union members above
        /// them.
        /// </summary>
        [RedPointFunction(FunctionType.GuildGift)]
        UnionGift,
        [RedPointFunction(FunctionType.GuildGift)]
        UnionGiftChest,
        [RedPointFunction(FunctionType.Mail)]
        Mail,
        [RedPointFunction(FunctionType.Mail)]
        MailPersonal,
        [RedPointFunction(FunctionType.Mail)]
        MailSent,
        [RedPointFunction(FunctionType.Mail)]
        MailReport,
        [RedPointFunction(FunctionType.Mail)]
        MailUnion,
        [RedPointFunction(FunctionType.Mail)]
        MailSystem,
        [RedPointFunction(FunctionType.Mail)]
        MailWar,
        [RedPointFunction(FunctionType.Mail)]
        MailShip,
        [RedPointFunction(FunctionType.Intelligence)]
        Intelligence,
        /// <summary>
        /// CommandRoom, Warning and Troop have no attributes.
        /// </summary>
        CommandRoom,
        Warning,
        Troop,
        [RedPointFunction(FunctionType.Ledger)]
        Ledger,
        [RedPointFunction(FunctionType.WorldMap)]
        WorldBtn,

        [RedPointFunction(FunctionType.PrivateChat)]
        PrivateChat,

        [RedPointFunction(FunctionType.GloryRank)]
        GloryRankThumbsUp,

        Menu,

        /// <summary>
        /// Assistance is tied to FunctionType.Union without a Union prefix, as are the Pirate
        /// members later on.
        /// </summary>
        [RedPointFunction(FunctionType.Union)]
        Assistance,

        [RedPointFunction(FunctionType.Expand)]
        Expand,
        
        [RedPointFunction(FunctionType.WorldTrend)]
        WorldTrend,

        [RedPointFunction(FunctionType.WorldTrend)]
        DailyNews,

        [RedPointFunction(FunctionType.Like)]
        VisitedThumbsUp,

        [RedPointFunction(FunctionType.Vip)]
        Vip,
        /// <summary>
        /// StarfishAcquirer and StarfishFisherman carry only a read rule and no FunctionType link;
        /// ExclusiveRally is the same.
        /// </summary>
        [RedPointRead(RecordTimeType.Day)]
        StarfishAcquirer,
        [RedPointRead(RecordTimeType.Day)]
        StarfishFisherman,
        
        [RedPointFunction(FunctionType.BlackMarket)]
        BlackMarket,
        [RedPointFunction(FunctionType.BlackMarket)]
        BlackMarketBoxRound,
        /// <summary>
        /// BlackMarketDay and BlackMarketTimedRank add RedPointFinal, while BlackMarketBoxRound and
        /// BlackMarketTaskReward do not.
        /// </summary>
        [RedPointFunction(FunctionType.BlackMarket),RedPointFinal(typeof(ReadDataNextCanUse))]
        BlackMarketDay                  ,
        [RedPointFunction(FunctionType.BlackMarket)]
        BlackMarketTaskReward           ,
        [RedPointFunction(FunctionType.BlackMarket),RedPointFinal(typeof(ReadDataNextCanUse))]
        BlackMarketTimedRank            ,
        
        
        
        /// <summary>
        /// These Fishing members use FunctionType.Idle, unlike ActivityFishingWeapon and
        /// ActivityFishingWeaponList, which use Activity. Only FishingWeaponUpgrade adds
        /// RedPointFinal.
        /// </summary>
        [RedPointFunction(FunctionType.Idle)]
        Fishing,//钓鱼
        [RedPointFunction(FunctionType.Idle)]
        FishingReward,
        [RedPointFunction(FunctionType.Idle)]
        FishingWeapon,
        [RedPointFunction(FunctionType.Idle)]
        FishingWeaponList,
        [RedPointFunction(FunctionType.Idle), RedPointFinal(typeof(ReadDataNextCanUse))]
        FishingWeaponUpgrade,
        [RedPointFunction(FunctionType.Idle)]
        FishingGoalReward,
        [RedPointFunction(FunctionType.Idle)]
        FishingHeroReward,
        [RedPointRead(RecordTimeType.Day)]
        ExclusiveRally,
        
        /// <summary>
        /// The Recharge members are spread over four FunctionTypes: Recharge, GrowthFund,
        /// WeeklyCard and DailyPack.
        /// </summary>
        [RedPointFunction(FunctionType.Recharge)]
        Recharge,//充值
        [RedPointFunction(FunctionType.GrowthFund)]
        RechargeGrowthFund,//成长基金
        [RedPointFunction(FunctionType.WeeklyCard)]
        RechargeWeeklyCard,//周卡
        [RedPointFunction(FunctionType.DailyPack)]
        RechargeDaily,//日常礼包
        [RedPointFunction(FunctionType.Recharge)]
        RechargeWeekPreference,//每周特惠
        [RedPointFunction(FunctionType.ToDoList)]
        ToDoList,//行动指南
        /// <summary>
        /// Ship has no attribute, while ShipUpgradeView under it uses FunctionType.Ship together
        /// with RedPointFinal.
        /// </summary>
        Ship,
        [RedPointFunction(FunctionType.Ship),RedPointFinal(typeof(ReadDataNextCanUse))] 
        ShipUpgradeView,
        
        [RedPointFunction(FunctionType.Town)]
        Tech,//科技方向
        [RedPointFunction(FunctionType.Town)]
        SoldierEquip,
        [RedPointFunction(FunctionType.Town)]
        SoldierGift,
        [RedPointFunction(FunctionType.Town)]
        Soldier,
        
        /// <summary>
        /// Setting, CustomerService, BindAccount and TaskEntrance have no attributes.
        /// </summary>
        Setting,//设置
        CustomerService,//客服按钮
        BindAccount,//绑定账户
        TaskEntrance,// 每日任务
        
        [RedPointFunction(FunctionType.Arena)]
        Arena,//游侠竞技场
        [RedPointFunction(FunctionType.Arena)]
        ArenaChallenge,//游侠竞技场-挑战
        [RedPointFunction(FunctionType.DateEvent)]
        Date,
        [RedPointFunction(FunctionType.DateEvent)]
        DateFreeDraw,
        [RedPointFunction(FunctionType.DateEvent)]
        DateMemory,
        [RedPointFunction(FunctionType.Memory)]
        Memory,// 回忆
        [RedPointFunction(FunctionType.Memory)]
        MemoryPhoto,// 回忆-相片
        [RedPointFunction(FunctionType.Memory)]
        MemoryUpgrade,//回忆-升级
        [RedPointFunction(FunctionType.Memory)]
        MemoryUpgradeLevel,
        [RedPointFunction(FunctionType.Memory)]
        MemoryUpgradeStar,
        [RedPointFunction(FunctionType.Memory)]
        MemoryGroup, //回忆-组合
        /// <summary>
        /// MemorialCard has its own FunctionType, while the three members after it share
        /// MemorialCardPop.
        /// </summary>
        [RedPointFunction(FunctionType.MemorialCard)]
        MemorialCard,//纪念卡册
        [RedPointFunction(FunctionType.MemorialCardPop)]
        MemorialCardPop,
        [RedPointFunction(FunctionType.MemorialCardPop)]
        MemorialNewCard,
        [RedPointFunction(FunctionType.MemorialCardPop)]
        MemorialCanUpgrade,
        [RedPointFunction(FunctionType.SoldierEnhance)]
        SoldierEnhance,//士兵强化
        [RedPointFunction(FunctionType.Route)]
        Route,//航线规划
        [RedPointFunction(FunctionType.Union)]
        UnionFreeSpeedUp,
        [RedPointFunction(FunctionType.Union)]
        Pirate,      //海盗
        [RedPointFunction(FunctionType.Union)]
        PirateReward, //海盗战旗
        [RedPointFunction(FunctionType.Union)]
        PirateRewardLevelReward,
        [RedPointFunction(FunctionType.Union)]
        PirateRewardTaskReward,
        /// <summary>
        /// PirateOpen is the only member whose read rule uses RecordTimeType.Login.
        /// </summary>
        [RedPointFunction(FunctionType.Union),RedPointRead(RecordTimeType.Login)]
        PirateOpen,
        [RedPointFunction(FunctionType.Union)]
        UnionWarehouse,
        [RedPointFunction(FunctionType.Union),RedPointRead(RecordTimeType.Day)]
        UnionWarehouseDonate,
        /// <summary>
        /// PlayerSkin has no attribute. Skin, right after it, has only a RedPointRead with
        /// ReadDataNewID, the same rule PlayerTitle uses.
        /// </summary>
        PlayerSkin,
        [RedPointRead(typeof(ReadDataNewID))]
        Skin,//皮肤
        /// <summary>
        /// Of the ship members from ShipEquip to ShipEquipTask, only ShipPartWearView and
        /// ShipEquipItemView carry attributes.
        /// </summary>
        ShipEquip,//物资包
        [RedPointFunction(FunctionType.Ship),RedPointFinal(typeof(ReadDataNextCanUse))] 
        ShipPartWearView,
        ShipEquipItem,
        
        [RedPointFunction(FunctionType.Ship),RedPointFinal(typeof(ReadDataNextCanUse))] 
        ShipEquipItemView,//改成改装了
        ShipWarehouseTab,
        ShipEquipItemTab,
        ShipPart,
        ShipUpgrade,//战舰强化
        ShipCollect,//战舰收集
        ShipEquipTask,//战舰装备模块的升星任务
        /// <summary>
        /// ShipPack uses the Dynamic form of RedPointRead, as does MainBattleInfo further down.
        /// </summary>
        [RedPointFunction(FunctionType.Ship),RedPointRead(RecordTimeType.Dynamic)]
        ShipPack,
        /// <summary>
        /// HeroEquip and the three HeroEquip members after it have no attributes, unlike the
        /// earlier Hero members tied to Character.
        /// </summary>
        HeroEquip,
        HeroEquipUpgrade,
        HeroEquipPart,
        HeroEquipEnchant,
        [RedPointFunction(FunctionType.GemsShop)]
        GemsShop, //宝石商城
        [RedPointRead(typeof(ReadDataNewID))]
        PlayerTitle, //称号
        //编队新增
        [RedPointRead(typeof(ReadDataNewIDSave))]
        CityTroopEdit,

        // 主线问题面板
        [RedPointRead(RecordTimeType.Dynamic)]
        MainBattleInfo,

        /// <summary>
        /// ShipStarTask and ShipStarLevelUpgrade use ShipPartsModification, and ShipSkillUpgrade
        /// uses ShipSkill; none of them uses FunctionType.Ship.
        /// </summary>
        [RedPointFunction(FunctionType.ShipPartsModification)]
        ShipStarTask,
        [RedPointFunction(FunctionType.ShipPartsModification)]
        ShipStarLevelUpgrade,

        [RedPointFunction(FunctionType.ShipSkill)]
        ShipSkillUpgrade,
        /// <summary>
        /// IntelligenceAutocompleteRewards has no attribute, unlike Intelligence, which uses
        /// FunctionType.Intelligence.
        /// </summary>
        IntelligenceAutocompleteRewards,
        // 红点未阅读公告
        [RedPointRead(typeof(ReadDataUnReadID))]
        Announcement,
        [RedPointFunction(FunctionType.HeroStickers)]
        HeroStickers,
        [RedPointFunction(FunctionType.HeroStickers)]
        HeroStickerUnlock,
        [RedPointFunction(FunctionType.HeroStickers)]
        HeroStickerHeroUnlock,
        [RedPointFunction(FunctionType.HeroStickers)]
        HeroStickerPoints,
        /// <summary>
        /// HeroSkillReciprocalTreaty and ExpdTp, the last two members, have no attributes. Members
        /// appended after ExpdTp leave every existing integer value unchanged.
        /// </summary>
        HeroSkillReciprocalTreaty,
        ExpdTp,
    }

    /// <summary>
    /// RedTimingData is a value type, so assigning or passing it copies both fields, and changing
    /// the copy leaves the original as it was. Its default is None with timing 0.
    /// </summary>
    public struct RedTimingData
    {
        public RedPointType redPointType;
        /// <summary>
        /// timing is a plain long with no range check, so zero and negative values are kept as
        /// given.
        /// </summary>
        public long timing;
    }
}
