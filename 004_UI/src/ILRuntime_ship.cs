/// <summary>
/// Registers three ship message types under their alteria names, each with a factory that returns a
/// new instance per call, and MapShipUpdateDataFlag with a null factory; Unity runs the
/// registration after the first scene loads.
/// </summary>
public class ILRuntime_ship
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_ship.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ShipMapData", (System.Type)typeof(alteria.ShipMapData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipMapData(); }));
        // ILRuntime_shipEquip registers this same name with the same type and an equivalent
        // factory, so the two calls have to be kept matching.
        ProtoBuf.PType.RegisterType("alteria.ShipMapEquipData", (System.Type)typeof(alteria.ShipMapEquipData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipMapEquipData(); }));
        ProtoBuf.PType.RegisterType("alteria.ShipDetailData", (System.Type)typeof(alteria.ShipDetailData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipDetailData(); }));
        ProtoBuf.PType.RegisterType("alteria.MapShipUpdateDataFlag", (System.Type)typeof(alteria.MapShipUpdateDataFlag), (System.Func<GARBEZO.Google.Protobuf.IMessage>)null);
    }
}
