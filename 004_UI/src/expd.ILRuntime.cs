/*
 * Registers the expd and Kvk wonder messages with PType: forty-two entries, each pairing a
 * full-name string with its alteria type and a factory for empty instances. Unity starts the work
 * through the private scene-load hook, which only forwards to the public Initialize, so both
 * routes register the same set. The entries are grouped by feature. Most groups are a request
 * followed by its acknowledgement, and notifications are placed near the feature they report on.
 * Each name string must match its type's full name, "alteria." prefix included.
 */
using ProtoBuf;
using alteria;
public class ILRuntime_Hotfix_expd
{
    /// <summary>
    /// AfterSceneLoad has Unity invoke this static method once the first scene has loaded. Anything
    /// that needs these types by name during that first load runs before they exist in the
    /// registry.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Forwarding keeps a single list of registrations, so the automatic call and any direct
        // call stay in step.
        Initialize();
    }
    /// <summary>
    /// Public so a caller can register these types at a chosen time instead of waiting for the
    /// scene-load hook. It takes no arguments and returns nothing.
    /// </summary>
    public static void Initialize()
    {
        // Requests and their acknowledgements are registered as adjacent pairs, such as
        // PlayerOpenExpdMapReq just before PlayerOpenExpdMapAck. Names ending in Ntf, such as
        // PlayerKickOutExpdMapNtf, have no partner.
        PType.RegisterType("alteria.PlayerOpenExpdMapReq", typeof(alteria.PlayerOpenExpdMapReq), () => { return new alteria.PlayerOpenExpdMapReq(); });
        PType.RegisterType("alteria.PlayerOpenExpdMapAck", typeof(alteria.PlayerOpenExpdMapAck), () => { return new alteria.PlayerOpenExpdMapAck(); });
        PType.RegisterType("alteria.PlayerCloseExpdMapReq", typeof(alteria.PlayerCloseExpdMapReq), () => { return new alteria.PlayerCloseExpdMapReq(); });
        PType.RegisterType("alteria.PlayerCloseExpdMapAck", typeof(alteria.PlayerCloseExpdMapAck), () => { return new alteria.PlayerCloseExpdMapAck(); });
        PType.RegisterType("alteria.PlayerKickOutExpdMapNtf", typeof(alteria.PlayerKickOutExpdMapNtf), () => { return new alteria.PlayerKickOutExpdMapNtf(); });
        PType.RegisterType("alteria.CreateExpdUnionBaseNtf", typeof(alteria.CreateExpdUnionBaseNtf), () => { return new alteria.CreateExpdUnionBaseNtf(); });
        PType.RegisterType("alteria.TeleportExpdUnionBaseReq", typeof(alteria.TeleportExpdUnionBaseReq), () => { return new alteria.TeleportExpdUnionBaseReq(); });
        PType.RegisterType("alteria.TeleportExpdUnionBaseAck", typeof(alteria.TeleportExpdUnionBaseAck), () => { return new alteria.TeleportExpdUnionBaseAck(); });
        // The tile actions, donating influence, abandoning and recommending, each add a request
        // and acknowledgement pair. ExpdTileRecommendStateChangedNtf follows as a separate
        // notification.
        PType.RegisterType("alteria.DonateExpdTileInfluenceReq", typeof(alteria.DonateExpdTileInfluenceReq), () => { return new alteria.DonateExpdTileInfluenceReq(); });
        PType.RegisterType("alteria.DonateExpdTileInfluenceAck", typeof(alteria.DonateExpdTileInfluenceAck), () => { return new alteria.DonateExpdTileInfluenceAck(); });
        PType.RegisterType("alteria.AbandonExpdTileReq", typeof(alteria.AbandonExpdTileReq), () => { return new alteria.AbandonExpdTileReq(); });
        PType.RegisterType("alteria.AbandonExpdTileAck", typeof(alteria.AbandonExpdTileAck), () => { return new alteria.AbandonExpdTileAck(); });
        PType.RegisterType("alteria.RecommendExpdTileReq", typeof(alteria.RecommendExpdTileReq), () => { return new alteria.RecommendExpdTileReq(); });
        PType.RegisterType("alteria.RecommendExpdTileAck", typeof(alteria.RecommendExpdTileAck), () => { return new alteria.RecommendExpdTileAck(); });
        PType.RegisterType("alteria.ExpdTileRecommendStateChangedNtf", typeof(alteria.ExpdTileRecommendStateChangedNtf), () => { return new alteria.ExpdTileRecommendStateChangedNtf(); });
        PType.RegisterType("alteria.ExpdPlayerDailyRewardChangedNtf", typeof(alteria.ExpdPlayerDailyRewardChangedNtf), () => { return new alteria.ExpdPlayerDailyRewardChangedNtf(); });
        PType.RegisterType("alteria.ClaimExpdDailyRewardReq", typeof(alteria.ClaimExpdDailyRewardReq), () => { return new alteria.ClaimExpdDailyRewardReq(); });
        PType.RegisterType("alteria.ClaimExpdDailyRewardAck", typeof(alteria.ClaimExpdDailyRewardAck), () => { return new alteria.ClaimExpdDailyRewardAck(); });
        // These three notifications have no request types, so they can only be created by name,
        // never paired with a request.
        PType.RegisterType("alteria.ExpdTileInfoChangedNtf", typeof(alteria.ExpdTileInfoChangedNtf), () => { return new alteria.ExpdTileInfoChangedNtf(); });
        PType.RegisterType("alteria.ExpdTileUnitInfoChangeNtf", typeof(alteria.ExpdTileUnitInfoChangeNtf), () => { return new alteria.ExpdTileUnitInfoChangeNtf(); });
        PType.RegisterType("alteria.ExpdUnionBasePartInfoChangedNtf", typeof(alteria.ExpdUnionBasePartInfoChangedNtf), () => { return new alteria.ExpdUnionBasePartInfoChangedNtf(); });
        // The mist unlock group registers three types: a request, its acknowledgement, and a
        // separate notification with the same stem, UnlockExpdTileMistNtf.
        PType.RegisterType("alteria.UnlockExpdTileMistReq", typeof(alteria.UnlockExpdTileMistReq), () => { return new alteria.UnlockExpdTileMistReq(); });
        PType.RegisterType("alteria.UnlockExpdTileMistAck", typeof(alteria.UnlockExpdTileMistAck), () => { return new alteria.UnlockExpdTileMistAck(); });
        PType.RegisterType("alteria.UnlockExpdTileMistNtf", typeof(alteria.UnlockExpdTileMistNtf), () => { return new alteria.UnlockExpdTileMistNtf(); });
        // The Tp entries cover create, remove and ResetCreateExpdTpCd. Each is registered as a
        // request and acknowledgement pair.
        PType.RegisterType("alteria.CreateExpdTpReq", typeof(alteria.CreateExpdTpReq), () => { return new alteria.CreateExpdTpReq(); });
        PType.RegisterType("alteria.CreateExpdTpAck", typeof(alteria.CreateExpdTpAck), () => { return new alteria.CreateExpdTpAck(); });
        PType.RegisterType("alteria.RemoveExpdTpReq", typeof(alteria.RemoveExpdTpReq), () => { return new alteria.RemoveExpdTpReq(); });
        PType.RegisterType("alteria.RemoveExpdTpAck", typeof(alteria.RemoveExpdTpAck), () => { return new alteria.RemoveExpdTpAck(); });
        PType.RegisterType("alteria.ResetCreateExpdTpCdReq", typeof(alteria.ResetCreateExpdTpCdReq), () => { return new alteria.ResetCreateExpdTpCdReq(); });
        PType.RegisterType("alteria.ResetCreateExpdTpCdAck", typeof(alteria.ResetCreateExpdTpCdAck), () => { return new alteria.ResetCreateExpdTpCdAck(); });
        PType.RegisterType("alteria.UpdateExpdMonsterTroopInfoNtf", typeof(alteria.UpdateExpdMonsterTroopInfoNtf), () => { return new alteria.UpdateExpdMonsterTroopInfoNtf(); });
        PType.RegisterType("alteria.FindExpdMonsterUnitReq", typeof(alteria.FindExpdMonsterUnitReq), () => { return new alteria.FindExpdMonsterUnitReq(); });
        PType.RegisterType("alteria.FindExpdMonsterUnitAck", typeof(alteria.FindExpdMonsterUnitAck), () => { return new alteria.FindExpdMonsterUnitAck(); });
        PType.RegisterType("alteria.GoToExpdByUnitIDReq", typeof(alteria.GoToExpdByUnitIDReq), () => { return new alteria.GoToExpdByUnitIDReq(); });
        PType.RegisterType("alteria.GoToExpdByUnitIDAck", typeof(alteria.GoToExpdByUnitIDAck), () => { return new alteria.GoToExpdByUnitIDAck(); });
        // The Kvk wonder entries end the list: one pull request and acknowledgement pair, then
        // five notifications with no matching request.
        PType.RegisterType("alteria.PullKvkWonderBattleInfoReq", typeof(alteria.PullKvkWonderBattleInfoReq), () => { return new alteria.PullKvkWonderBattleInfoReq(); });
        PType.RegisterType("alteria.PullKvkWonderBattleInfoAck", typeof(alteria.PullKvkWonderBattleInfoAck), () => { return new alteria.PullKvkWonderBattleInfoAck(); });
        // Both the batch notification and the single update notification are registered, so either
        // form can be built from its name.
        PType.RegisterType("alteria.BatchUpdateKvkWonderBattleInfosNtf", typeof(alteria.BatchUpdateKvkWonderBattleInfosNtf), () => { return new alteria.BatchUpdateKvkWonderBattleInfosNtf(); });
        PType.RegisterType("alteria.UpdateKvkWonderBattleInfoNtf", typeof(alteria.UpdateKvkWonderBattleInfoNtf), () => { return new alteria.UpdateKvkWonderBattleInfoNtf(); });
        PType.RegisterType("alteria.UpdateKvkWonderVoteUnionIDsNtf", typeof(alteria.UpdateKvkWonderVoteUnionIDsNtf), () => { return new alteria.UpdateKvkWonderVoteUnionIDsNtf(); });
        PType.RegisterType("alteria.LoseKvkWonderNtf", typeof(alteria.LoseKvkWonderNtf), () => { return new alteria.LoseKvkWonderNtf(); });
        PType.RegisterType("alteria.OccupyKvkWonderNtf", typeof(alteria.OccupyKvkWonderNtf), () => { return new alteria.OccupyKvkWonderNtf(); });
    }
}
