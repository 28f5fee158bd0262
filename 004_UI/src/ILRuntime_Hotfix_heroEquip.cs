/*
 * Adds the hero equipment messages to PType when the game starts, keeping nothing in the class
 * itself. Unity calls the private hook after the first scene has loaded, the hook forwards to the
 * public Initialize, and that method makes one RegisterType call per message.
 */
using ProtoBuf;
/// <summary>
/// Registers the hero equipment message types with PType under their full "alteria." names, in the
/// same way as the hero set.
/// </summary>
public class ILRuntime_Hotfix_heroEquip
{
    /// <summary>
    /// Unity finds and runs this method after the first scene has loaded, so no other code has to
    /// call it.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }
    
    /// <summary>
    /// Registers one Ntf entry and then six Req and Ack pairs, thirteen calls in all. In each call
    /// the string, the typeof and the new expression must name the same type.
    /// </summary>
    public static void Initialize()
    {
        // The plural "Equips" appears in both the string and the type and must stay identical in
        // both for a lookup by name to find this entry.
        PType.RegisterType("alteria.AddHeroEquipsNtf", typeof(alteria.AddHeroEquipsNtf), delegate () { return new alteria.AddHeroEquipsNtf(); });
        PType.RegisterType("alteria.SetHeroEquipUnlockReq", typeof(alteria.SetHeroEquipUnlockReq), delegate () { return new alteria.SetHeroEquipUnlockReq(); });
        PType.RegisterType("alteria.SetHeroEquipUnlockAck", typeof(alteria.SetHeroEquipUnlockAck), delegate () { return new alteria.SetHeroEquipUnlockAck(); });
        PType.RegisterType("alteria.UpgradeHeroEquipReq", typeof(alteria.UpgradeHeroEquipReq), delegate () { return new alteria.UpgradeHeroEquipReq(); });
        PType.RegisterType("alteria.UpgradeHeroEquipAck", typeof(alteria.UpgradeHeroEquipAck), delegate () { return new alteria.UpgradeHeroEquipAck(); });
        PType.RegisterType("alteria.DecomposeHeroEquipReq", typeof(alteria.DecomposeHeroEquipReq), delegate () { return new alteria.DecomposeHeroEquipReq(); });
        PType.RegisterType("alteria.DecomposeHeroEquipAck", typeof(alteria.DecomposeHeroEquipAck), delegate () { return new alteria.DecomposeHeroEquipAck(); });
        // PutOn and TakeOff are two separate pairs of types, and each needs its own two lines.
        PType.RegisterType("alteria.PutOnHeroEquipReq", typeof(alteria.PutOnHeroEquipReq), delegate () { return new alteria.PutOnHeroEquipReq(); });
        PType.RegisterType("alteria.PutOnHeroEquipAck", typeof(alteria.PutOnHeroEquipAck), delegate () { return new alteria.PutOnHeroEquipAck(); });
        PType.RegisterType("alteria.TakeOffHeroEquipReq", typeof(alteria.TakeOffHeroEquipReq), delegate () { return new alteria.TakeOffHeroEquipReq(); });
        PType.RegisterType("alteria.TakeOffHeroEquipAck", typeof(alteria.TakeOffHeroEquipAck), delegate () { return new alteria.TakeOffHeroEquipAck(); });
        PType.RegisterType("alteria.HeroEquipEnchantLevelUpReq", typeof(alteria.HeroEquipEnchantLevelUpReq), delegate () { return new alteria.HeroEquipEnchantLevelUpReq(); });
        PType.RegisterType("alteria.HeroEquipEnchantLevelUpAck", typeof(alteria.HeroEquipEnchantLevelUpAck), delegate () { return new alteria.HeroEquipEnchantLevelUpAck(); });

    }
}
