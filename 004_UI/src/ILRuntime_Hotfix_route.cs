/*
 * Makes the route messages known to ProtoBuf.PType once Unity has loaded the first scene. These
 * are the troop setup, challenge and raid reward Req/Ack pairs, a battle result calculation pair
 * and a level update notification. Each entry ties a name string, the matching type and a
 * parameterless factory.
 */
using UnityEngine;

public class ILRuntime_Hotfix_route
{
    /// <summary>
    /// Unity calls this private static hook automatically. It forwards to Initialize, so other code
    /// can run the same registrations by calling the public method.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // The string is written separately from the typeof argument, so renaming a message type
        // leaves this key unchanged unless it is edited too.
        ProtoBuf.PType.RegisterType("alteria.SetRouteTroopReq", typeof(alteria.SetRouteTroopReq), () => { return new alteria.SetRouteTroopReq(); });
        ProtoBuf.PType.RegisterType("alteria.SetRouteTroopAck", typeof(alteria.SetRouteTroopAck), () => { return new alteria.SetRouteTroopAck(); });
        ProtoBuf.PType.RegisterType("alteria.RouteChallengeReq", typeof(alteria.RouteChallengeReq), () => { return new alteria.RouteChallengeReq(); });
        ProtoBuf.PType.RegisterType("alteria.RouteChallengeAck", typeof(alteria.RouteChallengeAck), () => { return new alteria.RouteChallengeAck(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveRouteRaidRewardReq", typeof(alteria.ReceiveRouteRaidRewardReq), () => { return new alteria.ReceiveRouteRaidRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveRouteRaidRewardAck", typeof(alteria.ReceiveRouteRaidRewardAck), () => { return new alteria.ReceiveRouteRaidRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.M2GCalcRouteBattleResultReq", typeof(alteria.M2GCalcRouteBattleResultReq), () => { return new alteria.M2GCalcRouteBattleResultReq(); });
        ProtoBuf.PType.RegisterType("alteria.M2GCalcRouteBattleResultAck", typeof(alteria.M2GCalcRouteBattleResultAck), () => { return new alteria.M2GCalcRouteBattleResultAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRouteLevelNtf", typeof(alteria.UpdateRouteLevelNtf), () => { return new alteria.UpdateRouteLevelNtf(); });
    }

}
