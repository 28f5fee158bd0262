/// <summary>
/// Maps two alteria type names to their types and parameterless constructors once Unity finishes
/// loading the first scene; Initialize may also be called directly.
/// </summary>
public class ILRuntime_heroSticker
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.StickerBoardInfo", typeof(alteria.StickerBoardInfo), () => new alteria.StickerBoardInfo());
        ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => new alteria.Vec3());
    }
}
