/*
 * Fifty message types are registered in one pass when Unity calls the private hook after the first
 * scene loads; the hook only forwards to the public Initialize, which other code may also call
 * directly. Each call hands PType a name string, the matching Type and a lambda that constructs a
 * new instance, and none of the calls depends on another's result. Most entries are adjacent
 * Req/Ack pairs with Ntf types placed among them, and the DisplayEmotion entries form a Req, Ack
 * and Ntf triple at the end.
 */
using UnityEngine;
using alteria;
using ProtoBuf;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

/// <summary>
/// Registers the troop, battle, soldier and map-troop message types with PType, keyed by their full
/// "alteria." names.
/// </summary>
public class ILRuntime_Hotfix_troop
{
    /// <summary>
    /// AfterSceneLoad means these registrations run only after the first scene has loaded, so code
    /// that runs earlier would need to call Initialize itself before these entries exist.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize() { Initialize(); }
    /// <summary>
    /// The list runs straight through in source order with no checks between calls, so an exception
    /// thrown by any RegisterType call stops every registration below it.
    /// </summary>
    public static void Initialize()
    {
        // The first four entries are Ntf types with no Req/Ack partner; single Ntf entries also
        // appear further down, for example TroopStateNtf and the numeric updates.
        PType.RegisterType("alteria.UpdateTroopSoulSceneInfoNtf", typeof(alteria.UpdateTroopSoulSceneInfoNtf), () => { return new alteria.UpdateTroopSoulSceneInfoNtf(); });
        PType.RegisterType("alteria.UpdateTroopStateAndTimeNtf", typeof(alteria.UpdateTroopStateAndTimeNtf), () => { return new alteria.UpdateTroopStateAndTimeNtf(); });
        PType.RegisterType("alteria.MoveSnapshotDataNtf", typeof(alteria.MoveSnapshotDataNtf), () => { return new alteria.MoveSnapshotDataNtf(); });
        PType.RegisterType("alteria.BatchUpdateTroopSoulDataNtf", typeof(alteria.BatchUpdateTroopSoulDataNtf), () => { return new alteria.BatchUpdateTroopSoulDataNtf(); });
        PType.RegisterType("alteria.CreateTroopReq", typeof(alteria.CreateTroopReq), () => { return new alteria.CreateTroopReq(); });
        PType.RegisterType("alteria.CreateTroopAck", typeof(alteria.CreateTroopAck), () => { return new alteria.CreateTroopAck(); });
        PType.RegisterType("alteria.AddTroopNtf", typeof(alteria.AddTroopNtf), () => { return new alteria.AddTroopNtf(); });
        PType.RegisterType("alteria.RemoveTroopNtf", typeof(alteria.RemoveTroopNtf), () => { return new alteria.RemoveTroopNtf(); });
        PType.RegisterType("alteria.TroopCompleteNtf", typeof(alteria.TroopCompleteNtf), () => { return new alteria.TroopCompleteNtf(); });
        // The G2M and M2G prefixes are part of the type names and must appear in the string
        // exactly as they do in typeof.
        PType.RegisterType("alteria.G2MCreateMapTroopReq", typeof(alteria.G2MCreateMapTroopReq), () => { return new alteria.G2MCreateMapTroopReq(); });
        PType.RegisterType("alteria.G2MCreateMapTroopAck", typeof(alteria.G2MCreateMapTroopAck), () => { return new alteria.G2MCreateMapTroopAck(); });
        PType.RegisterType("alteria.M2GFinishTroopsReq", typeof(alteria.M2GFinishTroopsReq), () => { return new alteria.M2GFinishTroopsReq(); });
        PType.RegisterType("alteria.M2GFinishTroopsAck", typeof(alteria.M2GFinishTroopsAck), () => { return new alteria.M2GFinishTroopsAck(); });
        PType.RegisterType("alteria.TroopBattleStartNtf", typeof(alteria.TroopBattleStartNtf), () => { return new alteria.TroopBattleStartNtf(); });
        PType.RegisterType("alteria.TroopBattleFinishNtf", typeof(alteria.TroopBattleFinishNtf), () => { return new alteria.TroopBattleFinishNtf(); });
        // TroopBattleStartAndResultInfoNtf is a separate type from TroopBattleStartNtf and
        // TroopBattleFinishNtf, so it has its own entry rather than sharing theirs.
        PType.RegisterType("alteria.TroopBattleStartAndResultInfoNtf", typeof(alteria.TroopBattleStartAndResultInfoNtf), () => { return new alteria.TroopBattleStartAndResultInfoNtf(); });
        PType.RegisterType("alteria.UpdateTroopAttackFightInfoNtf", typeof(alteria.UpdateTroopAttackFightInfoNtf), () => { return new alteria.UpdateTroopAttackFightInfoNtf(); });
        PType.RegisterType("alteria.M2GAutoCreateTroopReq", typeof(alteria.M2GAutoCreateTroopReq), () => { return new alteria.M2GAutoCreateTroopReq(); });
        PType.RegisterType("alteria.M2GAutoCreateTroopAck", typeof(alteria.M2GAutoCreateTroopAck), () => { return new alteria.M2GAutoCreateTroopAck(); });
        PType.RegisterType("alteria.M2GCreateTemporaryTroopReq", typeof(alteria.M2GCreateTemporaryTroopReq), () => { return new alteria.M2GCreateTemporaryTroopReq(); });
        PType.RegisterType("alteria.M2GCreateTemporaryTroopAck", typeof(alteria.M2GCreateTemporaryTroopAck), () => { return new alteria.M2GCreateTemporaryTroopAck(); });
        PType.RegisterType("alteria.TroopStateNtf", typeof(alteria.TroopStateNtf), () => { return new alteria.TroopStateNtf(); });
        PType.RegisterType("alteria.RecallTroopReq", typeof(alteria.RecallTroopReq), () => { return new alteria.RecallTroopReq(); });
        PType.RegisterType("alteria.RecallTroopAck", typeof(alteria.RecallTroopAck), () => { return new alteria.RecallTroopAck(); });
        // The numeric entries are single Ntf types; BatchUpdateMapTroopNumericNtf is registered
        // apart from UpdateMapTroopNumericNtf because each name maps to its own Type.
        PType.RegisterType("alteria.UpdateDefendCityNumericNtf", typeof(alteria.UpdateDefendCityNumericNtf), () => { return new alteria.UpdateDefendCityNumericNtf(); });
        PType.RegisterType("alteria.UpdateMapTroopNumericNtf", typeof(alteria.UpdateMapTroopNumericNtf), () => { return new alteria.UpdateMapTroopNumericNtf(); });
        PType.RegisterType("alteria.BatchUpdateMapTroopNumericNtf", typeof(alteria.BatchUpdateMapTroopNumericNtf), () => { return new alteria.BatchUpdateMapTroopNumericNtf(); });
        PType.RegisterType("alteria.UpdateTroopExploreNtf", typeof(alteria.UpdateTroopExploreNtf), () => { return new alteria.UpdateTroopExploreNtf(); });
        PType.RegisterType("alteria.UpdateTroopRallySoldierCapacityNtf", typeof(alteria.UpdateTroopRallySoldierCapacityNtf), () => { return new alteria.UpdateTroopRallySoldierCapacityNtf(); });
        PType.RegisterType("alteria.UpdateTroopRallyMemberCapacityNtf", typeof(alteria.UpdateTroopRallyMemberCapacityNtf), () => { return new alteria.UpdateTroopRallyMemberCapacityNtf(); });
        // The repeated "Capacity" in this name matches the type name in typeof and new, and the
        // string must keep it for the three parts to agree.
        PType.RegisterType("alteria.UpdateTroopHospitalLeftCapacityCapacityNtf", typeof(alteria.UpdateTroopHospitalLeftCapacityCapacityNtf), () => { return new alteria.UpdateTroopHospitalLeftCapacityCapacityNtf(); });
        // From here the entries are mostly Req/Ack pairs, each pair on consecutive lines with the
        // Req first.
        PType.RegisterType("alteria.CureSeriousAndDeathSoldiersReq", typeof(alteria.CureSeriousAndDeathSoldiersReq), () => { return new alteria.CureSeriousAndDeathSoldiersReq(); });
        PType.RegisterType("alteria.CureSeriousAndDeathSoldiersAck", typeof(alteria.CureSeriousAndDeathSoldiersAck), () => { return new alteria.CureSeriousAndDeathSoldiersAck(); });
        PType.RegisterType("alteria.ReplenishSoldiersReq", typeof(alteria.ReplenishSoldiersReq), () => { return new alteria.ReplenishSoldiersReq(); });
        PType.RegisterType("alteria.ReplenishSoldiersAck", typeof(alteria.ReplenishSoldiersAck), () => { return new alteria.ReplenishSoldiersAck(); });
        PType.RegisterType("alteria.GetBattleFailLoseResReq", typeof(alteria.GetBattleFailLoseResReq), () => { return new alteria.GetBattleFailLoseResReq(); });
        PType.RegisterType("alteria.GetBattleFailLoseResAck", typeof(alteria.GetBattleFailLoseResAck), () => { return new alteria.GetBattleFailLoseResAck(); });
        // ReduceShipDurabilityNtf and RecordKillSoldiersNtf have no matching Req or Ack and are
        // registered on their own.
        PType.RegisterType("alteria.ReduceShipDurabilityNtf", typeof(alteria.ReduceShipDurabilityNtf), () => { return new alteria.ReduceShipDurabilityNtf(); });
        PType.RegisterType("alteria.RecordKillSoldiersNtf", typeof(alteria.RecordKillSoldiersNtf), () => { return new alteria.RecordKillSoldiersNtf(); });
        PType.RegisterType("alteria.ModifyTroopTemplateReq", typeof(alteria.ModifyTroopTemplateReq), () => { return new alteria.ModifyTroopTemplateReq(); });
        PType.RegisterType("alteria.ModifyTroopTemplateAck", typeof(alteria.ModifyTroopTemplateAck), () => { return new alteria.ModifyTroopTemplateAck(); });
        PType.RegisterType("alteria.RemoveTroopTemplateReq", typeof(alteria.RemoveTroopTemplateReq), () => { return new alteria.RemoveTroopTemplateReq(); });
        PType.RegisterType("alteria.RemoveTroopTemplateAck", typeof(alteria.RemoveTroopTemplateAck), () => { return new alteria.RemoveTroopTemplateAck(); });
        // Each lambda here creates a new GetTroopSnapshotReq or GetTroopSnapshotAck per call, so
        // every call of a factory yields a distinct object.
        PType.RegisterType("alteria.GetTroopSnapshotReq", typeof(alteria.GetTroopSnapshotReq), () => { return new alteria.GetTroopSnapshotReq(); });
        PType.RegisterType("alteria.GetTroopSnapshotAck", typeof(alteria.GetTroopSnapshotAck), () => { return new alteria.GetTroopSnapshotAck(); });
        PType.RegisterType("alteria.StartPerMarchTroopReq", typeof(alteria.StartPerMarchTroopReq), () => { return new alteria.StartPerMarchTroopReq(); });
        PType.RegisterType("alteria.StartPerMarchTroopAck", typeof(alteria.StartPerMarchTroopAck), () => { return new alteria.StartPerMarchTroopAck(); });
        PType.RegisterType("alteria.DisplayEmotionReq", typeof(alteria.DisplayEmotionReq), () => { return new alteria.DisplayEmotionReq(); });
        PType.RegisterType("alteria.DisplayEmotionAck", typeof(alteria.DisplayEmotionAck), () => { return new alteria.DisplayEmotionAck(); });
        // DisplayEmotionNtf completes the triple begun by DisplayEmotionReq and DisplayEmotionAck;
        // a new troop message goes in as one more call of the same form before the closing brace.
        PType.RegisterType("alteria.DisplayEmotionNtf", typeof(alteria.DisplayEmotionNtf), () => { return new alteria.DisplayEmotionNtf(); });
    }
}
