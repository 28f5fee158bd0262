/// <summary>
/// Registers the single resource update notification name with its type and a constructor lambda
/// after the first scene loads.
/// </summary>
public class ILRuntime_res
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ResUpdatedNtf", typeof(alteria.ResUpdatedNtf), () => new alteria.ResUpdatedNtf());
    }
}
