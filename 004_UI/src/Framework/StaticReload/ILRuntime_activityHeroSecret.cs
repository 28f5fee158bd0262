/*
 * Registers the two alteria hero secret types with ProtoBuf.PType by name, Type and factory, from
 * the startup hook or a direct Initialize call.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityHeroSecret {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.HeroSecretActivityData", typeof(alteria.HeroSecretActivityData), () => { return new alteria.HeroSecretActivityData(); });
        ProtoBuf.PType.RegisterType("alteria.HeroSecretData", typeof(alteria.HeroSecretData), () => { return new alteria.HeroSecretData(); });
    }
}
}
