/*
 * Registers six alteria message types with PType from a Unity hook that runs before the first
 * scene loads and forwards to the public Initialize. Four of the names form two Req and Ack pairs.
 */
using alteria;
using ProtoBuf;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using UnityEngine;


public class ILRuntime_Hotfix_activityHeroUpRoute
{
    /// <summary>
    /// Unity calls this through the attribute at startup, before the first scene's Awake.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Keys come from nameof, so CommunityBtnNtf maps to "alteria.CommunityBtnNtf". Each factory
    /// builds a new instance whenever it is called.
    /// </summary>
    public static void Initialize()
    {
        // alteria.HeroUpRouteChallengeReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(HeroUpRouteChallengeReq)}", typeof(HeroUpRouteChallengeReq), () => new HeroUpRouteChallengeReq());
        // alteria.HeroUpRouteChallengeAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(HeroUpRouteChallengeAck)}", typeof(HeroUpRouteChallengeAck), () => new HeroUpRouteChallengeAck());
        // alteria.CommunityBtnNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(CommunityBtnNtf)}", typeof(CommunityBtnNtf), () => new CommunityBtnNtf());
        // alteria.HeroUpRouteUpdateGiftInfoNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(HeroUpRouteUpdateGiftInfoNtf)}", typeof(HeroUpRouteUpdateGiftInfoNtf), () => new HeroUpRouteUpdateGiftInfoNtf());
        // alteria.SetActivityHeroUpRouteTroopReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(SetActivityHeroUpRouteTroopReq)}", typeof(SetActivityHeroUpRouteTroopReq), () => new SetActivityHeroUpRouteTroopReq());
        // alteria.SetActivityHeroUpRouteTroopAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(SetActivityHeroUpRouteTroopAck)}", typeof(SetActivityHeroUpRouteTroopAck), () => new SetActivityHeroUpRouteTroopAck());
    }
}
