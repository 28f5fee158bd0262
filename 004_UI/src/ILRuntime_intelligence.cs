/// <summary>
/// Registers the intelligence task names. The task data type gets a constructor, while the type,
/// quality, status and battle result names are registered with a null factory.
/// </summary>
public class ILRuntime_intelligence
{
    /// <summary>
    /// Unity calls this static method once, after the first scene has loaded; the private method
    /// only forwards to Initialize.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.IntelligenceTaskData", typeof(alteria.IntelligenceTaskData), () => new alteria.IntelligenceTaskData());
        // A null factory here and on the next three lines means these four names are paired only
        // with a type.
        ProtoBuf.PType.RegisterType("alteria.IntelligenceTaskType", typeof(alteria.IntelligenceTaskType), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
        ProtoBuf.PType.RegisterType("alteria.IntelligenceTaskQuality", typeof(alteria.IntelligenceTaskQuality), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
        ProtoBuf.PType.RegisterType("alteria.IntelligenceTaskStatus", typeof(alteria.IntelligenceTaskStatus), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
        ProtoBuf.PType.RegisterType("alteria.IntelligenceMonsterBattleResult", typeof(alteria.IntelligenceMonsterBattleResult), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
    }
}
