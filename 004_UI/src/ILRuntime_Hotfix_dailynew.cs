
/// <summary>
/// Registers four message classes with ProtoBuf.PType before the first scene loads; Unity calls the
/// private hook, which forwards to the public Initialize.
/// </summary>
public class ILRuntime_Hotfix_dailynew
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    /// <summary>
    /// Each name string matches the spelling in its typeof, and each lambda returns a new instance
    /// whenever it is invoked.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.GetDailyNewsReq", typeof(alteria.GetDailyNewsReq), ()=>{return new alteria.GetDailyNewsReq();});
        ProtoBuf.PType.RegisterType("alteria.GetDailyNewsAck", typeof(alteria.GetDailyNewsAck), ()=>{return new alteria.GetDailyNewsAck();});
        ProtoBuf.PType.RegisterType("alteria.GetNewDailyNewsNtf", typeof(alteria.GetNewDailyNewsNtf), ()=>{return new alteria.GetNewDailyNewsNtf();});
        ProtoBuf.PType.RegisterType("alteria.ShowNewDailyNewsNtf", typeof(alteria.ShowNewDailyNewsNtf), ()=>{return new alteria.ShowNewDailyNewsNtf();});
    }
}
