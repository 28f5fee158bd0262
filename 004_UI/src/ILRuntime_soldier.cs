/// <summary>
/// Registers SoldierRecruitInfo under its alteria name with a factory that returns a new instance
/// per call, from a method Unity runs after the first scene loads.
/// </summary>
public class ILRuntime_soldier
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_soldier.Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.SoldierRecruitInfo", (System.Type)typeof(alteria.SoldierRecruitInfo), (System.Func<GARBEZO.Google.Protobuf.IMessage>)(() => { return new alteria.SoldierRecruitInfo(); }));
    }
}
