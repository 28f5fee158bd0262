/// <summary>
/// Registers one alteria name with a constructor and two more with no constructor, running
/// automatically after the first scene loads.
/// </summary>
public class ILRuntime_imports
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.Server", typeof(alteria.Server), () => new alteria.Server());
        // The null Func typed as an IMessage factory leaves this name and the next one without a
        // factory delegate.
        ProtoBuf.PType.RegisterType("alteria.ServerStatus", typeof(alteria.ServerStatus), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
        ProtoBuf.PType.RegisterType("alteria.PlayerNumsState", typeof(alteria.PlayerNumsState), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
    }
}
