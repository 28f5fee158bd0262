/*
 * Registers two alteria wonder score types with ProtoBuf.PType, from the startup hook or a direct
 * Initialize call.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityWonder {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ServerActivityWonderScoreData", typeof(alteria.ServerActivityWonderScoreData), () => { return new alteria.ServerActivityWonderScoreData(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityWonderScoreData", typeof(alteria.ActivityWonderScoreData), () => { return new alteria.ActivityWonderScoreData(); });
    }
}
}
