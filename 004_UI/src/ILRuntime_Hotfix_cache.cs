
/// <summary>
/// Registers six message classes, three ...Req/...Ack pairs, with ProtoBuf.PType before the first
/// scene loads; Unity calls the private hook, which forwards to the public Initialize holding the
/// RegisterType calls.
/// </summary>
public class ILRuntime_Hotfix_cache
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    /// <summary>
    /// Each call supplies the name string, the matching Type and a lambda that returns a new
    /// instance on every invocation; because the method is public, the list can also be run outside
    /// the startup hook.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.GetPlayerCacheReq", typeof(alteria.GetPlayerCacheReq), ()=>{return new alteria.GetPlayerCacheReq();});
        ProtoBuf.PType.RegisterType("alteria.GetPlayerCacheAck", typeof(alteria.GetPlayerCacheAck), ()=>{return new alteria.GetPlayerCacheAck();});
        ProtoBuf.PType.RegisterType("alteria.GetUnionCacheReq", typeof(alteria.GetUnionCacheReq), ()=>{return new alteria.GetUnionCacheReq();});
        ProtoBuf.PType.RegisterType("alteria.GetUnionCacheAck", typeof(alteria.GetUnionCacheAck), ()=>{return new alteria.GetUnionCacheAck();});
        ProtoBuf.PType.RegisterType("alteria.GetServerRecordCacheReq", typeof(alteria.GetServerRecordCacheReq), ()=>{return new alteria.GetServerRecordCacheReq();});
        ProtoBuf.PType.RegisterType("alteria.GetServerRecordCacheAck", typeof(alteria.GetServerRecordCacheAck), ()=>{return new alteria.GetServerRecordCacheAck();});
    }
}
