
/// <summary>
/// Registers eleven message classes with ProtoBuf.PType before the first scene loads, through an
/// attribute-marked private hook that forwards to the public Initialize. Initialize makes one
/// RegisterType call per class, each giving the name string, the Type and a lambda that produces a
/// new instance.
/// </summary>
public class ILRuntime_Hotfix_building
{
    /// <summary>
    /// Unity invokes this once at startup before the first scene loads, so scene code can rely on
    /// these registrations already being done.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    /// <summary>
    /// Each name string repeats the namespace-qualified spelling used in its typeof, so the two
    /// must change together if a class is renamed.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.UnlockBuildingReq", typeof(alteria.UnlockBuildingReq), ()=>{return new alteria.UnlockBuildingReq();});
        ProtoBuf.PType.RegisterType("alteria.UnlockBuildingAck", typeof(alteria.UnlockBuildingAck), ()=>{return new alteria.UnlockBuildingAck();});
        ProtoBuf.PType.RegisterType("alteria.StartUpgradeBuildingReq", typeof(alteria.StartUpgradeBuildingReq), ()=>{return new alteria.StartUpgradeBuildingReq();});
        ProtoBuf.PType.RegisterType("alteria.StartUpgradeBuildingAck", typeof(alteria.StartUpgradeBuildingAck), ()=>{return new alteria.StartUpgradeBuildingAck();});
        ProtoBuf.PType.RegisterType("alteria.FinishUpgradeBuildingReq", typeof(alteria.FinishUpgradeBuildingReq), ()=>{return new alteria.FinishUpgradeBuildingReq();});
        ProtoBuf.PType.RegisterType("alteria.FinishUpgradeBuildingAck", typeof(alteria.FinishUpgradeBuildingAck), ()=>{return new alteria.FinishUpgradeBuildingAck();});
        // FinishUpgradeBuilding appears with three suffixes, Req, Ack and Ntf; each is a separate
        // class registered under its own name.
        ProtoBuf.PType.RegisterType("alteria.FinishUpgradeBuildingNtf", typeof(alteria.FinishUpgradeBuildingNtf), ()=>{return new alteria.FinishUpgradeBuildingNtf();});
        ProtoBuf.PType.RegisterType("alteria.BuildingSpeedUpTimeChangedNtf", typeof(alteria.BuildingSpeedUpTimeChangedNtf), ()=>{return new alteria.BuildingSpeedUpTimeChangedNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateBuildingDataNtf", typeof(alteria.UpdateBuildingDataNtf), ()=>{return new alteria.UpdateBuildingDataNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateBuildingHeroGiftNtf", typeof(alteria.UpdateBuildingHeroGiftNtf), ()=>{return new alteria.UpdateBuildingHeroGiftNtf();});
        ProtoBuf.PType.RegisterType("alteria.UpdateBuildingPackGiftNtf", typeof(alteria.UpdateBuildingPackGiftNtf), ()=>{return new alteria.UpdateBuildingPackGiftNtf();});
    }
}
