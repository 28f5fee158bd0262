/// <summary>
/// Registers nine numeric-change names after the first scene loads. Eight are given constructor
/// lambdas, and the buff source type, last in the list, gets a null factory.
/// </summary>
public class ILRuntime_numeric
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Calling this a second time repeats every registration, since nothing here records that it
    /// already ran.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.NumericChangeSourceInfos", typeof(alteria.NumericChangeSourceInfos), () => new alteria.NumericChangeSourceInfos());
        ProtoBuf.PType.RegisterType("alteria.SetChangeItem", typeof(alteria.SetChangeItem), () => new alteria.SetChangeItem());
        ProtoBuf.PType.RegisterType("alteria.SetChangeInfo", typeof(alteria.SetChangeInfo), () => new alteria.SetChangeInfo());
        ProtoBuf.PType.RegisterType("alteria.FinalPctChangeInfo", typeof(alteria.FinalPctChangeInfo), () => new alteria.FinalPctChangeInfo());
        ProtoBuf.PType.RegisterType("alteria.NumericChangeInfos", typeof(alteria.NumericChangeInfos), () => new alteria.NumericChangeInfos());
        ProtoBuf.PType.RegisterType("alteria.ChangeSourceData", typeof(alteria.ChangeSourceData), () => new alteria.ChangeSourceData());
        ProtoBuf.PType.RegisterType("alteria.BuffNumericInfo", typeof(alteria.BuffNumericInfo), () => new alteria.BuffNumericInfo());
        ProtoBuf.PType.RegisterType("alteria.PowerCapSourceTypeData", typeof(alteria.PowerCapSourceTypeData), () => new alteria.PowerCapSourceTypeData());
        // default(System.Func<...>) evaluates to null, so this name is passed with a type but with
        // no factory to build an instance.
        ProtoBuf.PType.RegisterType("alteria.BuffSourceType", typeof(alteria.BuffSourceType), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
    }
}
