/*
 * Registers the single type alteria.ActivityHeroUpRouteData with ProtoBuf.PType, from Unity's
 * startup hook or a direct call.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityHeroUpRoute {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ActivityHeroUpRouteData", typeof(alteria.ActivityHeroUpRouteData), () => { return new alteria.ActivityHeroUpRouteData(); });
    }
}
}
