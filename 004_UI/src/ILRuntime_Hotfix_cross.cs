
/// <summary>
/// Registers thirteen message classes with ProtoBuf.PType before the first scene loads. Unity calls
/// the attribute-marked private hook, which forwards to the public Initialize. Initialize makes one
/// RegisterType call per class in listed order, each with the name string, the Type and a lambda
/// that creates a new instance.
/// </summary>
public class ILRuntime_Hotfix_cross
{
    /// <summary>
    /// BeforeSceneLoad runs the hook once at startup, ahead of any scene's scripts, so these types
    /// are registered before they can be needed.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    /// <summary>
    /// Nothing here guards against running twice; a repeated call would register every name again,
    /// with the outcome decided by RegisterType.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.StartCrossReq", typeof(alteria.StartCrossReq), ()=>{return new alteria.StartCrossReq();});
        ProtoBuf.PType.RegisterType("alteria.StartCrossAck", typeof(alteria.StartCrossAck), ()=>{return new alteria.StartCrossAck();});
        ProtoBuf.PType.RegisterType("alteria.StartCrossNtf", typeof(alteria.StartCrossNtf), ()=>{return new alteria.StartCrossNtf();});
        ProtoBuf.PType.RegisterType("alteria.StartRecallCrossReq", typeof(alteria.StartRecallCrossReq), ()=>{return new alteria.StartRecallCrossReq();});
        ProtoBuf.PType.RegisterType("alteria.StartRecallCrossAck", typeof(alteria.StartRecallCrossAck), ()=>{return new alteria.StartRecallCrossAck();});
        ProtoBuf.PType.RegisterType("alteria.CrossMapSyncInfoNtf", typeof(alteria.CrossMapSyncInfoNtf), ()=>{return new alteria.CrossMapSyncInfoNtf();});
        ProtoBuf.PType.RegisterType("alteria.StartRecallCrossNtf", typeof(alteria.StartRecallCrossNtf), ()=>{return new alteria.StartRecallCrossNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateCrossInfoNtf", typeof(alteria.UpdateCrossInfoNtf), ()=>{return new alteria.UpdateCrossInfoNtf();});
        // The M2G-prefixed names are registered the same way as the rest, and each string keeps
        // the prefix exactly as the class name spells it.
        ProtoBuf.PType.RegisterType("alteria.M2GStartActivityInvadeReq", typeof(alteria.M2GStartActivityInvadeReq), ()=>{return new alteria.M2GStartActivityInvadeReq();});
        ProtoBuf.PType.RegisterType("alteria.M2GStartActivityInvadeAck", typeof(alteria.M2GStartActivityInvadeAck), ()=>{return new alteria.M2GStartActivityInvadeAck();});
        ProtoBuf.PType.RegisterType("alteria.M2GEndActivityInvadeReq", typeof(alteria.M2GEndActivityInvadeReq), ()=>{return new alteria.M2GEndActivityInvadeReq();});
        ProtoBuf.PType.RegisterType("alteria.M2GEndActivityInvadeAck", typeof(alteria.M2GEndActivityInvadeAck), ()=>{return new alteria.M2GEndActivityInvadeAck();});
        ProtoBuf.PType.RegisterType("alteria.UpdateHunterInvadePlayerIdsNtf", typeof(alteria.UpdateHunterInvadePlayerIdsNtf), ()=>{return new alteria.UpdateHunterInvadePlayerIdsNtf();});
    }
}
