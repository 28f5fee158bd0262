/// <summary>
/// Registers the memorial card name with its type and a constructor lambda, run automatically after
/// the first scene loads.
/// </summary>
public class ILRuntime_memorialCard
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.MemorialCard", typeof(alteria.MemorialCard), () => new alteria.MemorialCard());
    }
}
