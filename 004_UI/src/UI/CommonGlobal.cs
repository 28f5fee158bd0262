using UnityEngine;
namespace UI{
    /**
     * 切换页签动画。
     */
    internal interface ITabAnimation
    {
        /// <summary>
        /// PlayReverst is the method name as declared, and implementers must match that spelling.
        /// </summary>
        void PlayForward();
        void PlayReverst();
        void ResetToEnd();
        void ResetToBegin();
    }

    public enum ChangeTipType
    {
        Cap = 0,
        Building = 1,
    }

    public enum ButtonColorEnum
    {
        None = 0,
        Blue = 1,
        Disabled = 2,
        Purple = 3,
        Green = 4,
        Red = 5,
        Yellow = 6,
    }

    public enum AmountShowType
    {
        None = 0, // 仅文本
        Color = 1,
        ColorByBag = 2, // 仅背包持有的颜色
        ColorAndBag = 3, // 需求与背包都有颜色
        Original = None,
        Normal = None,
    }
    
    /// <summary>
    /// 商品弹出类型 
    /// 目前使用传入方式是 以String类型传入 UIManager.PopupItem1()
    /// </summary>
    public enum ItemPopType
    {
        Shop = 0,
        ExchangeActivity = 1,
        ExchangeHeroPieceActivity = 2,
    }

    public enum BubbleType
    {
	    /// <summary>
	    /// Only Skill has an explicit value, 0; the members after it count up from there.
	    /// </summary>
	    Skill = 0,
        SkillWithoutUp,
        Buff,
        ActivityInvade,
        LimitBuff
    }

    public enum BuildingBubbleType
    {
        None = 0,
        UnionHelpRequet = 1, // 公会帮助消息
        CureSoldier = 2, // 士兵治疗
        SoldierRecruitIdle = 3, // 士兵征募－空闲
        SoldierRecruitFinished = 4, // 士兵征募－完成待收取
        ResearchIdle = 5,//科研空闲
        MichelinDailyReward = 6,//米其林每日奖励
    }

    /// <summary>
    /// Members move in order from not yet reached, to claimable, to claimed.
    /// </summary>
    public enum RewardState
    {
        NotAvailable,   // 未达成
        Available,      // 可领取
        Claimed         // 已领取
    }

    /// <summary>
    /// Values start at 1, and values 5 to 7 are totals rather than individual hits.
    /// </summary>
    public enum DamageType
    {
        Normal = 1,    //普攻
        Recovery = 2, //受击回复
        Skill = 3,    //技能
        Collider = 4, //陷阱碰撞
        TotalDamage = 5,//总伤害
        Attack = 6,//总攻击
        Defense = 7,//总防御
        Fishing = 8, //钓鱼
    }

    /// <summary>
    /// Directions go clockwise starting from Right at 1.
    /// </summary>
    public enum GuideArrowDir
    {
        Right = 1,
        Top = 2,
        Left = 3,
        Bottom = 4
    }
    
    public enum GvGDeployUnitType
    {
        MEMBER,     // 成员
        FLAGSHIP,   // 旗舰
    }
    
    public enum TeleportFunctionType
    {
        Teleport,       // 传送阵
        Building,       // 行动阵
        TeleportShip    // 公会传送船
    }
    
    public enum UIEmojiTab
    {
        Emoji = 0,
        Gif
    }
    
    // 行会可见/不可见的UI类型
    public enum LocationUIType
    {
        City,
        UnionShip,
        UnionExpdBuilding
    }

    public enum MainRankType
    {
        Wonder,
        Warning,
    }

    /// <summary>
    /// Side constants use ints 1 to 3, with MIDDLE as 3.
    /// </summary>
    public static class RoleSide
    {
        public const int LEFT = 1;
        public const int RIGHT = 2;
        public const int MIDDLE = 3;
    }

    /// <summary>
    /// Low is 0 and is the default order.
    /// </summary>
    public enum ShowOrder
    {
        Low,//低
        Mid,//中
        High,//高
    }
    
    /// <summary>
    /// Values start at 1, and the four extra slots are 3 to 6.
    /// </summary>
    public enum HeroSkillSlot
    {
        MainSkill = 1,
        ViceSkill = 2,
        SlotSkill1 = 3,
        SlotSkill2 = 4,
        SlotSkill3 = 5,
        SlotSkill4 = 6,
    }

    public enum HeroPieceObtainType
    {
        Gacha,
        Exchange,
    }
    
    public enum SkillShowType
    {
        Normal,			// 一般技能
        HitRecovery,	// 受击回复
        Defense,		// 防护
        HarmImmunity,	// 免疫
        Counterattack	// 反击
    }

    public enum SliderBubbleUnlockType
    {
        building = 1,
        function = 2,
    }

    public enum IdleGainPowerType
    {
        Gacha,          // 抽卡，高级祈愿
        EnhanceHero,    // 强化
    }

    public enum LeftPartItemType
    {
        HomeActiveGroup, // 主界面左侧活动组
        HomeActiveItem,
        GuildTrapItem,
        WonderItem,
        MapScheduleItem,
        GiftItem,
        ActivityItem,
        BlackMarketItem,
        WeekCardItem,
        ActivityChainPackItem,
        ChainPackItem,
        GroupActivityItem,
        PageGiftItem,
    }

    public enum LogType
    {
        None, // UIAllianceLogData's default; the code gives no values
        UnionLog,
        GvG,
    }

    public enum MailEditType {
        Union = 0,
        Personal = 1,
    }

    /// <summary>
    /// Hero groups of the role screen by soldier type, as SoldierConst.SoldierType numbers them
    /// (marksman the shooter, infantry the fighter, lancer the remaining hunter); the default group,
    /// heroes not owned, follows the last.
    /// </summary>
    public enum Soldier
    {
        SOLDIER_LANCER = GameCommon.Const.SoldierConst.SoldierType.Hunter,
        SOLDIER_MARKSMAN = GameCommon.Const.SoldierConst.SoldierType.Shooter,
        SOLDIER_INFANTRY = GameCommon.Const.SoldierConst.SoldierType.Fighter,
        SOLDIER_DEFAULT = SOLDIER_INFANTRY + 1,
    }

    /// <summary>
    /// Reward entry kinds for ItemUnitView.RefreshByTypIDVal, as EndowHelper numbers them.
    /// </summary>
    public enum RewardType
    {
        RewardBlueprints = 2, // EndowHelper.REWARD_ITEM_TYPE_BLUEPRINT
    }

    /// <summary>
    /// Hero pack recommendation kinds (CPackRecommend's TriggerType) for UIHeroPackRecommend.Show.
    /// The other screens pass 1, 2, 3 and 5; the code gives Scout no value, so it follows the last.
    /// </summary>
    public enum ECanSeekRevengeType
    {
        Scout = 6,
    }
}
