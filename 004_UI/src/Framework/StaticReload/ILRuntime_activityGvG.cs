/*
 * Registers three alteria GvG result and troop types with ProtoBuf.PType; Initialize runs from the
 * startup hook or a direct call, and each call repeats all three registrations.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityGvG {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.GvGTroopInfo", typeof(alteria.GvGTroopInfo), () => { return new alteria.GvGTroopInfo(); });
        ProtoBuf.PType.RegisterType("alteria.UnionBattleResult", typeof(alteria.UnionBattleResult), () => { return new alteria.UnionBattleResult(); });
        ProtoBuf.PType.RegisterType("alteria.GvGDirBattleResult", typeof(alteria.GvGDirBattleResult), () => { return new alteria.GvGDirBattleResult(); });
    }
}
}
