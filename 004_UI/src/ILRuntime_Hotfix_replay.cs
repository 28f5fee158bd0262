/*
 * Unity's load hook starts the path into Initialize, which hands ProtoBuf.PType the four replay
 * message types, two request and acknowledgement pairs, each with a factory.
 */
using UnityEngine;

/// <summary>
/// Registers the replay verification request and acknowledgement message types under their full
/// "alteria." names.
/// </summary>
public class ILRuntime_Hotfix_replay
{
    /// <summary>
    /// Unity invokes this static hook itself after the first scene loads, so no game code has to
    /// call it. It only forwards to the public Initialize.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.PullVerifyBattleRecordsReq", typeof(alteria.PullVerifyBattleRecordsReq), () => { return new alteria.PullVerifyBattleRecordsReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullVerifyBattleRecordsAck", typeof(alteria.PullVerifyBattleRecordsAck), () => { return new alteria.PullVerifyBattleRecordsAck(); });
        ProtoBuf.PType.RegisterType("alteria.CalcVerifyReplayInfoResultReq", typeof(alteria.CalcVerifyReplayInfoResultReq), () => { return new alteria.CalcVerifyReplayInfoResultReq(); });
        ProtoBuf.PType.RegisterType("alteria.CalcVerifyReplayInfoResultAck", typeof(alteria.CalcVerifyReplayInfoResultAck), () => { return new alteria.CalcVerifyReplayInfoResultAck(); });
    }

}
