/*
 * Registers six alteria tavern adventure types with ProtoBuf.PType, from Unity's after-scene-load
 * hook or a direct Initialize call. Four of them get a factory that builds a new instance. The
 * last two are registered with null in place of the factory. Those two therefore rely entirely on
 * PType for how values of them are made.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityTavernAdventure {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureData", typeof(alteria.ActivityTavernAdventureData), () => { return new alteria.ActivityTavernAdventureData(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureRewardInfo", typeof(alteria.ActivityTavernAdventureRewardInfo), () => { return new alteria.ActivityTavernAdventureRewardInfo(); });
        ProtoBuf.PType.RegisterType("alteria.EndowItemData", typeof(alteria.EndowItemData), () => { return new alteria.EndowItemData(); });
        ProtoBuf.PType.RegisterType("alteria.ServerActivityTavernAdventureBestRecordItem", typeof(alteria.ServerActivityTavernAdventureBestRecordItem), () => { return new alteria.ServerActivityTavernAdventureBestRecordItem(); });
        // Passing null gives PType no factory for this type and for the one after it. Unlike the
        // lines above, this call supplies no way to build an instance, and what PType does in that
        // case is up to PType.
        ProtoBuf.PType.RegisterType("alteria.ActivityTavernAdventureGlassType", typeof(alteria.ActivityTavernAdventureGlassType), null);
        ProtoBuf.PType.RegisterType("alteria.ServerActivityTavernAdventureBestRecordType", typeof(alteria.ServerActivityTavernAdventureBestRecordType), null);
    }
}
}
