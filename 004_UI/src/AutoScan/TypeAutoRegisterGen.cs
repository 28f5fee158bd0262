/*
 * Builds one fixed table that maps name strings to runtime Type objects and hands it to the shared
 * TypeManager instance. AutoRegister puts a new dictionary into the static sTypes field and only
 * then passes that same instance to SetAllTypes, so the table is complete before the manager sees
 * it. Count reads the same field back and can be called at any time, returning 0 before the first
 * registration. Each type is named twice: once as a hand-written key string and once through
 * typeof. The compiler checks the typeof side, but nothing checks that the key matches the type.
 */
using System;
using System.Collections.Generic;
using Entity.Player;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Gift;
using GameCommon.Skill.SkillEffector;
using GameCommon.Skill.SkillTrigger;
using GMDebug;
using Logic;
using Map;
using Map.UnitBuilder;
using Map.SceneBuilder;
using Play;

namespace AutoScan
{
    /// <summary>
    /// Static holder with no instance state besides sTypes. Its whole job is to produce the
    /// name-to-type table in one place and push it into TypeManager, so a new type is registered by
    /// adding one entry to the initializer below rather than by any discovery at run time.
    /// </summary>
    public static class TypeAutoRegisterGen
    {
        /// <summary>
        /// Null until AutoRegister runs for the first time, which is why Count guards it with a
        /// null-conditional read. Each later call to AutoRegister replaces the reference with a new
        /// dictionary instead of adding to the old one, so the field always holds the table most
        /// recently sent to SetAllTypes.
        /// </summary>
        static Dictionary<string, Type> sTypes;
        /// <summary>
        /// Builds the whole table and then registers it in a single call to SetAllTypes. Calling it
        /// again rebuilds an equal dictionary from the same literal entries and sends that new
        /// instance to the manager. Whatever SetAllTypes does with a second table is decided inside
        /// TypeManager, not here.
        /// </summary>
        public static void AutoRegister()
        {
            sTypes = new Dictionary<string, Type>() {
                { "Entity.Player.FishingMeta", typeof(FishingMeta) },
                { "Entity.Player.SoldierEnhanceMeta", typeof(SoldierEnhanceMeta) },
                { "Entity.Player.SoldierEquipMeta", typeof(SoldierEquipMeta) },
                { "Logic.ClientBoot", typeof(ClientBoot) },
                { "Logic.ClientPlayer", typeof(ClientPlayer) },
                { "Logic.ClientScene", typeof(ClientScene) },
                { "Logic.EntityManager", typeof(EntityManager) },
                { "Logic.ActivityMeta", typeof(ActivityMeta) },
                { "Logic.ArenaMeta", typeof(ArenaMeta) },
                { "Logic.BasicMeta", typeof(BasicMeta) },
                { "Logic.BlackMarketMeta", typeof(BlackMarketMeta) },
                { "Logic.BuffMeta", typeof(BuffMeta) },
                { "Logic.BuildingMeta", typeof(BuildingMeta) },
                { "Logic.ChestMeta", typeof(ChestMeta) },
                { "Logic.DailyNewsMeta", typeof(DailyNewsMeta) },
                { "Logic.DailyTaskMeta", typeof(DailyTaskMeta) },
                { "Logic.DateMemoryMeta", typeof(DateMemoryMeta) },
                { "Logic.ExpdMeta", typeof(ExpdMeta) },
                { "Logic.ExploreMeta", typeof(ExploreMeta) },
                { "Logic.FunctionUnlockMeta", typeof(FunctionUnlockMeta) },
                { "Logic.FurnitureMeta", typeof(FurnitureMeta) },
                { "Logic.GachaMeta", typeof(GachaMeta) },
                { "Logic.GiftMeta", typeof(GiftMeta) },
                { "Logic.GuideMeta", typeof(GuideMeta) },
                { "Logic.GuideTaskMeta", typeof(GuideTaskMeta) },
                { "Logic.HeroMeta", typeof(HeroMeta) },
                { "Logic.HeroStickerMeta", typeof(HeroStickerMeta) },
                { "Logic.IntelligenceMeta", typeof(IntelligenceMeta) },
                { "Logic.MailMeta", typeof(MailMeta) },
                { "Logic.ManufactureMeta", typeof(ManufactureMeta) },
                { "Logic.MapMarkMeta", typeof(MapMarkMeta) },
                { "Logic.MemorialCardMeta", typeof(MemorialCardMeta) },
                { "Logic.MichelinMeta", typeof(MichelinMeta) },
                { "Logic.NPCMeta", typeof(NPCMeta) },
                { "Logic.NumericMeta", typeof(NumericMeta) },
                { "Logic.PayMeta", typeof(PayMeta) },
                { "Logic.PirateInvadeMeta", typeof(PirateInvadeMeta) },
                { "Logic.PlayerCacheMeta", typeof(PlayerCacheMeta) },
                { "Logic.RankMeta", typeof(RankMeta) },
                { "Logic.ResMeta", typeof(ResMeta) },
                { "Logic.RouteMeta", typeof(RouteMeta) },
                { "Logic.SceneMeta", typeof(SceneMeta) },
                { "Logic.ShipMeta", typeof(ShipMeta) },
                { "Logic.ShopMeta", typeof(ShopMeta) },
                { "Logic.SkinMeta", typeof(SkinMeta) },
                { "Logic.SocialMeta", typeof(SocialMeta) },
                { "Logic.SoldierMeta", typeof(SoldierMeta) },
                { "Logic.SpeedUpMeta", typeof(SpeedUpMeta) },
                { "Logic.StorageMeta", typeof(StorageMeta) },
                { "Logic.StrengthVerifyMeta", typeof(StrengthVerifyMeta) },
                { "Logic.TechMeta", typeof(TechMeta) },
                { "Logic.ThumbsUpMeta", typeof(ThumbsUpMeta) },
                { "Logic.TimeCycleMeta", typeof(TimeCycleMeta) },
                { "Logic.TitleMeta", typeof(TitleMeta) },
                { "Logic.TradeMeta", typeof(TradeMeta) },
                { "Logic.TroopMeta", typeof(TroopMeta) },
                { "Logic.UnionMeta", typeof(UnionMeta) },
                { "Logic.VipMeta", typeof(VipMeta) },
                { "Logic.WorldTrendMeta", typeof(WorldTrendMeta) },
                { "Logic.FunctionJump", typeof(FunctionJump) },
                { "Logic.GameStateModule", typeof(GameStateModule) },
                { "Logic.GuideModule", typeof(GuideModule) },
                { "Logic.LocalSceneModule", typeof(LocalSceneModule) },
                { "Logic.LoginModule", typeof(LoginModule) },
                { "Logic.MapSceneModule", typeof(MapSceneModule) },
                { "Logic.PerformanceModule", typeof(PerformanceModule) },
                { "Logic.UIModule", typeof(UIModule) },
                { "GMDebug.GMDebug", typeof(GMDebug.GMDebug) },
                { "Map.EffectSystem", typeof(EffectSystem) },
                { "Map.FakeUnitSystem", typeof(FakeUnitSystem) },
                { "Map.FogSystem", typeof(FogSystem) },
                { "Map.HUDSystem", typeof(HUDSystem) },
                { "Map.IntelligenceSystem", typeof(IntelligenceSystem) },
                { "Map.MapMarkSystem", typeof(MapMarkSystem) },
                { "Map.MarchLineSystem", typeof(MarchLineSystem) },
                { "Map.ReplayPerformSystem", typeof(ReplayPerformSystem) },
                { "Map.SelectSystem", typeof(SelectSystem) },
                { "Map.StaticUnitLocationSystem", typeof(StaticUnitLocationSystem) },
                { "Map.TeleportSystem", typeof(TeleportSystem) },
                { "Map.UnitySceneSystem", typeof(UnitySceneSystem) },
                { "Map.WorldCameraSystem", typeof(WorldCameraSystem) },
                { "Map.ActivityTopComp", typeof(ActivityTopComp) },
                { "Map.BattleAnimationComp", typeof(BattleAnimationComp) },
                { "Map.BattleStateComp", typeof(BattleStateComp) },
                { "Map.BuildingPerformanceComp", typeof(BuildingPerformanceComp) },
                { "Map.DisplayComp", typeof(DisplayComp) },
                { "Map.MapMarkComp", typeof(MapMarkComp) },
                { "Map.ReplayPerformComp", typeof(ReplayPerformComp) },
                { "Map.SelectComp", typeof(SelectComp) },
                { "Map.MsgSystem", typeof(MsgSystem) },
                { "Map.Scene", typeof(Scene) },
                { "Map.TimerSystem", typeof(TimerSystem) },
                { "Map.UnitSystem", typeof(UnitSystem) },
                { "Map.TimerComp", typeof(TimerComp) },
                { "Map.Unit", typeof(Unit) },
                { "Map.AOISystem", typeof(AOISystem) },
                { "Map.CitySystem", typeof(CitySystem) },
                { "Map.CrossSystem", typeof(CrossSystem) },
                { "Map.ExpdMonsterSystem", typeof(ExpdMonsterSystem) },
                { "Map.ExpdSystem", typeof(ExpdSystem) },
                { "Map.ExpdTileSystem", typeof(ExpdTileSystem) },
                { "Map.LocationSystem", typeof(LocationSystem) },
                { "Map.NavSystem", typeof(NavSystem) },
                { "Map.UnionSystem", typeof(UnionSystem) },
                { "Map.ViewSystem", typeof(ViewSystem) },
                { "Map.AOIComp", typeof(AOIComp) },
                { "Map.BattleUnitComp", typeof(BattleUnitComp) },
                { "Map.BuffComp", typeof(BuffComp) },
                { "Map.FormulaAdapterComp", typeof(FormulaAdapterComp) },
                { "Map.NumericComp", typeof(NumericComp) },
                { "Map.SkillComp", typeof(SkillComp) },
                { "Map.BossComp", typeof(BossComp) },
                { "Map.BuildingBattleTroopComp", typeof(BuildingBattleTroopComp) },
                { "Map.UnionTrapComp", typeof(UnionTrapComp) },
                { "Map.CityComp", typeof(CityComp) },
                { "Map.CrossComp", typeof(CrossComp) },
                { "Map.ExpdMonsterComp", typeof(ExpdMonsterComp) },
                { "Map.ExpdMonumentComp", typeof(ExpdMonumentComp) },
                { "Map.ExpdThroneComp", typeof(ExpdThroneComp) },
                { "Map.ExpdTileComp", typeof(ExpdTileComp) },
                { "Map.ExpdTpComp", typeof(ExpdTpComp) },
                { "Map.ExpdUnionBaseComp", typeof(ExpdUnionBaseComp) },
                { "Map.ExploreComp", typeof(ExploreComp) },
                { "Map.KvkActivityComp", typeof(KvkActivityComp) },
                { "Map.KvkTempleComp", typeof(KvkTempleComp) },
                { "Map.KvkTowerComp", typeof(KvkTowerComp) },
                { "Map.MessageBoardComp", typeof(MessageBoardComp) },
                { "Map.MonsterComp", typeof(MonsterComp) },
                { "Map.MovementComp", typeof(MovementComp) },
                { "Map.ObstacleComp", typeof(ObstacleComp) },
                { "Map.ReplayComp", typeof(ReplayComp) },
                { "Map.ShieldComp", typeof(ShieldComp) },
                { "Map.TroopComp", typeof(TroopComp) },
                { "Map.TroopTargetsComp", typeof(TroopTargetsComp) },
                { "Map.UnionPirateComp", typeof(UnionPirateComp) },
                { "Map.UnionShipComp", typeof(UnionShipComp) },
                { "Map.ViewComp", typeof(ViewComp) },
                { "Map.VoteComp", typeof(VoteComp) },
                { "Map.WonderComp", typeof(WonderComp) },
                { "Map.UnitBuilder.UnitActivityTopBuilder", typeof(UnitActivityTopBuilder) },
                { "Map.UnitBuilder.UnitBossBuilder", typeof(UnitBossBuilder) },
                { "Map.UnitBuilder.UnitCityBuilder", typeof(UnitCityBuilder) },
                { "Map.UnitBuilder.UnitExpdMonsterBuilder", typeof(UnitExpdMonsterBuilder) },
                { "Map.UnitBuilder.UnitExpdMonumentBuilder", typeof(UnitExpdMonumentBuilder) },
                { "Map.UnitBuilder.UnitExpdThroneBuilder", typeof(UnitExpdThroneBuilder) },
                { "Map.UnitBuilder.UnitExpdTileBuilder", typeof(UnitExpdTileBuilder) },
                { "Map.UnitBuilder.UnitExpdTpBuilder", typeof(UnitExpdTpBuilder) },
                { "Map.UnitBuilder.UnitExpdUnionBaseBuilder", typeof(UnitExpdUnionBaseBuilder) },
                { "Map.UnitBuilder.UnitGatheringCircleBuilder", typeof(UnitGatheringCircleBuilder) },
                { "Map.UnitBuilder.UnitKvkFortBuilder", typeof(UnitKvkFortBuilder) },
                { "Map.UnitBuilder.UnitKvkTowerBuilder", typeof(UnitKvkTowerBuilder) },
                { "Map.UnitBuilder.UnitMonsterBuilder", typeof(UnitMonsterBuilder) },
                { "Map.UnitBuilder.UnitObserverBuilder", typeof(UnitObserverBuilder) },
                { "Map.UnitBuilder.UnitRallyMonsterBuilder", typeof(UnitRallyMonsterBuilder) },
                { "Map.UnitBuilder.UnitReplayBuilder", typeof(UnitReplayBuilder) },
                { "Map.UnitBuilder.UnitTroopBuilder", typeof(UnitTroopBuilder) },
                { "Map.UnitBuilder.UnitUnionPirateBuilder", typeof(UnitUnionPirateBuilder) },
                { "Map.UnitBuilder.UnitUnionShipBuilder", typeof(UnitUnionShipBuilder) },
                { "Map.UnitBuilder.UnitUnionTrapBuilder", typeof(UnitUnionTrapBuilder) },
                { "Map.UnitBuilder.UnitWonderBuilder", typeof(UnitWonderBuilder) },
                { "Map.SceneBuilder.SceneExpdBuilder", typeof(SceneExpdBuilder) },
                { "Map.SceneBuilder.SceneMapBuilder", typeof(SceneMapBuilder) },
                { "Map.SceneBuilder.SceneReplayBuilder", typeof(SceneReplayBuilder) },
                { "Play.PrivilegeMeta", typeof(PrivilegeMeta) },
                { "GameCommon.Gift.BuyGiftCondition", typeof(BuyGiftCondition) },
                { "GameCommon.Gift.FinishTechCondition", typeof(FinishTechCondition) },
                { "GameCommon.Gift.FunctionUnlockCondition", typeof(FunctionUnlockCondition) },
                { "GameCommon.Gift.GainHeroCondition", typeof(GainHeroCondition) },
                { "GameCommon.Gift.HeroStarUpCondition", typeof(HeroStarUpCondition) },
                { "GameCommon.Gift.LevelCondition", typeof(LevelCondition) },
                { "GameCommon.Gift.OfflineTimeCondition", typeof(OfflineTimeCondition) },
                { "GameCommon.Gift.OnlineTimeCondition", typeof(OnlineTimeCondition) },
                { "GameCommon.Gift.PackTaskCondition", typeof(PackTaskCondition) },
                { "GameCommon.Gift.TimePointCondition", typeof(TimePointCondition) },
                { "GameCommon.Gift.UnlockBlueprintsCondition", typeof(UnlockBlueprintsCondition) },
                { "GameCommon.Activity.ActivityBattlePassCondition", typeof(ActivityBattlePassCondition) },
                { "GameCommon.Activity.ActivityBattlePassScoreCondition", typeof(ActivityBattlePassScoreCondition) },
                { "GameCommon.Activity.ActivityBountyCondition", typeof(ActivityBountyCondition) },
                { "GameCommon.Activity.ActivityCommunityCondition", typeof(ActivityCommunityCondition) },
                { "GameCommon.Activity.ActivityCraftingCondition", typeof(ActivityCraftingCondition) },
                { "GameCommon.Activity.ActivityCrossPrepareCondition", typeof(ActivityCrossPrepareCondition) },
                { "GameCommon.Activity.ActivityDailyRankCondition", typeof(ActivityDailyRankCondition) },
                { "GameCommon.Activity.ActivityDiamondRebateCondition", typeof(ActivityDiamondRebateCondition) },
                { "GameCommon.Activity.ActivityDonateCondition", typeof(ActivityDonateCondition) },
                { "GameCommon.Activity.ActivityDwarfCondition", typeof(ActivityDwarfCondition) },
                { "GameCommon.Activity.ActivityExchangeCondition", typeof(ActivityExchangeCondition) },
                { "GameCommon.Activity.ActivityExchangeHeroPieceCondition", typeof(ActivityExchangeHeroPieceCondition) },
                { "GameCommon.Activity.ActivityExerciseCondition", typeof(ActivityExerciseCondition) },
                { "GameCommon.Activity.ActivityExpdSeasonHeroCondition", typeof(ActivityExpdSeasonHeroCondition) },
                { "GameCommon.Activity.ActivityFishingCondition", typeof(ActivityFishingCondition) },
                { "GameCommon.Activity.ActivityGvGCondition", typeof(ActivityGvGCondition) },
                { "GameCommon.Activity.ActivityHeroChampionRoadCondition", typeof(ActivityHeroChampionRoadCondition) },
                { "GameCommon.Activity.ActivityHeroSecretCondition", typeof(ActivityHeroSecretCondition) },
                { "GameCommon.Activity.ActivityHeroSkillSellCondition", typeof(ActivityHeroSkillSellCondition) },
                { "GameCommon.Activity.ActivityHeroSkillTryOutCondition", typeof(ActivityHeroSkillTryOutCondition) },
                { "GameCommon.Activity.ActivityHeroUpCondition", typeof(ActivityHeroUpCondition) },
                { "GameCommon.Activity.ActivityHeroUpRouteCondition", typeof(ActivityHeroUpRouteCondition) },
                { "GameCommon.Activity.ActivityHeroVerifyCondition", typeof(ActivityHeroVerifyCondition) },
                { "GameCommon.Activity.ActivityIntelligenceCondition", typeof(ActivityIntelligenceCondition) },
                { "GameCommon.Activity.ActivityInvadeCondition", typeof(ActivityInvadeCondition) },
                { "GameCommon.Activity.ActivityKvkBattlePassCondition", typeof(ActivityKvkBattlePassCondition) },
                { "GameCommon.Activity.ActivityKvkCondition", typeof(ActivityKvkCondition) },
                { "GameCommon.Activity.ActivityKvkMonumentCondition", typeof(ActivityKvkMonumentCondition) },
                { "GameCommon.Activity.ActivityKvkReviveCondition", typeof(ActivityKvkReviveCondition) },
                { "GameCommon.Activity.ActivityKvkSeasonCondition", typeof(ActivityKvkSeasonCondition) },
                { "GameCommon.Activity.ActivityKvkTaskCondition", typeof(ActivityKvkTaskCondition) },
                { "GameCommon.Activity.ActivityLuckyWheelCondition", typeof(ActivityLuckyWheelCondition) },
                { "GameCommon.Activity.ActivityMailCondition", typeof(ActivityMailCondition) },
                { "GameCommon.Activity.ActivityPaySignCondition", typeof(ActivityPaySignCondition) },
                { "GameCommon.Activity.ActivityProgressPackCondition", typeof(ActivityProgressPackCondition) },
                { "GameCommon.Activity.ActivityPuzzleCondition", typeof(ActivityPuzzleCondition) },
                { "GameCommon.Activity.ActivityResignCondition", typeof(ActivityResignCondition) },
                { "GameCommon.Activity.ActivityScoreGuildInternalCondition", typeof(ActivityScoreGuildInternalCondition) },
                { "GameCommon.Activity.ActivityShipEquipExerciseCondition", typeof(ActivityShipEquipExerciseCondition) },
                { "GameCommon.Activity.ActivitySignCondition", typeof(ActivitySignCondition) },
                { "GameCommon.Activity.ActivitySoldierEquipTaskCondition", typeof(ActivitySoldierEquipTaskCondition) },
                { "GameCommon.Activity.ActivityTaskCondition", typeof(ActivityTaskCondition) },
                { "GameCommon.Activity.ActivityTavernAdventureCondition", typeof(ActivityTavernAdventureCondition) },
                { "GameCommon.Activity.ActivityTransportCondition", typeof(ActivityTransportCondition) },
                { "GameCommon.Activity.ActivityUnderpantsCondition", typeof(ActivityUnderpantsCondition) },
                { "GameCommon.Activity.ActivityUnionMergeCondition", typeof(ActivityUnionMergeCondition) },
                { "GameCommon.Activity.ActivityUnionTaskCondition", typeof(ActivityUnionTaskCondition) },
                { "GameCommon.Activity.ActivityVisitPackCondition", typeof(ActivityVisitPackCondition) },
                { "GameCommon.Activity.ActivityVoyageCondition", typeof(ActivityVoyageCondition) },
                { "GameCommon.Activity.ActivityWishingCondition", typeof(ActivityWishingCondition) },
                { "GameCommon.Activity.ActivityWishingPoolCondition", typeof(ActivityWishingPoolCondition) },
                { "GameCommon.Activity.ActivityWonderScoreCondition", typeof(ActivityWonderScoreCondition) },
                { "GameCommon.Activity.LevelGrowthCondition", typeof(LevelGrowthCondition) },
                { "GameCommon.Activity.MultiStageScoreRankCondition", typeof(MultiStageScoreRankCondition) },
                { "GameCommon.Activity.PowerCapRankCondition", typeof(PowerCapRankCondition) },
                { "GameCommon.Activity.RomanceTaskCondition", typeof(RomanceTaskCondition) },
                { "GameCommon.Activity.SingleStageScoreRankCondition", typeof(SingleStageScoreRankCondition) },
                { "GameCommon.Activity.UnionPlayerSingleScoreRankCondition", typeof(UnionPlayerSingleScoreRankCondition) },
                { "GameCommon.Activity.WonderTaskCondition", typeof(WonderTaskCondition) },
                { "GameCommon.Skill.SkillTrigger.BattleWinTrigger", typeof(BattleWinTrigger) },
                { "GameCommon.Skill.SkillTrigger.DamageRateAndDeadTrigger", typeof(DamageRateAndDeadTrigger) },
                { "GameCommon.Skill.SkillTrigger.LowHpTrigger", typeof(LowHpTrigger) },
                { "GameCommon.Skill.SkillTrigger.ReviveBeforeAndAfterTrigger", typeof(ReviveBeforeAndAfterTrigger) },
                { "GameCommon.Skill.SkillTrigger.RoundEndRecoverHpTrigger", typeof(RoundEndRecoverHpTrigger) },
                { "GameCommon.Skill.SkillTrigger.RoundIntervalTrigger", typeof(RoundIntervalTrigger) },
                { "GameCommon.Skill.SkillTrigger.StackTrigger", typeof(StackTrigger) },
                { "GameCommon.Skill.SkillTrigger.StartRoundTrigger", typeof(StartRoundTrigger) },
                { "GameCommon.Skill.SkillTrigger.XRoundTrigger", typeof(XRoundTrigger) },
                { "GameCommon.Skill.SkillEffector.NumericChangeEffector", typeof(NumericChangeEffector) },
                { "GameCommon.Skill.SkillEffector.DirectlyChangeNumericEffector", typeof(DirectlyChangeNumericEffector) },
                { "GameCommon.Skill.SkillEffector.ProgressNumericEffector", typeof(ProgressNumericEffector) },
                { "GameCommon.Skill.SkillEffector.RecoverNumericEffector", typeof(RecoverNumericEffector) },
            };
            // Runs only after the initializer has finished and sTypes has been assigned, so the
            // manager is never given a partly built table. If the initializer throws, for example
            // on a duplicate key, this line is skipped. In that case sTypes keeps its earlier
            // value, which is null on a first call. The argument is the same dictionary instance
            // that sTypes holds. Count reports the size of that instance as this class built it;
            // whether TypeManager copies or keeps the reference is up to TypeManager.
            Singleton<TypeManager>.Instance.SetAllTypes(sTypes);
        }
        /// <summary>
        /// Reports how many name-to-type entries the last successful AutoRegister built. It can be
        /// read before registration without failing, so callers can use it to tell whether
        /// registration has happened: zero means it has not run or has not yet completed.
        /// </summary>
        public static int Count()
        {
            // The null-conditional operator yields null while sTypes is unset, and the
            // null-coalescing operator turns that null into 0. Worked example: before any call to
            // AutoRegister, sTypes is null, so sTypes?.Count is null and the method returns 0.
            // After a successful call, sTypes holds the dictionary with every entry listed in the
            // initializer, so the method returns that entry count. If a later call throws inside
            // the initializer, the field is not reassigned, and the method still returns the count
            // from the earlier successful call.
            return sTypes?.Count ?? 0;
        }
    }
}
