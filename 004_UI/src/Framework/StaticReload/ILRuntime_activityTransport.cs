/*
 * Registers five alteria transport types with ProtoBuf.PType. These cover data, info and troop
 * records plus one request and acknowledgement pair. Registration runs through the startup hook or
 * a direct Initialize call.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityTransport {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // Each name string is the lookup key and is kept in step with its type by hand.
        ProtoBuf.PType.RegisterType("alteria.ActivityTransportData", typeof(alteria.ActivityTransportData), () => { return new alteria.ActivityTransportData(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityTransportInfo", typeof(alteria.ActivityTransportInfo), () => { return new alteria.ActivityTransportInfo(); });
        ProtoBuf.PType.RegisterType("alteria.ServerActivityTransportPlayerTroopInfo", typeof(alteria.ServerActivityTransportPlayerTroopInfo), () => { return new alteria.ServerActivityTransportPlayerTroopInfo(); });
        // The Req and its Ack are two separate registrations; leaving one out does not remove the
        // other.
        ProtoBuf.PType.RegisterType("alteria.EscortTransportShipServerReq", typeof(alteria.EscortTransportShipServerReq), () => { return new alteria.EscortTransportShipServerReq(); });
        ProtoBuf.PType.RegisterType("alteria.EscortTransportShipServerAck", typeof(alteria.EscortTransportShipServerAck), () => { return new alteria.EscortTransportShipServerAck(); });
    }
}
}
