/*
 * Registers twenty alteria message types with PType before the first scene loads, pairing each
 * name string with its Type and a parameterless factory. The Unity startup hook only forwards to
 * the public Initialize, so automatic and manual registration run the same ordered list. The class
 * keeps no state, and the results live only in whatever PType stores.
 */
using alteria;
using ProtoBuf;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using UnityEngine;


/// <summary>
/// Static-only holder; nothing here reads back what was registered.
/// </summary>
public class ILRuntime_Hotfix_activityDonate
{
    /// <summary>
    /// BeforeSceneLoad runs this after the assemblies are loaded but before any object in the first
    /// scene receives Awake, so code running from that scene finds these names already registered.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // The indirection lets other code call Initialize directly. Doing so after the automatic
        // run makes all twenty RegisterType calls a second time with the same keys.
        Initialize();
    }

    /// <summary>
    /// Registrations run top to bottom in source order. nameof(alteria) yields only the simple
    /// namespace name, so for DonateItemHelpReq the key is "alteria.DonateItemHelpReq". Because
    /// nameof is checked by the compiler, a key cannot name a type that does not exist, and
    /// renaming a type changes its key. Each lambda captures nothing and returns a fresh object per
    /// call, so the objects it produces are never shared between calls.
    /// </summary>
    public static void Initialize()
    {
        // alteria.PullActivityDonateTotalScoreNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDonateTotalScoreNtf)}", typeof(PullActivityDonateTotalScoreNtf), () => new PullActivityDonateTotalScoreNtf());
        // alteria.PullActivityDonateTotalScoreReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDonateTotalScoreReq)}", typeof(PullActivityDonateTotalScoreReq), () => new PullActivityDonateTotalScoreReq());
        // alteria.PullActivityDonateTotalScoreAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullActivityDonateTotalScoreAck)}", typeof(PullActivityDonateTotalScoreAck), () => new PullActivityDonateTotalScoreAck());
        // alteria.AddActivityDonateServerTotalScoreReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(AddActivityDonateServerTotalScoreReq)}", typeof(AddActivityDonateServerTotalScoreReq), () => new AddActivityDonateServerTotalScoreReq());
        // alteria.AddActivityDonateServerTotalScoreAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(AddActivityDonateServerTotalScoreAck)}", typeof(AddActivityDonateServerTotalScoreAck), () => new AddActivityDonateServerTotalScoreAck());
        // alteria.UpdateActivityDonateServerTotalScoreNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateActivityDonateServerTotalScoreNtf)}", typeof(UpdateActivityDonateServerTotalScoreNtf), () => new UpdateActivityDonateServerTotalScoreNtf());
        // alteria.DonateItemScoreReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(DonateItemScoreReq)}", typeof(DonateItemScoreReq), () => new DonateItemScoreReq());
        // alteria.DonateItemScoreAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(DonateItemScoreAck)}", typeof(DonateItemScoreAck), () => new DonateItemScoreAck());
        // alteria.DonateItemHelpReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(DonateItemHelpReq)}", typeof(DonateItemHelpReq), () => new DonateItemHelpReq());
        // alteria.DonateItemHelpAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(DonateItemHelpAck)}", typeof(DonateItemHelpAck), () => new DonateItemHelpAck());
        // alteria.DonateItemSupportHelpReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(DonateItemSupportHelpReq)}", typeof(DonateItemSupportHelpReq), () => new DonateItemSupportHelpReq());
        // alteria.DonateItemSupportHelpAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(DonateItemSupportHelpAck)}", typeof(DonateItemSupportHelpAck), () => new DonateItemSupportHelpAck());
        // alteria.PullServerActivityInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullServerActivityInfoReq)}", typeof(PullServerActivityInfoReq), () => new PullServerActivityInfoReq());
        // alteria.PullServerActivityInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(PullServerActivityInfoAck)}", typeof(PullServerActivityInfoAck), () => new PullServerActivityInfoAck());
        // alteria.GetSupportHelpItemReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(GetSupportHelpItemReq)}", typeof(GetSupportHelpItemReq), () => new GetSupportHelpItemReq());
        // alteria.GetSupportHelpItemAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(GetSupportHelpItemAck)}", typeof(GetSupportHelpItemAck), () => new GetSupportHelpItemAck());
        // alteria.ClearPlayerHelpInfoReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClearPlayerHelpInfoReq)}", typeof(ClearPlayerHelpInfoReq), () => new ClearPlayerHelpInfoReq());
        // alteria.ClearPlayerHelpInfoAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClearPlayerHelpInfoAck)}", typeof(ClearPlayerHelpInfoAck), () => new ClearPlayerHelpInfoAck());
        // alteria.ClearUnionHelpInfoNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClearUnionHelpInfoNtf)}", typeof(ClearUnionHelpInfoNtf), () => new ClearUnionHelpInfoNtf());
        // alteria.UpdateItemSupportHelpNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateItemSupportHelpNtf)}", typeof(UpdateItemSupportHelpNtf), () => new UpdateItemSupportHelpNtf());
    }
}
