/*
 * Registers three battle-pass message types with ProtoBuf.PType after the first scene has loaded.
 * The last of them is registered with a null factory.
 */
using GARBEZO.Google.Protobuf;
public class ILRuntime_activityBattlePass
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize() { Initialize(); }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ActivityBattlePassData", typeof(alteria.ActivityBattlePassData), () =>
        {
            return new alteria.ActivityBattlePassData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityBattlePassScoreData", typeof(alteria.ActivityBattlePassScoreData), () =>
        {
            return new alteria.ActivityBattlePassScoreData();
        });
        // This entry passes null as its factory. The two entries above each supply a lambda that
        // returns a new instance.
        ProtoBuf.PType.RegisterType("alteria.ActivityBattlePassScoreRewardType", typeof(alteria.ActivityBattlePassScoreRewardType), null);
    }
}
