/// <summary>
/// Registers the single map mark data name with its type and a constructor lambda, triggered after
/// the first scene loads.
/// </summary>
public class ILRuntime_mapmark
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.MapMarkData", typeof(alteria.MapMarkData), () => new alteria.MapMarkData());
    }
}
