/*
 * Registers the nineteen fishing messages with PType, each with its full-name string, its alteria
 * type and a factory that returns a new empty instance. Unity calls the private hook after the
 * first scene loads, and the hook only forwards to Initialize. The public Initialize runs the same
 * list for any caller that invokes it. Entries are grouped by feature, mostly as a request
 * followed by its acknowledgement.
 */
using ProtoBuf;
using alteria;
public class ILRuntime_Hotfix_fishing
{
    /// <summary>
    /// AfterSceneLoad means Unity calls this without an instance, once the first scene has loaded.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }
    public static void Initialize()
    {
        // The hangup reward is covered twice, by a pull pair and a get pair, four entries in all.
        PType.RegisterType("alteria.PullHangupRewardReq", typeof(alteria.PullHangupRewardReq), () => { return new alteria.PullHangupRewardReq(); });
        PType.RegisterType("alteria.PullHangupRewardAck", typeof(alteria.PullHangupRewardAck), () => { return new alteria.PullHangupRewardAck(); });
        PType.RegisterType("alteria.GetHangupRewardReq", typeof(alteria.GetHangupRewardReq), () => { return new alteria.GetHangupRewardReq(); });
        PType.RegisterType("alteria.GetHangupRewardAck", typeof(alteria.GetHangupRewardAck), () => { return new alteria.GetHangupRewardAck(); });
        // Level completion has three entries: the request and acknowledgement pair, then
        // CompleteLevelNtf, which has no paired request.
        PType.RegisterType("alteria.CompleteLevelReq", typeof(alteria.CompleteLevelReq), () => { return new alteria.CompleteLevelReq(); });
        PType.RegisterType("alteria.CompleteLevelAck", typeof(alteria.CompleteLevelAck), () => { return new alteria.CompleteLevelAck(); });
        PType.RegisterType("alteria.CompleteLevelNtf", typeof(alteria.CompleteLevelNtf), () => { return new alteria.CompleteLevelNtf(); });
        // Weapon entries come in three pairs: upgrade, set hero and unset hero, each a request
        // then its acknowledgement.
        PType.RegisterType("alteria.UpgradeWeaponReq", typeof(alteria.UpgradeWeaponReq), () => { return new alteria.UpgradeWeaponReq(); });
        PType.RegisterType("alteria.UpgradeWeaponAck", typeof(alteria.UpgradeWeaponAck), () => { return new alteria.UpgradeWeaponAck(); });
        PType.RegisterType("alteria.SetWeaponHeroReq", typeof(alteria.SetWeaponHeroReq), () => { return new alteria.SetWeaponHeroReq(); });
        PType.RegisterType("alteria.SetWeaponHeroAck", typeof(alteria.SetWeaponHeroAck), () => { return new alteria.SetWeaponHeroAck(); });
        PType.RegisterType("alteria.UnSetWeaponHeroReq", typeof(alteria.UnSetWeaponHeroReq), () => { return new alteria.UnSetWeaponHeroReq(); });
        PType.RegisterType("alteria.UnSetWeaponHeroAck", typeof(alteria.UnSetWeaponHeroAck), () => { return new alteria.UnSetWeaponHeroAck(); });
        // The reward claims are registered as three pairs: single goal, hero, and all goals. The
        // all-goals pair closes the list.
        PType.RegisterType("alteria.GetGoalRewardReq", typeof(alteria.GetGoalRewardReq), () => { return new alteria.GetGoalRewardReq(); });
        PType.RegisterType("alteria.GetGoalRewardAck", typeof(alteria.GetGoalRewardAck), () => { return new alteria.GetGoalRewardAck(); });
        PType.RegisterType("alteria.GetHeroRewardReq", typeof(alteria.GetHeroRewardReq), () => { return new alteria.GetHeroRewardReq(); });
        PType.RegisterType("alteria.GetHeroRewardAck", typeof(alteria.GetHeroRewardAck), () => { return new alteria.GetHeroRewardAck(); });
        PType.RegisterType("alteria.GetAllGoalRewardReq", typeof(alteria.GetAllGoalRewardReq), () => { return new alteria.GetAllGoalRewardReq(); });
        PType.RegisterType("alteria.GetAllGoalRewardAck", typeof(alteria.GetAllGoalRewardAck), () => { return new alteria.GetAllGoalRewardAck(); });
    }
}
