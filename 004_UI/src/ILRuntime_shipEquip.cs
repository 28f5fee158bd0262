/// <summary>
/// Registers the ship equipment message types under their alteria names, each with a factory that
/// builds a new instance per call; Unity runs this after the first scene loads.
/// </summary>
public class ILRuntime_shipEquip
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_shipEquip.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ShipEquipAffixData", (System.Type)typeof(alteria.ShipEquipAffixData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipEquipAffixData(); }));
        ProtoBuf.PType.RegisterType("alteria.ShipEquipData", (System.Type)typeof(alteria.ShipEquipData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipEquipData(); }));
        // ILRuntime_ship registers this same name with the same type and factory, so a change here
        // has to be matched there.
        ProtoBuf.PType.RegisterType("alteria.ShipMapEquipData", (System.Type)typeof(alteria.ShipMapEquipData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipMapEquipData(); }));
    }
}
