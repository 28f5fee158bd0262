/*
 * Registers eighteen alteria message types with ProtoBuf.PType. Unity's AfterSceneLoad startup
 * hook forwards to Initialize, which can also be called directly. Each registration pairs a
 * hand-typed full name with its Type and a factory that returns a new instance. Nothing stops a
 * second call from registering every name again.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityCrossGvG {
    /// <summary>
    /// Runs after the first scene has loaded; anything that looks these names up sooner has to call
    /// Initialize first.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Has no state and no guard, so each call makes all eighteen registrations again.
    /// </summary>
    public static void Initialize()
    {
        // Keep each string equal to "alteria." plus the type's name, because only the string, not
        // the typeof, is the key written here.
        ProtoBuf.PType.RegisterType("alteria.ServerActivityGvGData", typeof(alteria.ServerActivityGvGData), () => { return new alteria.ServerActivityGvGData(); });
        ProtoBuf.PType.RegisterType("alteria.CrossGvGUnionData", typeof(alteria.CrossGvGUnionData), () => { return new alteria.CrossGvGUnionData(); });
        ProtoBuf.PType.RegisterType("alteria.CrossGvGMatchData", typeof(alteria.CrossGvGMatchData), () => { return new alteria.CrossGvGMatchData(); });
        // EntityMailBox is registered the same way as the GvG types; its placement in this list
        // decides nothing about how it is used.
        ProtoBuf.PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => { return new alteria.EntityMailBox(); });
        ProtoBuf.PType.RegisterType("alteria.CrossServerActivityGvGData", typeof(alteria.CrossServerActivityGvGData), () => { return new alteria.CrossServerActivityGvGData(); });
        ProtoBuf.PType.RegisterType("alteria.GvGUnionMatchInfo", typeof(alteria.GvGUnionMatchInfo), () => { return new alteria.GvGUnionMatchInfo(); });
        ProtoBuf.PType.RegisterType("alteria.CreateServerGvGReq", typeof(alteria.CreateServerGvGReq), () => { return new alteria.CreateServerGvGReq(); });
        ProtoBuf.PType.RegisterType("alteria.ServerGvGBasicData", typeof(alteria.ServerGvGBasicData), () => { return new alteria.ServerGvGBasicData(); });
        ProtoBuf.PType.RegisterType("alteria.CreateServerGvGAck", typeof(alteria.CreateServerGvGAck), () => { return new alteria.CreateServerGvGAck(); });
        ProtoBuf.PType.RegisterType("alteria.CrossGvGBasicUnionData", typeof(alteria.CrossGvGBasicUnionData), () => { return new alteria.CrossGvGBasicUnionData(); });
        ProtoBuf.PType.RegisterType("alteria.GvGUnionBattleFieldResult", typeof(alteria.GvGUnionBattleFieldResult), () => { return new alteria.GvGUnionBattleFieldResult(); });
        ProtoBuf.PType.RegisterType("alteria.CrossGvGUnionDeployData", typeof(alteria.CrossGvGUnionDeployData), () => { return new alteria.CrossGvGUnionDeployData(); });
        ProtoBuf.PType.RegisterType("alteria.GvGDirSimpleTroopInfos", typeof(alteria.GvGDirSimpleTroopInfos), () => { return new alteria.GvGDirSimpleTroopInfos(); });
        ProtoBuf.PType.RegisterType("alteria.ServerGvGDeployData", typeof(alteria.ServerGvGDeployData), () => { return new alteria.ServerGvGDeployData(); });
        ProtoBuf.PType.RegisterType("alteria.ServerGvGRankData", typeof(alteria.ServerGvGRankData), () => { return new alteria.ServerGvGRankData(); });
        ProtoBuf.PType.RegisterType("alteria.GvGUnionRankSlotItem", typeof(alteria.GvGUnionRankSlotItem), () => { return new alteria.GvGUnionRankSlotItem(); });
        ProtoBuf.PType.RegisterType("alteria.ServerGvGResultData", typeof(alteria.ServerGvGResultData), () => { return new alteria.ServerGvGResultData(); });
        // New types for this group are added as one more line in the same three-part form.
        ProtoBuf.PType.RegisterType("alteria.GvGScheduleBattleResultInfo", typeof(alteria.GvGScheduleBattleResultInfo), () => { return new alteria.GvGScheduleBattleResultInfo(); });
    }
}
}
