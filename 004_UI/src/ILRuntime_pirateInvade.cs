/// <summary>
/// Registers the pirate invasion data and battle data names, each with a lambda that returns a new
/// instance, once the first scene has loaded.
/// </summary>
public class ILRuntime_pirateInvade
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.PirateInvadeData", typeof(alteria.PirateInvadeData), () => new alteria.PirateInvadeData());
        ProtoBuf.PType.RegisterType("alteria.PirateInvadeBattleData", typeof(alteria.PirateInvadeBattleData), () => new alteria.PirateInvadeBattleData());
    }
}
