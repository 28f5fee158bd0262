/*
 * Registers twelve alteria message types with PType, each under an "alteria."-prefixed name
 * string, with its Type and a factory lambda. Unity calls the private hook before the first scene
 * loads, and it forwards to Initialize, which registers them in source order. Ten names form five
 * Req and Ack pairs, and two Ntf names stand alone.
 */
using alteria;
using ProtoBuf;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using UnityEngine;


/// <summary>
/// Carries no state; only the static registration calls matter.
/// </summary>
public class ILRuntime_Hotfix_activityHeroSkillTrial
{
    /// <summary>
    /// The attribute makes Unity call this parameterless static method at startup, before the first
    /// scene's Awake callbacks, without any code referencing it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Initialize stays public so it can also be called directly; a repeat call re-registers
        // all twelve keys.
        Initialize();
    }

    /// <summary>
    /// nameof resolves at compile time, so for FindHeroSkillTrialMonsterReq the key reads
    /// "alteria.FindHeroSkillTrialMonsterReq" and always tracks the type's current name. Each
    /// lambda returns a newly constructed instance on every call and captures nothing.
    /// </summary>
    public static void Initialize()
    {
        // alteria.UpdateServerActivityHeroSkillRecordNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(UpdateServerActivityHeroSkillRecordNtf)}", typeof(UpdateServerActivityHeroSkillRecordNtf), () => new UpdateServerActivityHeroSkillRecordNtf());
        // alteria.ClaimHeroSkillRewardReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClaimHeroSkillRewardReq)}", typeof(ClaimHeroSkillRewardReq), () => new ClaimHeroSkillRewardReq());
        // alteria.ClaimHeroSkillRewardAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClaimHeroSkillRewardAck)}", typeof(ClaimHeroSkillRewardAck), () => new ClaimHeroSkillRewardAck());
        // alteria.ClaimHeroSkillRecordRewardReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClaimHeroSkillRecordRewardReq)}", typeof(ClaimHeroSkillRecordRewardReq), () => new ClaimHeroSkillRecordRewardReq());
        // alteria.ClaimHeroSkillRecordRewardAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(ClaimHeroSkillRecordRewardAck)}", typeof(ClaimHeroSkillRecordRewardAck), () => new ClaimHeroSkillRecordRewardAck());
        // alteria.FinishHeroSkillRewardNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(FinishHeroSkillRewardNtf)}", typeof(FinishHeroSkillRewardNtf), () => new FinishHeroSkillRewardNtf());
        // alteria.CreateHeroSkillTrialMonsterReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(CreateHeroSkillTrialMonsterReq)}", typeof(CreateHeroSkillTrialMonsterReq), () => new CreateHeroSkillTrialMonsterReq());
        // alteria.CreateHeroSkillTrialMonsterAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(CreateHeroSkillTrialMonsterAck)}", typeof(CreateHeroSkillTrialMonsterAck), () => new CreateHeroSkillTrialMonsterAck());
        // alteria.RemoveHeroSkillTrialMonsterReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(RemoveHeroSkillTrialMonsterReq)}", typeof(RemoveHeroSkillTrialMonsterReq), () => new RemoveHeroSkillTrialMonsterReq());
        // alteria.RemoveHeroSkillTrialMonsterAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(RemoveHeroSkillTrialMonsterAck)}", typeof(RemoveHeroSkillTrialMonsterAck), () => new RemoveHeroSkillTrialMonsterAck());
        // alteria.FindHeroSkillTrialMonsterReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(FindHeroSkillTrialMonsterReq)}", typeof(FindHeroSkillTrialMonsterReq), () => new FindHeroSkillTrialMonsterReq());
        // alteria.FindHeroSkillTrialMonsterAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(FindHeroSkillTrialMonsterAck)}", typeof(FindHeroSkillTrialMonsterAck), () => new FindHeroSkillTrialMonsterAck());
    }
}
