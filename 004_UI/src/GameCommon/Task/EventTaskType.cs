/*
 * Static catalogue of event-task trigger keys, each one a static readonly key object built once
 * from an integer ID when the class is first initialized. The key's type shows how many parameters
 * an event of that kind carries: NoParameterKey takes none, OneParameterKey<int> takes one int,
 * and TwoParameterKey<int, int> takes two ints. No key here uses a non-int parameter type. IDs are
 * grouped into numeric blocks by feature, from 100 up to 3001–3004, with gaps between blocks.
 * Every ID in the class is distinct. The region labels do not always match the blocks: some labels
 * repeat, 1001 sits inside the 950s region, and the 910–927 keys fall under the same region as the
 * 900–901 keys.
 */
using GameCommon.Const;

namespace GameCommon.Task
{
    /// <summary> 事件任务的触发类型 </summary>
    public static class EventTaskType
    {
        #region 工坊饰品事件;

        /// <summary> 获取过某个类型的饰品 </summary>
        public static readonly OneParameterKey<int> CraftItemUnlockCount = new OneParameterKey<int>(100);

        /// <summary> 获取饰品总量 </summary>
        public static readonly OneParameterKey<int> CraftItemTotalCount = new OneParameterKey<int>(110);

        #endregion 工坊饰品事件;

        #region 宅邸事件;

        /// <summary> 购买某个类型的家具 </summary>
        public static readonly OneParameterKey<int> FurnitureBuyCount = new OneParameterKey<int>(120);

        #endregion 宅邸事件;

        #region 交易所事件;

        /// <summary> 卖出商品 </summary>
        public static readonly OneParameterKey<int> TradeSellItemCount = new OneParameterKey<int>(130);

        #endregion 交易所事件;

        #region 战斗事件;

        /// <summary> 完成某种类型的任务 </summary>
        public static readonly OneParameterKey<int> ExploreQuestTypeCount = new OneParameterKey<int>(140);

        /// <summary> 完成探险总数 </summary>
        public static readonly NoParameterKey ExploreTotalCount = new NoParameterKey(141);

        /// <summary>达成浪漫塔楼到达层数</summary>
        public static readonly NoParameterKey ExploreRomanceTowerLayer = new NoParameterKey(142);

        /// <summary>探索总时长</summary>
        public static readonly NoParameterKey ExploreTotalTime = new NoParameterKey(143);

        /// <summary> 探索官方海图（不包括芬柏克） 探索总时长 </summary>
        public static readonly NoParameterKey FinbeckExploreTotalTime = new NoParameterKey(144);


        /// <summary> 获取某个类型的物品数量 </summary>
        public static readonly TwoParameterKey<int, int> ExploreQuestTypeGainCount = new TwoParameterKey<int, int>(150);

        #endregion 战斗事件;

        #region 玩家事件;

        /// <summary> 扩充了一个储藏栏 </summary>
        public static readonly NoParameterKey PlayerExpandStoreCount = new NoParameterKey(160);

        /// <summary>玩家升级到当前等级</summary>
        public static readonly NoParameterKey PlayerLevelUpTo = new NoParameterKey(190);

        #endregion 玩家事件;

        #region 宅邸事件;

        /// <summary> 购买某种类型的家具 </summary>
        public static readonly OneParameterKey<int> FurnitureBuySpecialTypeCount = new OneParameterKey<int>(200);

        /// <summary> 购买家具总数 </summary>
        public static readonly NoParameterKey FurnitureTotalBuyCount = new NoParameterKey(201);

        #endregion 宅邸事件;

        #region 交易事件;

        /// <summary> 商品溢价 </summary>
        public static readonly NoParameterKey TradeSurcharge = new NoParameterKey(210);

        /// <summary> 在某个交易界面中发送聊天的次数 </summary>
        public static readonly NoParameterKey TradeChatCount = new NoParameterKey(220);

        /// <summary> 出售打折商品，交易所 </summary>
        public static readonly NoParameterKey TradeDiscountCount = new NoParameterKey(230);

        #endregion 交易事件;

        #region 建筑事件;

        /// <summary> 解锁建筑 </summary>
        public static readonly NoParameterKey BuildingUnlockCount = new NoParameterKey(260);

        /// <summary> 升级建筑 </summary>
        public static readonly OneParameterKey<int> BuildingLevelTo = new OneParameterKey<int>(261);

        /// <summary> 建筑升级总数 </summary>
        public static readonly NoParameterKey BuildingTotalLevelCount = new NoParameterKey(262);

        /// <summary> 升级建筑星级 </summary>
        public static readonly OneParameterKey<int> BuildingStarTo = new OneParameterKey<int>(263);

        /// <summary> 建筑升星总数 </summary>
        public static readonly NoParameterKey BuildingTotalStarCount = new NoParameterKey(264);

        #endregion 建筑事件

        #region 角色事件

        /// <summary> 角色升级总数 </summary>
        public static readonly NoParameterKey HeroLevelUpTotalCount = new NoParameterKey(270);

        /// <summary> 角色招募总数 </summary>
        public static readonly NoParameterKey HeroRecruitTotalCount = new NoParameterKey(271);

        /// <summary>角色达到指定等级数</summary>
        public static readonly OneParameterKey<int> HeroSpecifiedLevelTotalCount = new OneParameterKey<int>(272);

        /// <summary>赠送礼物总数</summary>
        public static readonly NoParameterKey HeroGiftTotalCount = new NoParameterKey(275);

        /// <summary> 角色升级到 </summary>
        public static readonly OneParameterKey<int> HeroLevelUpTo = new OneParameterKey<int>(280);

        /// <summary> 提升英雄的星级到 X </summary>
        public static readonly OneParameterKey<int> HeroStarLevelTo = new OneParameterKey<int>(281);

        /// <summary> 提升英雄的星阶到 X </summary>
        public static readonly OneParameterKey<int> HeroStarStepLevelTo = new OneParameterKey<int>(282);

        /// <summary>提升英雄的星阶到 X (该英雄阶级为0)</summary>
        public static readonly OneParameterKey<int> HeroStarStepLevelToForZero = new OneParameterKey<int>(283);

        #endregion 角色事件

        #region 工坊事件

        /// <summary> 完成饰品制作 </summary>
        public static readonly NoParameterKey CraftAnyItemCount = new NoParameterKey(290);

        #endregion 工坊事件

        #region 想法事件

        /// <summary> 同意角色想法到到 X </summary>
        public static readonly OneParameterKey<int> HeroFavorLevelUpTo = new OneParameterKey<int>(291);

        /// <summary>达成目标总数</summary>
        public static readonly NoParameterKey HeroFavorLevelUpTotalCount = new NoParameterKey(292);

        /// <summary>角色晋升到X阶</summary>
        public static readonly OneParameterKey<int> HeroPromotionTo = new OneParameterKey<int>(293);

        /// <summary>角色晋升次数</summary>
        public static readonly NoParameterKey HeroPromotionTotalCount = new NoParameterKey(294);

        /// <summary>角色点击技能多少次</summary>
        public static readonly OneParameterKey<int> HeroSkillUseNum = new OneParameterKey<int>(295);
        #endregion 想法事件;

        #region 工坊事件

        /// <summary> 制作饰品数量 </summary>
        public static readonly OneParameterKey<int> CraftItemTypeCount = new OneParameterKey<int>(300);

        /// <summary> 制作一个品质的饰品 </summary>
        public static readonly OneParameterKey<int> CraftItemQualityCount = new OneParameterKey<int>(301);

        /// <summary> 制作一个星级的饰品 </summary>
        public static readonly OneParameterKey<int> CraftItemTierCount = new OneParameterKey<int>(302);

        #endregion 工坊事件

        #region 交易事件

        /// <summary> 出售某种类型的物品 </summary>
        public static readonly OneParameterKey<int> TradeSellTypeItemCount = new OneParameterKey<int>(310);

        /// <summary> 交易所卖出商品的总收益 </summary>
        public static readonly NoParameterKey TradeTotalGained = new NoParameterKey(311);

        #endregion 交易事件

        #region 玩家属性

        /// <summary> 每日登录 </summary>
        public static readonly NoParameterKey PlayerDailyLogin = new NoParameterKey(320);

        /// <summary> 玩家登录（天） </summary>
        public static readonly NoParameterKey PlayerTotalLoginDay = new NoParameterKey(321);

        /// <summary> 玩家当前战斗力 </summary>
        public static readonly NoParameterKey PlayerTotalPower = new NoParameterKey(330);

        /// <summary> 今日点赞总数</summary>
        public static readonly NoParameterKey ThumbsUpTodayTotalCount = new NoParameterKey(331);

        /// <summary> 战力提升的总量 </summary>
        public static readonly NoParameterKey PlayerPowerTotalAdd = new NoParameterKey(332);

        /// <summary> 被拜访的次数</summary>
        public static readonly NoParameterKey BeVisitedTotalCount = new NoParameterKey(333);

        #endregion 玩家属性

        #region 战斗事件

        /// <summary> N名海军（按玩家LV算 战斗胜利，胜利时无取整裁剪 </summary>
        public static readonly OneParameterKey<int> BattleFinishIntelligenceCount = new OneParameterKey<int>(400);
        /// <summary>
        /// Has no parameter, while BattleFinishIntelligenceCount at 400 has the same name stem but
        /// takes one int. The IDs jump from 400 to 410, leaving 401–409 unused in this class, and
        /// 410 begins the unbroken 410–416 run that continues below.
        /// </summary>
        public static readonly NoParameterKey BattleFinishIntelligenceTotalCount = new NoParameterKey(410);
        /// <summary> 战斗累计防守战中N名（按默认士兵等级）士兵存活</summary>
        public static readonly OneParameterKey<int> BattleDefaultSoldierLvTotalCount = new OneParameterKey<int>(411);
        /// <summary> 战斗胜利，胜利时无取整裁剪 </summary>
        public static readonly NoParameterKey BattleFinishIntelligenceMainCount = new NoParameterKey(412);
        /// <summary>一次战斗有贝拉、阿米娜两个玩家英雄</summary>
        public static readonly NoParameterKey BellaAndAminaInSameBoatCount = new NoParameterKey(413);
        /// <summary> 战斗防守胜利</summary>
        public static readonly NoParameterKey BattleDefaultSoldierotalCount = new NoParameterKey(414);
        /// <summary>战斗胜利</summary>
        public static readonly NoParameterKey BattleDefaultFlagshipSoldierotalCount = new NoParameterKey(415);
        /// <summary>进攻野外怪物点，胜利时无取整裁剪</summary>
        public static readonly NoParameterKey DefaltEnemyIslandCount = new NoParameterKey(416);

        #endregion 战斗事件

        #region 护卫舰事件

        /// <summary> 招募护卫舰 </summary>
        public static readonly NoParameterKey SoldierRecruitTotalCount = new NoParameterKey(420);

        /// <summary> 招募某种等级的护卫舰数量 </summary>
        public static readonly OneParameterKey<int> SoldierRecruitLvTotalCount = new OneParameterKey<int>(421);

        /// <summary> 玩家加入联盟 </summary>
        public static readonly NoParameterKey PlayerJoinUnion = new NoParameterKey(430);

        /// <summary> 护卫舰招募最终影响到自己国家的加权积分 </summary>
        public static readonly NoParameterKey SoldierRecruitScore = new NoParameterKey(431);

        #endregion 护卫舰事件

        #region 使用道具

        /// <summary> 使用某种类型的道具 </summary>
        public static readonly OneParameterKey<int> ItemUsedTypeTotalCount = new OneParameterKey<int>(440);

        /// <summary> 使用建造加速 </summary>
        public static readonly NoParameterKey ItemBuildingUpgradeSpeedupTime = new NoParameterKey(441);

        /// <summary> 使用研究加速 </summary>
        public static readonly NoParameterKey ItemResearchSpeedupTime = new NoParameterKey(442);

        /// <summary> 使用征募加速 </summary>
        public static readonly NoParameterKey ItemRecruitSoldierSpeedupTime = new NoParameterKey(443);

        /// <summary> 使用阶级以上的加速物品的数量 </summary>
        public static readonly OneParameterKey<int> TokenUsedQualityTotalCount = new OneParameterKey<int>(444);

        /// <summary> 使用治疗加速道具 </summary>
        public static readonly NoParameterKey ItemTreatSoldierSpeedupTime = new NoParameterKey(445);

        /// <summary> 捐赠X阶水晶 </summary>
        public static readonly OneParameterKey<int> ItemDonateTotalCount = new OneParameterKey<int>(446);

        #endregion 使用道具

        #region 公会事件

        /// <summary> 击杀指定强度怪物次数 </summary>
        public static readonly OneParameterKey<int> BattleDefaultRallyMonsterTotalCount = new OneParameterKey<int>(450);
        /// <summary> 击杀怪物总数</summary>
        public static readonly NoParameterKey BattleDefaultAllRallyMonsterTotalCount = new NoParameterKey(451);
        /// <summary> 联盟总人数 </summary>
        public static readonly NoParameterKey GuildMemberTotalCount = new NoParameterKey(460);
        /// <summary> 击杀海贼旗舰 </summary>
        public static readonly NoParameterKey BattleDefaultPirateFlagShip = new NoParameterKey(461);
        /// <summary> 联盟旗舰升级次数 </summary>
        public static readonly NoParameterKey GuildFlagshipLevelUpTo = new NoParameterKey(462);
        /// <summary> 护卫舰</summary>
        public static readonly NoParameterKey GuildRecruitSoldierCount = new NoParameterKey(463);
        /// <summary> N级护卫舰数量</summary>
        public static readonly OneParameterKey<int> GuildSoldierRecruitLvTotalCount = new OneParameterKey<int>(464);
        /// <summary> 周本击败海贼旗数量</summary>
        public static readonly OneParameterKey<int> BattleDefaultPirateFlagShipCount = new OneParameterKey<int>(465);
        /// <summary> 公会捐赠次数</summary>
        public static readonly NoParameterKey GuildDonateCoinsTotalCount = new NoParameterKey(466);
        /// <summary> 先驱祭坛战斗击杀同阶龟壳伤害</summary>
        public static readonly NoParameterKey TurtleBattleDmgCount = new NoParameterKey(467);
        /// <summary> 公会旗舰升级总等级</summary>
        public static readonly NoParameterKey GuildFlagshipLevelUpTotalCount = new NoParameterKey(468);
        /// <summary> 公会解锁护卫舰等级</summary>
        public static readonly NoParameterKey SoldierUnlockLevel = new NoParameterKey(470);
        #endregion 公会事件
        #region 领土争夺事件

        /// <summary> 占领遗迹时，该遗迹被占领时长倍数 </summary>
        public static readonly OneParameterKey<int> GuildOccupyMltipleWonder = new OneParameterKey<int>(500);

        /// <summary>
        /// Has the same one-int-parameter shape as GuildOccupyMltipleWonder at 500, so the two keys
        /// differ only by their IDs (510 versus 500), not by key type. This ID ends the 500s block,
        /// and the next key in the class starts at 600.
        /// </summary>
        public static readonly OneParameterKey<int> GuildOccupySpecifiedWonder = new OneParameterKey<int>(510);

        #endregion 领土争夺事件

        #region 水产事件

        /// <summary> 封闭水池次数</summary>
        public static readonly NoParameterKey SeafishBuyTotalCount = new NoParameterKey(600);
        /// <summary> 出售水产次数</summary>
        public static readonly NoParameterKey SeafishSellTotalCount = new NoParameterKey(601);

        /// <summary> 出售水产获得金币数</summary>
        public static readonly NoParameterKey SeafishSellCoinTotalCount = new NoParameterKey(602);

        /// <summary> 水产等级达到X级</summary>
        public static readonly NoParameterKey FishLevelTo = new NoParameterKey(610);

        #endregion 水产事件;

        #region 黑市事件

        /// <summary> 出售指定次数</summary>
        public static readonly NoParameterKey BlackMarcketSellTotalCount = new NoParameterKey(620);

        /// <summary> 黑市内鉴定次数</summary>
        public static readonly NoParameterKey BlackMarcketIdentifyTotalCount = new NoParameterKey(621);

        /// <summary> 交易T 阶的装备 X 套</summary>
        public static readonly TwoParameterKey<int, int> BlackMarcketSuitEqual = new TwoParameterKey<int, int>(622);

        /// <summary> 交易大于等于X阶的装备 X 套</summary>
        public static readonly TwoParameterKey<int, int> BlackMarcketSuitGteaterEqual = new TwoParameterKey<int, int>(623);

        /// <summary> 交易到大于等于S阶的装备 X 套</summary>
        public static readonly OneParameterKey<int> BlackMarcketStarGteaterEqual = new OneParameterKey<int>(624);

        /// <summary> 交易额大于6万</summary>
        public static readonly NoParameterKey BlackMarcketSaleAmountOver60k = new NoParameterKey(625);

        /// <summary> 交易额大于10万</summary>
        public static readonly NoParameterKey BlackMarcketSaleAmountOver100k = new NoParameterKey(626);

        /// <summary> 交易达到交易额</summary>
        public static readonly NoParameterKey BlackMarcketSaleAmountReach = new NoParameterKey(627);

        /// <summary> 交易额大于2万</summary>
        public static readonly NoParameterKey BlackMarcketSaleAmountOver20k = new NoParameterKey(628);

        #endregion 黑市事件;

        #region 装备系统

        /// <summary> 打造指定词条指定品阶的装备数量</summary>
        public static readonly TwoParameterKey<int, int> ShipEquipTierTypeRecipeOpen = new TwoParameterKey<int, int>(632);

        /// <summary> 打造指定品阶装备数量</summary>
        public static readonly OneParameterKey<int> ShipEquipTierRecipeOpen = new OneParameterKey<int>(633);

        /// <summary> 打造指定词条装备的数量</summary>
        public static readonly OneParameterKey<int> ShipEquipTypeRecipeOpen = new OneParameterKey<int>(634);

        /// <summary> 打造指定词条指定品阶的装备数量（不包括一键打造）</summary>
        public static readonly TwoParameterKey<int, int> ShipEquipTierTypeComposite = new TwoParameterKey<int, int>(635);

        /// <summary> 打造指定品阶装备数量（不包括一键打造）</summary>
        public static readonly OneParameterKey<int> ShipEquipTierComposite = new OneParameterKey<int>(636);

        /// <summary> 打造指定词条装备的数量（不包括一键打造）</summary>
        public static readonly OneParameterKey<int> ShipEquipTypeComposite = new OneParameterKey<int>(637);

        /// <summary> 拆解指定词条指定品阶的装备数量</summary>
        public static readonly TwoParameterKey<int, int> ShipEquipTierTypeBreakUp = new TwoParameterKey<int, int>(638);

        /// <summary> 拆解指定品阶装备数量</summary>
        public static readonly OneParameterKey<int> ShipEquipTierBreakUp = new OneParameterKey<int>(639);

        /// <summary> 拆解指定词条装备的数量</summary>
        public static readonly OneParameterKey<int> ShipEquipTypeBreakUp = new OneParameterKey<int>(640);

        /// <summary> 升级指定词条指定品阶的装备数量</summary>
        public static readonly TwoParameterKey<int, int> ShipEquipTierTypeUpGrade = new TwoParameterKey<int, int>(641);

        /// <summary> 升级指定品阶装备数量</summary>
        public static readonly OneParameterKey<int> ShipEquipTierUpGrade = new OneParameterKey<int>(642);

        /// <summary> 升级指定词条装备的数量</summary>
        public static readonly OneParameterKey<int> ShipEquipTypeUpGrade = new OneParameterKey<int>(643);

        /// <summary> 进攻战斗中整套激活x个</summary>
        public static readonly OneParameterKey<int> ShipEquipActivateSuitFight = new OneParameterKey<int>(644);

        /// <summary> 一次升级x级或者几次升级到x级</summary>
        public static readonly OneParameterKey<int> ShipEquipUpGradeHighLevel = new OneParameterKey<int>(645);

        /// <summary> 一次升级或者多次升级的累计总等级</summary>
        public static readonly NoParameterKey ShipEquipUpGradeTotalTimes = new NoParameterKey(646);

        /// <summary> 进攻战斗中损失的耐久，跟n点耐久损失取个强制转整数</summary>
        public static readonly NoParameterKey ShipEquipLossDurableTotalCount = new NoParameterKey(647);

        /// <summary> 维修使用次数</summary>
        public static readonly NoParameterKey ShipEquipFixTotalTimes = new NoParameterKey(648);

        /// <summary> 第几个战船编队解锁</summary>
        public static readonly NoParameterKey WhichOrderShipUnlock = new NoParameterKey(649);

        /// <summary> 装备栏解锁在该任务到达后，将以值为1的状态发送到该任务进度中</summary>
        public static readonly NoParameterKey ShipEquipSlotUnlock = new NoParameterKey(650);

        /// <summary> 装备栏装备次数</summary>
        public static readonly NoParameterKey ShipEquipInstall = new NoParameterKey(651);

        /// <summary> 战船装备材料槽提升材料成功的次数</summary>
        public static readonly NoParameterKey ShipEquipMaterialCompositeTimes = new NoParameterKey(652);

        /// <summary> 指定战船装备材料槽提升材料成功的次数</summary>
        public static readonly OneParameterKey<int> ShipEquipMaterialComposite = new OneParameterKey<int>(653);

        /// <summary> 单件装备的套装效果激活了X个</summary>
        public static readonly OneParameterKey<int> ShipEquipSuitActivate = new OneParameterKey<int>(654);

        /// <summary> 套装效果被激活之后的累计总数不限制单件等级</summary>
        public static readonly NoParameterKey ShipEquipSuitActivateTimes = new NoParameterKey(655);

        /// <summary> 指定词条指定品阶装备的数量需求</summary>
        public static readonly TwoParameterKey<int, int> ShipEquipTermRequest = new TwoParameterKey<int, int>(656);

        /// <summary> 升阶台升阶次数</summary>
        public static readonly NoParameterKey BlackMarketRankShipEquipGetTimes = new NoParameterKey(657);

        /// <summary> 战船达到X级</summary>
        public static readonly NoParameterKey ShipLevelReach = new NoParameterKey(658);

        #endregion 装备系统

        #region 英雄装备系统

        /// <summary> 打造X个装备，不论次数、批次都累加</summary>
        public static readonly NoParameterKey HeroEquipUpgrade = new NoParameterKey(670);

        /// <summary> 强化X个装备到指定等阶</summary>
        public static readonly OneParameterKey<int> HeroEquipUpgradeFiewEquips = new OneParameterKey<int>(671);

        /// <summary> 分解X个装备</summary>
        public static readonly NoParameterKey HeroEquipDecompose = new NoParameterKey(672);

        #endregion 英雄装备系统

        #region 斗兽场事件

        /// <summary> 参加斗兽场</summary>
        public static readonly NoParameterKey ArenaJoinBattleCount = new NoParameterKey(700);

        /// <summary> 斗兽场胜利次数</summary>
        public static readonly NoParameterKey ArenaJoinBattleWinCount = new NoParameterKey(710);

        #endregion 斗兽场事件

        #region 海道事件

        /// <summary> 累计获得的海道星星数</summary>
        public static readonly NoParameterKey RouteWinNum = new NoParameterKey(730);

        /// <summary> 指定的海道通关次数</summary>
        public static readonly OneParameterKey<int> RouteFixedWinNum = new OneParameterKey<int>(731);

        #endregion 海道事件

        #region 约会卡片

        /// <summary> 约会卡片抽取次数</summary>
        public static readonly NoParameterKey DateCardDrawCount = new NoParameterKey(800);

        #endregion

        #region 充值相关

        /// <summary> 充值积分</summary>
        public static readonly NoParameterKey RechargePointCount = new NoParameterKey(900);

        /// <summary> 指定充值档位的次数</summary>
        public static readonly OneParameterKey<int> RechargeSpecificAmountCount = new OneParameterKey<int>(901);

        /// <summary> 一次进攻</summary>
        public static readonly NoParameterKey ServerInvasionTimes = new NoParameterKey(910);

        /// <summary> 单次进攻积分</summary>
        public static readonly NoParameterKey ServerInvasionPerTimeTotalScores = new NoParameterKey(911);

        /// <summary>进攻总积分</summary>
        public static readonly NoParameterKey ServerInvasionTotalScores = new NoParameterKey(912);

        /// <summary>当前服参加进攻的次数</summary>
        public static readonly NoParameterKey ServerInvasionAttackTimes = new NoParameterKey(913);

        /// <summary> 当前服参加进攻且进入了悬赏堡垒  一次船队进攻就+1</summary>
        public static readonly NoParameterKey ServerInvasionAttackBountyTimes = new NoParameterKey(914);

        /// <summary> 进攻胜利，进攻胜利值，需要多组判断，进攻值在旧系统就有</summary>
        public static readonly NoParameterKey ServerInvasionServerSuccess = new NoParameterKey(915);

        /// <summary>进入KVK地图</summary>
        public static readonly NoParameterKey ServerKvkIntoMap = new NoParameterKey(920);

        /// <summary> 个人风云榜（点K的会减分） 个人风云值，有正负</summary>
        public static readonly NoParameterKey ServerKvkTotalPersonalScores = new NoParameterKey(921);

        /// <summary> 点K垮服玩家就+1   下边是个人风云累计值</summary>
        public static readonly NoParameterKey ServeKvkAttackPlayerTimes = new NoParameterKey(922);

        /// <summary> 联盟风云值  点K有正负</summary>
        public static readonly NoParameterKey ServerKvkTotalGuildScores = new NoParameterKey(923);

        /// <summary> 进攻宗教遗迹（组队出队算个）就+1</summary>
        public static readonly NoParameterKey ServeKvkAttackTempleTimes = new NoParameterKey(924);

        /// <summary> 联盟总风云值只加不减</summary>
        public static readonly NoParameterKey ServerKvkTotalLordScores = new NoParameterKey(925);

        /// <summary> 参与守卫联盟遗迹（完成守卫行为）就+1</summary>
        public static readonly NoParameterKey ServerKvkAttackTowerTimes = new NoParameterKey(926);

        /// <summary> 进入国度（包括初始国度和垮界国度）</summary>
        public static readonly OneParameterKey<int> ServerIntoMap = new OneParameterKey<int>(927);

        #endregion 充值相关

        #region 挖宝船装备事件

        /// <summary> 升打造部品等级的累计使用次数</summary>
        public static readonly NoParameterKey ShipPartsLevelUpTimes = new NoParameterKey(950);

        /// <summary> 打造部品升星的总星数</summary>
        public static readonly NoParameterKey ShipPartsStarUpTimes = new NoParameterKey(951);

        /// <summary> 挖宝船装备的部品中至少存在N个该星级部品的数量</summary>
        public static readonly OneParameterKey<int> ShipPartsStars = new OneParameterKey<int>(952);

        /// <summary> 挖宝船上装备的3个部品星级总和</summary>
        public static readonly NoParameterKey ShipStars = new NoParameterKey(953);

        /// <summary> 全部船位的战船星级总和</summary>
        public static readonly NoParameterKey ShipAllStars = new NoParameterKey(954);

        /// <summary> 强化挖宝船技能的累计总等级数</summary>
        public static readonly NoParameterKey ShipSkillStrengthenTimes = new NoParameterKey(955);

        /// <summary> 自身的技能强化等级</summary>
        public static readonly OneParameterKey<int> ShipSkillStrengthenLevel = new OneParameterKey<int>(956);

        /// <summary> 累计获取技能碎片总数。星星转换碎片，采集碎片节点</summary>
        public static readonly NoParameterKey ShipSkillGetNum = new NoParameterKey(957);

        /// <summary> 安装挖宝船技能次数</summary>
        public static readonly NoParameterKey ShipSkillFitOut = new NoParameterKey(958);

        /// <summary> 使用挖宝船技能碎片总数</summary>
        public static readonly NoParameterKey ShipSkillPiecesUse = new NoParameterKey(959);

        /// <summary> 击退海贼的数量</summary>
        public static readonly NoParameterKey ExpelThiefCounts = new NoParameterKey(1001);

        #endregion 挖宝船装备事件

        #region 运送系统

        /// <summary> 运送货物总次数</summary>
        public static readonly NoParameterKey TransportEscortNum = new NoParameterKey(1100);

        /// <summary> 运送品质X的货物次数</summary>
        public static readonly OneParameterKey<int> TransportEscortQualityNum = new OneParameterKey<int>(1101);

        /// <summary> 劫持运送船只 成功 次数</summary>
        public static readonly NoParameterKey TransportPlunderNum = new NoParameterKey(1102);

        #endregion 运送系统

        #region 远征遗迹

        /// <summary> 攻击X次远征遗迹</summary>
        public static readonly OneParameterKey<int> ExpdWonderAttackTotalCount = new OneParameterKey<int>(1200);

        /// <summary> 驻守X时间的远征遗迹 ，参数1：X时间（时）■参数二：X时间（分）</summary>
        public static readonly TwoParameterKey<int, int> ExpdWonderGarrisonTotalTime = new TwoParameterKey<int, int>(1201);

        /// <summary> 攻击玩家X次</summary>
        public static readonly OneParameterKey<int> ExpdWonderAttackPlayerTotalCount = new OneParameterKey<int>(1202);

        /// <summary> 消灭X士兵次数</summary>
        public static readonly OneParameterKey<int> ExpdWonderKillSoldiersTotalCount = new OneParameterKey<int>(1203);

        /// <summary> 占领时长 （采集时间占领遗迹大于30秒）</summary>
        public static readonly NoParameterKey ExpdWonderOccupiedmultiple = new NoParameterKey(1204);

        #endregion 远征遗迹

        #region 个人研究

        /// <summary>n研究达成</summary>
        public static readonly OneParameterKey<int> ResearchFinish = new OneParameterKey<int>(1300);

        /// <summary>KVK研究达成</summary>
        public static readonly OneParameterKey<int> KVKResearchFinish = new OneParameterKey<int>(1301);

        #endregion

        #region KVK

        /// <summary>KVKCC应对 击杀次数</summary>
        public static readonly NoParameterKey KVKAttackEchoMonster = new NoParameterKey(2001);

        /// <summary>KVKCC应对 击杀分组</summary>
        public static readonly NoParameterKey KVKAttackEchoMonsterGroup = new NoParameterKey(2002);

        /// <summary> 击杀怪物等级，参数1：N世级</summary>
        public static readonly OneParameterKey<int> KVKAttackEchoMonsterLevel = new OneParameterKey<int>(2003);

        /// <summary>KVK前30天CC应对 击杀分组</summary>
        public static readonly NoParameterKey KVKPlayerAttackEchoMonsterGroup = new NoParameterKey(2004);

        /// <summary>KVKCC应对 击杀分组 参数1： T世级</summary>
        public static readonly OneParameterKey<int> KVKPlayerAttackEchoMonsterGroupLevel = new OneParameterKey<int>(2005);

        /// <summary> KVK附魔装备次数（军方商店系统）  不区分次数，阶级</summary>
        public static readonly NoParameterKey KVKHeroEquipEnchantmentTimes = new NoParameterKey(2011);

        /// <summary>装备 KVK附魔情况次数 参数1：装备阶级（军方商店系统）</summary>
        public static readonly OneParameterKey<int> KVKHeroEquipEnchantmentTimesAndLevel = new OneParameterKey<int>(2012);

        /// <summary>KVK欧气值 （活动归档计分系统）</summary>
        public static readonly NoParameterKey KVKPowerAchieve = new NoParameterKey(2013);

        /// <summary>KVK全阶段完成情况 （研究计分系统）</summary>
        public static readonly NoParameterKey KVKReasearchCompleted = new NoParameterKey(2014);

        /// <summary>KVK占领领土倍数 （公会领土关联计分系统）</summary>
        public static readonly OneParameterKey<int> KVKGuildOccupiedTerritorymultiple = new OneParameterKey<int>(2015);

        /// <summary>KVK公会拥有领土总数值 （公会领土关联计分系统）</summary>
        public static readonly NoParameterKey KVKGuildTerritoryValueTotalCounts = new NoParameterKey(2016);

        /// <summary>KVK推进KVK研究阶段 （KVK研究关联计分系统）</summary>
        public static readonly NoParameterKey KVKReasearchStageOpen = new NoParameterKey(2017);
        #endregion

        #region 士兵装备事件

        /// <summary> 强化X士兵装备到Y级</summary>
        public static readonly TwoParameterKey<int, int> SoldierEquipLevelTo = new TwoParameterKey<int, int>(3001);

        /// <summary> 累计强化士兵装备等级 的达成次数不限品质不限等级</summary>
        public static readonly NoParameterKey SoldierEquipLevelCount = new NoParameterKey(3002);

        /// <summary> 强化xx攻撃属性的次数不限品质不限等级</summary>
        public static readonly OneParameterKey<int> SoldierEquipAtkProperty = new OneParameterKey<int>(3003);

        /// <summary> 强化X防御属性的次数不限品质不限等级</summary>
        public static readonly OneParameterKey<int> SoldierEquipDefProperty = new OneParameterKey<int>(3004);

        #endregion 士兵装备事件
    }
}
