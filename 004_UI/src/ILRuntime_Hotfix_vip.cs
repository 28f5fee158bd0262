/*
 * Registers seven message types with ProtoBuf.PType when the game starts. Each call gives the
 * type's namespace-qualified name, its Type and a factory that builds a new instance. Unity calls
 * ILRuntime_Initialize after the first scene loads, and that wrapper only forwards to the public
 * Initialize.
 */
using GARBEZO.Google.Protobuf;
public class ILRuntime_Hotfix_vip
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize() { Initialize(); }

    public static void Initialize()
    {
        // The string literal must stay equal to the type named in typeof and new. The compiler
        // checks those two expressions but not the string, so a misspelled or stale name still
        // compiles.
        ProtoBuf.PType.RegisterType("alteria.VipInfoChangedNtf", typeof(alteria.VipInfoChangedNtf), () =>
        {
            return new alteria.VipInfoChangedNtf();
        });
        ProtoBuf.PType.RegisterType("alteria.VipSignReq", typeof(alteria.VipSignReq), () =>
        {
            return new alteria.VipSignReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VipSignAck", typeof(alteria.VipSignAck), () =>
        {
            return new alteria.VipSignAck();
        });
        ProtoBuf.PType.RegisterType("alteria.VipClaimDailyRewardReq", typeof(alteria.VipClaimDailyRewardReq), () =>
        {
            return new alteria.VipClaimDailyRewardReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VipClaimDailyRewardAck", typeof(alteria.VipClaimDailyRewardAck), () =>
        {
            return new alteria.VipClaimDailyRewardAck();
        });
        ProtoBuf.PType.RegisterType("alteria.VipShowReq", typeof(alteria.VipShowReq), () =>
        {
            return new alteria.VipShowReq();
        });
        ProtoBuf.PType.RegisterType("alteria.VipShowAck", typeof(alteria.VipShowAck), () =>
        {
            return new alteria.VipShowAck();
        });
    }
}
