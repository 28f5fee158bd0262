/// <summary>
/// Registers the two ship assembly message types under their alteria names, each with a factory
/// that returns a new instance; Unity runs this after the first scene loads, and Initialize can
/// also be called directly.
/// </summary>
public class ILRuntime_shipAssembly
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_shipAssembly.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ShipAssemblyPartData", (System.Type)typeof(alteria.ShipAssemblyPartData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipAssemblyPartData(); }));
        ProtoBuf.PType.RegisterType("alteria.ShipAssemblySkillData", (System.Type)typeof(alteria.ShipAssemblySkillData), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.ShipAssemblySkillData(); }));
    }
}
