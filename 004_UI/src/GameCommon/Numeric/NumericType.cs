namespace GameCommon.Numeric
{
    public static class NumericType
    {
        /// <summary>
        /// Ordinary numeric ids lie strictly between Min 999 and Max 9999, and new ids must stay in
        /// that range.
        /// </summary>
        public const long Min = 999;
        ///仓库容量
        public const long StorageCap = 1000;

        //酒馆招募舱位
        public const long TavernSpace = 1001;

        //体力
        public const long EnergyCap = 1002;

        ///体力自然增长速度(个/h)
        public const long EnergyObtain = 1003;

        //小屋3建筑制造槽
        public const long ManufactureSlot = 1004;

        //学院 1.行动队列数量
        public const long QuestSlots = 1005;
        
        //秘密商店商品售卖槽位数量
        public const long SecretShopSlot = 1006;

        //战力
        public const long PowerCap = 1007;
        // The affix key under which ship and hero helpers sum combat power (an int key, as their
        // affix dictionaries are keyed by int).
        public const int POWER_CAP = NumericConst.POWER_CAP_AFFIX_ID;
        // ShipMeta reads the ship assembly's power under this name; ShipUtils sums it under POWER_CAP.
        public const int MatrixPower = POWER_CAP;

        //资源产量
        public const long ResourceProduction = 1009;

        //制造行动的速度
        public const long CraftingSpd = 1010;

        //建筑队列数据
        public const long BuildingUpgradeSlot = 1011;

        ///船只行军速度
        public const long TroopMarchSpd = 1013;

        ///兵力生产量 （炮舰意志加成）
        public const long SoldierProduceCapacity = 1016;

        ///兵力生产速度 （战船精通加成）
        public const long SoldierProduceSpeed = 1017;

        ///兵种可生产的最高等级 （外交大厅2加成）
        public const long SoldierProduceMaxLevel = 1018;

        ///兵力治疗上限 战地医院1
        public const long HospitalCapacity = 1019;

        ///兵力携带上限 外交大厅3
        public const long TroopCapacity = 1020;
        
        ///探索效率
        public const long ExploreEfficiency = 1021;

        ///战船装载力
        public const long LoadCapacity = 1022;

        ///建造速度
        public const long BuildingUpgradeSpeed = 1023;

        ///科研速度
        public const long ResearchSpeed = 1024;

        ///治疗速度
        public const long TreatmentSpeed = 1025;

        ///编制兵力额外增加上限
        public const long RallySoldierExtraCapacity = 1026;

        ///金币保护的上限，为0时表示无上限
        public const long CoinProtectCapacity = 1027;

        ///体力打折比例
        public const long EnergyObtainDiscount = 1028;

        /// <summary>
        /// 体力价格增加比例
        /// </summary>
        public const long EnergyUseIncreasePrice = 1029;

        /// <summary>
        /// 体力收复加成
        /// </summary>
        public const long EnergyUseIntroduce = 1030;
        
        ///聊天获取体力的概率
        public const long EnergyObtainChatSuccess = 1031;
        
        ///聊天获取体力失败的概率
        public const long EnergyObtainChatFailed = 1032;

        ///识别买卖商品数量提升
        public const long BlackMarketIdentificationNum = 1033;

        /// <summary>
        /// The id series has gaps (1008, 1012, 1014, 1015), and gaps must not be reused for
        /// different meanings.
        /// </summary>
        public const long OrderSlot = 1034;

        // The manufacture slots and the order slots under the names the manufacture code watches.
        public const long PlayerCraftingSlot = ManufactureSlot;
        public const long CraftingSlot = OrderSlot;

        /// 修理坞存储上限
        public const long ShipEquipStorageCap = 1035;

        //制造额外特色品概率
        public const long CraftUncommonyProbability = 1036;

        //制造队列额外存储
        public const long MakingExtraStorageCap = 1037;

        //单个兵种最大治疗耗时
        public const long PerTreartmentTimeCap = 1038;

        //资源无限制 
        public const long ResourcesUnlimited = 1039;

        //联盟宗旨捐赠+积分
        public const long ActvDonateScoreAdd = 1040;

        //联盟宗旨捐赠兵力下限
        public const long MinimumTroops = 1041;

        //仅玩家自身
        //金海密约令
        public const long JinhaiCertificate = 1042;

        //金海密约商贸战——提高交易收益比例
        public const long ReciprocalTreatyProfitRatio = 1043;

        //金海密约商贸战——提高交易后金币奖励加成
        public const long ReciprocalTreatyExtraGoldBonus = 1044;

        //金海密约合金兑换加成
        public const long JinhaiCoinExchange = 1045;
        
        
        ///英雄等级 
        public const long HeroLevel = 1100 ;
        //英雄技能等级
        public const long HeroSkillLevel = 1101 ;
        /// <summary>
        /// 攻击力
        /// </summary>
        public const long ATK = 2000;

        /// <summary>
        /// 防御值
        /// </summary>
        public const long DEF = 2001;

        /// <summary>
        /// 士兵攻击力系数
        /// </summary>
        public const long SoldierATK = 2002;

        /// <summary>
        /// 士兵防御力系数
        /// </summary>
        public const long SoldierDEF = 2003;


        /// <summary>
        /// 伤害
        /// </summary>
        public const long DamagePctAdd = 2010;
        /// <summary>
        /// The A to E suffixes pair with DamageTakenPctAddFrom in the 202x range.
        /// </summary>
        public const long DamagePctAddToA = 2011;
        public const long DamagePctAddToB = 2012;
        public const long DamagePctAddToC = 2013;
        public const long DamagePctAddToD = 2014;
        public const long DamagePctAddToE = 2015;
        public const long BossDamagePctAdd = 2016;

        /// <summary>
        /// 受伤相关
        /// </summary>
        public const long DamageTakenPctAdd = 2020;
        public const long DamageTakenPctAddFromA = 2021;
        public const long DamageTakenPctAddFromB = 2022;
        public const long DamageTakenPctAddFromC = 2023;
        public const long PlayerInjurePctAdd = 2024;
        public const long EnemyInjurePctAdd = 2025;
        public const long PlayerDeathPctAdd = 2026;
        public const long EnemyDeathPctAdd = 2027;

        public const long RestoreHP = 2028;
        public const long ReduceFatalDamage = 2029;
        public const long HeroHurt = 2030;

        public const long RoundEndAddDamage = 2031;

        public const long PropertyRate = 2032;
        
        /// <summary>
        /// 主动技剩余时间
        /// </summary>
        public const long ItemATKBoost = 2033;
        public const long ItemDEFBoost = 2034;
        public const long ItemATKandDEFBoost = 2035;

        public const long AddEffectiveTime = 2036;

        /// <summary>
        /// 最终伤害
        /// </summary>
        public const long FinalDamage = 2037;

        public const long HeroATK = 2038;

        public const long HeroDEF = 2039;

        public const long HeroHurtProbability = 2040;

        public const long SummonFollower = 2041;

        public const long FollowerAttr = 2042;

        public const long TroopMarchTime = 2043;

        public const long HeroNotUseSkill = 2044;
        
        public const long ImmunityHeroNotUseSkill = 2045;

        public const long UnableToSeekRevenge = 2046;

        public const long KnockOutCity = 2047;

        public const long DisperseMonumentStorm = 2048;

        public const long ShipSuicideAttack = 2049;

        public const long GvGTroopBattleTimes = 2050;
        
        public const long PowerBiggerWin = 2051;
        
        public const long GvGTroopBattleNumber = 2052;
        public const long DefeatTroopSuppressionPowerRatio = 2053;
        public const long LowTierInjuryOnDefeat = 2054;
        public const long LowTierInjuryOnVictory= 2055;
        public const long VictoryTroopSuppressionPowerRatio = 2056;
        public const long ExploreNumUpCoefficient = 2057;
        public const long HeroStarSuppression = 2058;
        public const long PlunderingMaxResource = 2059;
        public const long SkillValueMultiplier = 2060;
        public const long SoldierCapacityMilitaryAdd = 2061;
        

        //船只装备属性
        public const long ShipEquipDurable = 2100;
        public const long AddDamage = 2101;
        public const long ImmuneDamage = 2102;

        //联盟上限
        public const long GuildMemberCapacity = 3001;
        public const long GuildHelpTime = 3002;
        public const long GuildHelpCount = 3003;
        public const long RallyMemberCapacity = 3004;
        public const long GuildSoldierRecruitCap = 3005;
        public const long FlagShipCapacity = 3006;
        
        public const long GuildSoldierRecruitSpeed = 3007;
        //联盟特殊属性：旗舰额外驻防容量

        public const long FlagShipExtraGarrisonCapacity = 3008;
        public const long DoubleVisitReward = 4001;
        public const long DoubleVisitedReward = 4002;
        public const long ExpdMapInfluenceRecoverSpeed = 5001;
        public const long ExpdMapInfluenceReduceSpeed = 5002;
        public const long ConcurrentEscortTimes = 5010;
        public const long EscortLimit = 5011;
        public const long EscortTimesConSume = 5012;
        public const long TransportShipPlundered = 5013;
        public const long NotAffectedTimes = 5014;
        //炎熔主城重建 押送船掉进度
        public const long FightKvkEchoMonsterTiredDebuff = 5015;

        public const long Stage1TechConsumeDown = 5016;
        public const long Stage2TechConsumeDown = 5017;

        public const long KVKPowerNew = 5018;
        public const long HeroEquipAttrEnhance = 5019;

        public const long KVKPureEchoGetSpeed = 5020;
        public const long KVKPureEchoStorageLimit = 5021;

        public const long FightCrazy = 5022;
        /// <summary>
        /// New ids keep rising in the 50xx range.
        /// </summary>
        public const long ActivateHeroStarAttr = 5023;
        // Damage taken down for the enemy at a barbarian-forest battle's round end; the code gives
        // no id, so it takes the next one in the 50xx range.
        public const long BarbarianForestBattleEnemyRoundFinishDamageDown = 5024;
        public const long RechargeBackDiamond = 5025; // named by UIBubbleTip's recharge-back item; the code gives no value
        /// <summary>
        /// 因为上锁保护 ：Max 与 Min 表达 需要重点关注 修改
        /// </summary>
        public const long Max = 9999;

        /// <summary>
        /// 说明: 特殊属性以10^10开始
        /// </summary>
        public const long SpecialMin = 1;
        /// <summary>
        /// 镰仓商会出售上限 (User)
        /// </summary>
        public const long CustomMaxLimit = 2;
        /// <summary>
        /// 镰仓商会刷新间隔 (User)
        /// </summary>
        public const long CustomRefreshInterval = 3;
        /// <summary>
        /// 吉拉嘉商会收购上限 (User)
        /// </summary>
        public const long SellCustomMaxLimit = 4;
        /// <summary>
        /// 吉拉嘉商会收购刷新间隔 (User)
        /// </summary>
        public const long SellCustomRefreshInterval = 5;
        /// <summary>
        /// 商会出售价格 (User)
        /// </summary>
        public const long ShopSellPriceRatio = 6;
        /// <summary>
        /// 物品制造双倍数量 (User)
        /// </summary>
        public const long MakeItemDoubleNum = 7;
        /// <summary>
        /// 物品制造资源半额数量 (User)
        /// </summary>
        public const long MakeItemCostResHalfNum = 8;
        /// <summary>
        /// 物品制造时间半额数量 (User)
        /// </summary>
        public const long MakeItemCostTimeHalfNum = 9;
        
        ///Hp
        public const long HP = 10;
        public const long MaxHP = 11;
        // A unit's combat power is held as its MaxHP (BossComp and UnionPirateComp set power under 11).
        public const long CombatPower = MaxHP;
        public const long RallyMaxHP = 12;
        
        /// <summary>
        /// 因为上锁保护 ：Max 与 Min 表达 需要重点关注 修改
        /// </summary>
        public const long SpecialMax = 999;
    }
}
