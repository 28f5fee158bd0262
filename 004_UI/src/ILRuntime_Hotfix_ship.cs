/*
 * At startup, Unity's after-scene-load hook hands ProtoBuf.PType the ship message types. These are
 * Req/Ack pairs for renaming, upgrading, changing the skin and move skin, and speeding up a part.
 * There are also notifications for ship details, skin and hero slot unlocks, and map ship info.
 * Each registration gives a name, a type and a factory.
 */
using UnityEngine;

public class ILRuntime_Hotfix_ship
{
    /// <summary>
    /// The attribute makes Unity call this method with no reference from game code, which is why
    /// nothing in this class calls it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ShipChangeNameReq", typeof(alteria.ShipChangeNameReq), () => { return new alteria.ShipChangeNameReq(); });
        ProtoBuf.PType.RegisterType("alteria.ShipChangeNameAck", typeof(alteria.ShipChangeNameAck), () => { return new alteria.ShipChangeNameAck(); });
        ProtoBuf.PType.RegisterType("alteria.ShipUpgradeReq", typeof(alteria.ShipUpgradeReq), () => { return new alteria.ShipUpgradeReq(); });
        ProtoBuf.PType.RegisterType("alteria.ShipUpgradeAck", typeof(alteria.ShipUpgradeAck), () => { return new alteria.ShipUpgradeAck(); });
        ProtoBuf.PType.RegisterType("alteria.ShipChangeSkinReq", typeof(alteria.ShipChangeSkinReq), () => { return new alteria.ShipChangeSkinReq(); });
        ProtoBuf.PType.RegisterType("alteria.ShipChangeSkinAck", typeof(alteria.ShipChangeSkinAck), () => { return new alteria.ShipChangeSkinAck(); });
        ProtoBuf.PType.RegisterType("alteria.ShipChangeMoveSkinReq", typeof(alteria.ShipChangeMoveSkinReq), () => { return new alteria.ShipChangeMoveSkinReq(); });
        ProtoBuf.PType.RegisterType("alteria.ShipChangeMoveSkinAck", typeof(alteria.ShipChangeMoveSkinAck), () => { return new alteria.ShipChangeMoveSkinAck(); });
        // Four notifications are registered between the pairs, and unlike the Req/Ack entries they
        // have no counterpart in this list.
        ProtoBuf.PType.RegisterType("alteria.ShipDetailInfoNtf", typeof(alteria.ShipDetailInfoNtf), () => { return new alteria.ShipDetailInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ShipSkinUnlockNtf", typeof(alteria.ShipSkinUnlockNtf), () => { return new alteria.ShipSkinUnlockNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMapShipInfoNtf", typeof(alteria.UpdateMapShipInfoNtf), () => { return new alteria.UpdateMapShipInfoNtf(); });
        // Like every entry here, the lambda returns a new, default-constructed object each time it
        // is invoked.
        ProtoBuf.PType.RegisterType("alteria.ShipPartSpeedUpReq", typeof(alteria.ShipPartSpeedUpReq), () => { return new alteria.ShipPartSpeedUpReq(); });
        ProtoBuf.PType.RegisterType("alteria.ShipPartSpeedUpAck", typeof(alteria.ShipPartSpeedUpAck), () => { return new alteria.ShipPartSpeedUpAck(); });
        ProtoBuf.PType.RegisterType("alteria.ShipHeroSlotUnlockNtf", typeof(alteria.ShipHeroSlotUnlockNtf), () => { return new alteria.ShipHeroSlotUnlockNtf(); });
    }

}
