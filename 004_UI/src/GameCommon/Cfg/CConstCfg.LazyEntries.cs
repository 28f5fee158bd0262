/*
 * Exposes configuration constants as typed, get-only properties that load lazily on first read and
 * then keep the result. Each property passes its own name, via nameof, as the key to GetInt,
 * GetLong, GetString, GetIntList or GetLongList, and stores what comes back in a private backing
 * field declared further down. Later reads find the field set and return it without another
 * lookup. Scalar entries use nullable int or long fields, while strings and lists use plain
 * references, so in every case null alone marks an entry that has not been fetched yet. No call
 * order is needed, because each property loads on its own when it is first read.
 */
namespace GameCommon.Cfg{
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;

    public sealed partial class CConstCfg : ConstBase<CConstCfg>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// GetIntList runs only while _PowerUpPlayerPercent is null. The key is the string that
        /// nameof produces, exactly PowerUpPlayerPercent, so renaming this property also changes
        /// the entry it reads unless the stored data is renamed too. The reference kept here is
        /// returned on every later read.
        /// </summary>
        public IReadOnlyList<int> PowerUpPlayerPercent => _PowerUpPlayerPercent ??= this.GetIntList(nameof(CConstCfg.PowerUpPlayerPercent));
        /// <summary>
        /// Each property is expression-bodied with no setter, so outside code cannot assign it; the
        /// backing field is written only by this first-read path.
        /// </summary>
        public IReadOnlyList<int> ActvVoyageMoveDuration => _ActvVoyageMoveDuration ??= this.GetIntList(nameof(CConstCfg.ActvVoyageMoveDuration));
        public IReadOnlyList<int> ActvVoyageModelRotation => _ActvVoyageModelRotation ??= this.GetIntList(nameof(CConstCfg.ActvVoyageModelRotation));
        /// <summary>
        /// This is the first int-typed entry. Its field is int?, and when the left side of ??= is a
        /// nullable value type the expression yields a plain int, which matches the property type.
        /// Example: if the entry holds 0, the first read stores 0, which is not null, so the next
        /// read returns 0 without calling GetInt.
        /// </summary>
        public int ActvVoyageAutoUnlockCondition => _ActvVoyageAutoUnlockCondition ??= this.GetInt(nameof(CConstCfg.ActvVoyageAutoUnlockCondition));
        public IReadOnlyList<int> ActvVoyagePopupShowTime => _ActvVoyagePopupShowTime ??= this.GetIntList(nameof(CConstCfg.ActvVoyagePopupShowTime));
        /// <summary>
        /// This is a plain int lookup like its neighbours. Whatever the entry holds is returned
        /// unchanged, with no range check here, so callers must handle 0 or negative values
        /// themselves.
        /// </summary>
        public int ActvItemRecycleMail => _ActvItemRecycleMail ??= this.GetInt(nameof(CConstCfg.ActvItemRecycleMail));
        public int ExpeditionPublicPortalDistance => _ExpeditionPublicPortalDistance ??= this.GetInt(nameof(CConstCfg.ExpeditionPublicPortalDistance));
        public int ExpedMapAbandonLimit => _ExpedMapAbandonLimit ??= this.GetInt(nameof(CConstCfg.ExpedMapAbandonLimit));
        /// <summary>
        /// Only the list reference is kept; no copy is made here. How many elements it holds is
        /// decided by the stored entry, and nothing in this getter checks the count before callers
        /// index into it.
        /// </summary>
        public IReadOnlyList<int> KVKResearchDefaultPosition => _KVKResearchDefaultPosition ??= this.GetIntList(nameof(CConstCfg.KVKResearchDefaultPosition));
        public IReadOnlyList<int> ExpedMapBaseMoveCost => _ExpedMapBaseMoveCost ??= this.GetIntList(nameof(CConstCfg.ExpedMapBaseMoveCost));
        /// <summary>
        /// This entry is read with GetLong into a long? field, unlike the int entries around it. An
        /// int result converts implicitly to long, but a long result cannot be stored in an int?
        /// field without a cast, so changing the getter means changing the property and field types
        /// together.
        /// </summary>
        public long ExpedMapBaseMoveCD => _ExpedMapBaseMoveCD ??= this.GetLong(nameof(CConstCfg.ExpedMapBaseMoveCD));
        public int KVKEchoMasterDailyRewardNum => _KVKEchoMasterDailyRewardNum ??= this.GetInt(nameof(CConstCfg.KVKEchoMasterDailyRewardNum));
        public int KVKPlotMonsterNum => _KVKPlotMonsterNum ??= this.GetInt(nameof(CConstCfg.KVKPlotMonsterNum));
        public int ActvDonateRequestLimit => _ActvDonateRequestLimit ??= this.GetInt(nameof(CConstCfg.ActvDonateRequestLimit));
        public int KVKEchoMasterDailyDebuffNumMax => _KVKEchoMasterDailyDebuffNumMax ??= this.GetInt(nameof(CConstCfg.KVKEchoMasterDailyDebuffNumMax));
        public int KVKInfluenceItemContribution => _KVKInfluenceItemContribution ??= this.GetInt(nameof(CConstCfg.KVKInfluenceItemContribution));
        public int IdleHeroUpCount => _IdleHeroUpCount ??= this.GetInt(nameof(CConstCfg.IdleHeroUpCount));
        /// <summary>
        /// IdleHeroGoalId and IdleHeroGoalItem are separate entries with separate caches. Reading
        /// one never fills the other, so each costs its own lookup on first use.
        /// </summary>
        public int IdleHeroGoalId => _IdleHeroGoalId ??= this.GetInt(nameof(CConstCfg.IdleHeroGoalId));
        public int IdleHeroGoalItem => _IdleHeroGoalItem ??= this.GetInt(nameof(CConstCfg.IdleHeroGoalItem));
        public long AIChatWaitTime => _AIChatWaitTime ??= this.GetLong(nameof(CConstCfg.AIChatWaitTime));
        public int ExpedMapDisabledCellReduceTimes => _ExpedMapDisabledCellReduceTimes ??= this.GetInt(nameof(CConstCfg.ExpedMapDisabledCellReduceTimes));
        public int ActvExpdVoteTimeInterval => _ActvExpdVoteTimeInterval ??= this.GetInt(nameof(CConstCfg.ActvExpdVoteTimeInterval));
        public int ActvExpdVoteCounts => _ActvExpdVoteCounts ??= this.GetInt(nameof(CConstCfg.ActvExpdVoteCounts));
        /// <summary>
        /// This entry is read as int, while the two ActvExpdWonder time entries just below are read
        /// as long. When callers add these together, C# promotes the int to long, so the sum is
        /// computed in long.
        /// </summary>
        public int ActvExpdVoteBaseTime => _ActvExpdVoteBaseTime ??= this.GetInt(nameof(CConstCfg.ActvExpdVoteBaseTime));
        public long ActvExpdWonderBattleStageTime => _ActvExpdWonderBattleStageTime ??= this.GetLong(nameof(CConstCfg.ActvExpdWonderBattleStageTime));
        public long ActvExpdWonderOccupiedTime => _ActvExpdWonderOccupiedTime ??= this.GetLong(nameof(CConstCfg.ActvExpdWonderOccupiedTime));
        public int ActvExpdMaxPortalDistance => _ActvExpdMaxPortalDistance ??= this.GetInt(nameof(CConstCfg.ActvExpdMaxPortalDistance));
        public int ExpdMapTroopCreateDistance => _ExpdMapTroopCreateDistance ??= this.GetInt(nameof(CConstCfg.ExpdMapTroopCreateDistance));
        public int ExpdMapIntroduceLimit => _ExpdMapIntroduceLimit ??= this.GetInt(nameof(CConstCfg.ExpdMapIntroduceLimit));
        public long ExpdPortalRebuildCD => _ExpdPortalRebuildCD ??= this.GetLong(nameof(CConstCfg.ExpdPortalRebuildCD));
        public int ExpdPortalBuildCoast => _ExpdPortalBuildCoast ??= this.GetInt(nameof(CConstCfg.ExpdPortalBuildCoast));
        public long UnionTaskNeedTime => _UnionTaskNeedTime ??= this.GetLong(nameof(CConstCfg.UnionTaskNeedTime));
        /// <summary>
        /// Strings need no nullable wrapper, so _AnnDefaultBanner being null means the entry has
        /// not been fetched. Any non-null string that GetString returns is kept for good; if it
        /// returns null, nothing is stored and the lookup repeats on each read.
        /// </summary>
        public string AnnDefaultBanner => _AnnDefaultBanner ??= this.GetString(nameof(CConstCfg.AnnDefaultBanner));
        public string AnnDefaultImg => _AnnDefaultImg ??= this.GetString(nameof(CConstCfg.AnnDefaultImg));
        public int UnionTaskRefreshCost => _UnionTaskRefreshCost ??= this.GetInt(nameof(CConstCfg.UnionTaskRefreshCost));
        /// <summary>
        /// UnionRejoinCD is read with GetInt into an int? field, whereas several other CD entries
        /// in this set, such as ExpedMapBaseMoveCD, use GetLong. The two kinds cannot be swapped
        /// without also changing the field type.
        /// </summary>
        public int UnionRejoinCD => _UnionRejoinCD ??= this.GetInt(nameof(CConstCfg.UnionRejoinCD));
        public long KVKLogCombineTime => _KVKLogCombineTime ??= this.GetLong(nameof(CConstCfg.KVKLogCombineTime));
        public long ActvDiamondRebateBubbleShowTime => _ActvDiamondRebateBubbleShowTime ??= this.GetLong(nameof(CConstCfg.ActvDiamondRebateBubbleShowTime));
        public long ActvDiamondRebateBubbleTikTime => _ActvDiamondRebateBubbleTikTime ??= this.GetLong(nameof(CConstCfg.ActvDiamondRebateBubbleTikTime));
        public long MapNewPlayerShieldContinueTime => _MapNewPlayerShieldContinueTime ??= this.GetLong(nameof(CConstCfg.MapNewPlayerShieldContinueTime));
        public long FightCrazyContinueTime => _FightCrazyContinueTime ??= this.GetLong(nameof(CConstCfg.FightCrazyContinueTime));
        public long HeroPowerDetectRecordTime => _HeroPowerDetectRecordTime ??= this.GetLong(nameof(CConstCfg.HeroPowerDetectRecordTime));
        public long HeroSecretAddMinTime => _HeroSecretAddMinTime ??= this.GetLong(nameof(CConstCfg.HeroSecretAddMinTime));
        public long EmoticonsShowTime => _EmoticonsShowTime ??= this.GetLong(nameof(CConstCfg.EmoticonsShowTime));
        /// <summary>
        /// Callers get the list typed as IReadOnlyList&lt;int&gt;, which offers indexing and Count
        /// but no add or remove through that interface. The cached reference is shared by every
        /// caller of this property on the same instance.
        /// </summary>
        public IReadOnlyList<int> KVKTroopRange => _KVKTroopRange ??= this.GetIntList(nameof(CConstCfg.KVKTroopRange));
        public int PackGiftNum => _PackGiftNum ??= this.GetInt(nameof(CConstCfg.PackGiftNum));
        public int PackGiftNeedRecharge => _PackGiftNeedRecharge ??= this.GetInt(nameof(CConstCfg.PackGiftNeedRecharge));
        public long ChatBlockTime => _ChatBlockTime ??= this.GetLong(nameof(CConstCfg.ChatBlockTime));
        /// <summary>
        /// The attribute applies to the SliderBubbleStayTime property alone. Its backing field
        /// _SliderBubbleStayTime has no attribute, and the lazy GetLong read works the same as for
        /// unmarked properties.
        /// </summary>
        [ClientOnly]
        public long SliderBubbleStayTime => _SliderBubbleStayTime ??= this.GetLong(nameof(CConstCfg.SliderBubbleStayTime));
        public int HeroSkillHeatherPoisoning => _HeroSkillHeatherPoisoning ??= this.GetInt(nameof(CConstCfg.HeroSkillHeatherPoisoning));
        public int HeroSkillHeatherID => _HeroSkillHeatherID ??= this.GetInt(nameof(CConstCfg.HeroSkillHeatherID));
        public long HeroSkillHeatherDuration => _HeroSkillHeatherDuration ??= this.GetLong(nameof(CConstCfg.HeroSkillHeatherDuration));
        public long GuildMergeVoteTime => _GuildMergeVoteTime ??= this.GetLong(nameof(CConstCfg.GuildMergeVoteTime));
        public long ActvDailyRankStageDuration => _ActvDailyRankStageDuration ??= this.GetLong(nameof(CConstCfg.ActvDailyRankStageDuration));
        public int HeroSkillRelocation => _HeroSkillRelocation ??= this.GetInt(nameof(CConstCfg.HeroSkillRelocation));
        public long ActvDailyRankServerMatchTime => _ActvDailyRankServerMatchTime ??= this.GetLong(nameof(CConstCfg.ActvDailyRankServerMatchTime));
        public int ActvDailyRankGroupDefaultNum => _ActvDailyRankGroupDefaultNum ??= this.GetInt(nameof(CConstCfg.ActvDailyRankGroupDefaultNum));
        public int ActvDailyRankGroupMinNum => _ActvDailyRankGroupMinNum ??= this.GetInt(nameof(CConstCfg.ActvDailyRankGroupMinNum));
        /// <summary>
        /// This value is read with GetInt, so it reaches callers as a whole number. Any division a
        /// caller does with it is integer division unless the caller converts it first.
        /// </summary>
        public int ActvDailyRankGroupServerPct => _ActvDailyRankGroupServerPct ??= this.GetInt(nameof(CConstCfg.ActvDailyRankGroupServerPct));
        public int ActvWishingPoolNameList => _ActvWishingPoolNameList ??= this.GetInt(nameof(CConstCfg.ActvWishingPoolNameList));
        public int ActvWishingPoolRecordList => _ActvWishingPoolRecordList ??= this.GetInt(nameof(CConstCfg.ActvWishingPoolRecordList));
        public int BuildingStarItem => _BuildingStarItem ??= this.GetInt(nameof(CConstCfg.BuildingStarItem));
        public long WonderBattlePhaseDuration => _WonderBattlePhaseDuration ??= this.GetLong(nameof(CConstCfg.WonderBattlePhaseDuration));
        public int WonderVoteTimeInterval => _WonderVoteTimeInterval ??= this.GetInt(nameof(CConstCfg.WonderVoteTimeInterval));
        public int GuildMarkerMaxNum => _GuildMarkerMaxNum ??= this.GetInt(nameof(CConstCfg.GuildMarkerMaxNum));
        public int CaptainSkillNeedItemNum => _CaptainSkillNeedItemNum ??= this.GetInt(nameof(CConstCfg.CaptainSkillNeedItemNum));
        public long SkillIncomeSettlementCD => _SkillIncomeSettlementCD ??= this.GetLong(nameof(CConstCfg.SkillIncomeSettlementCD));
        /// <summary>
        /// Three properties in a row carry [ClientOnly]. An attribute covers only the member it
        /// precedes, so a property inserted between them would not inherit it and would need its
        /// own tag.
        /// </summary>
        [ClientOnly]
        public int SkillReciprocalTreatyTriggerPlot => _SkillReciprocalTreatyTriggerPlot ??= this.GetInt(nameof(CConstCfg.SkillReciprocalTreatyTriggerPlot));
        [ClientOnly]
        public int SkillReciprocalTreatyGuideTargetID => _SkillReciprocalTreatyGuideTargetID ??= this.GetInt(nameof(CConstCfg.SkillReciprocalTreatyGuideTargetID));
        [ClientOnly]
        public int HeroStickersShowNumber => _HeroStickersShowNumber ??= this.GetInt(nameof(CConstCfg.HeroStickersShowNumber));
        public int HeroSkillUnableToSeekRevenge => _HeroSkillUnableToSeekRevenge ??= this.GetInt(nameof(CConstCfg.HeroSkillUnableToSeekRevenge));
        public int SkillReciprocalTreatyID => _SkillReciprocalTreatyID ??= this.GetInt(nameof(CConstCfg.SkillReciprocalTreatyID));
        /// <summary>
        /// The GvG mail entries are separate int reads, each with its own cache. Their order in
        /// this listing has no effect on which one loads first, since each loads when it is first
        /// read.
        /// </summary>
        public int GvGWinMail => _GvGWinMail ??= this.GetInt(nameof(CConstCfg.GvGWinMail));
        public int GvGSignMail => _GvGSignMail ??= this.GetInt(nameof(CConstCfg.GvGSignMail));
        public int GvGFailMail => _GvGFailMail ??= this.GetInt(nameof(CConstCfg.GvGFailMail));
        public int GvGOverMail => _GvGOverMail ??= this.GetInt(nameof(CConstCfg.GvGOverMail));
        public int GvGInviteMail => _GvGInviteMail ??= this.GetInt(nameof(CConstCfg.GvGInviteMail));
        public int GvGNoStartMail => _GvGNoStartMail ??= this.GetInt(nameof(CConstCfg.GvGNoStartMail));
        [ClientOnly]
        public int ActvExpdBtnShowCondition => _ActvExpdBtnShowCondition ??= this.GetInt(nameof(CConstCfg.ActvExpdBtnShowCondition));
        public int GvGUnionGroupNumber => _GvGUnionGroupNumber ??= this.GetInt(nameof(CConstCfg.GvGUnionGroupNumber));
        /// <summary>
        /// nameof keeps the capitalisation exactly as written, so this key is GVGInviteMailSendCD
        /// and not GvG-prefixed like neighbours such as GvGInviteMail. Changing the casing to match
        /// them would change the key that is looked up.
        /// </summary>
        public long GVGInviteMailSendCD => _GVGInviteMailSendCD ??= this.GetLong(nameof(CConstCfg.GVGInviteMailSendCD));
        public int ActvHeroChampionRoadItem => _ActvHeroChampionRoadItem ??= this.GetInt(nameof(CConstCfg.ActvHeroChampionRoadItem));
        public long GVGBattleTime => _GVGBattleTime ??= this.GetLong(nameof(CConstCfg.GVGBattleTime));
        /// <summary>
        /// This is a list entry among int entries. It uses GetIntList and an
        /// IReadOnlyList&lt;int&gt; field, and a null result leaves the field unset, so the next
        /// read calls GetIntList again.
        /// </summary>
        public IReadOnlyList<int> ActvHeroChampionRoadPlot => _ActvHeroChampionRoadPlot ??= this.GetIntList(nameof(CConstCfg.ActvHeroChampionRoadPlot));
        public int GvGLogLimit => _GvGLogLimit ??= this.GetInt(nameof(CConstCfg.GvGLogLimit));
        public int GuildIntroduceTriigerTime => _GuildIntroduceTriigerTime ??= this.GetInt(nameof(CConstCfg.GuildIntroduceTriigerTime));
        public int ActvHeroChampionRoadPlotFindRadius => _ActvHeroChampionRoadPlotFindRadius ??= this.GetInt(nameof(CConstCfg.ActvHeroChampionRoadPlotFindRadius));
        public IReadOnlyList<int> UnionSkillList => _UnionSkillList ??= this.GetIntList(nameof(CConstCfg.UnionSkillList));
        public int GVGDrawMail => _GVGDrawMail ??= this.GetInt(nameof(CConstCfg.GVGDrawMail));
        public int UnionSkillRecordMax => _UnionSkillRecordMax ??= this.GetInt(nameof(CConstCfg.UnionSkillRecordMax));
        public int GVGDefeatMail => _GVGDefeatMail ??= this.GetInt(nameof(CConstCfg.GVGDefeatMail));
        public int UnionSkillShipMarchingTime => _UnionSkillShipMarchingTime ??= this.GetInt(nameof(CConstCfg.UnionSkillShipMarchingTime));
        public int UnlockStickerBoard => _UnlockStickerBoard ??= this.GetInt(nameof(CConstCfg.UnlockStickerBoard));
        public int MaxUseStickers => _MaxUseStickers ??= this.GetInt(nameof(CConstCfg.MaxUseStickers));
        public long MessageBoardSendCD => _MessageBoardSendCD ??= this.GetLong(nameof(CConstCfg.MessageBoardSendCD));
        public int MessageBoardCodeLimit => _MessageBoardCodeLimit ??= this.GetInt(nameof(CConstCfg.MessageBoardCodeLimit));
        public int MessageBoardShowNum => _MessageBoardShowNum ??= this.GetInt(nameof(CConstCfg.MessageBoardShowNum));
        public int MessageBoardShowTime => _MessageBoardShowTime ??= this.GetInt(nameof(CConstCfg.MessageBoardShowTime));
        public int GvGSignFailMail => _GvGSignFailMail ??= this.GetInt(nameof(CConstCfg.GvGSignFailMail));
        public int ExpdPortalRebuildCDCost => _ExpdPortalRebuildCDCost ??= this.GetInt(nameof(CConstCfg.ExpdPortalRebuildCDCost));
        public int SoldierEquipExchangeItem => _SoldierEquipExchangeItem ??= this.GetInt(nameof(CConstCfg.SoldierEquipExchangeItem));
        public int SoldierEquipExchangeRatio => _SoldierEquipExchangeRatio ??= this.GetInt(nameof(CConstCfg.SoldierEquipExchangeRatio));
        public int GvGRoadWinMail => _GvGRoadWinMail ??= this.GetInt(nameof(CConstCfg.GvGRoadWinMail));
        public int GvGGuildListShowNumble => _GvGGuildListShowNumble ??= this.GetInt(nameof(CConstCfg.GvGGuildListShowNumble));
        public int SoldierEquipExchangeTimes => _SoldierEquipExchangeTimes ??= this.GetInt(nameof(CConstCfg.SoldierEquipExchangeTimes));
        public long PirateInvasionWarningDutationTime => _PirateInvasionWarningDutationTime ??= this.GetLong(nameof(CConstCfg.PirateInvasionWarningDutationTime));
        public int PirateInvasionWarningPlayerWinProb => _PirateInvasionWarningPlayerWinProb ??= this.GetInt(nameof(CConstCfg.PirateInvasionWarningPlayerWinProb));
        public int PirateInvasionWarningLostCoin => _PirateInvasionWarningLostCoin ??= this.GetInt(nameof(CConstCfg.PirateInvasionWarningLostCoin));
        /// <summary>
        /// This is one of two int lists in the pirate-warning group, and each is fetched and cached
        /// separately. An empty list is non-null, so it is cached and not looked up again.
        /// </summary>
        public IReadOnlyList<int> PirateInvasionWarningMail => _PirateInvasionWarningMail ??= this.GetIntList(nameof(CConstCfg.PirateInvasionWarningMail));
        public IReadOnlyList<int> PirateInvasionWarningSoldierHurt => _PirateInvasionWarningSoldierHurt ??= this.GetIntList(nameof(CConstCfg.PirateInvasionWarningSoldierHurt));
        public int PirateInvasionWarningMaxCount => _PirateInvasionWarningMaxCount ??= this.GetInt(nameof(CConstCfg.PirateInvasionWarningMaxCount));
        public int PirateInvasionWarningEndLevel => _PirateInvasionWarningEndLevel ??= this.GetInt(nameof(CConstCfg.PirateInvasionWarningEndLevel));
        /// <summary>
        /// This is the only IReadOnlyList&lt;long&gt; in this set, and it is read with GetLongList.
        /// Swapping in GetIntList would not compile against this field, because
        /// IReadOnlyList&lt;int&gt; does not convert to IReadOnlyList&lt;long&gt;; variance does
        /// not apply to value-type elements.
        /// </summary>
        public IReadOnlyList<long> PirateInvasionWarningCountdownList => _PirateInvasionWarningCountdownList ??= this.GetLongList(nameof(CConstCfg.PirateInvasionWarningCountdownList));
        public int BuildAddAttrHeroPack => _BuildAddAttrHeroPack ??= this.GetInt(nameof(CConstCfg.BuildAddAttrHeroPack));
        public int ShipPayAccount => _ShipPayAccount ??= this.GetInt(nameof(CConstCfg.ShipPayAccount));
        public int TalentEventTriggerConst => _TalentEventTriggerConst ??= this.GetInt(nameof(CConstCfg.TalentEventTriggerConst));
        public int GuildSuggestProtectCondition => _GuildSuggestProtectCondition ??= this.GetInt(nameof(CConstCfg.GuildSuggestProtectCondition));
        public IReadOnlyList<int> GuildSuggestPauseDays => _GuildSuggestPauseDays ??= this.GetIntList(nameof(CConstCfg.GuildSuggestPauseDays));
        public int KillEchoAddInfluence => _KillEchoAddInfluence ??= this.GetInt(nameof(CConstCfg.KillEchoAddInfluence));
        public int PlunderingMaxResourcePackID => _PlunderingMaxResourcePackID ??= this.GetInt(nameof(CConstCfg.PlunderingMaxResourcePackID));
        public int HospitalFullWarningCondition => _HospitalFullWarningCondition ??= this.GetInt(nameof(CConstCfg.HospitalFullWarningCondition));
        /// <summary>
        /// This entry is read as int, while ShipEquipSellTimeCycle below is long. An expression
        /// mixing the two promotes the int, so their sum or product is computed in long.
        /// </summary>
        public int ShipEquipSellTime => _ShipEquipSellTime ??= this.GetInt(nameof(CConstCfg.ShipEquipSellTime));
        public long ShipEquipSellTimeCycle => _ShipEquipSellTimeCycle ??= this.GetLong(nameof(CConstCfg.ShipEquipSellTimeCycle));
        public int WonderGarrisionGuildScorePerSecond => _WonderGarrisionGuildScorePerSecond ??= this.GetInt(nameof(CConstCfg.WonderGarrisionGuildScorePerSecond));
        public int WonderGarrisionPersonalScorePerSecond => _WonderGarrisionPersonalScorePerSecond ??= this.GetInt(nameof(CConstCfg.WonderGarrisionPersonalScorePerSecond));
        public int ActvWonderRefreshCount => _ActvWonderRefreshCount ??= this.GetInt(nameof(CConstCfg.ActvWonderRefreshCount));
        public IReadOnlyList<int> ActvWonderRefreshCost => _ActvWonderRefreshCost ??= this.GetIntList(nameof(CConstCfg.ActvWonderRefreshCost));
        public int ActvWonderMultipleCondition => _ActvWonderMultipleCondition ??= this.GetInt(nameof(CConstCfg.ActvWonderMultipleCondition));
        /// <summary>
        /// This is the last lazily loaded entry. Adding another one follows the same pattern: a
        /// property that calls the getter matching its type, a backing field in nullable or
        /// reference form, and a key taken from nameof.
        /// </summary>
        public int InvasionNumMax => _InvasionNumMax ??= this.GetInt(nameof(CConstCfg.InvasionNumMax));

        /// <summary>
        /// Backing fields start as null when an instance is created. The properties above are the
        /// only writers shown, and none sets a field back to null, so each value stays cached for
        /// the life of the instance even if the data the getters read from changes later.
        /// </summary>
        private IReadOnlyList<int> _PowerUpPlayerPercent;
        private IReadOnlyList<int> _ActvVoyageMoveDuration;
        private IReadOnlyList<int> _ActvVoyageModelRotation;
        /// <summary>
        /// The field is int? rather than int so that its default can mean "not yet fetched". A
        /// plain int field would not compile with ??=, and it would start at 0 with no way to tell
        /// an unloaded entry from one stored as 0.
        /// </summary>
        private int? _ActvVoyageAutoUnlockCondition;
        private IReadOnlyList<int> _ActvVoyagePopupShowTime;
        private int? _ActvItemRecycleMail;
        private int? _ExpeditionPublicPortalDistance;
        private int? _ExpedMapAbandonLimit;
        private IReadOnlyList<int> _KVKResearchDefaultPosition;
        private IReadOnlyList<int> _ExpedMapBaseMoveCost;
        /// <summary>
        /// The field is long? for the same reason as the int? fields: null marks an unfetched
        /// entry, so a stored 0 is cached like any other value.
        /// </summary>
        private long? _ExpedMapBaseMoveCD;
        private int? _KVKEchoMasterDailyRewardNum;
        private int? _KVKPlotMonsterNum;
        private int? _ActvDonateRequestLimit;
        private int? _KVKEchoMasterDailyDebuffNumMax;
        private int? _KVKInfluenceItemContribution;
        private int? _IdleHeroUpCount;
        private int? _IdleHeroGoalId;
        private int? _IdleHeroGoalItem;
        private long? _AIChatWaitTime;
        private int? _ExpedMapDisabledCellReduceTimes;
        private int? _ActvExpdVoteTimeInterval;
        private int? _ActvExpdVoteCounts;
        private int? _ActvExpdVoteBaseTime;
        private long? _ActvExpdWonderBattleStageTime;
        private long? _ActvExpdWonderOccupiedTime;
        private int? _ActvExpdMaxPortalDistance;
        private int? _ExpdMapTroopCreateDistance;
        private int? _ExpdMapIntroduceLimit;
        private long? _ExpdPortalRebuildCD;
        private int? _ExpdPortalBuildCoast;
        private long? _UnionTaskNeedTime;
        /// <summary>
        /// This field is reference-typed like the list fields, so no ? is needed, and null is the
        /// unfetched marker.
        /// </summary>
        private string _AnnDefaultBanner;
        private string _AnnDefaultImg;
        private int? _UnionTaskRefreshCost;
        private int? _UnionRejoinCD;
        private long? _KVKLogCombineTime;
        private long? _ActvDiamondRebateBubbleShowTime;
        private long? _ActvDiamondRebateBubbleTikTime;
        private long? _MapNewPlayerShieldContinueTime;
        private long? _FightCrazyContinueTime;
        private long? _HeroPowerDetectRecordTime;
        private long? _HeroSecretAddMinTime;
        private long? _EmoticonsShowTime;
        private IReadOnlyList<int> _KVKTroopRange;
        private int? _PackGiftNum;
        private int? _PackGiftNeedRecharge;
        private long? _ChatBlockTime;
        /// <summary>
        /// This field carries no attribute of its own, even though its property is marked
        /// [ClientOnly].
        /// </summary>
        private long? _SliderBubbleStayTime;
        private int? _HeroSkillHeatherPoisoning;
        private int? _HeroSkillHeatherID;
        private long? _HeroSkillHeatherDuration;
        private long? _GuildMergeVoteTime;
        private long? _ActvDailyRankStageDuration;
        private int? _HeroSkillRelocation;
        private long? _ActvDailyRankServerMatchTime;
        private int? _ActvDailyRankGroupDefaultNum;
        private int? _ActvDailyRankGroupMinNum;
        private int? _ActvDailyRankGroupServerPct;
        private int? _ActvWishingPoolNameList;
        private int? _ActvWishingPoolRecordList;
        private int? _BuildingStarItem;
        private long? _WonderBattlePhaseDuration;
        private int? _WonderVoteTimeInterval;
        private int? _GuildMarkerMaxNum;
        private int? _CaptainSkillNeedItemNum;
        private long? _SkillIncomeSettlementCD;
        private int? _SkillReciprocalTreatyTriggerPlot;
        private int? _SkillReciprocalTreatyGuideTargetID;
        private int? _HeroStickersShowNumber;
        private int? _HeroSkillUnableToSeekRevenge;
        private int? _SkillReciprocalTreatyID;
        private int? _GvGWinMail;
        private int? _GvGSignMail;
        private int? _GvGFailMail;
        private int? _GvGOverMail;
        private int? _GvGInviteMail;
        private int? _GvGNoStartMail;
        private int? _ActvExpdBtnShowCondition;
        private int? _GvGUnionGroupNumber;
        private long? _GVGInviteMailSendCD;
        private int? _ActvHeroChampionRoadItem;
        private long? _GVGBattleTime;
        private IReadOnlyList<int> _ActvHeroChampionRoadPlot;
        private int? _GvGLogLimit;
        private int? _GuildIntroduceTriigerTime;
        private int? _ActvHeroChampionRoadPlotFindRadius;
        private IReadOnlyList<int> _UnionSkillList;
        private int? _GVGDrawMail;
        private int? _UnionSkillRecordMax;
        private int? _GVGDefeatMail;
        private int? _UnionSkillShipMarchingTime;
        private int? _UnlockStickerBoard;
        private int? _MaxUseStickers;
        private long? _MessageBoardSendCD;
        private int? _MessageBoardCodeLimit;
        private int? _MessageBoardShowNum;
        private int? _MessageBoardShowTime;
        private int? _GvGSignFailMail;
        private int? _ExpdPortalRebuildCDCost;
        private int? _SoldierEquipExchangeItem;
        private int? _SoldierEquipExchangeRatio;
        private int? _GvGRoadWinMail;
        private int? _GvGGuildListShowNumble;
        private int? _SoldierEquipExchangeTimes;
        private long? _PirateInvasionWarningDutationTime;
        private int? _PirateInvasionWarningPlayerWinProb;
        private int? _PirateInvasionWarningLostCoin;
        private IReadOnlyList<int> _PirateInvasionWarningMail;
        private IReadOnlyList<int> _PirateInvasionWarningSoldierHurt;
        private int? _PirateInvasionWarningMaxCount;
        private int? _PirateInvasionWarningEndLevel;
        /// <summary>
        /// This field holds long elements, and its property is the one that reads GetLongList. The
        /// two declarations must keep the same element type.
        /// </summary>
        private IReadOnlyList<long> _PirateInvasionWarningCountdownList;
        private int? _BuildAddAttrHeroPack;
        private int? _ShipPayAccount;
        private int? _TalentEventTriggerConst;
        private int? _GuildSuggestProtectCondition;
        private IReadOnlyList<int> _GuildSuggestPauseDays;
        private int? _KillEchoAddInfluence;
        private int? _PlunderingMaxResourcePackID;
        private int? _HospitalFullWarningCondition;
        private int? _ShipEquipSellTime;
        private long? _ShipEquipSellTimeCycle;
        private int? _WonderGarrisionGuildScorePerSecond;
        private int? _WonderGarrisionPersonalScorePerSecond;
        private int? _ActvWonderRefreshCount;
        private IReadOnlyList<int> _ActvWonderRefreshCost;
        private int? _ActvWonderMultipleCondition;
        /// <summary>
        /// Each property reads and writes the field named after it with a leading underscore. A
        /// property pointing at the wrong field would hand back another entry's cached value.
        /// </summary>
        private int? _InvasionNumMax;
    }
}
