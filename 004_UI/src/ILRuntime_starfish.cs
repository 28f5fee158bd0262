/// <summary>
/// Called by Unity after the first scene loads, but its Initialize registers no types.
/// </summary>
public class ILRuntime_starfish
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        ILRuntime_starfish.Initialize();
    }

    public static void Initialize()
    {
    }
}
