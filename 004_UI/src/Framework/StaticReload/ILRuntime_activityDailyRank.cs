/*
 * Registers the two alteria daily-rank types with ProtoBuf.PType, through the same startup hook
 * and public Initialize as the other groups.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityDailyRank {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // Both factories return a fresh instance on each call.
        ProtoBuf.PType.RegisterType("alteria.ActivityDailyRankData", typeof(alteria.ActivityDailyRankData), () => { return new alteria.ActivityDailyRankData(); });
        ProtoBuf.PType.RegisterType("alteria.ActivityDailyRankPlayerInfo", typeof(alteria.ActivityDailyRankPlayerInfo), () => { return new alteria.ActivityDailyRankPlayerInfo(); });
    }
}
}
