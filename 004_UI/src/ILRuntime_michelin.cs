/// <summary>
/// Keeps the same startup hook as the other registration classes, but Initialize registers nothing.
/// </summary>
public class ILRuntime_michelin
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
    }
}
