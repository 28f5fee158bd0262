
/// <summary>
/// Registers five message classes with ProtoBuf.PType before the first scene loads, through a
/// private Unity startup hook that forwards to the public Initialize.
/// </summary>
public class ILRuntime_Hotfix_dailyTask
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    /// <summary>
    /// Two ...Req/...Ack pairs come first, then a standalone ...Ntf; each line passes the name
    /// string, the Type and a lambda that builds a new instance.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.DailyTaskClaimScoreReq", typeof(alteria.DailyTaskClaimScoreReq), ()=>{return new alteria.DailyTaskClaimScoreReq();});
        ProtoBuf.PType.RegisterType("alteria.DailyTaskClaimScoreAck", typeof(alteria.DailyTaskClaimScoreAck), ()=>{return new alteria.DailyTaskClaimScoreAck();});
        ProtoBuf.PType.RegisterType("alteria.DailyTaskClaimBoxRewardReq", typeof(alteria.DailyTaskClaimBoxRewardReq), ()=>{return new alteria.DailyTaskClaimBoxRewardReq();});
        ProtoBuf.PType.RegisterType("alteria.DailyTaskClaimBoxRewardAck", typeof(alteria.DailyTaskClaimBoxRewardAck), ()=>{return new alteria.DailyTaskClaimBoxRewardAck();});
        ProtoBuf.PType.RegisterType("alteria.DailyTaskUpdateDataNtf", typeof(alteria.DailyTaskUpdateDataNtf), ()=>{return new alteria.DailyTaskUpdateDataNtf();});
    }
}
