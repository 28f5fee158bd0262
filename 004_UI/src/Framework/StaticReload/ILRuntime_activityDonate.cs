/*
 * Registers three alteria donate types with ProtoBuf.PType, either through Unity's
 * after-scene-load hook or by a direct call to Initialize.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityDonate {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // The name string must be edited by hand if the type is renamed, since only typeof follows
        // the rename.
        ProtoBuf.PType.RegisterType("alteria.ActivityDonateData", typeof(alteria.ActivityDonateData), () => { return new alteria.ActivityDonateData(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityDonateUnionHelpInfo", typeof(alteria.ActivityDonateUnionHelpInfo), () => { return new alteria.ActivityDonateUnionHelpInfo(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityDonatePlayerHelpInfo", typeof(alteria.ActivityDonatePlayerHelpInfo), () => { return new alteria.ActivityDonatePlayerHelpInfo(); });
    }
}
}
