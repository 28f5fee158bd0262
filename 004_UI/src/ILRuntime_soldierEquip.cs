/// <summary>
/// Registers SoldierEquipData under its alteria name with a factory that returns a new instance per
/// call, from a method Unity runs after the first scene loads.
/// </summary>
public class ILRuntime_soldierEquip
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_soldierEquip.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.SoldierEquipData", (System.Type)typeof(alteria.SoldierEquipData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.SoldierEquipData(); }));
    }
}
