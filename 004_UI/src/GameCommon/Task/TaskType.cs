/*
 * Declares the integer task type codes that task configs carry and that the task system keys on.
 * TaskManager groups configs by this value, CommonTaskType.GetTaskEventKeyType maps it to an event
 * key, and TaskDataHandler stores counters under it. Because TaskType derives from CommonTaskType,
 * members declared there, such as NeedChangeLowLevelTasks, are reachable through TaskType as well.
 * The constants are listed in alphabetical order of name, not by value, so the codes of one block
 * are spread through the file.
 */
using GameCommon.Task;

namespace GameCommon.Task
{
	/// <summary>
	/// Holds only int constants; because they are const, their values are compiled into each place
	/// that reads them, so code built against an older value keeps it until rebuilt.
	/// </summary>
	public class TaskType : CommonTaskType
	{
		/// <summary>
		/// Codes are grouped in blocks by feature, such as 700s for arena, 620s to 650s for the
		/// black market and ship equipment, and 2000s for KVK; check for a free code in the
		/// relevant block before adding one.
		/// </summary>
		// the wonder score task whose items are donated (UIActvWonderScoreTaskPop), counted as ItemDonateTotalCount
		public const int AddActiveScore = ItemDonateTotalCount;
		/// <summary>
		/// The block rule in the summary has to be checked by value: with alphabetical order, arena
		/// codes 700 and 710 sit here while RouteWinNum and RouteFixedWinNum at 730 and 731 appear
		/// much further down.
		/// </summary>
		public const int ArenaJoinBattleCount = 700;
		public const int ArenaJoinBattleWinCount = 710;

		/// <summary>
		/// The Battle names take 400 and 411 to 416, while the guild and soldier codes in the 420s
		/// to 470s are listed under their own names further down; a new 4xx code must be checked
		/// against all of them.
		/// </summary>
		public const int BattleDefaultFlagshipSoldierotalCount = 415;
		public const int BattleDefaultPirateFlagShip = 461;
		public const int BattleDefaultPirateFlagShipCount = 465;
		public const int BattleDefaultSoldierLvTotalCount = 411;
		public const int BattleDefaultSoldierotalCount = 414;
		public const int BattleFinishIntelligenceCount = 400;
		public const int BattleFinishIntelligenceMainCount = 412;
		public const int BeVisitedTotalCount = 333;
		public const int BellaAndAminaInSameBoatCount = 413;
		/// <summary>
		/// The BlackMarcket codes occupy 620 to 628, and BlackMarketRankShipEquipGetTimes at 657
		/// sits among the ship equipment codes of 632 to 658.
		/// </summary>
		public const int BlackMarcketIdentifyTotalCount = 621;
		public const int BlackMarcketSaleAmountOver100k = 626;
		public const int BlackMarcketSaleAmountOver20k = 628;
		public const int BlackMarcketSaleAmountOver60k = 625;
		public const int BlackMarcketSaleAmountReach = 627;
		public const int BlackMarcketSellTotalCount = 620;
		public const int BlackMarcketStarGteaterEqual = 624;
		public const int BlackMarcketSuitEqual = 622;
		public const int BlackMarcketSuitGteaterEqual = 623;
		public const int BlackMarketRankShipEquipGetTimes = 657;
		/// <summary>
		/// Building codes run 260 to 264, directly below the hero codes that start at 270.
		/// </summary>
		public const int BuildingLevelTo = 261;
		public const int BuildingStarTo = 263;
		public const int BuildingTotalLevelCount = 262;
		public const int BuildingTotalStarCount = 264;
		public const int BuildingUnlockCount = 260;
		/// <summary>
		/// Craft codes are split across 100, 110, 290 and 300 to 302, so they share ranges with
		/// other features.
		/// </summary>
		public const int CraftAnyItemCount = 290;
		public const int CraftItemQualityCount = 301;
		public const int CraftItemTierCount = 302;
		public const int CraftItemTotalCount = 110;
		public const int CraftItemTypeCount = 300;
		public const int CraftItemUnlockCount = 100;
		public const int DateCardDrawCount = 800;
		public const int DefaltEnemyIslandCount = 416;
		// no task type: the value a task config holds when none is set
		public const int Error = 0;
		/// <summary>
		/// The Expd codes form the 1200 to 1204 block, while ExpelThiefCounts at 1001 and the
		/// transport codes at 1100 to 1102 fill other parts of the 1000s.
		/// </summary>
		public const int ExpdWonderAttackPlayerTotalCount = 1202;
		public const int ExpdWonderAttackTotalCount = 1200;
		public const int ExpdWonderGarrisonTotalTime = 1201;
		public const int ExpdWonderKillSoldiersTotalCount = 1203;
		public const int ExpdWonderOccupiedmultiple = 1204;
		public const int ExpelThiefCounts = 1001;
		public const int ExploreQuestTypeCount = 140;
		public const int ExploreQuestTypeGainCount = 150;
		public const int ExploreRomanceTowerLayer = 142;
		public const int ExploreTotalCount = 141;
		public const int ExploreTotalTime = 143;
		public const int FinbeckExploreTotalTime = 144;
		public const int FishLevelTo = 610;
		public const int FurnitureBuyCount = 120;
		public const int FurnitureBuySpecialTypeCount = 200;
		public const int FurnitureTotalBuyCount = 201;
		public const int GuildDonateCoinsTotalCount = 466;
		public const int GuildFlagshipLevelUpTo = 462;
		public const int GuildFlagshipLevelUpTotalCount = 468;
		public const int GuildMemberTotalCount = 460;
		public const int GuildRecruitSoldierCount = 463;
		public const int GuildSoldierRecruitLvTotalCount = 464;
		public const int HeroEquipDecompose = 672;
		public const int HeroEquipUpgrade = 670;
		public const int HeroEquipUpgradeFiewEquips = 671;
		/// <summary>
		/// Hero codes span 270 to 295, while the HeroEquip codes above are 670 to 672, in the 600s
		/// with ship equipment.
		/// </summary>
		public const int HeroFavorLevelUpTo = 291;
		public const int HeroFavorLevelUpTotalCount = 292;
		public const int HeroGiftTotalCount = 275;
		public const int HeroLevelUpTo = 280;
		public const int HeroLevelUpTotalCount = 270;
		public const int HeroPromotionTo = 293;
		public const int HeroPromotionTotalCount = 294;
		public const int HeroRecruitTotalCount = 271;
		public const int HeroSkillUseNum = 295;
		public const int HeroSpecifiedLevelTotalCount = 272;
		public const int HeroStarLevelTo = 281;
		public const int HeroStarStepLevelTo = 282;
		public const int HeroStarStepLevelToForZero = 283;
		/// <summary>
		/// Item codes are 440 to 446, with TokenUsedQualityTotalCount at 444 listed under T.
		/// AddActiveScore at the top is the same 446 as ItemDonateTotalCount, so both names reach
		/// the same stored counter and listeners.
		/// </summary>
		public const int ItemBuildingUpgradeSpeedupTime = 441;
		public const int ItemDonateTotalCount = 446;
		public const int ItemRecruitSoldierSpeedupTime = 443;
		public const int ItemResearchSpeedupTime = 442;
		public const int ItemTreatSoldierSpeedupTime = 445;
		public const int ItemUsedTypeTotalCount = 440;
		/// <summary>
		/// Most KVK codes sit in 2001 to 2017, but KVKResearchFinish is 1301, beside ResearchFinish
		/// at 1300, and the server KVK codes are 920 to 927.
		/// </summary>
		public const int KVKAttackEchoMonster = 2001;
		public const int KVKAttackEchoMonsterGroup = 2002;
		public const int KVKGuildOccupiedTerritorymultiple = 2015;
		public const int KVKGuildTerritoryValueTotalCounts = 2016;
		public const int KVKHeroEquipEnchantmentTimes = 2011;
		public const int KVKHeroEquipEnchantmentTimesAndLevel = 2012;
		public const int KVKPlayerAttackEchoMonsterGroup = 2004;
		public const int KVKPowerAchieve = 2013;
		public const int KVKReasearchCompleted = 2014;
		public const int KVKReasearchStageOpen = 2017;
		public const int KVKResearchFinish = 1301;
		public const int PlayerExpandStoreCount = 160;
		public const int PlayerJoinUnion = 430;
		public const int PlayerLevelUpTo = 190;
		public const int PlayerPowerTotalAdd = 332;
		public const int PlayerTotalPower = 330;
		/// <summary>
		/// Recharge codes are 900 and 901, just below the server invasion block at 910 to 915.
		/// </summary>
		public const int RechargePointCount = 900;
		public const int RechargeSpecificAmountCount = 901;
		public const int ResearchFinish = 1300;
		public const int RouteFixedWinNum = 731;
		public const int RouteWinNum = 730;
		public const int SeafishBuyTotalCount = 600;
		public const int SeafishSellCoinTotalCount = 602;
		public const int SeafishSellTotalCount = 601;
		public const int ServeKvkAttackPlayerTimes = 922;
		public const int ServeKvkAttackTempleTimes = 924;
		public const int ServerIntoMap = 927;
		public const int ServerInvasionAttackBountyTimes = 914;
		public const int ServerInvasionAttackTimes = 913;
		public const int ServerInvasionPerTimeTotalScores = 911;
		public const int ServerInvasionServerSuccess = 915;
		public const int ServerInvasionTimes = 910;
		public const int ServerInvasionTotalScores = 912;
		public const int ServerKvkAttackTowerTimes = 926;
		public const int ServerKvkIntoMap = 920;
		public const int ServerKvkTotalGuildScores = 923;
		public const int ServerKvkTotalLordScores = 925;
		public const int ServerKvkTotalPersonalScores = 921;
		/// <summary>
		/// Ship codes split in two: ShipEquip and ship level codes take 632 to 658, including
		/// WhichOrderShipUnlock at 649 listed last, while ship parts, stars and skills take 950 to
		/// 959.
		/// </summary>
		public const int ShipAllStars = 954;
		public const int ShipEquipActivateSuitFight = 644;
		public const int ShipEquipFixTotalTimes = 648;
		public const int ShipEquipInstall = 651;
		public const int ShipEquipLossDurableTotalCount = 647;
		public const int ShipEquipMaterialComposite = 653;
		public const int ShipEquipMaterialCompositeTimes = 652;
		public const int ShipEquipSlotUnlock = 650;
		public const int ShipEquipSuitActivate = 654;
		public const int ShipEquipSuitActivateTimes = 655;
		public const int ShipEquipTermRequest = 656;
		public const int ShipEquipTierBreakUp = 639;
		public const int ShipEquipTierComposite = 636;
		public const int ShipEquipTierRecipeOpen = 633;
		public const int ShipEquipTierTypeBreakUp = 638;
		public const int ShipEquipTierTypeComposite = 635;
		public const int ShipEquipTierTypeRecipeOpen = 632;
		public const int ShipEquipTierTypeUpGrade = 641;
		public const int ShipEquipTierUpGrade = 642;
		public const int ShipEquipTypeBreakUp = 640;
		public const int ShipEquipTypeComposite = 637;
		public const int ShipEquipTypeRecipeOpen = 634;
		public const int ShipEquipTypeUpGrade = 643;
		public const int ShipEquipUpGradeHighLevel = 645;
		public const int ShipEquipUpGradeTotalTimes = 646;
		public const int ShipLevelReach = 658;
		public const int ShipPartsLevelUpTimes = 950;
		public const int ShipPartsStarUpTimes = 951;
		public const int ShipPartsStars = 952;
		public const int ShipSkillFitOut = 958;
		public const int ShipSkillGetNum = 957;
		public const int ShipSkillPiecesUse = 959;
		public const int ShipSkillStrengthenLevel = 956;
		public const int ShipSkillStrengthenTimes = 955;
		public const int ShipStars = 953;
		/// <summary>
		/// SoldierEquip codes use a separate block of 3001 to 3004, while the other Soldier codes
		/// are 420, 421, 431 and 470.
		/// </summary>
		public const int SoldierEquipAtkProperty = 3003;
		public const int SoldierEquipDefProperty = 3004;
		public const int SoldierEquipLevelCount = 3002;
		public const int SoldierEquipLevelTo = 3001;
		public const int SoldierRecruitLvTotalCount = 421;
		public const int SoldierRecruitScore = 431;
		public const int SoldierRecruitTotalCount = 420;
		public const int SoldierUnlockLevel = 470;
		public const int ThumbsUpTodayTotalCount = 331;
		public const int TokenUsedQualityTotalCount = 444;
		/// <summary>
		/// Trade codes are spread over 130, 210, 220, 230, 310 and 311.
		/// </summary>
		public const int TradeChatCount = 220;
		public const int TradeDiscountCount = 230;
		public const int TradeSellItemCount = 130;
		public const int TradeSellTypeItemCount = 310;
		public const int TradeSurcharge = 210;
		public const int TradeTotalGained = 311;
		public const int TransportEscortNum = 1100;
		public const int TransportEscortQualityNum = 1101;
		public const int TransportPlunderNum = 1102;
		public const int TurtleBattleDmgCount = 467;
		/// <summary>
		/// Among the constants in this class, every value except AddActiveScore's 446 is used once.
		/// A new code that repeats a value here becomes an alias that shares stored data and
		/// listeners with the existing one.
		/// </summary>
		public const int WhichOrderShipUnlock = 649;
	}
}
