/*
 * Keeps the same startup hook as the other groups, but Initialize registers nothing, so calling it
 * has no effect.
 */
namespace Framework.StaticReload{
public class ILRuntime_activityKvkBattlePass {
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
    }
}
}
