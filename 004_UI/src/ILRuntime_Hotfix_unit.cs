/*
 * Registers 123 alteria message classes with ProtoBuf.PType. Each entry passes three things: a
 * name string, the class's System.Type, and a lambda that constructs the class. Unity calls the
 * private hook automatically before the first scene loads, and the hook only forwards to the
 * public Initialize. Initialize holds no state and has no branches, so its whole effect is the
 * ordered series of RegisterType calls, whatever that method does with them. The class keeps no
 * fields, and nothing in it reads back what was registered.
 */
using ProtoBuf;
using UnityEngine;

/// <summary>
/// The class has only static members and no fields. It only ever calls into ProtoBuf.PType and
/// never stores anything itself.
/// </summary>
public class ILRuntime_Hotfix_unit
{
    /// <summary>
    /// Unity finds static methods with this attribute by reflection and runs them even when they
    /// are private. BeforeSceneLoad means the call happens once the assemblies are loaded, before
    /// the first scene's objects get Awake. Registration is therefore finished before any scene
    /// script runs, provided this class sits in an assembly Unity scans for the attribute.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // The hook adds no logic of its own, so the automatic path and any direct call to
        // Initialize register exactly the same entries, in the same order.
        Initialize();
    }

    /// <summary>
    /// Public so that other code can run the registration again or at another time. Each call
    /// repeats all 123 RegisterType calls with the same names. Whether a second registration under
    /// an existing name replaces, keeps or rejects the entry depends on PType, not on this code.
    /// The calls run straight through in source order. If one throws, every entry after it stays
    /// unregistered, so a failure partway leaves a partial table.
    /// </summary>
    public static void Initialize()
    {
        // The name string carries the "alteria." package prefix and matches the type's own full name.
        // Lookups use this exact string, so a rename of either the type or the string must change
        // both, spelled and cased the same. Each lambda builds a new object on every call, so no
        // two decoded messages share one instance or carry over fields from an earlier decode.
        // Requests and their acknowledgements (Req/Ack) are listed next to each other so a pair is
        // easy to check for completeness.
        ProtoBuf.PType.RegisterType("alteria.PlayerEnterMapReq", typeof(alteria.PlayerEnterMapReq), () => { return new alteria.PlayerEnterMapReq(); });
        // Every name in this list ends in Req, Ack or Ntf. Each Req is followed directly by the
        // Ack with the same stem, as with PlayerEnterMapReq and PlayerEnterMapAck here. A new
        // request type should get its acknowledgement on the very next line to keep that shape.
        ProtoBuf.PType.RegisterType("alteria.PlayerEnterMapAck", typeof(alteria.PlayerEnterMapAck), () => { return new alteria.PlayerEnterMapAck(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerLeaveMapReq", typeof(alteria.PlayerLeaveMapReq), () => { return new alteria.PlayerLeaveMapReq(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerLeaveMapAck", typeof(alteria.PlayerLeaveMapAck), () => { return new alteria.PlayerLeaveMapAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetActivityUnitPosReq", typeof(alteria.GetActivityUnitPosReq), () => { return new alteria.GetActivityUnitPosReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetActivityUnitPosAck", typeof(alteria.GetActivityUnitPosAck), () => { return new alteria.GetActivityUnitPosAck(); });
        // An Ntf entry has no Req or Ack partner anywhere in the list. UpdateActivityUnitNtf and
        // CreateActivityUnitNtf stand alone, and a run of single notifications like this one is
        // normal.
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityUnitNtf", typeof(alteria.UpdateActivityUnitNtf), () => { return new alteria.UpdateActivityUnitNtf(); });
        ProtoBuf.PType.RegisterType("alteria.CreateActivityUnitNtf", typeof(alteria.CreateActivityUnitNtf), () => { return new alteria.CreateActivityUnitNtf(); });
        // The type inside typeof and the constructor inside the lambda are checked by the
        // compiler, so deleting or renaming a class breaks the build on that line. The string is
        // not checked. A typo such as a wrong letter case in UpdateDisperseStormEndTimeNtf still
        // compiles and only shows up when something looks the name up.
        ProtoBuf.PType.RegisterType("alteria.UpdateDisperseStormEndTimeNtf", typeof(alteria.UpdateDisperseStormEndTimeNtf), () => { return new alteria.UpdateDisperseStormEndTimeNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveDisperseStormEndTimeNtf", typeof(alteria.RemoveDisperseStormEndTimeNtf), () => { return new alteria.RemoveDisperseStormEndTimeNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnitCrossInfoNtf", typeof(alteria.UpdateUnitCrossInfoNtf), () => { return new alteria.UpdateUnitCrossInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateTowerLevelNtf", typeof(alteria.UpdateTowerLevelNtf), () => { return new alteria.UpdateTowerLevelNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateBuildingBattleTroopInfosNtf", typeof(alteria.UpdateBuildingBattleTroopInfosNtf), () => { return new alteria.UpdateBuildingBattleTroopInfosNtf(); });
        // The three mentions of a name on each line must agree. Take CreateThroneUnitReq: the
        // string "alteria.CreateThroneUnitReq", typeof(alteria.CreateThroneUnitReq) and new
        // alteria.CreateThroneUnitReq() all name the same class. If the lambda builds a different
        // class from typeof, that still compiles as long as the result fits the delegate's return
        // type, but the name then yields an object of the wrong class.
        ProtoBuf.PType.RegisterType("alteria.CreateThroneUnitReq", typeof(alteria.CreateThroneUnitReq), () => { return new alteria.CreateThroneUnitReq(); });
        ProtoBuf.PType.RegisterType("alteria.CreateThroneUnitAck", typeof(alteria.CreateThroneUnitAck), () => { return new alteria.CreateThroneUnitAck(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveRepeatedThroneUnitReq", typeof(alteria.RemoveRepeatedThroneUnitReq), () => { return new alteria.RemoveRepeatedThroneUnitReq(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveRepeatedThroneUnitAck", typeof(alteria.RemoveRepeatedThroneUnitAck), () => { return new alteria.RemoveRepeatedThroneUnitAck(); });
        // Each lambda uses new with no arguments, so every registered class needs an accessible
        // parameterless constructor. A constructor that takes arguments would stop this line from
        // compiling.
        ProtoBuf.PType.RegisterType("alteria.UpdateKillExpdMonsterSuccessNtf", typeof(alteria.UpdateKillExpdMonsterSuccessNtf), () => { return new alteria.UpdateKillExpdMonsterSuccessNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerDailyKillMonsterRewardNtf", typeof(alteria.UpdatePlayerDailyKillMonsterRewardNtf), () => { return new alteria.UpdatePlayerDailyKillMonsterRewardNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateExpdCrowdMonsterInfoNtf", typeof(alteria.UpdateExpdCrowdMonsterInfoNtf), () => { return new alteria.UpdateExpdCrowdMonsterInfoNtf(); });
        // UnitVoteReq and UnitVoteAck are the only pair for the vote group. UpdateUnitVoteNtf and
        // UpdateVoteStartEndTimeNtf, which follow, are standalone notifications.
        ProtoBuf.PType.RegisterType("alteria.UnitVoteReq", typeof(alteria.UnitVoteReq), () => { return new alteria.UnitVoteReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnitVoteAck", typeof(alteria.UnitVoteAck), () => { return new alteria.UnitVoteAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnitVoteNtf", typeof(alteria.UpdateUnitVoteNtf), () => { return new alteria.UpdateUnitVoteNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateVoteStartEndTimeNtf", typeof(alteria.UpdateVoteStartEndTimeNtf), () => { return new alteria.UpdateVoteStartEndTimeNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateExpdMonumentUnitInfoNtf", typeof(alteria.UpdateExpdMonumentUnitInfoNtf), () => { return new alteria.UpdateExpdMonumentUnitInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMonumentBattleFieldInfoNtf", typeof(alteria.UpdateMonumentBattleFieldInfoNtf), () => { return new alteria.UpdateMonumentBattleFieldInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMonumentOccupyInfoNtf", typeof(alteria.UpdateMonumentOccupyInfoNtf), () => { return new alteria.UpdateMonumentOccupyInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateThroneOccupyInfoNtf", typeof(alteria.UpdateThroneOccupyInfoNtf), () => { return new alteria.UpdateThroneOccupyInfoNtf(); });
        // StartExpdWonderBattleReq and StartExpdWonderBattleAck form a pair, as do the KvkMonument
        // and KvkThrone finish messages below them. The KvkWonder finish between those pairs is
        // registered only as an Ntf.
        ProtoBuf.PType.RegisterType("alteria.StartExpdWonderBattleReq", typeof(alteria.StartExpdWonderBattleReq), () => { return new alteria.StartExpdWonderBattleReq(); });
        ProtoBuf.PType.RegisterType("alteria.StartExpdWonderBattleAck", typeof(alteria.StartExpdWonderBattleAck), () => { return new alteria.StartExpdWonderBattleAck(); });
        ProtoBuf.PType.RegisterType("alteria.KvkMonumentBattleFinishReq", typeof(alteria.KvkMonumentBattleFinishReq), () => { return new alteria.KvkMonumentBattleFinishReq(); });
        ProtoBuf.PType.RegisterType("alteria.KvkMonumentBattleFinishAck", typeof(alteria.KvkMonumentBattleFinishAck), () => { return new alteria.KvkMonumentBattleFinishAck(); });
        // KvkWonderBattleFinishNtf sits between two Req/Ack pairs but is not part of either.
        // Moving it does not break the adjacency of the pairs around it.
        ProtoBuf.PType.RegisterType("alteria.KvkWonderBattleFinishNtf", typeof(alteria.KvkWonderBattleFinishNtf), () => { return new alteria.KvkWonderBattleFinishNtf(); });
        ProtoBuf.PType.RegisterType("alteria.KvkThroneBattleFinishReq", typeof(alteria.KvkThroneBattleFinishReq), () => { return new alteria.KvkThroneBattleFinishReq(); });
        ProtoBuf.PType.RegisterType("alteria.KvkThroneBattleFinishAck", typeof(alteria.KvkThroneBattleFinishAck), () => { return new alteria.KvkThroneBattleFinishAck(); });
        // The entries from here through RemovePackRallyMonsterInfoNtf are all single
        // notifications. No Req or Ack falls inside this run.
        ProtoBuf.PType.RegisterType("alteria.BattleFightNtf", typeof(alteria.BattleFightNtf), () => { return new alteria.BattleFightNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnitUnionTrapInfoNtf", typeof(alteria.UpdateUnitUnionTrapInfoNtf), () => { return new alteria.UpdateUnitUnionTrapInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateAttackFightInfoNtf", typeof(alteria.UpdateAttackFightInfoNtf), () => { return new alteria.UpdateAttackFightInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMapPassiveSkillDataNtf", typeof(alteria.UpdateMapPassiveSkillDataNtf), () => { return new alteria.UpdateMapPassiveSkillDataNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveMapPassiveSkillBuffNtf", typeof(alteria.RemoveMapPassiveSkillBuffNtf), () => { return new alteria.RemoveMapPassiveSkillBuffNtf(); });
        // AddMapPassiveSkillBuffNtf and AddPassiveSkillBuffNtf differ only by the word Map and are
        // two separate classes. When copying one line to make the other, check that the string,
        // typeof and new all carry the same variant.
        ProtoBuf.PType.RegisterType("alteria.AddMapPassiveSkillBuffNtf", typeof(alteria.AddMapPassiveSkillBuffNtf), () => { return new alteria.AddMapPassiveSkillBuffNtf(); });
        ProtoBuf.PType.RegisterType("alteria.AddPassiveSkillBuffNtf", typeof(alteria.AddPassiveSkillBuffNtf), () => { return new alteria.AddPassiveSkillBuffNtf(); });
        ProtoBuf.PType.RegisterType("alteria.AddPackRallyMonsterInfoNtf", typeof(alteria.AddPackRallyMonsterInfoNtf), () => { return new alteria.AddPackRallyMonsterInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemovePackRallyMonsterInfoNtf", typeof(alteria.RemovePackRallyMonsterInfoNtf), () => { return new alteria.RemovePackRallyMonsterInfoNtf(); });
        // PullWonderOccupyRecordsReq is followed by its Ack and then by three notifications. The
        // pairing rule holds only for Req and Ack; the notifications after them do not belong to
        // the pair.
        ProtoBuf.PType.RegisterType("alteria.PullWonderOccupyRecordsReq", typeof(alteria.PullWonderOccupyRecordsReq), () => { return new alteria.PullWonderOccupyRecordsReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullWonderOccupyRecordsAck", typeof(alteria.PullWonderOccupyRecordsAck), () => { return new alteria.PullWonderOccupyRecordsAck(); });
        ProtoBuf.PType.RegisterType("alteria.AddQuestResTroopInfoNtf", typeof(alteria.AddQuestResTroopInfoNtf), () => { return new alteria.AddQuestResTroopInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveQuestResTroopInfoNtf", typeof(alteria.RemoveQuestResTroopInfoNtf), () => { return new alteria.RemoveQuestResTroopInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateGatheringPointNumNtf", typeof(alteria.UpdateGatheringPointNumNtf), () => { return new alteria.UpdateGatheringPointNumNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnitDestinationsNtf", typeof(alteria.UpdateUnitDestinationsNtf), () => { return new alteria.UpdateUnitDestinationsNtf(); });
        // UpdateViewReq and UpdateViewAck are a pair even though the name starts with Update, like
        // the many Update...Ntf names around them. The suffix, not the prefix, decides whether a
        // partner is expected.
        ProtoBuf.PType.RegisterType("alteria.UpdateViewReq", typeof(alteria.UpdateViewReq), () => { return new alteria.UpdateViewReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateViewAck", typeof(alteria.UpdateViewAck), () => { return new alteria.UpdateViewAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateWonderStatusNtf", typeof(alteria.UpdateWonderStatusNtf), () => { return new alteria.UpdateWonderStatusNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateWonderBossKillNtf", typeof(alteria.UpdateWonderBossKillNtf), () => { return new alteria.UpdateWonderBossKillNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateWonderBossIdNtf", typeof(alteria.UpdateWonderBossIdNtf), () => { return new alteria.UpdateWonderBossIdNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateWonderSignUnionIdsNtf", typeof(alteria.UpdateWonderSignUnionIdsNtf), () => { return new alteria.UpdateWonderSignUnionIdsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ResetWonderOwnerUnionIdNtf", typeof(alteria.ResetWonderOwnerUnionIdNtf), () => { return new alteria.ResetWonderOwnerUnionIdNtf(); });
        // JumpTextNtf and the troop notifications after it stand alone.
        // UpdateBodyTroopArrivedDisbandSpecialRallyNtf is the longest name here, so a missing or
        // swapped word is easy to overlook; the three copies on the line must stay identical.
        ProtoBuf.PType.RegisterType("alteria.JumpTextNtf", typeof(alteria.JumpTextNtf), () => { return new alteria.JumpTextNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateTroopUnitInfosNtf", typeof(alteria.UpdateTroopUnitInfosNtf), () => { return new alteria.UpdateTroopUnitInfosNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateTroopPlayerInfoNtf", typeof(alteria.UpdateTroopPlayerInfoNtf), () => { return new alteria.UpdateTroopPlayerInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateBodyTroopArrivedDisbandSpecialRallyNtf", typeof(alteria.UpdateBodyTroopArrivedDisbandSpecialRallyNtf), () => { return new alteria.UpdateBodyTroopArrivedDisbandSpecialRallyNtf(); });
        // The teleport request and acknowledgement are followed by eight single notifications,
        // running down to UpdateBeAttackWarningNtf.
        ProtoBuf.PType.RegisterType("alteria.PlayerTeleportMapCityReq", typeof(alteria.PlayerTeleportMapCityReq), () => { return new alteria.PlayerTeleportMapCityReq(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerTeleportMapCityAck", typeof(alteria.PlayerTeleportMapCityAck), () => { return new alteria.PlayerTeleportMapCityAck(); });
        ProtoBuf.PType.RegisterType("alteria.TeleportUnitNtf", typeof(alteria.TeleportUnitNtf), () => { return new alteria.TeleportUnitNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnitProtectNtf", typeof(alteria.UpdateUnitProtectNtf), () => { return new alteria.UpdateUnitProtectNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateHomeCityHpNtf", typeof(alteria.UpdateHomeCityHpNtf), () => { return new alteria.UpdateHomeCityHpNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateHomeCityInBattleNtf", typeof(alteria.UpdateHomeCityInBattleNtf), () => { return new alteria.UpdateHomeCityInBattleNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateBeAttackWarningEndTimeNtf", typeof(alteria.UpdateBeAttackWarningEndTimeNtf), () => { return new alteria.UpdateBeAttackWarningEndTimeNtf(); });
        // UpdateBeAttackWarningEndTimeNtf, AddBeAttackWarningNtf, RemoveBeAttackWarningNtf and
        // UpdateBeAttackWarningNtf are four distinct classes with overlapping names. Each string
        // here matches only its own class, and no name in the list appears twice.
        ProtoBuf.PType.RegisterType("alteria.AddBeAttackWarningNtf", typeof(alteria.AddBeAttackWarningNtf), () => { return new alteria.AddBeAttackWarningNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveBeAttackWarningNtf", typeof(alteria.RemoveBeAttackWarningNtf), () => { return new alteria.RemoveBeAttackWarningNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateBeAttackWarningNtf", typeof(alteria.UpdateBeAttackWarningNtf), () => { return new alteria.UpdateBeAttackWarningNtf(); });
        ProtoBuf.PType.RegisterType("alteria.GoToWorldByUnitIDReq", typeof(alteria.GoToWorldByUnitIDReq), () => { return new alteria.GoToWorldByUnitIDReq(); });
        ProtoBuf.PType.RegisterType("alteria.GoToWorldByUnitIDAck", typeof(alteria.GoToWorldByUnitIDAck), () => { return new alteria.GoToWorldByUnitIDAck(); });
        // UpdateAllWonderBattleInfoNtf stands alone between the GoToWorldByUnitID pair and the
        // FindGatheringUnit pair.
        ProtoBuf.PType.RegisterType("alteria.UpdateAllWonderBattleInfoNtf", typeof(alteria.UpdateAllWonderBattleInfoNtf), () => { return new alteria.UpdateAllWonderBattleInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.FindGatheringUnitReq", typeof(alteria.FindGatheringUnitReq), () => { return new alteria.FindGatheringUnitReq(); });
        ProtoBuf.PType.RegisterType("alteria.FindGatheringUnitAck", typeof(alteria.FindGatheringUnitAck), () => { return new alteria.FindGatheringUnitAck(); });
        ProtoBuf.PType.RegisterType("alteria.FindCityUnitReq", typeof(alteria.FindCityUnitReq), () => { return new alteria.FindCityUnitReq(); });
        ProtoBuf.PType.RegisterType("alteria.FindCityUnitAck", typeof(alteria.FindCityUnitAck), () => { return new alteria.FindCityUnitAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnitRallyStateNtf", typeof(alteria.UpdateUnitRallyStateNtf), () => { return new alteria.UpdateUnitRallyStateNtf(); });
        ProtoBuf.PType.RegisterType("alteria.GetRallyTroopInfosReq", typeof(alteria.GetRallyTroopInfosReq), () => { return new alteria.GetRallyTroopInfosReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetRallyTroopInfosAck", typeof(alteria.GetRallyTroopInfosAck), () => { return new alteria.GetRallyTroopInfosAck(); });
        // UpdateRallyAssistancePlayerTroopIdsNtf and
        // UpdateUnionShipRallyAssistancePlayerTroopIdsNtf share most of their name, and
        // UpdateRallyAssistancePlayerInfoNtf differs from the first only at the end. All three are
        // registered separately.
        ProtoBuf.PType.RegisterType("alteria.UpdateTroopSoldiersNtf", typeof(alteria.UpdateTroopSoldiersNtf), () => { return new alteria.UpdateTroopSoldiersNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyAssistancePlayerTroopIdsNtf", typeof(alteria.UpdateRallyAssistancePlayerTroopIdsNtf), () => { return new alteria.UpdateRallyAssistancePlayerTroopIdsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionShipRallyAssistancePlayerTroopIdsNtf", typeof(alteria.UpdateUnionShipRallyAssistancePlayerTroopIdsNtf), () => { return new alteria.UpdateUnionShipRallyAssistancePlayerTroopIdsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMapUnitNumericNtf", typeof(alteria.UpdateMapUnitNumericNtf), () => { return new alteria.UpdateMapUnitNumericNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyAssistancePlayerInfoNtf", typeof(alteria.UpdateRallyAssistancePlayerInfoNtf), () => { return new alteria.UpdateRallyAssistancePlayerInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RecallTroopFromSpecialRallyReq", typeof(alteria.RecallTroopFromSpecialRallyReq), () => { return new alteria.RecallTroopFromSpecialRallyReq(); });
        ProtoBuf.PType.RegisterType("alteria.RecallTroopFromSpecialRallyAck", typeof(alteria.RecallTroopFromSpecialRallyAck), () => { return new alteria.RecallTroopFromSpecialRallyAck(); });
        ProtoBuf.PType.RegisterType("alteria.TransferRallyTroopLeaderReq", typeof(alteria.TransferRallyTroopLeaderReq), () => { return new alteria.TransferRallyTroopLeaderReq(); });
        ProtoBuf.PType.RegisterType("alteria.TransferRallyTroopLeaderAck", typeof(alteria.TransferRallyTroopLeaderAck), () => { return new alteria.TransferRallyTroopLeaderAck(); });
        // SpecialRallyInviteReq and SpecialRallyInviteAck form a pair. SpecialRallyBeInvitedNtf
        // and TroopRallyInfoNtf that follow have no request of their own.
        ProtoBuf.PType.RegisterType("alteria.SpecialRallyInviteReq", typeof(alteria.SpecialRallyInviteReq), () => { return new alteria.SpecialRallyInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.SpecialRallyInviteAck", typeof(alteria.SpecialRallyInviteAck), () => { return new alteria.SpecialRallyInviteAck(); });
        ProtoBuf.PType.RegisterType("alteria.SpecialRallyBeInvitedNtf", typeof(alteria.SpecialRallyBeInvitedNtf), () => { return new alteria.SpecialRallyBeInvitedNtf(); });
        ProtoBuf.PType.RegisterType("alteria.TroopRallyInfoNtf", typeof(alteria.TroopRallyInfoNtf), () => { return new alteria.TroopRallyInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PullRallyPlayerAssistanceListReq", typeof(alteria.PullRallyPlayerAssistanceListReq), () => { return new alteria.PullRallyPlayerAssistanceListReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullRallyPlayerAssistanceListAck", typeof(alteria.PullRallyPlayerAssistanceListAck), () => { return new alteria.PullRallyPlayerAssistanceListAck(); });
        ProtoBuf.PType.RegisterType("alteria.FindRallyMonsterUnitReq", typeof(alteria.FindRallyMonsterUnitReq), () => { return new alteria.FindRallyMonsterUnitReq(); });
        ProtoBuf.PType.RegisterType("alteria.FindRallyMonsterUnitAck", typeof(alteria.FindRallyMonsterUnitAck), () => { return new alteria.FindRallyMonsterUnitAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullDefendTroopsReq", typeof(alteria.PullDefendTroopsReq), () => { return new alteria.PullDefendTroopsReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullDefendTroopsAck", typeof(alteria.PullDefendTroopsAck), () => { return new alteria.PullDefendTroopsAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullMiniMapUnitInfosReq", typeof(alteria.PullMiniMapUnitInfosReq), () => { return new alteria.PullMiniMapUnitInfosReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullMiniMapUnitInfosAck", typeof(alteria.PullMiniMapUnitInfosAck), () => { return new alteria.PullMiniMapUnitInfosAck(); });
        // These four notifications sit between the PullMiniMapUnitInfos pair and the Migration
        // pairs. Nothing in this method depends on their position.
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyMonsterRewardNtf", typeof(alteria.UpdateRallyMonsterRewardNtf), () => { return new alteria.UpdateRallyMonsterRewardNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionShipNumericNtf", typeof(alteria.UpdateUnionShipNumericNtf), () => { return new alteria.UpdateUnionShipNumericNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateWonderSeasonNumNtf", typeof(alteria.UpdateWonderSeasonNumNtf), () => { return new alteria.UpdateWonderSeasonNumNtf(); });
        ProtoBuf.PType.RegisterType("alteria.SpecialSkillTriggerNtf", typeof(alteria.SpecialSkillTriggerNtf), () => { return new alteria.SpecialSkillTriggerNtf(); });
        // The three Migration pairs differ only by Back and BackCity: MigrationUnit,
        // MigrationUnitBack and MigrationUnitBackCity. Each Req is immediately followed by the Ack
        // with exactly the same stem.
        ProtoBuf.PType.RegisterType("alteria.MigrationUnitReq", typeof(alteria.MigrationUnitReq), () => { return new alteria.MigrationUnitReq(); });
        ProtoBuf.PType.RegisterType("alteria.MigrationUnitAck", typeof(alteria.MigrationUnitAck), () => { return new alteria.MigrationUnitAck(); });
        ProtoBuf.PType.RegisterType("alteria.MigrationUnitBackReq", typeof(alteria.MigrationUnitBackReq), () => { return new alteria.MigrationUnitBackReq(); });
        ProtoBuf.PType.RegisterType("alteria.MigrationUnitBackAck", typeof(alteria.MigrationUnitBackAck), () => { return new alteria.MigrationUnitBackAck(); });
        ProtoBuf.PType.RegisterType("alteria.MigrationUnitBackCityReq", typeof(alteria.MigrationUnitBackCityReq), () => { return new alteria.MigrationUnitBackCityReq(); });
        ProtoBuf.PType.RegisterType("alteria.MigrationUnitBackCityAck", typeof(alteria.MigrationUnitBackCityAck), () => { return new alteria.MigrationUnitBackCityAck(); });
        ProtoBuf.PType.RegisterType("alteria.CheckUnitSoulExitReq", typeof(alteria.CheckUnitSoulExitReq), () => { return new alteria.CheckUnitSoulExitReq(); });
        ProtoBuf.PType.RegisterType("alteria.CheckUnitSoulExitAck", typeof(alteria.CheckUnitSoulExitAck), () => { return new alteria.CheckUnitSoulExitAck(); });
        // ScoutReq/ScoutAck, FindScoutDataReq/FindScoutDataAck and
        // GetAutoCreateDefendTroopReq/GetAutoCreateDefendTroopAck are three consecutive pairs with
        // no notification between them.
        ProtoBuf.PType.RegisterType("alteria.ScoutReq", typeof(alteria.ScoutReq), () => { return new alteria.ScoutReq(); });
        ProtoBuf.PType.RegisterType("alteria.ScoutAck", typeof(alteria.ScoutAck), () => { return new alteria.ScoutAck(); });
        ProtoBuf.PType.RegisterType("alteria.FindScoutDataReq", typeof(alteria.FindScoutDataReq), () => { return new alteria.FindScoutDataReq(); });
        ProtoBuf.PType.RegisterType("alteria.FindScoutDataAck", typeof(alteria.FindScoutDataAck), () => { return new alteria.FindScoutDataAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetAutoCreateDefendTroopReq", typeof(alteria.GetAutoCreateDefendTroopReq), () => { return new alteria.GetAutoCreateDefendTroopReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetAutoCreateDefendTroopAck", typeof(alteria.GetAutoCreateDefendTroopAck), () => { return new alteria.GetAutoCreateDefendTroopAck(); });
        // UpdateBeScoutTipNtf is the last standalone notification. Everything after it belongs to
        // the final pair.
        ProtoBuf.PType.RegisterType("alteria.UpdateBeScoutTipNtf", typeof(alteria.UpdateBeScoutTipNtf), () => { return new alteria.UpdateBeScoutTipNtf(); });
        ProtoBuf.PType.RegisterType("alteria.BreakCityProtectStageReq", typeof(alteria.BreakCityProtectStageReq), () => { return new alteria.BreakCityProtectStageReq(); });
        // BreakCityProtectStageAck is the last registration, so once it returns, every name in the
        // list has been passed to PType. A new entry can go anywhere in the method, but a type
        // left out of the list never reaches PType through this class.
        ProtoBuf.PType.RegisterType("alteria.BreakCityProtectStageAck", typeof(alteria.BreakCityProtectStageAck), () => { return new alteria.BreakCityProtectStageAck(); });
    }
}
