/// <summary>
/// Registers the privilege info name with its type and a constructor lambda after Unity loads the
/// first scene.
/// </summary>
public class ILRuntime_privilege
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.PrivilegeInfo", typeof(alteria.PrivilegeInfo), () => new alteria.PrivilegeInfo());
    }
}
