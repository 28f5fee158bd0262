
/// <summary>
/// Registers two message classes with ProtoBuf.PType before the first scene loads, through the
/// attribute-marked hook that forwards to Initialize.
/// </summary>
public class ILRuntime_Hotfix_chest
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.OpenChestReq", typeof(alteria.OpenChestReq), ()=>{return new alteria.OpenChestReq();});
        ProtoBuf.PType.RegisterType("alteria.OpenChestAck", typeof(alteria.OpenChestAck), ()=>{return new alteria.OpenChestAck();});
    }
}
