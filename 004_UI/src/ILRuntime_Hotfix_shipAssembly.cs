/*
 * Registers the ship assembly messages with ProtoBuf.PType after Unity loads the first scene.
 * There are six Req/Ack pairs, covering level and star upgrades, star rewards, and composing,
 * levelling and replacing assembly skills. No notification types appear in this file, only request
 * and acknowledgement pairs.
 */
using UnityEngine;

public class ILRuntime_Hotfix_shipAssembly
{
    /// <summary>
    /// Unity invokes this static hook itself. The body only forwards to Initialize, which keeps the
    /// registration list in one public method.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // Each pair is registered Req first, then Ack. The string literal repeats the typeof
        // argument's qualified name, so both must be edited together when a class is renamed.
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipAssemblyLevelReq", typeof(alteria.UpgradeShipAssemblyLevelReq), () => { return new alteria.UpgradeShipAssemblyLevelReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipAssemblyLevelAck", typeof(alteria.UpgradeShipAssemblyLevelAck), () => { return new alteria.UpgradeShipAssemblyLevelAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipAssemblyStarReq", typeof(alteria.UpgradeShipAssemblyStarReq), () => { return new alteria.UpgradeShipAssemblyStarReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipAssemblyStarAck", typeof(alteria.UpgradeShipAssemblyStarAck), () => { return new alteria.UpgradeShipAssemblyStarAck(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveShipAssemblyStarRewardReq", typeof(alteria.ReceiveShipAssemblyStarRewardReq), () => { return new alteria.ReceiveShipAssemblyStarRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveShipAssemblyStarRewardAck", typeof(alteria.ReceiveShipAssemblyStarRewardAck), () => { return new alteria.ReceiveShipAssemblyStarRewardAck(); });
        // The three skill pairs follow the star pairs. Adding a new assembly message means one
        // more RegisterType call of this same shape.
        ProtoBuf.PType.RegisterType("alteria.ComposeShipAssemblySkillReq", typeof(alteria.ComposeShipAssemblySkillReq), () => { return new alteria.ComposeShipAssemblySkillReq(); });
        ProtoBuf.PType.RegisterType("alteria.ComposeShipAssemblySkillAck", typeof(alteria.ComposeShipAssemblySkillAck), () => { return new alteria.ComposeShipAssemblySkillAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipAssemblySkillLevelReq", typeof(alteria.UpgradeShipAssemblySkillLevelReq), () => { return new alteria.UpgradeShipAssemblySkillLevelReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipAssemblySkillLevelAck", typeof(alteria.UpgradeShipAssemblySkillLevelAck), () => { return new alteria.UpgradeShipAssemblySkillLevelAck(); });
        ProtoBuf.PType.RegisterType("alteria.ReplaceShipAssemblySkillReq", typeof(alteria.ReplaceShipAssemblySkillReq), () => { return new alteria.ReplaceShipAssemblySkillReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReplaceShipAssemblySkillAck", typeof(alteria.ReplaceShipAssemblySkillAck), () => { return new alteria.ReplaceShipAssemblySkillAck(); });
    }

}
