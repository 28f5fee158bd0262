/// <summary>
/// Registers the login message names, five with constructors and one with a null factory, when
/// Unity finishes loading the first scene or when Initialize is called.
/// </summary>
public class ILRuntime_login
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ClientInfo", typeof(alteria.ClientInfo), () => new alteria.ClientInfo());
        ProtoBuf.PType.RegisterType("alteria.LoginReq", typeof(alteria.LoginReq), () => new alteria.LoginReq());
        ProtoBuf.PType.RegisterType("alteria.ServerInfo", typeof(alteria.ServerInfo), () => new alteria.ServerInfo());
        ProtoBuf.PType.RegisterType("alteria.LoginAck", typeof(alteria.LoginAck), () => new alteria.LoginAck());
        ProtoBuf.PType.RegisterType("alteria.GMCommandInfos", typeof(alteria.GMCommandInfos), () => new alteria.GMCommandInfos());
        // This is the last entry and the only one in this method given a null factory instead of a
        // constructor lambda.
        ProtoBuf.PType.RegisterType("alteria.BIAccountType", typeof(alteria.BIAccountType), default(System.Func<GARBEZO.Google.Protobuf.IMessage>));
    }
}
