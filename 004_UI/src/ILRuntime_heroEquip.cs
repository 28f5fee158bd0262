/// <summary>
/// Registers the heroEquip message types by their full "alteria." names so the serializer can create
/// them from a type name.
/// </summary>
public class ILRuntime_heroEquip
{
    /// <summary>
    /// Unity calls this once after the first scene loads, so these types are not registered before
    /// that point.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Public so the registration can also be run directly, not only through Unity's load hook.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.HeroEquipData", typeof(alteria.HeroEquipData), () => new alteria.HeroEquipData());
        ProtoBuf.PType.RegisterType("alteria.HeroMapEquipData", typeof(alteria.HeroMapEquipData), () => new alteria.HeroMapEquipData());
    }
}
