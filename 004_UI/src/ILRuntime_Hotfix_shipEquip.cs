/*
 * Registers the ship equipment messages with ProtoBuf.PType once Unity has loaded the first scene.
 * The list opens with a notification for added equipment. Req/Ack pairs follow for the unlock
 * setting, the IsNew flag, repair, upgrade, compose, decompose, putting on and taking off, and
 * material composition in single and OneKey form. A collection reward pair ends the list, and two
 * durability notifications sit after repair.
 */
using UnityEngine;

public class ILRuntime_Hotfix_shipEquip
{
    /// <summary>
    /// Unity calls this private static method on its own after the first scene loads, so
    /// registration needs no explicit call from game code.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        // Notifications such as this one have no Req/Ack partner in the list and are registered on
        // their own.
        ProtoBuf.PType.RegisterType("alteria.AddShipEquipsNtf", typeof(alteria.AddShipEquipsNtf), () => { return new alteria.AddShipEquipsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.SetShipEquipUnlockReq", typeof(alteria.SetShipEquipUnlockReq), () => { return new alteria.SetShipEquipUnlockReq(); });
        ProtoBuf.PType.RegisterType("alteria.SetShipEquipUnlockAck", typeof(alteria.SetShipEquipUnlockAck), () => { return new alteria.SetShipEquipUnlockAck(); });
        ProtoBuf.PType.RegisterType("alteria.ChangeShipEquipIsNewReq", typeof(alteria.ChangeShipEquipIsNewReq), () => { return new alteria.ChangeShipEquipIsNewReq(); });
        ProtoBuf.PType.RegisterType("alteria.ChangeShipEquipIsNewAck", typeof(alteria.ChangeShipEquipIsNewAck), () => { return new alteria.ChangeShipEquipIsNewAck(); });
        ProtoBuf.PType.RegisterType("alteria.RepairShipEquipReq", typeof(alteria.RepairShipEquipReq), () => { return new alteria.RepairShipEquipReq(); });
        ProtoBuf.PType.RegisterType("alteria.RepairShipEquipAck", typeof(alteria.RepairShipEquipAck), () => { return new alteria.RepairShipEquipAck(); });
        // Durability has two notifications, one for a single update and a Batch variant. The two
        // types are registered separately, each with its own factory.
        ProtoBuf.PType.RegisterType("alteria.UpdateShipEquipDurabilityNtf", typeof(alteria.UpdateShipEquipDurabilityNtf), () => { return new alteria.UpdateShipEquipDurabilityNtf(); });
        ProtoBuf.PType.RegisterType("alteria.BatchUpdateShipEquipDurabilityNtf", typeof(alteria.BatchUpdateShipEquipDurabilityNtf), () => { return new alteria.BatchUpdateShipEquipDurabilityNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipEquipReq", typeof(alteria.UpgradeShipEquipReq), () => { return new alteria.UpgradeShipEquipReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpgradeShipEquipAck", typeof(alteria.UpgradeShipEquipAck), () => { return new alteria.UpgradeShipEquipAck(); });
        ProtoBuf.PType.RegisterType("alteria.ComposeShipEquipReq", typeof(alteria.ComposeShipEquipReq), () => { return new alteria.ComposeShipEquipReq(); });
        ProtoBuf.PType.RegisterType("alteria.ComposeShipEquipAck", typeof(alteria.ComposeShipEquipAck), () => { return new alteria.ComposeShipEquipAck(); });
        ProtoBuf.PType.RegisterType("alteria.DecomposeShipEquipReq", typeof(alteria.DecomposeShipEquipReq), () => { return new alteria.DecomposeShipEquipReq(); });
        ProtoBuf.PType.RegisterType("alteria.DecomposeShipEquipAck", typeof(alteria.DecomposeShipEquipAck), () => { return new alteria.DecomposeShipEquipAck(); });
        // PutOn and TakeOff are separate pairs with their own types. Each call is independent, so
        // the order of these lines does not link them.
        ProtoBuf.PType.RegisterType("alteria.PutOnShipEquipReq", typeof(alteria.PutOnShipEquipReq), () => { return new alteria.PutOnShipEquipReq(); });
        ProtoBuf.PType.RegisterType("alteria.PutOnShipEquipAck", typeof(alteria.PutOnShipEquipAck), () => { return new alteria.PutOnShipEquipAck(); });
        ProtoBuf.PType.RegisterType("alteria.TakeOffShipEquipReq", typeof(alteria.TakeOffShipEquipReq), () => { return new alteria.TakeOffShipEquipReq(); });
        ProtoBuf.PType.RegisterType("alteria.TakeOffShipEquipAck", typeof(alteria.TakeOffShipEquipAck), () => { return new alteria.TakeOffShipEquipAck(); });
        ProtoBuf.PType.RegisterType("alteria.ComposeEquipMaterialReq", typeof(alteria.ComposeEquipMaterialReq), () => { return new alteria.ComposeEquipMaterialReq(); });
        ProtoBuf.PType.RegisterType("alteria.ComposeEquipMaterialAck", typeof(alteria.ComposeEquipMaterialAck), () => { return new alteria.ComposeEquipMaterialAck(); });
        // The OneKey variant of material composition is a distinct message type with its own
        // factory, registered next to the single compose pair.
        ProtoBuf.PType.RegisterType("alteria.OneKeyComposeEquipMaterialReq", typeof(alteria.OneKeyComposeEquipMaterialReq), () => { return new alteria.OneKeyComposeEquipMaterialReq(); });
        ProtoBuf.PType.RegisterType("alteria.OneKeyComposeEquipMaterialAck", typeof(alteria.OneKeyComposeEquipMaterialAck), () => { return new alteria.OneKeyComposeEquipMaterialAck(); });
        // The list ends with the collection reward pair. Appending a message means adding one call
        // of the same three-argument form here.
        ProtoBuf.PType.RegisterType("alteria.ReceiveShipEquipCollectReq", typeof(alteria.ReceiveShipEquipCollectReq), () => { return new alteria.ReceiveShipEquipCollectReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveShipEquipCollectAck", typeof(alteria.ReceiveShipEquipCollectAck), () => { return new alteria.ReceiveShipEquipCollectAck(); });
    }

}
