/*
 * Registers three alteria announcement types with ProtoBuf.PType, through Unity's after-scene-load
 * hook or a direct Initialize call.
 */
namespace Framework.StaticReload{
public class ILRuntime_announcement {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // Each factory lambda returns a new, separate object every time it is invoked.
        ProtoBuf.PType.RegisterType("alteria.AnnouncementItemContentBgData", typeof(alteria.AnnouncementItemContentBgData), () => { return new alteria.AnnouncementItemContentBgData(); });
        ProtoBuf.PType.RegisterType("alteria.AnnouncementItemContentData", typeof(alteria.AnnouncementItemContentData), () => { return new alteria.AnnouncementItemContentData(); });
        ProtoBuf.PType.RegisterType("alteria.AnnouncementItemData", typeof(alteria.AnnouncementItemData), () => { return new alteria.AnnouncementItemData(); });
    }
}
}
