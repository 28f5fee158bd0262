/// <summary>
/// Registers SpeedUpExtraInfo under its alteria name with a factory building a new instance per
/// call, run by Unity after the first scene loads.
/// </summary>
public class ILRuntime_speedup
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_speedup.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.SpeedUpExtraInfo", (System.Type)typeof(alteria.SpeedUpExtraInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.SpeedUpExtraInfo(); }));
    }
}
