
/// <summary>
/// Registers a fixed list of message classes with ProtoBuf.PType as the game starts, before the
/// first scene loads. Unity finds the private hook through its attribute, and the hook forwards to
/// the public Initialize. Initialize makes one RegisterType call per class, in listed order. Each
/// call ties a name string to its Type and to a lambda that builds a new instance. The class keeps
/// no fields of its own.
/// </summary>
public class ILRuntime_Hotfix_basic
{
    /// <summary>
    /// Unity runs a static parameterless method with this attribute once at startup, after the
    /// runtime is initialized and before the first scene is loaded, so these registrations are in
    /// place before any scene object runs.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        // Forwarding keeps the registration list in one public method, so explicit code can run
        // the same list without going through Unity's startup hook.
        Initialize();
    }
    /// <summary>
    /// Nothing guards against a second call; whether registering a name that already exists is
    /// accepted depends on RegisterType. Each name string is spelled exactly like the class in its
    /// typeof, for example "alteria.ChangeNameReq" beside typeof(alteria.ChangeNameReq), so
    /// renaming a class means editing both places.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.LevelExpUpdatedNtf", typeof(alteria.LevelExpUpdatedNtf), ()=>{return new alteria.LevelExpUpdatedNtf();});
        // From here on, each class named ...Req is followed at once by the matching ...Ack, while
        // the ...Ntf classes stand alone; keeping a new pair adjacent preserves that pattern.
        ProtoBuf.PType.RegisterType("alteria.ChangeNameReq", typeof(alteria.ChangeNameReq), ()=>{return new alteria.ChangeNameReq();});
        ProtoBuf.PType.RegisterType("alteria.ChangeNameAck", typeof(alteria.ChangeNameAck), ()=>{return new alteria.ChangeNameAck();});
        ProtoBuf.PType.RegisterType("alteria.UpdateNameToCityNtf", typeof(alteria.UpdateNameToCityNtf), ()=>{return new alteria.UpdateNameToCityNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateLevelToCityNtf", typeof(alteria.UpdateLevelToCityNtf), ()=>{return new alteria.UpdateLevelToCityNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdatePowerToCityNtf", typeof(alteria.UpdatePowerToCityNtf), ()=>{return new alteria.UpdatePowerToCityNtf();});
        ProtoBuf.PType.RegisterType("alteria.ChangePlayerHeadReq", typeof(alteria.ChangePlayerHeadReq), ()=>{return new alteria.ChangePlayerHeadReq();});
        ProtoBuf.PType.RegisterType("alteria.ChangePlayerHeadAck", typeof(alteria.ChangePlayerHeadAck), ()=>{return new alteria.ChangePlayerHeadAck();});
        ProtoBuf.PType.RegisterType("alteria.UsePlayerHeadFrameReq", typeof(alteria.UsePlayerHeadFrameReq), ()=>{return new alteria.UsePlayerHeadFrameReq();});
        ProtoBuf.PType.RegisterType("alteria.UsePlayerHeadFrameAck", typeof(alteria.UsePlayerHeadFrameAck), ()=>{return new alteria.UsePlayerHeadFrameAck();});
        ProtoBuf.PType.RegisterType("alteria.UnlockHeadFrameNtf", typeof(alteria.UnlockHeadFrameNtf), ()=>{return new alteria.UnlockHeadFrameNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdatePvpKilledNumsNtf", typeof(alteria.UpdatePvpKilledNumsNtf), ()=>{return new alteria.UpdatePvpKilledNumsNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateSeaAreaNtf", typeof(alteria.UpdateSeaAreaNtf), ()=>{return new alteria.UpdateSeaAreaNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateOriginSeaAreaInfoNtf", typeof(alteria.UpdateOriginSeaAreaInfoNtf), ()=>{return new alteria.UpdateOriginSeaAreaInfoNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateHeadInfoNtf", typeof(alteria.UpdateHeadInfoNtf), ()=>{return new alteria.UpdateHeadInfoNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateBanNameNtf", typeof(alteria.UpdateBanNameNtf), ()=>{return new alteria.UpdateBanNameNtf();});
        ProtoBuf.PType.RegisterType("alteria.ChangeDisplayHeroReq", typeof(alteria.ChangeDisplayHeroReq), ()=>{return new alteria.ChangeDisplayHeroReq();});
        ProtoBuf.PType.RegisterType("alteria.ChangeDisplayHeroAck", typeof(alteria.ChangeDisplayHeroAck), ()=>{return new alteria.ChangeDisplayHeroAck();});
        ProtoBuf.PType.RegisterType("alteria.LoginDaysChangedNtf", typeof(alteria.LoginDaysChangedNtf), ()=>{return new alteria.LoginDaysChangedNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateSeaAreaOpenTimeNtf", typeof(alteria.UpdateSeaAreaOpenTimeNtf), ()=>{return new alteria.UpdateSeaAreaOpenTimeNtf();});
        ProtoBuf.PType.RegisterType("alteria.ChangeLangReq", typeof(alteria.ChangeLangReq), ()=>{return new alteria.ChangeLangReq();});
        ProtoBuf.PType.RegisterType("alteria.ChangeLangAck", typeof(alteria.ChangeLangAck), ()=>{return new alteria.ChangeLangAck();});
        ProtoBuf.PType.RegisterType("alteria.ReceiveBindRewardReq", typeof(alteria.ReceiveBindRewardReq), ()=>{return new alteria.ReceiveBindRewardReq();});
        ProtoBuf.PType.RegisterType("alteria.ReceiveBindRewardAck", typeof(alteria.ReceiveBindRewardAck), ()=>{return new alteria.ReceiveBindRewardAck();});
        ProtoBuf.PType.RegisterType("alteria.SetLogEnableNtf", typeof(alteria.SetLogEnableNtf), ()=>{return new alteria.SetLogEnableNtf();});
        ProtoBuf.PType.RegisterType("alteria.GameScoreReq", typeof(alteria.GameScoreReq), ()=>{return new alteria.GameScoreReq();});
        ProtoBuf.PType.RegisterType("alteria.GameScoreAck", typeof(alteria.GameScoreAck), ()=>{return new alteria.GameScoreAck();});
        ProtoBuf.PType.RegisterType("alteria.UpdateServerTimeNtf", typeof(alteria.UpdateServerTimeNtf), ()=>{return new alteria.UpdateServerTimeNtf();});
        // Every factory lambda creates a new object each time it is invoked, so callers of a
        // registered creator never share an instance made by it.
        ProtoBuf.PType.RegisterType("alteria.PopTipsNtf", typeof(alteria.PopTipsNtf), ()=>{return new alteria.PopTipsNtf();});
    }
}
