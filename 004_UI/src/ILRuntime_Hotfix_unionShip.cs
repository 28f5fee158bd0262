/*
 * Registers 41 union-ship and union-pirate message classes under string names so they can be
 * created from a name at runtime. Unity calls the private ILRuntime_Initialize after the first
 * scene loads, and it passes straight on to the public Initialize, which other code can also call.
 * Initialize makes one ProtoBuf.PType.RegisterType call per class, giving the name, the Type and a
 * factory lambda. The calls do not use one another's results.
 */
using alteria;
using UnityEngine;

public class ILRuntime_Hotfix_unionShip
{
    /// <summary>
    /// The attribute makes Unity run this static method once the first scene has loaded, so no code
    /// has to call it. Unless Initialize has been called earlier, a message that needs these names
    /// before that point will not find them.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        // Passing on to the public method keeps one registration list for both the startup call
        // and any direct call.
        Initialize();
    }

    /// <summary>
    /// Each type is registered under the name "alteria." plus the class name. The string has to match
    /// the name that arrives with the message exactly, or that message cannot be created by name.
    /// </summary>
    public static void Initialize()
    {
        // Every line has the same three parts: the full name string, typeof of the class, and a
        // lambda that returns a new instance. The lambda builds a fresh object each time it runs,
        // so two creations never share a message object. To add a message, add one more line of
        // this shape, with the string, the type and the constructor all naming the same class.
        ProtoBuf.PType.RegisterType("alteria.PullUnionShipInfosReq", typeof(PullUnionShipInfosReq), () => { return new PullUnionShipInfosReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionShipInfosAck", typeof(PullUnionShipInfosAck), () => { return new PullUnionShipInfosAck(); });
        // No Req or Ack with the same stem as this Ntf class is registered in this file, so it
        // stands alone.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionShipTroopNumericNtf", typeof(UpdateUnionShipTroopNumericNtf), () => { return new UpdateUnionShipTroopNumericNtf(); });
        // Every Req line here is followed by the Ack of the same stem, for example
        // RecallUnionShipReq and then RecallUnionShipAck. The two are separate classes with
        // separate names, so each needs its own registration.
        ProtoBuf.PType.RegisterType("alteria.RecallUnionShipReq", typeof(RecallUnionShipReq), () => { return new RecallUnionShipReq(); });
        ProtoBuf.PType.RegisterType("alteria.RecallUnionShipAck", typeof(RecallUnionShipAck), () => { return new RecallUnionShipAck(); });
        ProtoBuf.PType.RegisterType("alteria.CreateUnionShipReq", typeof(CreateUnionShipReq), () => { return new CreateUnionShipReq(); });
        ProtoBuf.PType.RegisterType("alteria.CreateUnionShipAck", typeof(CreateUnionShipAck), () => { return new CreateUnionShipAck(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionShipReq", typeof(RemoveUnionShipReq), () => { return new RemoveUnionShipReq(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionShipAck", typeof(RemoveUnionShipAck), () => { return new RemoveUnionShipAck(); });
        ProtoBuf.PType.RegisterType("alteria.RepairUnionShipReq", typeof(RepairUnionShipReq), () => { return new RepairUnionShipReq(); });
        ProtoBuf.PType.RegisterType("alteria.RepairUnionShipAck", typeof(RepairUnionShipAck), () => { return new RepairUnionShipAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionShipNtf", typeof(UpdateUnionShipNtf), () => { return new UpdateUnionShipNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionShipAttrsNtf", typeof(UpdateUnionShipAttrsNtf), () => { return new UpdateUnionShipAttrsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeUnionShipLevelReq", typeof(UpgradeUnionShipLevelReq), () => { return new UpgradeUnionShipLevelReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeUnionShipLevelAck", typeof(UpgradeUnionShipLevelAck), () => { return new UpgradeUnionShipLevelAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionShipMoveReq", typeof(UnionShipMoveReq), () => { return new UnionShipMoveReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionShipMoveAck", typeof(UnionShipMoveAck), () => { return new UnionShipMoveAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionShipStopMoveReq", typeof(UnionShipStopMoveReq), () => { return new UnionShipStopMoveReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionShipStopMoveAck", typeof(UnionShipStopMoveAck), () => { return new UnionShipStopMoveAck(); });
        // The recruit-soldier group has no "Union" in its names. The string must copy the class
        // name as written, "alteria.StartShipRecruitSoldierReq", and not a form with Union added.
        ProtoBuf.PType.RegisterType("alteria.StartShipRecruitSoldierReq", typeof(StartShipRecruitSoldierReq), () => { return new StartShipRecruitSoldierReq(); });
        ProtoBuf.PType.RegisterType("alteria.StartShipRecruitSoldierAck", typeof(StartShipRecruitSoldierAck), () => { return new StartShipRecruitSoldierAck(); });
        ProtoBuf.PType.RegisterType("alteria.ShipRecruitSoldierInfoChangedNtf", typeof(ShipRecruitSoldierInfoChangedNtf), () => { return new ShipRecruitSoldierInfoChangedNtf(); });
        ProtoBuf.PType.RegisterType("alteria.FinishShipRecruitSoldierNtf", typeof(FinishShipRecruitSoldierNtf), () => { return new FinishShipRecruitSoldierNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ShipSoldierInfoSyncNtf", typeof(ShipSoldierInfoSyncNtf), () => { return new ShipSoldierInfoSyncNtf(); });
        ProtoBuf.PType.RegisterType("alteria.CancelShipRecruitSoldierReq", typeof(CancelShipRecruitSoldierReq), () => { return new CancelShipRecruitSoldierReq(); });
        ProtoBuf.PType.RegisterType("alteria.CancelShipRecruitSoldierAck", typeof(CancelShipRecruitSoldierAck), () => { return new CancelShipRecruitSoldierAck(); });
        // This Ntf shares its stem with the Req and Ack just above it. It still needs its own line
        // because it is a separate class with a separate name.
        ProtoBuf.PType.RegisterType("alteria.CancelShipRecruitSoldierNtf", typeof(CancelShipRecruitSoldierNtf), () => { return new CancelShipRecruitSoldierNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionShipStateNtf", typeof(UnionShipStateNtf), () => { return new UnionShipStateNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionShipDeathSoldiersReq", typeof(RemoveUnionShipDeathSoldiersReq), () => { return new RemoveUnionShipDeathSoldiersReq(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionShipDeathSoldiersAck", typeof(RemoveUnionShipDeathSoldiersAck), () => { return new RemoveUnionShipDeathSoldiersAck(); });
        ProtoBuf.PType.RegisterType("alteria.StartUnionPirateReq", typeof(StartUnionPirateReq), () => { return new StartUnionPirateReq(); });
        ProtoBuf.PType.RegisterType("alteria.StartUnionPirateAck", typeof(StartUnionPirateAck), () => { return new StartUnionPirateAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionPirateFinishNtf", typeof(UnionPirateFinishNtf), () => { return new UnionPirateFinishNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateFinishPirateLevelNtf", typeof(UpdateFinishPirateLevelNtf), () => { return new UpdateFinishPirateLevelNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionPirateRewardsReq", typeof(PullUnionPirateRewardsReq), () => { return new PullUnionPirateRewardsReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionPirateRewardsAck", typeof(PullUnionPirateRewardsAck), () => { return new PullUnionPirateRewardsAck(); });
        // These pirate-reward names differ from the task-reward names registered in
        // ILRuntime_Hotfix_unionTask only by the word Task, for example
        // ReceiveUnionPirateRewardReq here and ReceiveUnionPirateTaskRewardReq there. A name
        // copied between the two files must keep or drop that word to match its class.
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateRewardReq", typeof(ReceiveUnionPirateRewardReq), () => { return new ReceiveUnionPirateRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateRewardAck", typeof(ReceiveUnionPirateRewardAck), () => { return new ReceiveUnionPirateRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateAllRewardReq", typeof(ReceiveUnionPirateAllRewardReq), () => { return new ReceiveUnionPirateAllRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionPirateAllRewardAck", typeof(ReceiveUnionPirateAllRewardAck), () => { return new ReceiveUnionPirateAllRewardAck(); });
        // Initialize runs its calls in order with no early exit, so a line added after this one is
        // registered in the same pass as the rest.
        ProtoBuf.PType.RegisterType("alteria.SyncUnionShipStatesNtf", typeof(SyncUnionShipStatesNtf), () => { return new SyncUnionShipStatesNtf(); });
    }
}
