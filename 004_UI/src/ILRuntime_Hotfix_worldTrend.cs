/*
 * Registers nine message types with ProtoBuf.PType, each under its namespace-qualified name with a
 * factory that returns a new instance. Unity reaches Initialize through the ILRuntime_Initialize
 * wrapper once the first scene has loaded. Initialize keeps no state of its own.
 */
using GARBEZO.Google.Protobuf;
public class ILRuntime_Hotfix_worldTrend
{
    /// <summary>
    /// AfterSceneLoad makes Unity run this method once the first scene is loaded. The method takes
    /// no arguments and only forwards to Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize() { Initialize(); }

    /// <summary>
    /// The calls run one after another and return nothing. Every entry has the same three-part
    /// shape: a name string, a typeof expression and a factory lambda.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ReceiveWorldTrendSelfRewardReq", typeof(alteria.ReceiveWorldTrendSelfRewardReq), () =>
        {
            return new alteria.ReceiveWorldTrendSelfRewardReq();
        });
        ProtoBuf.PType.RegisterType("alteria.ReceiveWorldTrendSelfRewardAck", typeof(alteria.ReceiveWorldTrendSelfRewardAck), () =>
        {
            return new alteria.ReceiveWorldTrendSelfRewardAck();
        });
        // Ntf types are registered the same way as Req and Ack types. Every name here gets its own
        // factory, whatever its suffix.
        ProtoBuf.PType.RegisterType("alteria.UpdateWorldTrendSelfProgressNtf", typeof(alteria.UpdateWorldTrendSelfProgressNtf), () =>
        {
            return new alteria.UpdateWorldTrendSelfProgressNtf();
        });
        ProtoBuf.PType.RegisterType("alteria.ReceiveWorldTrendRewardReq", typeof(alteria.ReceiveWorldTrendRewardReq), () =>
        {
            return new alteria.ReceiveWorldTrendRewardReq();
        });
        ProtoBuf.PType.RegisterType("alteria.ReceiveWorldTrendRewardAck", typeof(alteria.ReceiveWorldTrendRewardAck), () =>
        {
            return new alteria.ReceiveWorldTrendRewardAck();
        });
        ProtoBuf.PType.RegisterType("alteria.UpdateWorldTrendProgressScoreNtf", typeof(alteria.UpdateWorldTrendProgressScoreNtf), () =>
        {
            return new alteria.UpdateWorldTrendProgressScoreNtf();
        });
        ProtoBuf.PType.RegisterType("alteria.GetWorldTrendInfoReq", typeof(alteria.GetWorldTrendInfoReq), () =>
        {
            return new alteria.GetWorldTrendInfoReq();
        });
        ProtoBuf.PType.RegisterType("alteria.GetWorldTrendInfoAck", typeof(alteria.GetWorldTrendInfoAck), () =>
        {
            return new alteria.GetWorldTrendInfoAck();
        });
        // When a type is added or renamed, change the string, the typeof and the new expression
        // together so that the three still name the same type.
        ProtoBuf.PType.RegisterType("alteria.UpdateWorldTrendUnionProgressNtf", typeof(alteria.UpdateWorldTrendUnionProgressNtf), () =>
        {
            return new alteria.UpdateWorldTrendUnionProgressNtf();
        });
    }
}
