/*
 * Registers the hero sticker messages with PType, through a private hook that Unity runs after the
 * first scene has loaded and that calls the public Initialize.
 */
using ProtoBuf;
/// <summary>
/// Holds no fields; its only effect is the registrations made in Initialize.
/// </summary>
public class ILRuntime_Hotfix_heroSticker
{
    /// <summary>
    /// Unity runs this method by itself after the first scene has loaded.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }
    
    /// <summary>
    /// Each string must match the message's full "alteria." name, and each Req keeps its matching Ack
    /// next to it.
    /// </summary>
    public static void Initialize()
    {
        // The string, typeof and constructor must all name the same type, or the name would map to
        // one type while the factory builds another.
        PType.RegisterType("alteria.UpdateStickerBoardInfosReq", typeof(alteria.UpdateStickerBoardInfosReq), delegate () { return new alteria.UpdateStickerBoardInfosReq(); });
        PType.RegisterType("alteria.UpdateStickerBoardInfosAck", typeof(alteria.UpdateStickerBoardInfosAck), delegate () { return new alteria.UpdateStickerBoardInfosAck(); });
        PType.RegisterType("alteria.UnlockHeroStickerReq", typeof(alteria.UnlockHeroStickerReq), delegate () { return new alteria.UnlockHeroStickerReq(); });
        PType.RegisterType("alteria.UnlockHeroStickerAck", typeof(alteria.UnlockHeroStickerAck), delegate () { return new alteria.UnlockHeroStickerAck(); });
        // This is the final pair, and the method has no Ntf entry among its six calls.
        PType.RegisterType("alteria.ReceiveHeroStickerPointRewardReq", typeof(alteria.ReceiveHeroStickerPointRewardReq), delegate () { return new alteria.ReceiveHeroStickerPointRewardReq(); });
        PType.RegisterType("alteria.ReceiveHeroStickerPointRewardAck", typeof(alteria.ReceiveHeroStickerPointRewardAck), delegate () { return new alteria.ReceiveHeroStickerPointRewardAck(); });

    }
}
