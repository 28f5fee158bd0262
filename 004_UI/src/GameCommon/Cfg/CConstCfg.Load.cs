/*
 * Loads the game's named constants from one protobuf table in which every value is stored as text,
 * then parses each into a typed property. The constructor first collects every entry into mValues,
 * mapping a name to its list of texts. Only after the whole stream is read does it fill each
 * property by looking up its own name through a typed getter. GetString, GetInt, GetLong and
 * GetFloat use the first text, while the list getters convert every text. Numbers are parsed with
 * the invariant culture, so results do not depend on the machine's locale, and Instance caches the
 * loaded object in sInstance until Reload replaces it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// ConstCfg.cs
    /// 对应 CConstCfg
    /// </summary>
    public sealed partial class CConstCfg : ConstBase<CConstCfg>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 配置实例
        /// </summary>
        public static CConstCfg Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 重新加载配置实例
        /// </summary>
        public static void Reload()
        {
            // Builds a fresh instance from AssetPath and stores it; code still holding the
            // previous object keeps its old values, and later Instance reads return the new one.
            sInstance = CreateInstance(AssetPath);
        }

        /// <summary>
        /// Each constant's values as text, by the constant's name; a list keeps one text per
        /// element, in order.
        /// </summary>
        private readonly Dictionary<string, List<string>> mValues = new Dictionary<string, List<string>>();

        /// <summary>
        /// The table is a list of entries (field 1), each holding a constant's name (field 1) and
        /// its values as text (field 2, repeated for a list). Every constant is then read by its
        /// property's name; one that the data lacks stays 0, empty or an empty list.
        /// </summary>
        public CConstCfg(CodedInputStream reader)
        {
            uint tag;
            // At the top level only tag 10 (field 1, length-delimited) matters: each occurrence is
            // one constant entry. Everything else is skipped, and the loop ends when ReadTag
            // returns 0.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // An entry is parsed only when ReadMessageStart returns true; otherwise
                        // this tag adds nothing to mValues.
                        if (reader.ReadMessageStart())
                        {
                            // Each entry starts with a fresh name and an empty value list. An
                            // entry without field 2 therefore stores an empty list, which makes a
                            // list getter return an empty array and a scalar getter return 0 or
                            // "".
                            string key = "";
                            var values = new List<string>();
                            uint entryTag;
                            // Runs until ReadTag returns 0 at the entry's end. It uses its own
                            // entryTag, so the outer tag variable is not disturbed.
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    // Name and values may come in any order within an entry; if
                                    // the name field repeats, the later name is the one used.
                                    case 10: key = reader.ReadString(); break;
                                    // Each field 2 occurrence appends one text, keeping the data's
                                    // order: texts "3", "5", "8" become elements 0, 1 and 2.
                                    // Scalar getters look only at element 0.
                                    case 18: values.Add(reader.ReadString()); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Indexer assignment rather than Add: a later entry with the same name
                            // replaces the earlier one instead of throwing, so the last one in the
                            // table wins.
                            mValues[key] = values;
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown top-level fields are skipped rather than rejected.
                        reader.SkipLastField();
                        break;
                }
            }

            // These lookups run only after the loop has gathered all entries, because a constant's
            // position in the stream is unrelated to this order. Each property is read under its
            // own name via nameof. Renaming a property therefore changes the key it looks for, and
            // without a matching entry the property falls back to 0, "" or an empty list. Order
            // among these assignments does not matter, since none reads another property.
            CraftUncommonOdds = GetIntList(nameof(CraftUncommonOdds));
            // GetFloatList parses every element with the invariant culture, so the text "1.5"
            // gives 1.5f on any machine.
            ItemPriceMult = GetFloatList(nameof(ItemPriceMult));
            ItemPowerMult = GetFloatList(nameof(ItemPowerMult));
            ItemGiftPowerMult = GetFloatList(nameof(ItemGiftPowerMult));
            ItemXpMult = GetFloatList(nameof(ItemXpMult));
            // GetInt: a missing constant or empty first text yields 0 through ParseOrDefault. Any
            // other text must be a valid int; otherwise int.Parse throws and the whole constructor
            // fails.
            CustomerQueueMax = GetInt(nameof(CustomerQueueMax));
            // GetLong accepts values beyond int range; for example "3000000000" parses here, while
            // GetInt would throw OverflowException on it.
            CustomerEnterFrequency = GetLong(nameof(CustomerEnterFrequency));
            // GetFloat: a text of "0.25" gives 0.25f, and a missing constant gives 0f rather than
            // an error.
            CustomerManufacturableProbability = GetFloat(nameof(CustomerManufacturableProbability));
            // GetString returns the first stored text exactly as stored, with no trimming or
            // parsing, and "" when the constant is missing or has no values.
            CraftLackTxtRedColor = GetString(nameof(CraftLackTxtRedColor));
            SellGossipSuccessProbability = GetFloat(nameof(SellGossipSuccessProbability));
            SellDiscountPrice = GetFloat(nameof(SellDiscountPrice));
            SellIncreasePrice = GetFloat(nameof(SellIncreasePrice));
            // FurnitureQuickUpgradeTime and FurnitureQuickUpgradeGems are read independently as a
            // long list and an int list; nothing here checks that their lengths match.
            FurnitureQuickUpgradeTime = GetLongList(nameof(FurnitureQuickUpgradeTime));
            FurnitureQuickUpgradeGems = GetIntList(nameof(FurnitureQuickUpgradeGems));
            // GetStringList keeps each text unchanged, so an element that is empty text stays in
            // the list as "".
            GoodsQualityColourCode = GetStringList(nameof(GoodsQualityColourCode));
            AllClassKey = GetString(nameof(AllClassKey));
            AllClassIcon = GetString(nameof(AllClassIcon));
            InitialResources = GetIntList(nameof(InitialResources));
            CraftSpeedUpTime = GetLongList(nameof(CraftSpeedUpTime));
            CraftSpeedUpGems = GetIntList(nameof(CraftSpeedUpGems));
            // A scalar read through GetLong, like the other long constants; only its first text is
            // used.
            VisitorMoveTime = GetLong(nameof(VisitorMoveTime));
            ExpandQuickUpgradeTime = GetLongList(nameof(ExpandQuickUpgradeTime));
            ExpandQuickUpgradeGems = GetIntList(nameof(ExpandQuickUpgradeGems));
            UIMaskClickTime = GetFloat(nameof(UIMaskClickTime));
            // SecretShopRefreshDiscount and SecretShopRefreshDiscountWeight are separate int
            // lists. The loader neither aligns nor checks them, so any pairing by index is up to
            // the code that reads them.
            SecretShopRefreshTime = GetIntList(nameof(SecretShopRefreshTime));
            SecretShopRefreshDiscount = GetIntList(nameof(SecretShopRefreshDiscount));
            SecretShopRefreshDiscountWeight = GetIntList(nameof(SecretShopRefreshDiscountWeight));
            // If the table gives SecretShopRefreshEnergyTemp more than one text, GetInt parses
            // only the first; the rest stay in mValues unread.
            SecretShopRefreshEnergyTemp = GetInt(nameof(SecretShopRefreshEnergyTemp));
            SecretShopRefreshEnergyRecover = GetInt(nameof(SecretShopRefreshEnergyRecover));
            AchieveMilestoneAward = GetIntList(nameof(AchieveMilestoneAward));
            HeroQualityColourCode = GetStringList(nameof(HeroQualityColourCode));
            ItemQualityColourCode = GetStringList(nameof(ItemQualityColourCode));
            SkinQualityColourCode = GetStringList(nameof(SkinQualityColourCode));
            // Plain GetInt scalars: each reads its own entry, so a bad text in one makes int.Parse
            // throw and stops the loading of every constant after it.
            GuideFirstCraftTime = GetInt(nameof(GuideFirstCraftTime));
            NewBPTipsTime = GetInt(nameof(NewBPTipsTime));
            VisitFurnitureType = GetIntList(nameof(VisitFurnitureType));
            VisitFurnitureProbability = GetInt(nameof(VisitFurnitureProbability));
            VisitFurnitureNum = GetInt(nameof(VisitFurnitureNum));
            VisitFurnitureBuyItemType = GetIntList(nameof(VisitFurnitureBuyItemType));
            CustomerToRefreshCycle = GetInt(nameof(CustomerToRefreshCycle));
            CustomerToRefreshInterval = GetInt(nameof(CustomerToRefreshInterval));
            CustomerToRefreshProbability = GetFloatList(nameof(CustomerToRefreshProbability));
            CustomerVisitShopProbability = GetFloat(nameof(CustomerVisitShopProbability));
            HeroLotteryQualityFlare = GetStringList(nameof(HeroLotteryQualityFlare));
            HeroLotteryQualityIcon = GetStringList(nameof(HeroLotteryQualityIcon));
            CustomerProbabilityGain = GetFloat(nameof(CustomerProbabilityGain));
            CustomerVisitShopGain = GetFloat(nameof(CustomerVisitShopGain));
            CustomerNotShoppingProbability = GetFloat(nameof(CustomerNotShoppingProbability));
            CustomerNotShoppingNum = GetInt(nameof(CustomerNotShoppingNum));
            HeroQualityBackGround = GetStringList(nameof(HeroQualityBackGround));
            ItemUseCountMaxLimit = GetInt(nameof(ItemUseCountMaxLimit));
            // SpecialEventQueueCD and SpecialEventQueueLife are read as long, so their texts may
            // exceed int range.
            SpecialEventQueueCD = GetLong(nameof(SpecialEventQueueCD));
            SpecialEventQueueLife = GetLong(nameof(SpecialEventQueueLife));
            CreateUnionCostCoin = GetInt(nameof(CreateUnionCostCoin));
            UnionChangeNameDiamonds = GetInt(nameof(UnionChangeNameDiamonds));
            UnionChangeFlagDiamonds = GetInt(nameof(UnionChangeFlagDiamonds));
            // ChatCDTimesAlliance comes through GetFloat, so a text like "2.5" keeps its fraction,
            // unlike the GetInt constants around it.
            ChatCDTimesAlliance = GetFloat(nameof(ChatCDTimesAlliance));
            FreedomTeleportItemID = GetInt(nameof(FreedomTeleportItemID));
            FreedomTeleportDiamond = GetInt(nameof(FreedomTeleportDiamond));
            FlagShipTeleportItemID = GetInt(nameof(FlagShipTeleportItemID));
            GuildTeleportItemID = GetInt(nameof(GuildTeleportItemID));
            RandomTeleportItemID = GetInt(nameof(RandomTeleportItemID));
            UnionOpenRecruitGems = GetInt(nameof(UnionOpenRecruitGems));
            UnionBoardGems = GetInt(nameof(UnionBoardGems));
            UnionBoardCDTimes = GetInt(nameof(UnionBoardCDTimes));
            WonderRankMaxShowCount = GetInt(nameof(WonderRankMaxShowCount));
            ChangeNameGems = GetInt(nameof(ChangeNameGems));
            SameMailSendCD = GetInt(nameof(SameMailSendCD));
            // BattleBasicDmgRate and the next three constants use GetInt: a text with a decimal
            // point, such as "1.5", makes int.Parse throw FormatException instead of being
            // rounded.
            BattleBasicDmgRate = GetInt(nameof(BattleBasicDmgRate));
            BattleMinGuaranteeRate = GetInt(nameof(BattleMinGuaranteeRate));
            BattleDmgTakenPctMin = GetInt(nameof(BattleDmgTakenPctMin));
            BattleBossDmgMulti = GetInt(nameof(BattleBossDmgMulti));
            VisitCustomerItem = GetIntList(nameof(VisitCustomerItem));
            // ChangeNameCD is a long scalar while ChangeNameLengthLimit is an int list; each
            // getter reads its own entry, so the two need not share a shape.
            ChangeNameCD = GetLong(nameof(ChangeNameCD));
            ChangeNameLengthLimit = GetIntList(nameof(ChangeNameLengthLimit));
            PlayerAvatarDefault = GetInt(nameof(PlayerAvatarDefault));
            PlayerAvatarFrameDefault = GetInt(nameof(PlayerAvatarFrameDefault));
            WonderOccupyCD = GetInt(nameof(WonderOccupyCD));
            UnionInviteRefreshNum = GetInt(nameof(UnionInviteRefreshNum));
            // HQPriorityBornArea keeps one float per stored text, in table order: texts "0.2" and
            // "0.8" give [0.2f, 0.8f].
            HQPriorityBornArea = GetFloatList(nameof(HQPriorityBornArea));
            MailBattleReportCreeps = GetInt(nameof(MailBattleReportCreeps));
            MailBattleReportBoss = GetInt(nameof(MailBattleReportBoss));
            MailBattleReportExplore = GetInt(nameof(MailBattleReportExplore));
            MailBattleReportPVPSolo = GetInt(nameof(MailBattleReportPVPSolo));
            UnionApplyLimitMaxLevel = GetInt(nameof(UnionApplyLimitMaxLevel));
            // These per-minute rates are floats; a constant absent from the table reads as 0f, not
            // as an error.
            RecoveryDiamondPerMinute = GetFloat(nameof(RecoveryDiamondPerMinute));
            RecruitDiamondPerMinute = GetFloat(nameof(RecruitDiamondPerMinute));
            BuildingLevelupDiamondPerMinute = GetFloat(nameof(BuildingLevelupDiamondPerMinute));
            ManufactDiamondPerMinute = GetFloat(nameof(ManufactDiamondPerMinute));
            ResearchDiamondPerMinute = GetFloat(nameof(ResearchDiamondPerMinute));
            HomecityHP = GetInt(nameof(HomecityHP));
            HomecityHPRecoverTime = GetLong(nameof(HomecityHPRecoverTime));
            HomecityHPRecoverCost = GetInt(nameof(HomecityHPRecoverCost));
            PlayerProtectLevel = GetInt(nameof(PlayerProtectLevel));
            DefeatedProtectTime = GetLong(nameof(DefeatedProtectTime));
            HeroRecoverIntervalTime = GetInt(nameof(HeroRecoverIntervalTime));
            ActvWonderBossChest = GetIntList(nameof(ActvWonderBossChest));
            HeroListNotOwnedColor = GetString(nameof(HeroListNotOwnedColor));
            MarqueeRuntipsWaitTime = GetLong(nameof(MarqueeRuntipsWaitTime));
            BaseTroopSoldierCap = GetInt(nameof(BaseTroopSoldierCap));
            GeneralHeadImg = GetString(nameof(GeneralHeadImg));
            IntelligenceTaskNumBuyMax = GetInt(nameof(IntelligenceTaskNumBuyMax));
            ExploreSheepUpGemsCoefficient = GetInt(nameof(ExploreSheepUpGemsCoefficient));
            IntelligenceMonsterOccupyRadiusValue = GetFloat(nameof(IntelligenceMonsterOccupyRadiusValue));
            SaleBtnUnclickableColor = GetString(nameof(SaleBtnUnclickableColor));
            GuildHelpReduceTime = GetLong(nameof(GuildHelpReduceTime));
            GuildHelpCountLimit = GetInt(nameof(GuildHelpCountLimit));
            BossYaxisAngle = GetInt(nameof(BossYaxisAngle));
            PVPDefeatedAwardCount = GetInt(nameof(PVPDefeatedAwardCount));
            PVPDefeatedSpecialAwardCount = GetInt(nameof(PVPDefeatedSpecialAwardCount));
            ScoutCostGoldCount = GetInt(nameof(ScoutCostGoldCount));
            PVPCoinPlunderPercent = GetInt(nameof(PVPCoinPlunderPercent));
            PVPScoutKeepTime = GetLong(nameof(PVPScoutKeepTime));
            // HttpDiscord is kept as the stored text; GetString applies no validation.
            HttpDiscord = GetString(nameof(HttpDiscord));
            FurnitureResourceShowChanges = GetFloatList(nameof(FurnitureResourceShowChanges));
            MailTemplateiGame = GetInt(nameof(MailTemplateiGame));
            GuildHelpContribution = GetInt(nameof(GuildHelpContribution));
            GuildHelpSilverCoinLimit = GetInt(nameof(GuildHelpSilverCoinLimit));
            GuildWeeklyRewardActivateCondition1 = GetInt(nameof(GuildWeeklyRewardActivateCondition1));
            GuildWeeklyRewardActivateCondition2 = GetInt(nameof(GuildWeeklyRewardActivateCondition2));
            GuildDailyRewardActivateCondition1 = GetInt(nameof(GuildDailyRewardActivateCondition1));
            GuildDailyRewardActivateCondition2 = GetInt(nameof(GuildDailyRewardActivateCondition2));
            GuildHelpIntrodution = GetInt(nameof(GuildHelpIntrodution));
            PlayerDefaultHeroDisplay = GetInt(nameof(PlayerDefaultHeroDisplay));
            MapTroopRecallItem = GetInt(nameof(MapTroopRecallItem));
            MapTroopSpeedupItem = GetIntList(nameof(MapTroopSpeedupItem));
            MapFlagShipSpeedupItem = GetIntList(nameof(MapFlagShipSpeedupItem));
            ExploreWarResourceLossPer = GetFloat(nameof(ExploreWarResourceLossPer));
            RankUpvoteRewardCoins = GetInt(nameof(RankUpvoteRewardCoins));
            // An entry with no values yields an empty array for IdleTapSpeed, not a one-element
            // array holding 0.
            IdleTapSpeed = GetIntList(nameof(IdleTapSpeed));
            IdleTimeDownLimit = GetLong(nameof(IdleTimeDownLimit));
            IdleTimeUpLimit = GetLong(nameof(IdleTimeUpLimit));
            IdleHeroAtkFactor = GetInt(nameof(IdleHeroAtkFactor));
            GuildTechSuggestAwardRatio = GetFloat(nameof(GuildTechSuggestAwardRatio));
            GuildDiamondDonateInitialTimes = GetInt(nameof(GuildDiamondDonateInitialTimes));
            GuildDiamondDonateAppreciation = GetInt(nameof(GuildDiamondDonateAppreciation));
            GuildGoldDonateRecoverTime = GetLong(nameof(GuildGoldDonateRecoverTime));
            GuildGoldDonateDefaultTimes = GetInt(nameof(GuildGoldDonateDefaultTimes));
            RallyPlayerNumDefault = GetInt(nameof(RallyPlayerNumDefault));
            RallySoldierNumDefault = GetInt(nameof(RallySoldierNumDefault));
            // GetLongList converts every element. Unlike the scalar path, an element that is empty
            // text is not turned into 0 but passed to long.Parse, which throws FormatException.
            RallyWaitTimeList = GetLongList(nameof(RallyWaitTimeList));
            RallyAutoJoinTime = GetLong(nameof(RallyAutoJoinTime));
            RallyAutoJoinDelay = GetLong(nameof(RallyAutoJoinDelay));
            RallyRecommendPlayerNum = GetInt(nameof(RallyRecommendPlayerNum));
            RallyRewardLimit = GetInt(nameof(RallyRewardLimit));
            IdleShowTimeDownLimit = GetLong(nameof(IdleShowTimeDownLimit));
            IdleShowTimeUpLimit = GetLong(nameof(IdleShowTimeUpLimit));
            SellGossipChangeParameter = GetFloat(nameof(SellGossipChangeParameter));
            SpeedupOvertimeThreshold = GetLong(nameof(SpeedupOvertimeThreshold));
            GuildGiftMaxClaimCount = GetInt(nameof(GuildGiftMaxClaimCount));
            GuildTechCritMultiple = GetIntList(nameof(GuildTechCritMultiple));
            GuildTechCritWeight = GetIntList(nameof(GuildTechCritWeight));
            // String lists such as SoldierTypeIcon pass through GetList with an identity
            // conversion, so no element can fail to parse.
            SoldierTypeIcon = GetStringList(nameof(SoldierTypeIcon));
            SkillSlotNum = GetIntList(nameof(SkillSlotNum));
            SkillSlotUnlock = GetIntList(nameof(SkillSlotUnlock));
            TroopItemCount = GetInt(nameof(TroopItemCount));
            ResearchCancelRetunRate = GetInt(nameof(ResearchCancelRetunRate));
            RecruitCancelRetunRate = GetInt(nameof(RecruitCancelRetunRate));
            ExploreScoutCostGoldCount = GetInt(nameof(ExploreScoutCostGoldCount));
            RallyInviteCD = GetLong(nameof(RallyInviteCD));
            StarfishMaxPriceMultipleLeastNum = GetInt(nameof(StarfishMaxPriceMultipleLeastNum));
            StarfishMaxPriceMultipleMostNum = GetInt(nameof(StarfishMaxPriceMultipleMostNum));
            StarfishMaxPriceMultipleParameterA = GetFloat(nameof(StarfishMaxPriceMultipleParameterA));
            StarfishMaxPriceMultipleParameterB = GetFloat(nameof(StarfishMaxPriceMultipleParameterB));
            StarfishMaxPriceMultipleInterval = GetIntList(nameof(StarfishMaxPriceMultipleInterval));
            LikeGiftNumMax = GetInt(nameof(LikeGiftNumMax));
            BeingLikeGiftMailID = GetInt(nameof(BeingLikeGiftMailID));
            LikeEnergyEveryDayFirstParameter = GetFloat(nameof(LikeEnergyEveryDayFirstParameter));
            LikeInformationValidityPeriod = GetLong(nameof(LikeInformationValidityPeriod));
            LikeInformationNumMax = GetInt(nameof(LikeInformationNumMax));
            LikeVisitNumMax = GetInt(nameof(LikeVisitNumMax));
            LikeVisitGiftNumMax = GetInt(nameof(LikeVisitGiftNumMax));
            LikeEveryDayPeopleMax = GetInt(nameof(LikeEveryDayPeopleMax));
            WorldTrendPreviewTime = GetLong(nameof(WorldTrendPreviewTime));
            VipExpItem = GetIntList(nameof(VipExpItem));
            VipActivateItem = GetIntList(nameof(VipActivateItem));
            BlackMarketIdentificationPrice = GetInt(nameof(BlackMarketIdentificationPrice));
            BlackMarketIdentificationNum = GetInt(nameof(BlackMarketIdentificationNum));
            BlackMarketIdentificationNumPrice = GetIntList(nameof(BlackMarketIdentificationNumPrice));
            BlackMarketIdentificationAccuracy = GetInt(nameof(BlackMarketIdentificationAccuracy));
            BlackMarketStarWelfare = GetIntList(nameof(BlackMarketStarWelfare));
            BlackMarketBoxPrice = GetInt(nameof(BlackMarketBoxPrice));
            BlackMarketBoxPriceNumMax = GetInt(nameof(BlackMarketBoxPriceNumMax));
            BlackMarketItemPrice = GetInt(nameof(BlackMarketItemPrice));
            BlackMarketIconDefault = GetStringList(nameof(BlackMarketIconDefault));
            LikeEnergyParameter = GetInt(nameof(LikeEnergyParameter));
            BlackMarketRankHistoryRecordTime = GetLong(nameof(BlackMarketRankHistoryRecordTime));
            StarfishSellNumMax = GetInt(nameof(StarfishSellNumMax));
            StarfishUIBuyNumMax = GetInt(nameof(StarfishUIBuyNumMax));
            ShipNormalRepairItem = GetIntList(nameof(ShipNormalRepairItem));
            ShipModifyLevelReduce = GetInt(nameof(ShipModifyLevelReduce));
            ShipNormalRepairLevelReduce = GetInt(nameof(ShipNormalRepairLevelReduce));
            ShipEnhanceFailedCompensate = GetIntList(nameof(ShipEnhanceFailedCompensate));
            ShipAccount = GetInt(nameof(ShipAccount));
            StarfishSellNPC = GetString(nameof(StarfishSellNPC));
            StarfishBuyNPC = GetString(nameof(StarfishBuyNPC));
            // ShipModel and the two texts before it are plain strings; only the first text of each
            // entry is used.
            ShipModel = GetString(nameof(ShipModel));
            PersonalizeAvatarReimburseOneDay = GetInt(nameof(PersonalizeAvatarReimburseOneDay));
            PersonalizeAvatarReimburseMax = GetInt(nameof(PersonalizeAvatarReimburseMax));
            ShipSkinReimburseOneDay = GetInt(nameof(ShipSkinReimburseOneDay));
            ShipSkinReimburseMax = GetInt(nameof(ShipSkinReimburseMax));
            ShipTemporary = GetInt(nameof(ShipTemporary));
            GuildTrapCycle = GetInt(nameof(GuildTrapCycle));
            GuildTrapEnhanceItem = GetInt(nameof(GuildTrapEnhanceItem));
            GuildTrapEnhancePerContribution = GetInt(nameof(GuildTrapEnhancePerContribution));
            GuildTrapOpenDuration = GetLong(nameof(GuildTrapOpenDuration));
            GuildTrapBuffID = GetIntList(nameof(GuildTrapBuffID));
            GuildTrapExtraRewardGoal = GetLong(nameof(GuildTrapExtraRewardGoal));
            GuildTrapExtraRewardID = GetInt(nameof(GuildTrapExtraRewardID));
            GuildTrapMonsterID = GetInt(nameof(GuildTrapMonsterID));
            GuildTrapBuildingTime = GetLong(nameof(GuildTrapBuildingTime));
            GuildTrapBuildingCD = GetLong(nameof(GuildTrapBuildingCD));
            HeroStoryUnlock = GetIntList(nameof(HeroStoryUnlock));
            HeroStoryReward = GetIntList(nameof(HeroStoryReward));
            VisitGiftTierMax = GetInt(nameof(VisitGiftTierMax));
            ItemQualityBackground = GetStringList(nameof(ItemQualityBackground));
            // IntelligenceTaskNumPriceS is looked up under its exact name, trailing S included,
            // because nameof supplies the key.
            IntelligenceTaskNumPriceS = GetIntList(nameof(IntelligenceTaskNumPriceS));
            DrawCardsFeedbackBlue = GetInt(nameof(DrawCardsFeedbackBlue));
            DrawCardsFeedbackPurple = GetInt(nameof(DrawCardsFeedbackPurple));
            DrawCardsFeedbackOrange = GetInt(nameof(DrawCardsFeedbackOrange));
            GuildFistJoinReward = GetInt(nameof(GuildFistJoinReward));
            MapMarkPersonalCount = GetInt(nameof(MapMarkPersonalCount));
            BlackMarketOpenRewardHero = GetInt(nameof(BlackMarketOpenRewardHero));
            HeroLotteryGreenQualityBg = GetString(nameof(HeroLotteryGreenQualityBg));
            HeroLotteryBlueQualityBg = GetString(nameof(HeroLotteryBlueQualityBg));
            HeroLotteryPurpleQualityBg = GetString(nameof(HeroLotteryPurpleQualityBg));
            HeroLotteryYellowQualityBg = GetString(nameof(HeroLotteryYellowQualityBg));
            BMOpenHeroRewardID = GetInt(nameof(BMOpenHeroRewardID));
            BattleReplayCloseUITime = GetLong(nameof(BattleReplayCloseUITime));
            IdleAutoBtnShowLevel = GetInt(nameof(IdleAutoBtnShowLevel));
            IdleAutoUnlockLevel = GetInt(nameof(IdleAutoUnlockLevel));
            IdleAutoNextLevelCD = GetLong(nameof(IdleAutoNextLevelCD));
            ShieldItemsID = GetIntList(nameof(ShieldItemsID));
            TeleportItemsID = GetIntList(nameof(TeleportItemsID));
            RallyAutoJoinNoPromptTime = GetLong(nameof(RallyAutoJoinNoPromptTime));
            RallyAutoJoinPlayerDistance = GetInt(nameof(RallyAutoJoinPlayerDistance));
            RallyAutoJoinPopCloseTime = GetLong(nameof(RallyAutoJoinPopCloseTime));
            TavernBreakPerLvMultiples = GetInt(nameof(TavernBreakPerLvMultiples));
            TavernBreakPowerSeries = GetInt(nameof(TavernBreakPowerSeries));
            TavernBreakExtraItemID = GetInt(nameof(TavernBreakExtraItemID));
            TavernBreakExtraItemBaseCount = GetInt(nameof(TavernBreakExtraItemBaseCount));
            TavernBreakExtraItemPerLvMultiples = GetInt(nameof(TavernBreakExtraItemPerLvMultiples));
            BuildingQueuePackID = GetInt(nameof(BuildingQueuePackID));
            SoldierPackCD = GetLong(nameof(SoldierPackCD));
            TreatPackHintPer = GetInt(nameof(TreatPackHintPer));
            DailyPackFreeReward = GetInt(nameof(DailyPackFreeReward));
            // CreateTroopIcon keeps all of its texts in order, while the GetInt constants that
            // follow keep only their first text.
            CreateTroopIcon = GetStringList(nameof(CreateTroopIcon));
            ManufacturedObtainLinkItem = GetInt(nameof(ManufacturedObtainLinkItem));
            BuildObtainLinkItem = GetInt(nameof(BuildObtainLinkItem));
            ShipObtainLinkItem = GetInt(nameof(ShipObtainLinkItem));
            OrderObtainLinkItem = GetInt(nameof(OrderObtainLinkItem));
            ActiveSkillCost = GetInt(nameof(ActiveSkillCost));
            RallyMonsterRotation = GetIntList(nameof(RallyMonsterRotation));
            HospitalPushInfoCondition = GetInt(nameof(HospitalPushInfoCondition));
            GuildTpRadius = GetInt(nameof(GuildTpRadius));
            GuildTpInviteRefuseRadius = GetInt(nameof(GuildTpInviteRefuseRadius));
            GuildForceTpInviteLeaveTime = GetLong(nameof(GuildForceTpInviteLeaveTime));
            GuildForceTpInviteCD = GetLong(nameof(GuildForceTpInviteCD));
            GuildForceTpInviteEmptyRadius = GetInt(nameof(GuildForceTpInviteEmptyRadius));
            GuildImpeachCondition = GetLong(nameof(GuildImpeachCondition));
            GuildImpeachTime = GetLong(nameof(GuildImpeachTime));
            ArenaDailyChallengeNum = GetInt(nameof(ArenaDailyChallengeNum));
            // ArenaDailyAdditionalChallengeNumSpend and ArenaMatchRefreshGemsNum are int lists
            // whose element counts come only from the number of texts in each entry.
            ArenaDailyAdditionalChallengeNumSpend = GetIntList(nameof(ArenaDailyAdditionalChallengeNumSpend));
            ArenaNotRobotLowestRanking = GetInt(nameof(ArenaNotRobotLowestRanking));
            ArenaMatchRefreshNum = GetInt(nameof(ArenaMatchRefreshNum));
            ArenaMatchRefreshGemsNum = GetIntList(nameof(ArenaMatchRefreshGemsNum));
            ArenaPlayerRankInitialValue = GetInt(nameof(ArenaPlayerRankInitialValue));
            ArenaRewardWin = GetInt(nameof(ArenaRewardWin));
            ArenaRewardFail = GetInt(nameof(ArenaRewardFail));
            ArenaRankValueWin = GetInt(nameof(ArenaRankValueWin));
            ArenaRankValueFail = GetInt(nameof(ArenaRankValueFail));
            ArenaRankValueConstWin = GetInt(nameof(ArenaRankValueConstWin));
            ArenaRankValueConstFail = GetInt(nameof(ArenaRankValueConstFail));
            ArenaRankRobotRank = GetIntList(nameof(ArenaRankRobotRank));
            ArenaRankRobotPower = GetIntList(nameof(ArenaRankRobotPower));
            GuildDonateMaterialType = GetInt(nameof(GuildDonateMaterialType));
            GuildDonateMaterialRefreshCd = GetLong(nameof(GuildDonateMaterialRefreshCd));
            GuildShipBuildingTime = GetLong(nameof(GuildShipBuildingTime));
            // The per-minute cost constants are floats and the per-time constants after them are
            // ints, so only the former accept fractional texts.
            FlagShipRecyclePerMinuteCost = GetFloat(nameof(FlagShipRecyclePerMinuteCost));
            FlagShipUpgradePerMinuteCost = GetFloat(nameof(FlagShipUpgradePerMinuteCost));
            FlagShipRecruitPerMinuteCost = GetFloat(nameof(FlagShipRecruitPerMinuteCost));
            GuildResearchPerMinuteCost = GetFloat(nameof(GuildResearchPerMinuteCost));
            FlagShipRecyclePerTime = GetInt(nameof(FlagShipRecyclePerTime));
            FlagShipUpgradePerTime = GetInt(nameof(FlagShipUpgradePerTime));
            FlagShipRecruitPerTime = GetInt(nameof(FlagShipRecruitPerTime));
            GuildResearchPerTime = GetInt(nameof(GuildResearchPerTime));
            ContributionPerSpeedupMinute = GetInt(nameof(ContributionPerSpeedupMinute));
            DateItemInShop = GetInt(nameof(DateItemInShop));
            RallyTemporaryMonsterLife = GetLong(nameof(RallyTemporaryMonsterLife));
            RallyMonsterNumMax = GetInt(nameof(RallyMonsterNumMax));
            MemoryFree = GetIntList(nameof(MemoryFree));
            TroopPursueDistance = GetInt(nameof(TroopPursueDistance));
            FlagShipGarrisonDistance = GetInt(nameof(FlagShipGarrisonDistance));
            GuildSpeedupFreeCount = GetInt(nameof(GuildSpeedupFreeCount));
            GuildSpeedupFreeAwardRatio = GetInt(nameof(GuildSpeedupFreeAwardRatio));
            PirateFlagShipCreateDistance = GetIntList(nameof(PirateFlagShipCreateDistance));
            PirateFlagShipCreateCD = GetLong(nameof(PirateFlagShipCreateCD));
            UnionSoldierSalaryReleaseTime = GetInt(nameof(UnionSoldierSalaryReleaseTime));
            UnionSoldierEscapeRatio = GetInt(nameof(UnionSoldierEscapeRatio));
            FlagShipBattleExrtaDistance = GetInt(nameof(FlagShipBattleExrtaDistance));
            PirateFlagShipMarchSpeed = GetFloat(nameof(PirateFlagShipMarchSpeed));
            PirateFlagShipRollbackRounds = GetInt(nameof(PirateFlagShipRollbackRounds));
            GuildLogCountLimit = GetInt(nameof(GuildLogCountLimit));
            ActvGuildPirateTotalRound = GetInt(nameof(ActvGuildPirateTotalRound));
            ContributionGarrisonFlagshipPerFiveSecond = GetInt(nameof(ContributionGarrisonFlagshipPerFiveSecond));
            FlagshipSoldierWarnLowerLimit = GetInt(nameof(FlagshipSoldierWarnLowerLimit));
            // ShipEquipCoinFixTopN is an int list while ShipEquipCoinFixAfterNParam is a float
            // scalar; the loader relates neither to the other.
            ShipEquipCoinFixTopN = GetIntList(nameof(ShipEquipCoinFixTopN));
            ShipEquipCoinFixAfterNParam = GetFloat(nameof(ShipEquipCoinFixAfterNParam));
            ShipEquipDiamondFix = GetInt(nameof(ShipEquipDiamondFix));
            ShipEquipTeardownTime = GetLong(nameof(ShipEquipTeardownTime));
            ShipEquipCoinFixDurability = GetInt(nameof(ShipEquipCoinFixDurability));
            ShipEquipDiamondFixDurability = GetInt(nameof(ShipEquipDiamondFixDurability));
            ShipEquipTakeOffFastBuy = GetInt(nameof(ShipEquipTakeOffFastBuy));
            ShipEquipTermEffectCondition = GetIntList(nameof(ShipEquipTermEffectCondition));
            ShipSkinExpired = GetInt(nameof(ShipSkinExpired));
            AvatarFrameExpired = GetInt(nameof(AvatarFrameExpired));
            DoNotRechargePoints = GetIntList(nameof(DoNotRechargePoints));
            ActvRechargePoints = GetIntList(nameof(ActvRechargePoints));
            WonderSeasonStartTime = GetInt(nameof(WonderSeasonStartTime));
            WonderSeasonStartTimeAfter = GetInt(nameof(WonderSeasonStartTimeAfter));
            ShipEquipTeardownTimeOpenCondition = GetInt(nameof(ShipEquipTeardownTimeOpenCondition));
            HeroPowerDetectBoss = GetIntList(nameof(HeroPowerDetectBoss));
            HeroPowerDetectRecordNum = GetInt(nameof(HeroPowerDetectRecordNum));
            PackRallyRefresh = GetInt(nameof(PackRallyRefresh));
            PackRallyLifeTime = GetLong(nameof(PackRallyLifeTime));
            ActvRandomRewardLogCount = GetInt(nameof(ActvRandomRewardLogCount));
            ActvSuperRewardLogCount = GetInt(nameof(ActvSuperRewardLogCount));
            GuildInviteTransferCost = GetInt(nameof(GuildInviteTransferCost));
            GuildInviteTransferCD = GetLong(nameof(GuildInviteTransferCD));
            BlackMarketTemporaryAuthenticate = GetInt(nameof(BlackMarketTemporaryAuthenticate));
            HeroActiveSkillDailyFreeCounts = GetInt(nameof(HeroActiveSkillDailyFreeCounts));
            ActvShipEquipGoldReimburse = GetInt(nameof(ActvShipEquipGoldReimburse));
            ActvShipEquipRecordMax = GetInt(nameof(ActvShipEquipRecordMax));
            GuildFlagShipShelderTime = GetLong(nameof(GuildFlagShipShelderTime));
            IdleFishBtnIcon = GetString(nameof(IdleFishBtnIcon));
            ActvEndShowTime = GetLong(nameof(ActvEndShowTime));
            BlackMarketTimedRankLastRankContinueTime = GetLong(nameof(BlackMarketTimedRankLastRankContinueTime));
            DefaultCardPool = GetInt(nameof(DefaultCardPool));
            ShipEquipMainMultOpen = GetInt(nameof(ShipEquipMainMultOpen));
            ServerInvasionBountyCounts = GetInt(nameof(ServerInvasionBountyCounts));
            ServerInvasionBountyExtraReward = GetInt(nameof(ServerInvasionBountyExtraReward));
            ServerInvasionAtkExtraReward = GetInt(nameof(ServerInvasionAtkExtraReward));
            ServerInvasionAssiistReward = GetInt(nameof(ServerInvasionAssiistReward));
            ServerInvasionBulletinCD = GetLong(nameof(ServerInvasionBulletinCD));
            WonderRules = GetIntList(nameof(WonderRules));
            ActvEndRankCount = GetInt(nameof(ActvEndRankCount));
            RouteFreeChallengeTimes = GetInt(nameof(RouteFreeChallengeTimes));
            RouteGemsChallengeTimes = GetIntList(nameof(RouteGemsChallengeTimes));
            StallGuideDialogue = GetIntList(nameof(StallGuideDialogue));
            StallGuideModel = GetString(nameof(StallGuideModel));
            PackABTestGroup = GetIntList(nameof(PackABTestGroup));
            PackABTestProb = GetInt(nameof(PackABTestProb));
            FurnitureSkinReimburseMax = GetInt(nameof(FurnitureSkinReimburseMax));
            KVKJoinProtectTime = GetLong(nameof(KVKJoinProtectTime));
            KVKTemplePointPerSecond = GetInt(nameof(KVKTemplePointPerSecond));
            KVKTowerPointPerSecond = GetInt(nameof(KVKTowerPointPerSecond));
            KVKTempleLeaderPointPerSecond = GetInt(nameof(KVKTempleLeaderPointPerSecond));
            KVKTempleGuildPointPerSecond = GetInt(nameof(KVKTempleGuildPointPerSecond));
            BlackMarketRankOneReward = GetIntList(nameof(BlackMarketRankOneReward));
            ActvHeroExchangeSpecialOffers = GetIntList(nameof(ActvHeroExchangeSpecialOffers));
            ActvHeroExchangePack = GetIntList(nameof(ActvHeroExchangePack));
            KVKTowerDamageMin = GetInt(nameof(KVKTowerDamageMin));
            KVKRejoinCD = GetLong(nameof(KVKRejoinCD));
            UserScoreMail = GetInt(nameof(UserScoreMail));
            UserScoreStarJump = GetInt(nameof(UserScoreStarJump));
            FurnitureHeroShowFavorLevel = GetInt(nameof(FurnitureHeroShowFavorLevel));
            PlayerTitleExpiredMail = GetInt(nameof(PlayerTitleExpiredMail));
            HeroPublicLevelNeedHeroUnlock = GetInt(nameof(HeroPublicLevelNeedHeroUnlock));
            HeroPublicLevelNeedHeroLevelUnlock = GetInt(nameof(HeroPublicLevelNeedHeroLevelUnlock));
            BarHeroShowDefault = GetInt(nameof(BarHeroShowDefault));
            GuildSuggestForPurchaseRanking = GetInt(nameof(GuildSuggestForPurchaseRanking));
            GuildAutoDowngradeTime = GetInt(nameof(GuildAutoDowngradeTime));
            GuildAutoDowngradeTimeInterval = GetIntList(nameof(GuildAutoDowngradeTimeInterval));
            GuildAutoRemoveCondition1 = GetInt(nameof(GuildAutoRemoveCondition1));
            GuildAutoRemoveCondition2 = GetInt(nameof(GuildAutoRemoveCondition2));
            // GuildAutoRemoveCondition3 uses GetLong while Condition1 and Condition2 use GetInt,
            // so only the third accepts texts beyond int range.
            GuildAutoRemoveCondition3 = GetLong(nameof(GuildAutoRemoveCondition3));
            GuildAutoRemoveCD = GetLong(nameof(GuildAutoRemoveCD));
            GuildAutoRemoveMail = GetInt(nameof(GuildAutoRemoveMail));
            GuildBIRemoveCondition = GetLong(nameof(GuildBIRemoveCondition));
            GuildHelpShareCD = GetLong(nameof(GuildHelpShareCD));
            NewShipEquipSendMailID = GetIntList(nameof(NewShipEquipSendMailID));
            NewShipEquipSendMailTime = GetIntList(nameof(NewShipEquipSendMailTime));
            GuildInactiveMail = GetInt(nameof(GuildInactiveMail));
            GuildListOrderCondition = GetIntList(nameof(GuildListOrderCondition));
            PirateFlagShipCycle = GetInt(nameof(PirateFlagShipCycle));
            DefaultTimePredetemineTime = GetIntList(nameof(DefaultTimePredetemineTime));
            InviteGameReviews = GetStringList(nameof(InviteGameReviews));
            MainPackUIBtn = GetString(nameof(MainPackUIBtn));
            MainPackSpecial = GetIntList(nameof(MainPackSpecial));
            BattleRoundMaxNum = GetInt(nameof(BattleRoundMaxNum));
            ArenaActivePlayerNum = GetInt(nameof(ArenaActivePlayerNum));
            DrawCardsShowUnlockLv = GetInt(nameof(DrawCardsShowUnlockLv));
            RallySetoffItemID = GetInt(nameof(RallySetoffItemID));
            // SetChangeLanguageList and CultureNameList keep their texts untouched, and an element
            // that is empty text stays as "".
            SetChangeLanguageList = GetStringList(nameof(SetChangeLanguageList));
            CultureNameList = GetStringList(nameof(CultureNameList));
            // Map size and spacing constants here use GetFloat, so "0.5" gives 0.5f and a missing
            // one gives 0f.
            ServerMapServerBaseSize = GetFloat(nameof(ServerMapServerBaseSize));
            ServerMapKvkRoomCentreBuildingSize = GetFloat(nameof(ServerMapKvkRoomCentreBuildingSize));
            ServerMapKvkRoomDuration = GetLong(nameof(ServerMapKvkRoomDuration));
            ShipSkillCommonPieces = GetInt(nameof(ShipSkillCommonPieces));
            CenterWonderID = GetInt(nameof(CenterWonderID));
            KingOfSeasReward = GetInt(nameof(KingOfSeasReward));
            KingOfSeasTitle = GetInt(nameof(KingOfSeasTitle));
            KingOfSeasWorshipReward = GetInt(nameof(KingOfSeasWorshipReward));
            KingOfSeasTitleDuration = GetLong(nameof(KingOfSeasTitleDuration));
            ServerMapKvkRoomMinSpace = GetFloat(nameof(ServerMapKvkRoomMinSpace));
            ServerMapOutServerMinSpace = GetFloat(nameof(ServerMapOutServerMinSpace));
            GiveServerNameCoolingTime = GetLong(nameof(GiveServerNameCoolingTime));
            GiveServerNameCost = GetInt(nameof(GiveServerNameCost));
            ServerMapOutKvKMinSpace = GetFloat(nameof(ServerMapOutKvKMinSpace));
            ServerMapPositionDisturbRange = GetFloat(nameof(ServerMapPositionDisturbRange));
            IntelligenceAutoOneTime = GetLong(nameof(IntelligenceAutoOneTime));
            IntelligenceAutoNeedLevel = GetInt(nameof(IntelligenceAutoNeedLevel));
            PackFirstTask = GetIntList(nameof(PackFirstTask));
            FriskGameFriskTimes = GetInt(nameof(FriskGameFriskTimes));
            FriskGameGuidDrop = GetIntList(nameof(FriskGameGuidDrop));
            FriskGameNormalDrop = GetInt(nameof(FriskGameNormalDrop));
            // FriskGameThiefRefresh is read as a list of longs; a text such as "5000000000" fits
            // long but would overflow int.
            FriskGameThiefRefresh = GetLongList(nameof(FriskGameThiefRefresh));
            FriskGameLensParam = GetIntList(nameof(FriskGameLensParam));
            NavyShipLeftRightSpacing = GetFloatList(nameof(NavyShipLeftRightSpacing));
            NavyShipBornSpacing = GetFloatList(nameof(NavyShipBornSpacing));
            NavyShipFrontRearSpacing = GetFloat(nameof(NavyShipFrontRearSpacing));
            NavyShipTurningSpeed = GetFloat(nameof(NavyShipTurningSpeed));
            NavyShipSize = GetFloat(nameof(NavyShipSize));
            // Last assignment. After it the constructor returns with mValues still holding every
            // entry, including any names that no property reads.
            NewsOpen = GetInt(nameof(NewsOpen));
        }

        /// <summary>
        /// Gives the first text of the named constant. A missing name and a name with an empty list
        /// both give "", which the numeric getters then turn into 0.
        /// </summary>
        private string GetString(string key) => mValues.TryGetValue(key, out var values) && values.Count > 0 ? values[0] : "";
        /// <summary>
        /// Routes the first text through ParseOrDefault, so "" becomes 0 and "42" becomes 42;
        /// invalid or out-of-range text throws from int.Parse.
        /// </summary>
        private int GetInt(string key) => ParseOrDefault(GetString(key), s => int.Parse(s, CultureInfo.InvariantCulture));
        private long GetLong(string key) => ParseOrDefault(GetString(key), s => long.Parse(s, CultureInfo.InvariantCulture));
        /// <summary>
        /// The invariant culture makes "." the decimal separator whatever the machine's regional
        /// settings are.
        /// </summary>
        private float GetFloat(string key) => ParseOrDefault(GetString(key), s => float.Parse(s, CultureInfo.InvariantCulture));
        /// <summary>
        /// The identity conversion keeps each text exactly as read.
        /// </summary>
        private IReadOnlyList<string> GetStringList(string key) => GetList(key, s => s);
        private IReadOnlyList<int> GetIntList(string key) => GetList(key, s => int.Parse(s, CultureInfo.InvariantCulture));
        private IReadOnlyList<long> GetLongList(string key) => GetList(key, s => long.Parse(s, CultureInfo.InvariantCulture));
        private IReadOnlyList<float> GetFloatList(string key) => GetList(key, s => float.Parse(s, CultureInfo.InvariantCulture));

        /// <summary>
        /// An empty text returns default(T), which is 0, 0L or 0f for the numeric getters. Any
        /// other text goes straight to parse, whose exceptions reach the constructor unhandled.
        /// </summary>
        private static T ParseOrDefault<T>(string text, Func<string, T> parse) => text.Length == 0 ? default : parse(text);

        private IReadOnlyList<T> GetList<T>(string key, Func<string, T> parse)
        {
            // A missing key returns the shared empty array from Array.Empty. Otherwise ConvertAll
            // parses each text into a new list and ToArray copies it, so ["10", "20"] becomes [10,
            // 20]. Elements are not passed through ParseOrDefault, so an empty text inside a
            // numeric list throws instead of giving 0.
            return mValues.TryGetValue(key, out var values) ? values.ConvertAll(s => parse(s)).ToArray() : Array.Empty<T>();
        }
    }
}
