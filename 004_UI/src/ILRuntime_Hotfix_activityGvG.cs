/*
 * Registers thirty-three alteria message types with PType, each as a key string, a Type and a
 * factory that builds a new instance. Unity calls the private hook before the first scene loads,
 * and the hook calls Initialize, which performs the registrations one after another in source
 * order. Twenty-four names form twelve Req and Ack pairs listed back to back, and nine Ntf names
 * stand alone. The class keeps no state of its own, so the registry is the only place the result
 * lives.
 */
using alteria;
using ProtoBuf;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using UnityEngine;


/// <summary>
/// Has no fields, constructors or instance members; every effect is a static RegisterType call.
/// </summary>
public class ILRuntime_Hotfix_activityGvG
{
    /// <summary>
    /// Unity discovers this method through the attribute even though it is private, and runs it at
    /// startup after assemblies load and before the first scene's Awake callbacks. The method takes
    /// no parameters, as the attribute requires. Any scene script can therefore count on all
    /// thirty-three names being registered by the time it starts.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Keeping the list in the public Initialize lets code outside Unity's startup path trigger
        // the same registration. A call made after the automatic one repeats all thirty-three
        // registrations with identical keys, and how those duplicates are handled is up to PType.
        Initialize();
    }

    /// <summary>
    /// Every key follows one pattern: nameof(alteria) supplies the bare namespace name and nameof
    /// of the type supplies its simple name. So PullGvGOperationLogsAck is registered as
    /// "alteria.PullGvGOperationLogsAck". Since nameof is resolved at compile time, a rename
    /// changes the key along with the type, and a lookup by the old string would no longer match.
    /// The comment above each call only restates the key; the interpolated string is what counts.
    /// The factories capture no variables and build a new object each time. Adding a message means
    /// adding one more line in the same shape.
    /// </summary>
    public static void Initialize()
    {
        // alteria.GvGActivityPlayerSignReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(GvGActivityPlayerSignReq)}", typeof(GvGActivityPlayerSignReq), () => new GvGActivityPlayerSignReq());
        // alteria.GvGActivityPlayerSignAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(GvGActivityPlayerSignAck)}", typeof(GvGActivityPlayerSignAck), () => new GvGActivityPlayerSignAck());
        // alteria.PullGvGActivityDetailInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityDetailInfoReq)}", typeof(PullGvGActivityDetailInfoReq), () => new PullGvGActivityDetailInfoReq());
        // alteria.PullGvGActivityDetailInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityDetailInfoAck)}", typeof(PullGvGActivityDetailInfoAck), () => new PullGvGActivityDetailInfoAck());
        // alteria.PullGvGActivityDeployInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityDeployInfoReq)}", typeof(PullGvGActivityDeployInfoReq), () => new PullGvGActivityDeployInfoReq());
        // alteria.PullGvGActivityDeployInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityDeployInfoAck)}", typeof(PullGvGActivityDeployInfoAck), () => new PullGvGActivityDeployInfoAck());
        // alteria.PullGvGActivityScheduleInfosReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityScheduleInfosReq)}", typeof(PullGvGActivityScheduleInfosReq), () => new PullGvGActivityScheduleInfosReq());
        // alteria.PullGvGActivityScheduleInfosAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityScheduleInfosAck)}", typeof(PullGvGActivityScheduleInfosAck), () => new PullGvGActivityScheduleInfosAck());
        // alteria.NotifyGvGActivityUnionBattleResultNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(NotifyGvGActivityUnionBattleResultNtf)}", typeof(NotifyGvGActivityUnionBattleResultNtf), () => new NotifyGvGActivityUnionBattleResultNtf());
        // alteria.BatchAdjustGvGTroopsDirReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(BatchAdjustGvGTroopsDirReq)}", typeof(BatchAdjustGvGTroopsDirReq), () => new BatchAdjustGvGTroopsDirReq());
        // alteria.BatchAdjustGvGTroopsDirAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(BatchAdjustGvGTroopsDirAck)}", typeof(BatchAdjustGvGTroopsDirAck), () => new BatchAdjustGvGTroopsDirAck());
        // alteria.GvGFlagshipLotteryReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(GvGFlagshipLotteryReq)}", typeof(GvGFlagshipLotteryReq), () => new GvGFlagshipLotteryReq());
        // alteria.GvGFlagshipLotteryAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(GvGFlagshipLotteryAck)}", typeof(GvGFlagshipLotteryAck), () => new GvGFlagshipLotteryAck());
        // alteria.AdjustGvGFlagshipDirReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(AdjustGvGFlagshipDirReq)}", typeof(AdjustGvGFlagshipDirReq), () => new AdjustGvGFlagshipDirReq());
        // alteria.AdjustGvGFlagshipDirAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(AdjustGvGFlagshipDirAck)}", typeof(AdjustGvGFlagshipDirAck), () => new AdjustGvGFlagshipDirAck());
        // alteria.PullGvGFlagshipInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGFlagshipInfoReq)}", typeof(PullGvGFlagshipInfoReq), () => new PullGvGFlagshipInfoReq());
        // alteria.PullGvGFlagshipInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGFlagshipInfoAck)}", typeof(PullGvGFlagshipInfoAck), () => new PullGvGFlagshipInfoAck());
        // alteria.PullGvGActivityUnionSignInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityUnionSignInfoReq)}", typeof(PullGvGActivityUnionSignInfoReq), () => new PullGvGActivityUnionSignInfoReq());
        // alteria.PullGvGActivityUnionSignInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGActivityUnionSignInfoAck)}", typeof(PullGvGActivityUnionSignInfoAck), () => new PullGvGActivityUnionSignInfoAck());
        // alteria.InvitePlayerJoinGvGReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(InvitePlayerJoinGvGReq)}", typeof(InvitePlayerJoinGvGReq), () => new InvitePlayerJoinGvGReq());
        // alteria.InvitePlayerJoinGvGAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(InvitePlayerJoinGvGAck)}", typeof(InvitePlayerJoinGvGAck), () => new InvitePlayerJoinGvGAck());
        // alteria.UpdateGvGMatchUnionIdsNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateGvGMatchUnionIdsNtf)}", typeof(UpdateGvGMatchUnionIdsNtf), () => new UpdateGvGMatchUnionIdsNtf());
        // alteria.NotifyClientUpdateGvGInfoNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(NotifyClientUpdateGvGInfoNtf)}", typeof(NotifyClientUpdateGvGInfoNtf), () => new NotifyClientUpdateGvGInfoNtf());
        // alteria.PullGvGOperationLogsReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGOperationLogsReq)}", typeof(PullGvGOperationLogsReq), () => new PullGvGOperationLogsReq());
        // alteria.PullGvGOperationLogsAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGOperationLogsAck)}", typeof(PullGvGOperationLogsAck), () => new PullGvGOperationLogsAck());
        // alteria.SendGvGPlayerBattleRewardNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(SendGvGPlayerBattleRewardNtf)}", typeof(SendGvGPlayerBattleRewardNtf), () => new SendGvGPlayerBattleRewardNtf());
        // alteria.SendGvGRoadWinNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(SendGvGRoadWinNtf)}", typeof(SendGvGRoadWinNtf), () => new SendGvGRoadWinNtf());
        // alteria.UpdateGvGRankNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateGvGRankNtf)}", typeof(UpdateGvGRankNtf), () => new UpdateGvGRankNtf());
        // alteria.AddGvGStarContNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(AddGvGStarContNtf)}", typeof(AddGvGStarContNtf), () => new AddGvGStarContNtf());
        // alteria.PullGvGAccessUnionIDsReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGAccessUnionIDsReq)}", typeof(PullGvGAccessUnionIDsReq), () => new PullGvGAccessUnionIDsReq());
        // alteria.PullGvGAccessUnionIDsAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullGvGAccessUnionIDsAck)}", typeof(PullGvGAccessUnionIDsAck), () => new PullGvGAccessUnionIDsAck());
        // alteria.UpdatePlayerGvGTroopGiftBuffNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdatePlayerGvGTroopGiftBuffNtf)}", typeof(UpdatePlayerGvGTroopGiftBuffNtf), () => new UpdatePlayerGvGTroopGiftBuffNtf());
        // alteria.UpdatePlayerGvGBuffsNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdatePlayerGvGBuffsNtf)}", typeof(UpdatePlayerGvGBuffsNtf), () => new UpdatePlayerGvGBuffsNtf());
    }
}
