/*
 * Registers five alteria types with ProtoBuf.PType: two Req and Ack pairs and one notification.
 * Unity's startup hook forwards to Initialize, which can also be called directly. Each call
 * repeats all five registrations.
 */
namespace Framework.StaticReload{
public class ILRuntime_ark {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // The full name string is written by hand beside typeof, so both must change together if
        // the type is renamed.
        ProtoBuf.PType.RegisterType("alteria.ArkUriReq", typeof(alteria.ArkUriReq), () => { return new alteria.ArkUriReq(); });
        ProtoBuf.PType.RegisterType("alteria.ArkUriAck", typeof(alteria.ArkUriAck), () => { return new alteria.ArkUriAck(); });
        ProtoBuf.PType.RegisterType("alteria.NotifyDeliveryReq", typeof(alteria.NotifyDeliveryReq), () => { return new alteria.NotifyDeliveryReq(); });
        ProtoBuf.PType.RegisterType("alteria.NotifyDeliveryAck", typeof(alteria.NotifyDeliveryAck), () => { return new alteria.NotifyDeliveryAck(); });
        // Notification types use the same name, Type and factory form as the request and reply
        // pairs above.
        ProtoBuf.PType.RegisterType("alteria.NotifyPlayersBanChangeNtf", typeof(alteria.NotifyPlayersBanChangeNtf), () => { return new alteria.NotifyPlayersBanChangeNtf(); });
    }
}
}
