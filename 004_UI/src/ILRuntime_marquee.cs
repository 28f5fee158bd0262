/// <summary>
/// Registers seven marquee-related names, each with a constructor lambda, when Unity finishes
/// loading the first scene; Initialize is public so it can also be run by hand.
/// </summary>
public class ILRuntime_marquee
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.MarqueeExtraInfo", typeof(alteria.MarqueeExtraInfo), () => new alteria.MarqueeExtraInfo());
        // Vec3 is also registered with an identical name, type and lambda by the heroSticker and
        // mail classes, so the result does not depend on which of them Unity runs first.
        ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => new alteria.Vec3());
        ProtoBuf.PType.RegisterType("alteria.MarqueeMonumentExtraInfo", typeof(alteria.MarqueeMonumentExtraInfo), () => new alteria.MarqueeMonumentExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => new alteria.EntityMailBox());
        ProtoBuf.PType.RegisterType("alteria.MarqueeDetailInfo", typeof(alteria.MarqueeDetailInfo), () => new alteria.MarqueeDetailInfo());
        ProtoBuf.PType.RegisterType("alteria.ChatAnnounceMarqueeInfo", typeof(alteria.ChatAnnounceMarqueeInfo), () => new alteria.ChatAnnounceMarqueeInfo());
        ProtoBuf.PType.RegisterType("alteria.MarqueeNtf", typeof(alteria.MarqueeNtf), () => new alteria.MarqueeNtf());
    }
}
