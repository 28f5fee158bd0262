/*
 * Registers six alteria voyage types with ProtoBuf.PType. Unity calls the hook once after the
 * first scene loads, and the hook forwards to Initialize. Initialize can also be called directly,
 * for example before that point. It keeps no state, so each call repeats all six registrations.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityVoyage {
    /// <summary>
    /// AfterSceneLoad sets when Unity runs the hook; a lookup made before then finds these names
    /// only if Initialize was called earlier.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Registers the voyage types. Each line maps one full "alteria." name to its type and a factory
    /// that returns a new instance.
    /// </summary>
    public static void Initialize()
    {
        // Only the string ties the name to the type, so a typo here registers a name that no
        // alteria type carries.
        ProtoBuf.PType.RegisterType("alteria.ActivityVoyageData", typeof(alteria.ActivityVoyageData), () => { return new alteria.ActivityVoyageData(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityVoyageLandInfo", typeof(alteria.ActivityVoyageLandInfo), () => { return new alteria.ActivityVoyageLandInfo(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityVoyageRecordItem", typeof(alteria.ActivityVoyageRecordItem), () => { return new alteria.ActivityVoyageRecordItem(); });
        ProtoBuf.PType.RegisterType("alteria.ServerActivityVoyageBestRecordItem", typeof(alteria.ServerActivityVoyageBestRecordItem), () => { return new alteria.ServerActivityVoyageBestRecordItem(); });
        ProtoBuf.PType.RegisterType("alteria.ServerActivityVoyageStepInfo", typeof(alteria.ServerActivityVoyageStepInfo), () => { return new alteria.ServerActivityVoyageStepInfo(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityVoyageRewardInfo", typeof(alteria.ActivityVoyageRewardInfo), () => { return new alteria.ActivityVoyageRewardInfo(); });
    }
}
}
