/*
 * Registers twenty-seven message types from the alteria namespace with ProtoBuf.PType, each by its
 * full name, its Type and a factory lambda. The same pattern appears in every class of this group.
 * A private static hook runs on its own when Unity starts the game, and a public Initialize does
 * all the work. The hook only forwards to Initialize, so the list of registrations lives in one
 * place. Nothing records whether Initialize has already run.
 */
namespace Framework.StaticReload{
/// <summary>
/// Registers the message types of this group with ProtoBuf.PType under their full "alteria." names, so
/// data carrying one of these names can be matched to its type.
/// </summary>
public class ILRuntime_activityCross {
    /// <summary>
    /// AfterSceneLoad makes Unity call this once the first scene has loaded; code that needs these
    /// names earlier must call Initialize itself.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        // Forwarding keeps one list of registrations for both Unity's automatic startup call and
        // any direct call.
        Initialize();
    }

    /// <summary>
    /// Public so it can run outside Unity's startup hook; with no guard, a second call repeats all
    /// twenty-seven registrations, and how duplicate names are handled is left to PType.
    /// </summary>
    public static void Initialize()
    {
        // The name string is typed by hand while typeof follows the type, so renaming a type
        // without editing its string leaves the old text as the key; each lambda builds a new
        // object on every call, so no instance is shared.
        ProtoBuf.PType.RegisterType("alteria.G2MStartActivityKvkReq", typeof(alteria.G2MStartActivityKvkReq), () => { return new alteria.G2MStartActivityKvkReq(); });
        ProtoBuf.PType.RegisterType("alteria.G2MStartActivityKvkAck", typeof(alteria.G2MStartActivityKvkAck), () => { return new alteria.G2MStartActivityKvkAck(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityRelationData", typeof(alteria.GlobalActivityRelationData), () => { return new alteria.GlobalActivityRelationData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityKvkData", typeof(alteria.GlobalActivityKvkData), () => { return new alteria.GlobalActivityKvkData(); });
        ProtoBuf.PType.RegisterType("alteria.KvkActivityBasicData", typeof(alteria.KvkActivityBasicData), () => { return new alteria.KvkActivityBasicData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityCrossPrepareData", typeof(alteria.GlobalActivityCrossPrepareData), () => { return new alteria.GlobalActivityCrossPrepareData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityInvadeData", typeof(alteria.GlobalActivityInvadeData), () => { return new alteria.GlobalActivityInvadeData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityGvGData", typeof(alteria.GlobalActivityGvGData), () => { return new alteria.GlobalActivityGvGData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityData", typeof(alteria.GlobalActivityData), () => { return new alteria.GlobalActivityData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityKvkSeasonData", typeof(alteria.GlobalActivityKvkSeasonData), () => { return new alteria.GlobalActivityKvkSeasonData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityDonateData", typeof(alteria.GlobalActivityDonateData), () => { return new alteria.GlobalActivityDonateData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityTransportData", typeof(alteria.GlobalActivityTransportData), () => { return new alteria.GlobalActivityTransportData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivityWishingPoolData", typeof(alteria.GlobalActivityWishingPoolData), () => { return new alteria.GlobalActivityWishingPoolData(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalActivities", typeof(alteria.GlobalActivities), () => { return new alteria.GlobalActivities(); });
        ProtoBuf.PType.RegisterType("alteria.WonderBattleInfo", typeof(alteria.WonderBattleInfo), () => { return new alteria.WonderBattleInfo(); });
        ProtoBuf.PType.RegisterType("alteria.NewGlobalActivityNtf", typeof(alteria.NewGlobalActivityNtf), () => { return new alteria.NewGlobalActivityNtf(); });
        ProtoBuf.PType.RegisterType("alteria.DeleteGlobalActivitiesNtf", typeof(alteria.DeleteGlobalActivitiesNtf), () => { return new alteria.DeleteGlobalActivitiesNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityInvadeEndNtf", typeof(alteria.UpdateActivityInvadeEndNtf), () => { return new alteria.UpdateActivityInvadeEndNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateKvkActivityWinnerNtf", typeof(alteria.UpdateKvkActivityWinnerNtf), () => { return new alteria.UpdateKvkActivityWinnerNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateKvkMapServerIdNtf", typeof(alteria.UpdateKvkMapServerIdNtf), () => { return new alteria.UpdateKvkMapServerIdNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateKvkBattleStateNtf", typeof(alteria.UpdateKvkBattleStateNtf), () => { return new alteria.UpdateKvkBattleStateNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateKvkVoteOpenHourNtf", typeof(alteria.UpdateKvkVoteOpenHourNtf), () => { return new alteria.UpdateKvkVoteOpenHourNtf(); });
        ProtoBuf.PType.RegisterType("alteria.KvkSeasonActivityBasicData", typeof(alteria.KvkSeasonActivityBasicData), () => { return new alteria.KvkSeasonActivityBasicData(); });
        ProtoBuf.PType.RegisterType("alteria.KvkSeasonActivityUnionAccessData", typeof(alteria.KvkSeasonActivityUnionAccessData), () => { return new alteria.KvkSeasonActivityUnionAccessData(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateKvkSeasonMapServerIdNtf", typeof(alteria.UpdateKvkSeasonMapServerIdNtf), () => { return new alteria.UpdateKvkSeasonMapServerIdNtf(); });
        ProtoBuf.PType.RegisterType("alteria.G2MStartActivityKvkSeasonReq", typeof(alteria.G2MStartActivityKvkSeasonReq), () => { return new alteria.G2MStartActivityKvkSeasonReq(); });
        // Req and Ack types go through the same call as plain data types; RegisterType is given
        // nothing that marks a type as a request or a reply.
        ProtoBuf.PType.RegisterType("alteria.G2MStartActivityKvkSeasonAck", typeof(alteria.G2MStartActivityKvkSeasonAck), () => { return new alteria.G2MStartActivityKvkSeasonAck(); });
    }
}
}
