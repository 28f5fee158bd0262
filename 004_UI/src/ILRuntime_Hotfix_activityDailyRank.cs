/*
 * Registers ten alteria message types with PType at startup. Each entry pairs a name string with
 * its Type and a factory lambda. Unity calls the private hook before the first scene loads, and
 * the hook forwards to the public Initialize, so the automatic path and any explicit call run the
 * same registration body.
 */
using alteria;
using ProtoBuf;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using UnityEngine;


/// <summary>
/// Has no fields or instance members; all of its work is the static RegisterType calls.
/// </summary>
public class ILRuntime_Hotfix_activityDailyRank
{
    /// <summary>
    /// Unity finds this attribute on a parameterless static method, even a private one. It calls
    /// the method once assemblies are loaded and before the first scene's Awake callbacks, so scene
    /// scripts start with these keys already registered.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Forwarding keeps one copy of the list. Calling Initialize again by hand repeats every
        // RegisterType call with identical keys, and the result of that depends on PType.
        Initialize();
    }

    /// <summary>
    /// Keys are built with nameof, so for ActivityDailyRankNewPlayerInfoNtf the string is
    /// "alteria.ActivityDailyRankNewPlayerInfoNtf". A renamed type therefore changes its key at
    /// compile time. Each lambda builds a new instance every time it is invoked.
    /// </summary>
    public static void Initialize()
    {
        // alteria.ActivityDailyRankNewPlayerInfoNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(ActivityDailyRankNewPlayerInfoNtf)}", typeof(ActivityDailyRankNewPlayerInfoNtf), () => new ActivityDailyRankNewPlayerInfoNtf());
        // alteria.ActivityDailyRankUpdateScoreNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(ActivityDailyRankUpdateScoreNtf)}", typeof(ActivityDailyRankUpdateScoreNtf), () => new ActivityDailyRankUpdateScoreNtf());
        // alteria.ActivityDailyRankGetRankInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(ActivityDailyRankGetRankInfoReq)}", typeof(ActivityDailyRankGetRankInfoReq), () => new ActivityDailyRankGetRankInfoReq());
        // alteria.ActivityDailyRankGetRankInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(ActivityDailyRankGetRankInfoAck)}", typeof(ActivityDailyRankGetRankInfoAck), () => new ActivityDailyRankGetRankInfoAck());
        // alteria.PullActivityDailyCenterRankReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDailyCenterRankReq)}", typeof(PullActivityDailyCenterRankReq), () => new PullActivityDailyCenterRankReq());
        // alteria.PullActivityDailyCenterRankAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDailyCenterRankAck)}", typeof(PullActivityDailyCenterRankAck), () => new PullActivityDailyCenterRankAck());
        // alteria.UpdateActivityDailyActivityPlayerNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateActivityDailyActivityPlayerNtf)}", typeof(UpdateActivityDailyActivityPlayerNtf), () => new UpdateActivityDailyActivityPlayerNtf());
        // alteria.PullActivityDailyCenterRankByGroupIdReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDailyCenterRankByGroupIdReq)}", typeof(PullActivityDailyCenterRankByGroupIdReq), () => new PullActivityDailyCenterRankByGroupIdReq());
        // alteria.PullActivityDailyCenterRankByGroupIdAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDailyCenterRankByGroupIdAck)}", typeof(PullActivityDailyCenterRankByGroupIdAck), () => new PullActivityDailyCenterRankByGroupIdAck());
        // alteria.UpdateAllActivityDailyActivityPlayerNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateAllActivityDailyActivityPlayerNtf)}", typeof(UpdateAllActivityDailyActivityPlayerNtf), () => new UpdateAllActivityDailyActivityPlayerNtf());
    }
}
