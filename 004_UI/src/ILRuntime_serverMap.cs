/// <summary>
/// Registers the server map message types under their "alteria." names.
/// </summary>
public class ILRuntime_serverMap
{
    /// <summary>
    /// Unity invokes this once the first scene has loaded, so the server map types get registered
    /// without any call from game code.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_serverMap.Initialize();
    }

    /// <summary>
    /// Public so it can also be called directly; it registers eleven types with factories and then
    /// one type with none, each under its alteria-qualified name.
    /// </summary>
    public static void Initialize()
    {
        // Each lambda returns a newly constructed message on every call, and the name string must
        // match the type's alteria name exactly for a lookup by name to land on this type.
        ProtoBuf.PType.RegisterType("alteria.ServerBubbleServerInfo", (System.Type)typeof(alteria.ServerBubbleServerInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerBubbleServerInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerBubbleKvkRoomInfo", (System.Type)typeof(alteria.ServerBubbleKvkRoomInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerBubbleKvkRoomInfo(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerBubble", (System.Type)typeof(alteria.ServerBubble), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerBubble(); }));
        // Coord gets its own entry, separate from the Vec3 entry in ILRuntime_scene; the two names
        // map to two different types.
        ProtoBuf.PType.RegisterType("alteria.Coord", (System.Type)typeof(alteria.Coord), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.Coord(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerMapData", (System.Type)typeof(alteria.ServerMapData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerMapData(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerRecordBasicData", (System.Type)typeof(alteria.ServerRecordBasicData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerRecordBasicData(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerRecordInvadeData", (System.Type)typeof(alteria.ServerRecordInvadeData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerRecordInvadeData(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerRecordInvadeSlotData", (System.Type)typeof(alteria.ServerRecordInvadeSlotData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerRecordInvadeSlotData(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerRecordKvkData", (System.Type)typeof(alteria.ServerRecordKvkData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerRecordKvkData(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerRecordKvkSlotData", (System.Type)typeof(alteria.ServerRecordKvkSlotData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerRecordKvkSlotData(); }));
        ProtoBuf.PType.RegisterType("alteria.ServerWonderData", (System.Type)typeof(alteria.ServerWonderData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ServerWonderData(); }));
        // ServerBubbleType gets a null factory, so its entry pairs the name with the type but
        // cannot produce an instance.
        ProtoBuf.PType.RegisterType("alteria.ServerBubbleType", (System.Type)typeof(alteria.ServerBubbleType), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
    }
}
