/// <summary>
/// Registers manufacturing names after the first scene loads. Three message types get constructor
/// lambdas, and three further names are registered with a null factory.
/// </summary>
public class ILRuntime_manufacture
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ManufactureRes", typeof(alteria.ManufactureRes), () => new alteria.ManufactureRes());
        ProtoBuf.PType.RegisterType("alteria.ManufactureTaskData", typeof(alteria.ManufactureTaskData), () => new alteria.ManufactureTaskData());
        ProtoBuf.PType.RegisterType("alteria.BlueprintData", typeof(alteria.BlueprintData), () => new alteria.BlueprintData());
        // From here to the end of the method the factory is the default of the Func type, which is
        // null, so only the name and the type are passed.
        ProtoBuf.PType.RegisterType("alteria.OrderState", typeof(alteria.OrderState), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
        ProtoBuf.PType.RegisterType("alteria.BlueprintState", typeof(alteria.BlueprintState), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
        ProtoBuf.PType.RegisterType("alteria.SpeedupMFType", typeof(alteria.SpeedupMFType), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
    }
}
