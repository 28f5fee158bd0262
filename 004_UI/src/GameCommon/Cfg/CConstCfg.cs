using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using scg = global::System.Collections.Generic;
namespace GameCommon.Cfg {
  /// <summary>
  /// 配置处理系统（ProtoGen自动生成）
  /// 游戏常数表
  /// </summary>
  public sealed partial class CConstCfg : ConstBase<CConstCfg>, ICfgBase, ICfgProtoBase {

    /// <summary>
    /// Project-relative path of the serialized table this class represents. Keep it in step with
    /// FileName: the last segment here must equal FileName, or lookups by path and lookups by name
    /// will resolve to different files.
    /// </summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/ConstCfg.bytes";

    /// <summary>
    /// Bare file name of the same asset as AssetPath. Change both together.
    /// </summary>
    public const string FileName = "ConstCfg.bytes";

    /// <summary>
    /// Static slot for a single instance of this table, separate from whatever the
    /// ConstBase&lt;CConstCfg&gt; base keeps. Every property is get-only, so an instance's values
    /// are fixed once it is constructed. Reloading means building a new instance and putting it
    /// here, not changing the existing one.
    /// </summary>
    private static CConstCfg sInstance;

    /// <summary>
    /// 工匠产品掉落价格加成万分比列表（玩家+NPC）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> CraftUncommonOdds { get; }

    /// <summary>
    /// 商品价格加成万分比（千分比）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<float> ItemPriceMult { get; }

    /// <summary>
    /// 商品显示战力加成万分比
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<float> ItemPowerMult { get; }

    /// <summary>
    /// 商品促销战力加成万分比
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<float> ItemGiftPowerMult { get; }

    /// <summary>
    /// 商品显示经验加成万分比
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<float> ItemXpMult { get; }

    /// <summary>
    /// 顾客最大排队数
    /// </summary>
    public int CustomerQueueMax { get; }

    /// <summary>
    /// 顾客入店频率
    /// </summary>
    public long CustomerEnterFrequency { get; }

    /// <summary>
    /// 可制造产品顾客概率千分比
    /// </summary>
    public float CustomerManufacturableProbability { get; }

    ///<summary>
    /// 缺少资源红色字
    ///</summary>
    public string CraftLackTxtRedColor { get; }

    /// <summary>
    /// 评价收入比例
    /// </summary>
    public float SellGossipSuccessProbability { get; }

    /// <summary>
    /// 顾客打折
    /// </summary>
    public float SellDiscountPrice { get; }

    /// <summary>
    /// 顾客涨价
    /// </summary>
    public float SellIncreasePrice { get; }

    /// <summary>
    /// 建筑快速升级费用时间-L1
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<long> FurnitureQuickUpgradeTime { get; }

    /// <summary>
    /// 建筑快速升级费用钻石-L2
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> FurnitureQuickUpgradeGems { get; }

    /// <summary>
    /// 品质对应的颜色编号
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> GoodsQualityColourCode {
      // Get-only auto-property, so the list can be assigned only during construction. Through
      // IReadOnlyList callers cannot add or remove entries. The ClientOnly attribute marks this
      // field as used by the client only, so server-side logic must not depend on it. Entries are
      // colour code strings; the summary says each is indexed by goods quality.
      get;
    }

    /// <summary>
    /// 货物navkey
    /// </summary>
    public string AllClassKey { get; }

    /// <summary>
    /// 标签icon图标
    /// </summary>
    public string AllClassIcon { get; }

    /// <summary>
    /// 初始资源
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> InitialResources { get; }

    /// <summary>
    /// 工匠快速加速费用时间-L1
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<long> CraftSpeedUpTime { get; }

    /// <summary>
    /// 工匠快速加速费用钻石-L2
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> CraftSpeedUpGems { get; }

    /// <summary>
    /// 顾客从入口至商店的移动时间
    /// </summary>
    public long VisitorMoveTime { get; }

    /// <summary>
    /// 商店快速扩建费用时间-L1
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<long> ExpandQuickUpgradeTime { get; }

    /// <summary>
    /// 商店快速扩建费用钻石-L2
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ExpandQuickUpgradeGems { get; }

    /// <summary>
    /// 话术特效UI持续时间
    /// </summary>
    public float UIMaskClickTime { get; }

    /// <summary>
    /// 神秘商店2个刷新时间
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> SecretShopRefreshTime { get; }

    /// <summary>
    /// 神秘商店2个刷新时间的对应权重
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> SecretShopRefreshDiscount { get; }

    /// <summary>
    /// 神秘商店2个刷新时间的对应权重
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> SecretShopRefreshDiscountWeight { get; }

    /// <summary>
    /// 限时体力上限
    /// </summary>
    public int SecretShopRefreshEnergyTemp { get; }

    /// <summary>
    /// 体力恢复1点体力时间（限时）
    /// </summary>
    public int SecretShopRefreshEnergyRecover { get; }

    /// <summary>
    /// 成就里程碑奖励外显编号
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> AchieveMilestoneAward { get; }

    /// <summary>
    /// 男爵
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> HeroQualityColourCode {
      // Get-only and ClientOnly, like GoodsQualityColourCode. It holds colour code strings for
      // heroes. Its summary text is the same as ItemQualityColourCode's, so go by the property
      // name rather than the summary to tell them apart.
      get;
    }

    /// <summary>
    /// 男爵
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> ItemQualityColourCode {
      // Get-only and ClientOnly list of colour code strings for items. It is a separate list from
      // GoodsQualityColourCode and HeroQualityColourCode. Changing one list does not change the
      // others, even where their entries line up.
      get;
    }

    /// <summary>
    /// 皮肤
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> SkinQualityColourCode {
      // Get-only and ClientOnly list of colour code strings for skins. It is set only at
      // construction, like the other quality colour lists, so a new value needs a new table
      // instance.
      get;
    }

    /// <summary>
    /// 新手引导完成制造蛋糕后跳转的时间
    /// </summary>
    public int GuideFirstCraftTime { get; }

    /// <summary>
    /// 按品质逐级解锁礼包
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int NewBPTipsTime { get; }

    /// <summary>
    /// 到访的家具起始id
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> VisitFurnitureType { get; }

    /// <summary>
    /// 顾客访问其他店铺时出现家具装饰的概率
    /// </summary>
    public int VisitFurnitureProbability { get; }

    /// <summary>
    /// 访问店铺中单次出现的家具数量上限
    /// </summary>
    public int VisitFurnitureNum { get; }

    /// <summary>
    /// 家具购买物品类型
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> VisitFurnitureBuyItemType { get; }

    /// <summary>
    /// 顾客刷新周期，长期未购物的同名顾客出现几率会随周期增加
    /// </summary>
    public int CustomerToRefreshCycle { get; }

    /// <summary>
    /// 顾客刷新间隔，每经过配置小时，会增加顾客几率
    /// </summary>
    public int CustomerToRefreshInterval { get; }

    /// <summary>
    /// 顾客刷新概率增加系数
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<float> CustomerToRefreshProbability { get; }

    /// <summary>
    /// 顾客访问店铺概率
    /// </summary>
    public float CustomerVisitShopProbability { get; }

    /// <summary>
    /// 英雄卡池光
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> HeroLotteryQualityFlare { get; }

    /// <summary>
    /// 英雄天赋等级图标
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> HeroLotteryQualityIcon { get; }

    /// <summary>
    /// 顾客当前概率增加比例
    /// </summary>
    public float CustomerProbabilityGain { get; }

    /// <summary>
    /// 顾客提高到访概率（万分比）
    /// </summary>
    public float CustomerVisitShopGain { get; }

    /// <summary>
    /// 顾客多次不买东西紫色概率变为橙色（千分比）
    /// </summary>
    public float CustomerNotShoppingProbability { get; }

    /// <summary>
    /// 顾客连续未买东西几次
    /// </summary>
    public int CustomerNotShoppingNum { get; }

    /// <summary>
    /// 底图颜色RGBA
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> HeroQualityBackGround { get; }

    /// <summary>
    /// 单个物品最多可使用数量
    /// </summary>
    public int ItemUseCountMaxLimit { get; }

    /// <summary>
    /// 顾客与事件冷却
    /// </summary>
    public long SpecialEventQueueCD { get; }

    /// <summary>
    /// 顾客与事件等待上限
    /// </summary>
    public long SpecialEventQueueLife { get; }

    /// <summary>
    /// 创建联盟所需金币数量
    /// </summary>
    public int CreateUnionCostCoin { get; }

    /// <summary>
    /// 联盟改名消耗钻石
    /// </summary>
    public int UnionChangeNameDiamonds { get; }

    /// <summary>
    /// 联盟修改联盟缩写名称花费(砖石接口)
    /// </summary>
    public int UnionChangeFlagDiamonds { get; }

    /// <summary>
    /// 联盟聊天CD
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public float ChatCDTimesAlliance { get; }

    /// <summary>
    /// 自由传送道具id
    /// </summary>
    public int FreedomTeleportItemID { get; }

    /// <summary>
    /// 自由传送钻石数量
    /// </summary>
    public int FreedomTeleportDiamond { get; }

    /// <summary>
    /// 定点恢复传送，旗舰道具ID
    /// </summary>
    public int FlagShipTeleportItemID { get; }

    /// <summary>
    /// 定点恢复传送，联盟道具ID
    /// </summary>
    public int GuildTeleportItemID { get; }

    /// <summary>
    /// 随机恢复道具ID
    /// </summary>
    public int RandomTeleportItemID { get; }

    /// <summary>
    /// 创建联盟开启招募需要消耗钻石
    /// </summary>
    public int UnionOpenRecruitGems { get; }

    /// <summary>
    /// 留言板发言使用的钻石数
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int UnionBoardGems { get; }

    /// <summary>
    /// 留言板发言CD
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int UnionBoardCDTimes { get; }

    /// <summary>
    /// 排行榜上显示的玩家人数
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int WonderRankMaxShowCount { get; }

    /// <summary>
    /// 改名消耗钻石数量
    /// </summary>
    public int ChangeNameGems { get; }

    /// <summary>
    /// 发送相同内容邮件冷却期(秒)
    /// </summary>
    public int SameMailSendCD { get; }

    /// <summary>
    /// 基础伤害比例浮动参数
    /// </summary>
    public int BattleBasicDmgRate { get; }

    /// <summary>
    /// 战斗保底比例参数
    /// </summary>
    public int BattleMinGuaranteeRate { get; }

    /// <summary>
    /// 受击结果最小值（万分比）
    /// </summary>
    public int BattleDmgTakenPctMin { get; }

    /// <summary>
    /// Boss对攻击方的总伤害倍率
    /// </summary>
    public int BattleBossDmgMulti { get; }

    /// <summary>
    /// 服务器重置排行榜的时间间隔（天）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> VisitCustomerItem { get; }

    /// <summary>
    /// 改名CD(秒)
    /// </summary>
    public long ChangeNameCD { get; }

    /// <summary>
    /// 改名长度限制, 长度，渠道，备用
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ChangeNameLengthLimit { get; }

    /// <summary>
    /// 默认展示头像
    /// </summary>
    public int PlayerAvatarDefault { get; }

    /// <summary>
    /// 默认玩家头像
    /// </summary>
    public int PlayerAvatarFrameDefault { get; }

    /// <summary>
    /// 地图觉醒蛋冷却时间（秒）
    /// </summary>
    public int WonderOccupyCD { get; }

    /// <summary>
    /// 联盟内被邀请者每天收到邀请信息的条数
    /// </summary>
    public int UnionInviteRefreshNum { get; }

    /// <summary>
    /// 高优先度地块出生概率
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<float> HQPriorityBornArea { get; }

    /// <summary>
    /// 怪物采集采矿战报
    /// </summary>
    public int MailBattleReportCreeps { get; }

    /// <summary>
    /// BOSS战战报
    /// </summary>
    public int MailBattleReportBoss { get; }

    /// <summary>
    /// 地图事件战报
    /// </summary>
    public int MailBattleReportExplore { get; }

    /// <summary>
    /// 战报发送给防守方
    /// </summary>
    public int MailBattleReportPVPSolo { get; }

    /// <summary>
    /// 入盟申请限制开放对应玩家等级
    /// </summary>
    public int UnionApplyLimitMaxLevel { get; }

    /// <summary>
    /// 资源恢复每分钟消耗钻石数
    /// </summary>
    public float RecoveryDiamondPerMinute { get; }

    /// <summary>
    /// 招募队伍招募每分钟消耗钻石数
    /// </summary>
    public float RecruitDiamondPerMinute { get; }

    /// <summary>
    /// 资源恢复每分钟消耗钻石数
    /// </summary>
    public float BuildingLevelupDiamondPerMinute { get; }

    /// <summary>
    /// 制作速度道具每分钟加速
    /// </summary>
    public float ManufactDiamondPerMinute { get; }

    /// <summary>
    /// 科技速度道具每分钟加速
    /// </summary>
    public float ResearchDiamondPerMinute { get; }

    /// <summary>
    /// 血量恢复，万分比
    /// </summary>
    public int HomecityHP { get; }

    /// <summary>
    /// 血量恢复时间间隔
    /// </summary>
    public long HomecityHPRecoverTime { get; }

    /// <summary>
    /// 血量恢复，万分比
    /// </summary>
    public int HomecityHPRecoverCost { get; }

    /// <summary>
    /// 新手玩家免战保护等级上限
    /// </summary>
    public int PlayerProtectLevel { get; }

    /// <summary>
    /// 战败免战
    /// </summary>
    public long DefeatedProtectTime { get; }

    /// <summary>
    /// 英雄士气恢复时间间隔
    /// </summary>
    public int HeroRecoverIntervalTime { get; }

    /// <summary>
    /// 觉醒世界BOSS抄袭章节类型，胜利、全场累计、全场最高、全场最低、胜利可抄袭、全场累计可抄袭
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<int> ActvWonderBossChest { get; }

    /// <summary>
    /// 英雄列表未拥有颜色
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string HeroListNotOwnedColor { get; }

    /// <summary>
    /// 跑马灯消息等待关闭时间
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public long MarqueeRuntipsWaitTime { get; }

    /// <summary>
    /// 士兵编队容量
    /// </summary>
    public int BaseTroopSoldierCap { get; }

    /// <summary>
    /// 巨兽对话的头像
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string GeneralHeadImg { get; }

    /// <summary>
    /// 可以超买自动普通湖探的次数
    /// </summary>
    public int IntelligenceTaskNumBuyMax { get; }

    /// <summary>
    /// 探险采矿游戏立即完成的转换系数
    /// </summary>
    public int ExploreSheepUpGemsCoefficient { get; }

    /// <summary>
    /// 巨兽占据区域和许愿池的扩大绑定系数
    /// </summary>
    public float IntelligenceMonsterOccupyRadiusValue { get; }

    /// <summary>
    /// 不可点击的销售按钮颜色
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string SaleBtnUnclickableColor { get; }

    /// <summary>
    /// 联盟帮助降低时间
    /// </summary>
    public long GuildHelpReduceTime { get; }

    /// <summary>
    /// 联盟帮助次数限制
    /// </summary>
    public int GuildHelpCountLimit { get; }

    /// <summary>
    /// bossy轴角度
    /// </summary>
    public int BossYaxisAngle { get; }

    /// <summary>
    /// pvp胜利获得奖励箱子数量
    /// </summary>
    public int PVPDefeatedAwardCount { get; }

    /// <summary>
    /// pvp胜利获得奖励箱子特殊数量
    /// </summary>
    public int PVPDefeatedSpecialAwardCount { get; }

    /// <summary>
    /// 侦查消耗银币数量
    /// </summary>
    public int ScoutCostGoldCount { get; }

    /// <summary>
    /// syn团战掠夺资源上限
    /// </summary>
    public int PVPCoinPlunderPercent { get; }

    /// <summary>
    /// 侦查成功后的保留时间（秒）
    /// </summary>
    public long PVPScoutKeepTime { get; }

    /// <summary>
    /// 联系我们
    /// </summary>
    public string HttpDiscord { get; }

    /// <summary>
    /// 经营数据变化显示时间
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<float> FurnitureResourceShowChanges { get; }

    /// <summary>
    /// iGame莫名邮件
    /// </summary>
    public int MailTemplateiGame { get; }

    /// <summary>
    /// 联盟帮助奖励（金币+联盟贡献+怪物掉落）
    /// </summary>
    public int GuildHelpContribution { get; }

    /// <summary>
    /// 联盟帮助单次获得金币上下限
    /// </summary>
    public int GuildHelpSilverCoinLimit { get; }

    /// <summary>
    /// 联盟贡献周榜激活条件（管理）
    /// </summary>
    public int GuildWeeklyRewardActivateCondition1 { get; }

    /// <summary>
    /// 联盟贡献周榜激活条件（周一2点后）
    /// </summary>
    public int GuildWeeklyRewardActivateCondition2 { get; }

    /// <summary>
    /// 联盟贡献日榜激活条件（管理）
    /// </summary>
    public int GuildDailyRewardActivateCondition1 { get; }

    /// <summary>
    /// 联盟贡献日榜激活条件（2点后）
    /// </summary>
    public int GuildDailyRewardActivateCondition2 { get; }

    /// <summary>
    /// 联盟帮助引导
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int GuildHelpIntrodution { get; }

    /// <summary>
    /// 玩家默认展示英雄
    /// </summary>
    public int PlayerDefaultHeroDisplay { get; }

    /// <summary>
    /// 一键召回旗舰和目标资源点的道具
    /// </summary>
    public int MapTroopRecallItem { get; }

    /// <summary>
    /// 按类型对目标资源点加速的道具
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> MapTroopSpeedupItem { get; }

    /// <summary>
    /// 对自己的旗舰进行无损加速的道具（资源点不加速）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> MapFlagShipSpeedupItem { get; }

    /// <summary>
    /// 晶矿行军中的探险损失比例
    /// </summary>
    public float ExploreWarResourceLossPer { get; }

    /// <summary>
    /// 留言赞成一次奖励的金币
    /// </summary>
    public int RankUpvoteRewardCoins { get; }

    /// <summary>
    /// 发呆每分钟点击出击速度
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> IdleTapSpeed { get; }

    /// <summary>
    /// 发呆时间下限
    /// </summary>
    public long IdleTimeDownLimit { get; }

    /// <summary>
    /// 发呆时间的上限
    /// </summary>
    public long IdleTimeUpLimit { get; }

    /// <summary>
    /// 发呆时候英雄攻击系数
    /// </summary>
    public int IdleHeroAtkFactor { get; }

    /// <summary>
    /// 联盟科研解锁资源类别
    /// </summary>
    public float GuildTechSuggestAwardRatio { get; }

    /// <summary>
    /// 联盟钻石捐赠初始剩余次数
    /// </summary>
    public int GuildDiamondDonateInitialTimes { get; }

    /// <summary>
    /// 联盟钻石捐赠勋章上限
    /// </summary>
    public int GuildDiamondDonateAppreciation { get; }

    /// <summary>
    /// 联盟金币捐赠恢复时间
    /// </summary>
    public long GuildGoldDonateRecoverTime { get; }

    /// <summary>
    /// 联盟金币捐赠次数上限
    /// </summary>
    public int GuildGoldDonateDefaultTimes { get; }

    /// <summary>
    /// 聚集目标初始星数
    /// </summary>
    public int RallyPlayerNumDefault { get; }

    /// <summary>
    /// 聚集目标初始数兵量(频率的分子)
    /// </summary>
    public int RallySoldierNumDefault { get; }

    /// <summary>
    /// 聚集等待时间选项
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<long> RallyWaitTimeList { get; }

    /// <summary>
    /// 自动跟随选择时间
    /// </summary>
    public long RallyAutoJoinTime { get; }

    /// <summary>
    /// 自动跟随聚集停留时间
    /// </summary>
    public long RallyAutoJoinDelay { get; }

    /// <summary>
    /// 推荐自动跟随的人数限制
    /// </summary>
    public int RallyRecommendPlayerNum { get; }

    /// <summary>
    /// 聚集奖励上限
    /// </summary>
    public int RallyRewardLimit { get; }

    /// <summary>
    /// 发呆展示时间下限
    /// </summary>
    public long IdleShowTimeDownLimit { get; }

    /// <summary>
    /// 发呆展示时间上限
    /// </summary>
    public long IdleShowTimeUpLimit { get; }

    /// <summary>
    /// 评价改变参数
    /// </summary>
    public float SellGossipChangeParameter { get; }

    /// <summary>
    /// 瞬间加速超时门限（超过该门限联盟加速次数）
    /// </summary>
    public long SpeedupOvertimeThreshold { get; }

    /// <summary>
    /// 联盟礼物出击阶段最大可领取数量
    /// </summary>
    public int GuildGiftMaxClaimCount { get; }

    /// <summary>
    /// 联盟科技暴击出现几倍机率
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> GuildTechCritMultiple { get; }

    /// <summary>
    /// 联盟科技暴击倍数组权重
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> GuildTechCritWeight { get; }

    /// <summary>
    /// 兵种类型图标
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> SoldierTypeIcon { get; }

    /// <summary>
    /// 技能槽数量
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> SkillSlotNum { get; }

    /// <summary>
    /// 技能槽解锁条件(士兵数)
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> SkillSlotUnlock { get; }

    /// <summary>
    /// 编队招募满每页要展示的数量
    /// </summary>
    public int TroopItemCount { get; }

    /// <summary>
    /// 取消研究士兵返还资源比
    /// </summary>
    public int ResearchCancelRetunRate { get; }

    /// <summary>
    /// 取消招募士兵返还资源比
    /// </summary>
    public int RecruitCancelRetunRate { get; }

    /// <summary>
    /// 地图探索侦查消耗银币数量
    /// </summary>
    public int ExploreScoutCostGoldCount { get; }

    /// <summary>
    /// 聚集邀请CD
    /// </summary>
    public long RallyInviteCD { get; }

    /// <summary>
    /// 玩家最少可自定义的倍数
    /// </summary>
    public int StarfishMaxPriceMultipleLeastNum { get; }

    /// <summary>
    /// 玩家最多可自定义的倍数
    /// </summary>
    public int StarfishMaxPriceMultipleMostNum { get; }

    /// <summary>
    /// 发售倍数区间低于某个值时的参数A
    /// </summary>
    public float StarfishMaxPriceMultipleParameterA { get; }

    /// <summary>
    /// 发售倍数区间高于某个值时的参数B
    /// </summary>
    public float StarfishMaxPriceMultipleParameterB { get; }

    /// <summary>
    /// 区分某个值时的区间
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> StarfishMaxPriceMultipleInterval { get; }

    /// <summary>
    /// 每次可点赞送的礼物个数
    /// </summary>
    public int LikeGiftNumMax { get; }

    /// <summary>
    /// 收到改名发放的钻石礼物后告知对方信息所用邮件
    /// </summary>
    public int BeingLikeGiftMailID { get; }

    /// <summary>
    /// 点赞每日第一个点赞玩家时的能量系数
    /// </summary>
    public float LikeEnergyEveryDayFirstParameter { get; }

    /// <summary>
    /// 点赞玩家信息时间间隔
    /// </summary>
    public long LikeInformationValidityPeriod { get; }

    /// <summary>
    /// 每次点赞同时展示的玩家信息条数
    /// </summary>
    public int LikeInformationNumMax { get; }

    /// <summary>
    /// 每次访问到的玩家个数
    /// </summary>
    public int LikeVisitNumMax { get; }

    /// <summary>
    /// 每日获得领取点赞礼物玩家数量上限
    /// </summary>
    public int LikeVisitGiftNumMax { get; }

    /// <summary>
    /// 每日获得送出点赞礼物玩家数量上限
    /// </summary>
    public int LikeEveryDayPeopleMax { get; }

    /// <summary>
    /// 点赞高度信息展示时间
    /// </summary>
    public long WorldTrendPreviewTime { get; }

    /// <summary>
    /// vip经验道具ID及其经验值
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> VipExpItem { get; }

    /// <summary>
    /// vip激活需要的指定道具ID及其数量
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> VipActivateItem { get; }

    /// <summary>
    /// 黑市鉴定价钱
    /// </summary>
    public int BlackMarketIdentificationPrice { get; }

    /// <summary>
    /// 黑市鉴定数量
    /// </summary>
    public int BlackMarketIdentificationNum { get; }

    /// <summary>
    /// 黑市鉴定X个需钻石
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> BlackMarketIdentificationNumPrice { get; }

    /// <summary>
    /// 黑市鉴定必定识破
    /// </summary>
    public int BlackMarketIdentificationAccuracy { get; }

    /// <summary>
    /// 黑市福利
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> BlackMarketStarWelfare { get; }

    /// <summary>
    /// 神秘盒子1钻石
    /// </summary>
    public int BlackMarketBoxPrice { get; }

    /// <summary>
    /// 单次交易中最多购买的神秘盒子数量
    /// </summary>
    public int BlackMarketBoxPriceNumMax { get; }

    /// <summary>
    /// 神秘货源1钻石
    /// </summary>
    public int BlackMarketItemPrice { get; }

    /// <summary>
    /// 黑市，【标准购物车，标记购物车，快捷购物车】图标依次排序
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> BlackMarketIconDefault { get; }

    /// <summary>
    /// 赞成能量值计算参数
    /// </summary>
    public int LikeEnergyParameter { get; }

    /// <summary>
    /// 限时排行榜历史记录保留的时间
    /// </summary>
    public long BlackMarketRankHistoryRecordTime { get; }

    /// <summary>
    /// 购物车农夫出现的几率
    /// </summary>
    public int StarfishSellNumMax { get; }

    /// <summary>
    /// UI中最多购买几个货物
    /// </summary>
    public int StarfishUIBuyNumMax { get; }

    /// <summary>
    /// 曲速船耐久为0时使用的道具ID
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ShipNormalRepairItem { get; }

    /// <summary>
    /// 曲速船耐久修改扣除等级
    /// </summary>
    public int ShipModifyLevelReduce { get; }

    /// <summary>
    /// 曲速船耐久正常归0扣除等级
    /// </summary>
    public int ShipNormalRepairLevelReduce { get; }

    /// <summary>
    /// 曲速船强化失败返还ID和数量
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ShipEnhanceFailedCompensate { get; }

    /// <summary>
    /// 联盟记录可存储量
    /// </summary>
    public int ShipAccount { get; }

    /// <summary>
    /// 海星售卖点NPC
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string StarfishSellNPC { get; }

    /// <summary>
    /// 海星收购点NPC
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string StarfishBuyNPC { get; }

    /// <summary>
    /// 海星曲速船模型预设名称
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string ShipModel { get; }

    /// <summary>
    /// 专属设计师单天补偿的总个数
    /// </summary>
    public int PersonalizeAvatarReimburseOneDay { get; }

    /// <summary>
    /// 专属设计师一次性补偿的总个数
    /// </summary>
    public int PersonalizeAvatarReimburseMax { get; }

    /// <summary>
    /// 曲速船一次性补偿的总个数
    /// </summary>
    public int ShipSkinReimburseOneDay { get; }

    /// <summary>
    /// 曲速船皮肤一次性补偿的总个数
    /// </summary>
    public int ShipSkinReimburseMax { get; }

    /// <summary>
    /// 曲速船恢复时间间隔
    /// </summary>
    public int ShipTemporary { get; }

    /// <summary>
    /// 联盟机关周期
    /// </summary>
    public int GuildTrapCycle { get; }

    /// <summary>
    /// 收集材料找回
    /// </summary>
    public int GuildTrapEnhanceItem { get; }

    /// <summary>
    /// 联盟贡献找回（1贡献=多少材料）
    /// </summary>
    public int GuildTrapEnhancePerContribution { get; }

    /// <summary>
    /// 联盟机关开放持续时间
    /// </summary>
    public long GuildTrapOpenDuration { get; }

    /// <summary>
    /// 联盟机关BuffID
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> GuildTrapBuffID { get; }

    /// <summary>
    /// 联盟机关额外奖励目标值
    /// </summary>
    public long GuildTrapExtraRewardGoal { get; }

    /// <summary>
    /// 联盟机关额外奖励
    /// </summary>
    public int GuildTrapExtraRewardID { get; }

    /// <summary>
    /// 联盟机关刷怪ID
    /// </summary>
    public int GuildTrapMonsterID { get; }

    /// <summary>
    /// 联盟机关建造时间
    /// </summary>
    public long GuildTrapBuildingTime { get; }

    /// <summary>
    /// 联盟机关建造CD
    /// </summary>
    public long GuildTrapBuildingCD { get; }

    /// <summary>
    /// 可查看故事的男爵培养解锁条件
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> HeroStoryUnlock { get; }

    /// <summary>
    /// 解锁激活类型奖励
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> HeroStoryReward { get; }

    /// <summary>
    /// 上限档次
    /// </summary>
    public int VisitGiftTierMax { get; }

    /// <summary>
    /// 货物品质背景颜色
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> ItemQualityBackground { get; }

    /// <summary>
    /// 超买普通鉴定价钱
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> IntelligenceTaskNumPriceS { get; }

    /// <summary>
    /// 蓝色卡池
    /// </summary>
    public int DrawCardsFeedbackBlue { get; }

    /// <summary>
    /// 紫色卡池
    /// </summary>
    public int DrawCardsFeedbackPurple { get; }

    /// <summary>
    /// 橙色卡池
    /// </summary>
    public int DrawCardsFeedbackOrange { get; }

    /// <summary>
    /// 首次加入联盟奖励财宝卡ID
    /// </summary>
    public int GuildFistJoinReward { get; }

    /// <summary>
    /// 地图上个人标记点的最大数量
    /// </summary>
    public int MapMarkPersonalCount { get; }

    /// <summary>
    /// 黑市开箱固定英雄ID,无配置值则不生效
    /// </summary>
    public int BlackMarketOpenRewardHero { get; }

    /// <summary>
    /// 英雄卡池绿色底
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string HeroLotteryGreenQualityBg { get; }

    /// <summary>
    /// 英雄卡池蓝色底
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string HeroLotteryBlueQualityBg { get; }

    /// <summary>
    /// 英雄卡池紫色底
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string HeroLotteryPurpleQualityBg { get; }

    /// <summary>
    /// 英雄卡池黄色底
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public string HeroLotteryYellowQualityBg { get; }

    /// <summary>
    /// 黑市开箱固定英雄奖励。无配置值则不生效
    /// </summary>
    public int BMOpenHeroRewardID { get; }

    /// <summary>
    /// 战斗表现播放完关闭时间，超时必然关闭
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public long BattleReplayCloseUITime { get; }

    /// <summary>
    /// 挂机自动按钮出现的时间
    /// </summary>
    public int IdleAutoBtnShowLevel { get; }

    /// <summary>
    /// 加入联盟以后的一段时间解锁
    /// </summary>
    public int IdleAutoUnlockLevel { get; }

    /// <summary>
    /// 自动挂机后续倒计时
    /// </summary>
    public long IdleAutoNextLevelCD { get; }

    /// <summary>
    /// 护盾道具
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ShieldItemsID { get; }

    /// <summary>
    /// 传送道具
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> TeleportItemsID { get; }

    /// <summary>
    /// 自动跟随选择时间
    /// </summary>
    public long RallyAutoJoinNoPromptTime { get; }

    /// <summary>
    /// 带盟友参加聚集距离限制
    /// </summary>
    public int RallyAutoJoinPlayerDistance { get; }

    /// <summary>
    /// 自动跟随聚集停留时间
    /// </summary>
    public long RallyAutoJoinPopCloseTime { get; }

    /// <summary>
    /// 仅用于运营活动：男爵培养特殊碎片掉落的半衰期倍数
    /// </summary>
    public int TavernBreakPerLvMultiples { get; }

    /// <summary>
    /// 仅用于运营活动；男爵培养中强化半衰期需要消耗的第二种特殊材料（男爵战力系列）等级
    /// </summary>
    public int TavernBreakPowerSeries { get; }

    /// <summary>
    /// 仅用于运营活动；男爵培养中强化半衰期需要消耗的第二种特殊材料（男爵道具ID）
    /// </summary>
    public int TavernBreakExtraItemID { get; }

    /// <summary>
    /// 仅用于运营活动；男爵培养中强化半衰期需要消耗的第二种特殊材料（男爵道具ID）数量
    /// </summary>
    public int TavernBreakExtraItemBaseCount { get; }

    /// <summary>
    /// 仅用于运营活动；男爵培养中强化半衰期需要消耗的第二种特殊材料（男爵道具数量倍数）
    /// </summary>
    public int TavernBreakExtraItemPerLvMultiples { get; }

    /// <summary>
    /// 建筑队列礼包ID
    /// </summary>
    public int BuildingQueuePackID { get; }

    /// <summary>
    /// 士兵补募礼包冷却CD
    /// </summary>
    public long SoldierPackCD { get; }

    /// <summary>
    /// 医疗站中损失率超过或等于配置值时弹出提示
    /// </summary>
    public int TreatPackHintPer { get; }

    /// <summary>
    /// 每日免费礼包id
    /// </summary>
    public int DailyPackFreeReward { get; }

    /// <summary>
    /// 创建编队页面 探险 采矿 按钮的图标
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<string> CreateTroopIcon { get; }

    /// <summary>
    /// 制造台商品源头获取渠道
    /// </summary>
    public int ManufacturedObtainLinkItem { get; }

    /// <summary>
    /// 建筑升级一级建筑材料来源
    /// </summary>
    public int BuildObtainLinkItem { get; }

    /// <summary>
    /// 海星源头获取渠道
    /// </summary>
    public int ShipObtainLinkItem { get; }

    /// <summary>
    /// 订单交货单源头获取途径
    /// </summary>
    public int OrderObtainLinkItem { get; }

    /// <summary>
    /// 进入战斗主动技能每次消耗能量数值
    /// </summary>
    public int ActiveSkillCost { get; }

    /// <summary>
    /// 聚集出现怪物的连续所用怪物池
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> RallyMonsterRotation { get; }

    /// <summary>
    /// 出现医疗站推送诊治的限制条件
    /// </summary>
    public int HospitalPushInfoCondition { get; }

    /// <summary>
    /// 联盟传送半径
    /// </summary>
    public int GuildTpRadius { get; }

    /// <summary>
    /// 联盟传送拒绝召回的范围
    /// </summary>
    public int GuildTpInviteRefuseRadius { get; }

    /// <summary>
    /// 被邀请者可以离开拒绝状态的时间
    /// </summary>
    public long GuildForceTpInviteLeaveTime { get; }

    /// <summary>
    /// 邀请的冷却时间
    /// </summary>
    public long GuildForceTpInviteCD { get; }

    /// <summary>
    /// 使用联盟传送的范围内不能有自己的玩家
    /// </summary>
    public int GuildForceTpInviteEmptyRadius { get; }

    /// <summary>
    /// 联盟弹劾满足条件
    /// </summary>
    public long GuildImpeachCondition { get; }

    /// <summary>
    /// 联盟弹劾成功倒计时
    /// </summary>
    public long GuildImpeachTime { get; }

    /// <summary>
    /// 竞技场每天免费挑战次数
    /// </summary>
    public int ArenaDailyChallengeNum { get; }

    /// <summary>
    /// 竞技场每天挑战次数
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ArenaDailyAdditionalChallengeNumSpend { get; }

    /// <summary>
    /// 竞技场机器人最低排名（玩家只能在这个排名下被机器人占位）
    /// </summary>
    public int ArenaNotRobotLowestRanking { get; }

    /// <summary>
    /// 竞技场每天刷新对手次数
    /// </summary>
    public int ArenaMatchRefreshNum { get; }

    /// <summary>
    /// 竞技场每刷新对手一次的消耗
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ArenaMatchRefreshGemsNum { get; }

    /// <summary>
    /// 竞技场玩家排名初值（占位机器人排名）
    /// </summary>
    public int ArenaPlayerRankInitialValue { get; }

    /// <summary>
    /// 竞技场奖励（助力胜利）
    /// </summary>
    public int ArenaRewardWin { get; }

    /// <summary>
    /// 竞技场奖励（助力失败）
    /// </summary>
    public int ArenaRewardFail { get; }

    /// <summary>
    /// 竞技场战力转化率变化率（助力胜利/失败-万分比）
    /// </summary>
    public int ArenaRankValueWin { get; }

    /// <summary>
    /// 竞技场战力转化率变化率（对手胜利/失败-万分比）
    /// </summary>
    public int ArenaRankValueFail { get; }

    /// <summary>
    /// 竞技场转化率变化量（助力胜利/失败）
    /// </summary>
    public int ArenaRankValueConstWin { get; }

    /// <summary>
    /// 竞技场转化率变化量（对手胜利/失败）
    /// </summary>
    public int ArenaRankValueConstFail { get; }

    /// <summary>
    /// 竞技场随机机器人的排名范围
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ArenaRankRobotRank { get; }

    /// <summary>
    /// 竞技场随机机器人战力转化系数
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ArenaRankRobotPower { get; }

    /// <summary>
    /// 联盟材料捐赠道具id
    /// </summary>
    public int GuildDonateMaterialType { get; }

    /// <summary>
    /// 联盟材料捐赠筹备cd
    /// </summary>
    public long GuildDonateMaterialRefreshCd { get; }

    /// <summary>
    /// 联盟制造曲速船建造时间 秒
    /// </summary>
    public long GuildShipBuildingTime { get; }

    /// <summary>
    /// 进行报废回收每分钟消耗，常数 （货币价值）
    /// </summary>
    public float FlagShipRecyclePerMinuteCost { get; }

    /// <summary>
    /// 进行曲速船升级每分钟消耗，常数 （货币价值）
    /// </summary>
    public float FlagShipUpgradePerMinuteCost { get; }

    /// <summary>
    /// 进行士兵征召每分钟消耗，常数 （货币价值）
    /// </summary>
    public float FlagShipRecruitPerMinuteCost { get; }

    /// <summary>
    /// 进行联盟科研每分钟消耗，常数（货币价值）
    /// </summary>
    public float GuildResearchPerMinuteCost { get; }

    /// <summary>
    /// 报废回收进行每次节省时间（单位分） 30 分钟
    /// </summary>
    public int FlagShipRecyclePerTime { get; }

    /// <summary>
    /// 曲速船升级进行每次节省时间（单位分） ：30 分钟
    /// </summary>
    public int FlagShipUpgradePerTime { get; }

    /// <summary>
    /// 士兵征召进行每次节省时间（单位分） ：30 分钟
    /// </summary>
    public int FlagShipRecruitPerTime { get; }

    /// <summary>
    /// 联盟科研进行每次节省时间（单位分） ：30 分钟
    /// </summary>
    public int GuildResearchPerTime { get; }

    /// <summary>
    /// 贡献单位加速时间
    /// </summary>
    public int ContributionPerSpeedupMinute { get; }

    /// <summary>
    /// 每日刷新商品上架时间
    /// </summary>
    public int DateItemInShop { get; }

    /// <summary>
    /// 临时怪物的存活时间
    /// </summary>
    public long RallyTemporaryMonsterLife { get; }

    /// <summary>
    /// 大逃杀临时怪物最大数量
    /// </summary>
    public int RallyMonsterNumMax { get; }

    /// <summary>
    /// 高优先免费往低优先挪动的倍率
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> MemoryFree { get; }

    /// <summary>
    /// 回城的追踪距离
    /// </summary>
    public int TroopPursueDistance { get; }

    /// <summary>
    /// 驻守的巨兽距离
    /// </summary>
    public int FlagShipGarrisonDistance { get; }

    /// <summary>
    /// 加速免费次数 不叠加
    /// </summary>
    public int GuildSpeedupFreeCount { get; }

    /// <summary>
    /// 返还贡献比例
    /// </summary>
    public int GuildSpeedupFreeAwardRatio { get; }

    /// <summary>
    /// 海盗船投放范围
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> PirateFlagShipCreateDistance { get; }

    /// <summary>
    /// 海盗船投放CD
    /// </summary>
    public long PirateFlagShipCreateCD { get; }

    /// <summary>
    /// 工人工资按人数发放空出的时间(分钟数)
    /// </summary>
    public int UnionSoldierSalaryReleaseTime { get; }

    /// <summary>
    /// 工人未满工资时的逃跑概率
    /// </summary>
    public int UnionSoldierEscapeRatio { get; }

    /// <summary>
    /// 旗舰战斗超出最大行军距离后的额外行军距离
    /// </summary>
    public int FlagShipBattleExrtaDistance { get; }

    /// <summary>
    /// 海盗船移动速度 基础常量10000
    /// </summary>
    public float PirateFlagShipMarchSpeed { get; }

    /// <summary>
    /// 海盗船来回跨越的大格子数
    /// </summary>
    public int PirateFlagShipRollbackRounds { get; }

    /// <summary>
    /// 联盟记录可存储量
    /// </summary>
    public int GuildLogCountLimit { get; }

    /// <summary>
    /// 联盟工会每场海盗船游戏的轮数
    /// </summary>
    public int ActvGuildPirateTotalRound { get; }

    /// <summary>
    /// 工人驻守周期奖励贡献比
    /// </summary>
    public int ContributionGarrisonFlagshipPerFiveSecond { get; }

    /// <summary>
    /// 旗舰中士兵数量偏低比例预警
    /// </summary>
    public int FlagshipSoldierWarnLowerLimit { get; }

    /// <summary>
    /// 按比例修理时，需要消耗金额的0档档位比例
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ShipEquipCoinFixTopN { get; }

    /// <summary>
    /// 按比例修理时，需要消耗金额的N档+档位比例
    /// </summary>
    public float ShipEquipCoinFixAfterNParam { get; }

    /// <summary>
    /// 装备修理花费的钻石数量
    /// </summary>
    public int ShipEquipDiamondFix { get; }

    /// <summary>
    /// 装备拆卸时需要生存的时间
    /// </summary>
    public long ShipEquipTeardownTime { get; }

    /// <summary>
    /// 购物车修理的成本系数
    /// </summary>
    public int ShipEquipCoinFixDurability { get; }

    /// <summary>
    /// 钻石修理的成本系数
    /// </summary>
    public int ShipEquipDiamondFixDurability { get; }

    /// <summary>
    /// 装备拆卸的直接购买数量
    /// </summary>
    public int ShipEquipTakeOffFastBuy { get; }

    /// <summary>
    /// 可以发起拆卸的产品单数
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ShipEquipTermEffectCondition { get; }

    /// <summary>
    /// 失效后消除间隔
    /// </summary>
    public int ShipSkinExpired { get; }

    /// <summary>
    /// 头像框玩法
    /// </summary>
    public int AvatarFrameExpired { get; }

    /// <summary>
    /// 本挡位数字及以上不发送
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> DoNotRechargePoints { get; }

    /// <summary>
    /// 本挡位数字及以上不发送
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ActvRechargePoints { get; }

    /// <summary>
    /// 赛季开始时间
    /// </summary>
    public int WonderSeasonStartTime { get; }

    /// <summary>
    /// 赛季开始时间前处理
    /// </summary>
    public int WonderSeasonStartTimeAfter { get; }

    /// <summary>
    /// 装备拆卸需要的开放等级（最小值等级）
    /// </summary>
    public int ShipEquipTeardownTimeOpenCondition { get; }

    /// <summary>
    /// 战力情报屏蔽的巨兽种类
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> HeroPowerDetectBoss { get; }

    /// <summary>
    /// 战力情报的历史记录保存
    /// </summary>
    public int HeroPowerDetectRecordNum { get; }

    /// <summary>
    /// 聚集触发刷新概率
    /// </summary>
    public int PackRallyRefresh { get; }

    /// <summary>
    /// 聚集怪物存在时间
    /// </summary>
    public long PackRallyLifeTime { get; }

    /// <summary>
    /// 活动详情发放奖励记录拉取次数
    /// </summary>
    public int ActvRandomRewardLogCount { get; }

    /// <summary>
    /// 活动详情超稀有奖励记录拉取次数
    /// </summary>
    public int ActvSuperRewardLogCount { get; }

    /// <summary>
    /// 移交联盟旗舰的消耗(万分比)
    /// </summary>
    public int GuildInviteTransferCost { get; }

    /// <summary>
    /// 移交联盟旗舰的移交CD
    /// </summary>
    public long GuildInviteTransferCD { get; }

    /// <summary>
    /// 黑市切换时该清理多久前的认证信息
    /// </summary>
    public int BlackMarketTemporaryAuthenticate { get; }

    /// <summary>
    /// 每日免费使用的次数
    /// </summary>
    public int HeroActiveSkillDailyFreeCounts { get; }

    /// <summary>
    /// 被动装备活动退还金币量
    /// </summary>
    public int ActvShipEquipGoldReimburse { get; }

    /// <summary>
    /// 被动装备活动记录最大数量
    /// </summary>
    public int ActvShipEquipRecordMax { get; }

    /// <summary>
    /// 联盟旗舰刷新保护时长
    /// </summary>
    public long GuildFlagShipShelderTime { get; }

    /// <summary>
    /// 挂机捞船按钮图标
    /// </summary>
    public string IdleFishBtnIcon { get; }

    /// <summary>
    /// 结算动画延长时间（单位：秒）
    /// </summary>
    public long ActvEndShowTime { get; }

    /// <summary>
    /// 限时排行在榜不再更新最终排名
    /// </summary>
    public long BlackMarketTimedRankLastRankContinueTime { get; }

    /// <summary>
    /// 默认卡池
    /// </summary>
    public int DefaultCardPool { get; }

    /// <summary>
    /// 元件位置主次词缀数值
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int ShipEquipMainMultOpen { get; }

    /// <summary>
    /// 悬赏次数（以及对应的任务和战报的数量）
    /// </summary>
    public int ServerInvasionBountyCounts { get; }

    /// <summary>
    /// 悬赏集齐额外奖励
    /// </summary>
    public int ServerInvasionBountyExtraReward { get; }

    /// <summary>
    /// 攻击本服不同玩家一个等级的城寨额外奖励
    /// </summary>
    public int ServerInvasionAtkExtraReward { get; }

    /// <summary>
    /// 助攻额外奖励
    /// </summary>
    public int ServerInvasionAssiistReward { get; }

    /// <summary>
    /// （秒）军情跑马灯内历史战报在限制时间内只播放一次
    /// </summary>
    public long ServerInvasionBulletinCD { get; }

    /// <summary>
    /// 世界奇观玩法规则相关的数值定义
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<int> WonderRules { get; }

    /// <summary>
    /// 活动详情中一共展示玩家数量
    /// </summary>
    public int ActvEndRankCount { get; }

    /// <summary>
    /// 巨兽的自由挑战次数
    /// </summary>
    public int RouteFreeChallengeTimes { get; }

    /// <summary>
    /// 钻石刷新巨兽挑战次数的钻石值
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> RouteGemsChallengeTimes { get; }

    /// <summary>
    /// 摊位介绍对话
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> StallGuideDialogue { get; }

    /// <summary>
    /// 摊位模型
    /// </summary>
    public string StallGuideModel { get; }

    /// <summary>
    /// 礼包展示需求等级，AB组展示等级
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> PackABTestGroup { get; }

    /// <summary>
    /// AB组展示概率
    /// </summary>
    public int PackABTestProb { get; }

    /// <summary>
    /// 局部装饰套装换购的清理时间
    /// </summary>
    public int FurnitureSkinReimburseMax { get; }

    /// <summary>
    /// KVK跨区参加保护期
    /// </summary>
    public long KVKJoinProtectTime { get; }

    /// <summary>
    /// KVK跨区霸占神殿每秒积分
    /// </summary>
    public int KVKTemplePointPerSecond { get; }

    /// <summary>
    /// KVK跨区霸占神庙每秒积分
    /// </summary>
    public int KVKTowerPointPerSecond { get; }

    /// <summary>
    /// KVK跨区霸占时联盟长每秒积分
    /// </summary>
    public int KVKTempleLeaderPointPerSecond { get; }

    /// <summary>
    /// KVK跨区霸占时成员每秒积分
    /// </summary>
    public int KVKTempleGuildPointPerSecond { get; }

    /// <summary>
    /// 结算后第一名奖励
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> BlackMarketRankOneReward { get; }

    /// <summary>
    /// 男爵兑换限购（活动结束之前不可购买）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ActvHeroExchangeSpecialOffers { get; }

    /// <summary>
    /// 测试服压测是否开启男爵兑换和英雄运用（已格式化）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> ActvHeroExchangePack { get; }

    /// <summary>
    /// KVK跨区伤害最低值
    /// </summary>
    public int KVKTowerDamageMin { get; }

    /// <summary>
    /// KVK跨区重新加入冷却
    /// </summary>
    public long KVKRejoinCD { get; }

    /// <summary>
    /// 评分降低小游戏消息最大发送次数
    /// </summary>
    public int UserScoreMail { get; }

    /// <summary>
    /// 每日减分游戏关闭前的最大数值
    /// </summary>
    public int UserScoreStarJump { get; }

    /// <summary>
    /// 家具英雄展示好感等级
    /// </summary>
    public int FurnitureHeroShowFavorLevel { get; }

    /// <summary>
    /// 头衔过期获取的邮件
    /// </summary>
    public int PlayerTitleExpiredMail { get; }

    /// <summary>
    /// 公共等级解锁需要的男爵id
    /// </summary>
    public int HeroPublicLevelNeedHeroUnlock { get; }

    /// <summary>
    /// 公共等级解锁男爵等级
    /// </summary>
    public int HeroPublicLevelNeedHeroLevelUnlock { get; }

    /// <summary>
    /// 战力排序有效期
    /// </summary>
    public int BarHeroShowDefault { get; }

    /// <summary>
    /// 联盟加速游戏临近联盟贡献排名
    /// </summary>
    public int GuildSuggestForPurchaseRanking { get; }

    /// <summary>
    /// 联盟降级条件（未在线时长）
    /// </summary>
    public int GuildAutoDowngradeTime { get; }

    /// <summary>
    /// 联盟降级倒计时
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> GuildAutoDowngradeTimeInterval { get; }

    /// <summary>
    /// 联盟移除条件1（需满足所有条件；副盟主或成员为离线状态）
    /// </summary>
    public int GuildAutoRemoveCondition1 { get; }

    /// <summary>
    /// 联盟移除条件2（需满足所有条件；联盟玩家整体联盟贡献低于X万值）
    /// </summary>
    public int GuildAutoRemoveCondition2 { get; }

    /// <summary>
    /// 联盟移除条件3（需满足所有条件；B4无领取）
    /// </summary>
    public long GuildAutoRemoveCondition3 { get; }

    /// <summary>
    /// 联盟还剩2天无领取时触发倒计时
    /// </summary>
    public long GuildAutoRemoveCD { get; }

    /// <summary>
    /// 联盟移除发送对应邮件
    /// </summary>
    public int GuildAutoRemoveMail { get; }

    /// <summary>
    /// 联盟弹劾条件3（需满足所有条件；B4无领取）
    /// </summary>
    public long GuildBIRemoveCondition { get; }

    /// <summary>
    /// 联盟帮助机器人CD
    /// </summary>
    public long GuildHelpShareCD { get; }

    /// <summary>
    /// 海星交易行新上架元件发送邮件
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> NewShipEquipSendMailID { get; }

    /// <summary>
    /// 海星交易行新上架元件发送邮件 时间阶跃
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> NewShipEquipSendMailTime { get; }

    /// <summary>
    /// 联盟不活跃惩罚邮件
    /// </summary>
    public int GuildInactiveMail { get; }

    /// <summary>
    /// 联盟加速，联盟列表排序条件
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> GuildListOrderCondition { get; }

    /// <summary>
    /// 海盗船刷出无被攻击类型时再次刷出的间隔
    /// </summary>
    public int PirateFlagShipCycle { get; }

    /// <summary>
    /// 易租卡折线默认点和时间作为不可编辑点
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> DefaultTimePredetemineTime { get; }

    /// <summary>
    /// 应用内评价等级展示问卷弹窗（评价分值，问卷id，弹窗类型0-不可关闭）
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> InviteGameReviews { get; }

    /// <summary>
    /// 曲速船按钮的图标
    /// </summary>
    public string MainPackUIBtn { get; }

    /// <summary>
    /// 大于等于该数字后重置时间戳，并且不再显示
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> MainPackSpecial { get; }

    /// <summary>
    /// 战斗结束时诵读战斗回合数上限
    /// </summary>
    public int BattleRoundMaxNum { get; }

    /// <summary>
    /// 报名名额上限
    /// </summary>
    public int ArenaActivePlayerNum { get; }

    /// <summary>
    /// 抽卡展示解锁黄卡池
    /// </summary>
    public int DrawCardsShowUnlockLv { get; }

    /// <summary>
    /// 超级传送道具ID
    /// </summary>
    public int RallySetoffItemID { get; }

    /// <summary>
    /// 文化名称及与该名称对应的语言缩写
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> SetChangeLanguageList { get; }

    /// <summary>
    /// 文化名称及与该名称对应的语言缩写
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> CultureNameList { get; }

    /// <summary>
    /// 跨服地图上个服基地大小
    /// </summary>
    public float ServerMapServerBaseSize { get; }

    /// <summary>
    /// 跨服地图上结盟房间中央建筑物大小
    /// </summary>
    public float ServerMapKvkRoomCentreBuildingSize { get; }

    /// <summary>
    /// 跨服地图上结盟房间持续时间
    /// </summary>
    public long ServerMapKvkRoomDuration { get; }

    /// <summary>
    /// 改变发送每分钟伤害变化信号的阈值
    /// </summary>
    public int ShipSkillCommonPieces { get; }

    /// <summary>
    /// 跨服地图上奇观中心传送阵奇观ID（世界奇观ID）
    /// </summary>
    public int CenterWonderID { get; }

    /// <summary>
    /// 跨服地图上称霸北欧奖励
    /// </summary>
    public int KingOfSeasReward { get; }

    /// <summary>
    /// 跨服地图上称霸北欧对应服务器头像框
    /// </summary>
    public int KingOfSeasTitle { get; }

    /// <summary>
    /// 跨服地图上称霸北欧后对对方联盟成员的膜拜奖励
    /// </summary>
    public int KingOfSeasWorshipReward { get; }

    /// <summary>
    /// 跨服地图上称霸北欧后称号持续时间
    /// </summary>
    public long KingOfSeasTitleDuration { get; }

    /// <summary>
    /// 跨服地图上结盟房间最小间距
    /// </summary>
    public float ServerMapKvkRoomMinSpace { get; }

    /// <summary>
    /// 跨服地图上非KvK奇观房间最小间距
    /// </summary>
    public float ServerMapOutServerMinSpace { get; }

    /// <summary>
    /// 跨服地图上给本服命名奇观的冷却时间
    /// </summary>
    public long GiveServerNameCoolingTime { get; }

    /// <summary>
    /// 跨服地图上给本服命名奇观消耗钻石
    /// </summary>
    public int GiveServerNameCost { get; }

    /// <summary>
    /// 跨服地图上非KvK奇观房间和KvK奇观房间最小间距
    /// </summary>
    public float ServerMapOutKvKMinSpace { get; }

    /// <summary>
    /// 跨服地图上房间位置扰动范围（地图中心为原点）
    /// </summary>
    public float ServerMapPositionDisturbRange { get; }

    /// <summary>
    /// 自动鉴定的时间间隔
    /// </summary>
    public long IntelligenceAutoOneTime { get; }

    /// <summary>
    /// 自动鉴定开放等级
    /// </summary>
    public int IntelligenceAutoNeedLevel { get; }

    /// <summary>
    /// 新手礼包第二天的任务列表
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> PackFirstTask { get; }

    /// <summary>
    /// 偷鸡游戏每日偷鸡次数
    /// </summary>
    public int FriskGameFriskTimes { get; }

    /// <summary>
    /// 偷鸡游戏新手时内掉落物
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<int> FriskGameGuidDrop { get; }

    /// <summary>
    /// 偷鸡游戏游戏内掉落物
    /// </summary>
    public int FriskGameNormalDrop { get; }

    /// <summary>
    /// 偷鸡游戏怪物刷新时间
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<long> FriskGameThiefRefresh { get; }

    /// <summary>
    /// 偷鸡游戏视野范围
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<int> FriskGameLensParam { get; }

    /// <summary>
    /// 航线面板船只左右间距
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<float> NavyShipLeftRightSpacing { get; }

    /// <summary>
    /// 生成船只的轴向间距
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public System.Collections.Generic.IReadOnlyList<float> NavyShipBornSpacing { get; }

    /// <summary>
    /// 船只前后间距
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public float NavyShipFrontRearSpacing { get; }

    /// <summary>
    /// 船只转向的速率
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public float NavyShipTurningSpeed { get; }

    /// <summary>
    /// 船只的大小
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public float NavyShipSize { get; }

    /// <summary>
    /// 航海日志的开放时间
    /// </summary>
    [GARBEZO.Google.Protobuf.ClientOnly]
    public int NewsOpen { get; }
  }
}
