/// <summary>
/// Registers fourteen rank message names, all with constructor lambdas, once the first scene loads.
/// Most come in request and acknowledgement pairs such as PullRankListReq and PullRankListAck. The
/// rest are three notification types plus the rank key and the two slot data types.
/// </summary>
public class ILRuntime_rank
{
    /// <summary>
    /// The private hook exists only to give Unity an attributed method to call; it forwards
    /// straight to Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Every string here equals the alteria-qualified name of the type beside it, a pattern new
    /// lines should follow. Keep each Req and Ack line together when adding messages so both sides
    /// of an exchange are registered.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.UpdateRankScoreNtf", typeof(alteria.UpdateRankScoreNtf), () => new alteria.UpdateRankScoreNtf());
        ProtoBuf.PType.RegisterType("alteria.RankKey", typeof(alteria.RankKey), () => new alteria.RankKey());
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemExtraData", typeof(alteria.RankSlotItemExtraData), () => new alteria.RankSlotItemExtraData());
        ProtoBuf.PType.RegisterType("alteria.ResetRankScoreNtf", typeof(alteria.ResetRankScoreNtf), () => new alteria.ResetRankScoreNtf());
        ProtoBuf.PType.RegisterType("alteria.RemoveRankScoreNtf", typeof(alteria.RemoveRankScoreNtf), () => new alteria.RemoveRankScoreNtf());
        ProtoBuf.PType.RegisterType("alteria.PullRankListReq", typeof(alteria.PullRankListReq), () => new alteria.PullRankListReq());
        ProtoBuf.PType.RegisterType("alteria.PullRankListAck", typeof(alteria.PullRankListAck), () => new alteria.PullRankListAck());
        // The mail class also registers this with the same arguments, so the outcome is the same
        // whichever runs first.
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemData", typeof(alteria.RankSlotItemData), () => new alteria.RankSlotItemData());
        ProtoBuf.PType.RegisterType("alteria.GetSelfRankSlotReq", typeof(alteria.GetSelfRankSlotReq), () => new alteria.GetSelfRankSlotReq());
        ProtoBuf.PType.RegisterType("alteria.GetSelfRankSlotAck", typeof(alteria.GetSelfRankSlotAck), () => new alteria.GetSelfRankSlotAck());
        ProtoBuf.PType.RegisterType("alteria.GetRankTop1Req", typeof(alteria.GetRankTop1Req), () => new alteria.GetRankTop1Req());
        ProtoBuf.PType.RegisterType("alteria.GetRankTop1Ack", typeof(alteria.GetRankTop1Ack), () => new alteria.GetRankTop1Ack());
        ProtoBuf.PType.RegisterType("alteria.GetRankSlotExtraDataReq", typeof(alteria.GetRankSlotExtraDataReq), () => new alteria.GetRankSlotExtraDataReq());
        ProtoBuf.PType.RegisterType("alteria.GetRankSlotExtraDataAck", typeof(alteria.GetRankSlotExtraDataAck), () => new alteria.GetRankSlotExtraDataAck());
    }
}
