/*
 * Registers eleven message types with ProtoBuf.PType. Each entry pairs a namespace-qualified name
 * string with the matching Type and a parameterless factory. The work is done in Initialize, which
 * Unity reaches through the ILRuntime_Initialize wrapper after the first scene has loaded.
 */
using GARBEZO.Google.Protobuf;
public class ILRuntime_Hotfix_visit
{
    /// <summary>
    /// With AfterSceneLoad, Unity calls this static method by itself once the first scene has
    /// finished loading. No other code has to call it, although Initialize stays public for direct
    /// calls.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize() { Initialize(); }

    public static void Initialize()
    {
        // Each factory lambda captures nothing and builds a new object every time it runs. Two
        // instances made through the same registration are therefore always separate objects.
        ProtoBuf.PType.RegisterType("alteria.VisitorThumbsUpNtf", typeof(alteria.VisitorThumbsUpNtf), () =>
        {
            return new alteria.VisitorThumbsUpNtf();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitorThumbsUpReq", typeof(alteria.VisitorThumbsUpReq), () =>
        {
            return new alteria.VisitorThumbsUpReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitorThumbsUpAck", typeof(alteria.VisitorThumbsUpAck), () =>
        {
            return new alteria.VisitorThumbsUpAck();
        });
        // Req and Ack variants are separate types, so each needs its own entry. Adding another
        // request and reply pair means adding two more calls in the same form.
        ProtoBuf.PType.RegisterType("alteria.VisitorBeThumbsUpReq", typeof(alteria.VisitorBeThumbsUpReq), () =>
        {
            return new alteria.VisitorBeThumbsUpReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitorBeThumbsUpAck", typeof(alteria.VisitorBeThumbsUpAck), () =>
        {
            return new alteria.VisitorBeThumbsUpAck();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitorGiftReq", typeof(alteria.VisitorGiftReq), () =>
        {
            return new alteria.VisitorGiftReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitorGiftAck", typeof(alteria.VisitorGiftAck), () =>
        {
            return new alteria.VisitorGiftAck();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitedRewardReceiveReq", typeof(alteria.VisitedRewardReceiveReq), () =>
        {
            return new alteria.VisitedRewardReceiveReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VisitedRewardReceiveAck", typeof(alteria.VisitedRewardReceiveAck), () =>
        {
            return new alteria.VisitedRewardReceiveAck();
        });
        ProtoBuf.PType.RegisterType("alteria.GiveBeVisitedExtraRewardReq", typeof(alteria.GiveBeVisitedExtraRewardReq), () =>
        {
            return new alteria.GiveBeVisitedExtraRewardReq();
        });
        ProtoBuf.PType.RegisterType("alteria.GiveBeVisitedExtraRewardAck", typeof(alteria.GiveBeVisitedExtraRewardAck), () =>
        {
            return new alteria.GiveBeVisitedExtraRewardAck();
        });
    }
}
