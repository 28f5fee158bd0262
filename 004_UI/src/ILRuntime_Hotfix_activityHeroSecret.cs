/*
 * Registers nine alteria message types with PType, pairing a name string, a Type and a factory.
 * The registration runs from a Unity hook that fires before the first scene loads and forwards to
 * the public Initialize. Eight of the names form four Req and Ack pairs, and one Ntf stands alone.
 */
using alteria;
using ProtoBuf;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using UnityEngine;


public class ILRuntime_Hotfix_activityHeroSecret
{
    /// <summary>
    /// Runs without arguments once Unity has loaded the assemblies and before the first scene's
    /// Awake.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // A later manual Initialize call re-registers all nine keys.
        Initialize();
    }

    /// <summary>
    /// For AddHeroQuestionAck the key becomes "alteria.AddHeroQuestionAck". nameof keeps each key
    /// tied to the compiled type name, and each factory makes a new object per call.
    /// </summary>
    public static void Initialize()
    {
        // alteria.AnswerHeroSecretQuestionReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(AnswerHeroSecretQuestionReq)}", typeof(AnswerHeroSecretQuestionReq), () => new AnswerHeroSecretQuestionReq());
        // alteria.AnswerHeroSecretQuestionAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(AnswerHeroSecretQuestionAck)}", typeof(AnswerHeroSecretQuestionAck), () => new AnswerHeroSecretQuestionAck());
        // alteria.NewHeroSecretQuestionNtf
        PType.RegisterType($"{nameof(alteria)}.{nameof(NewHeroSecretQuestionNtf)}", typeof(NewHeroSecretQuestionNtf), () => new NewHeroSecretQuestionNtf());
        // alteria.GetHeroSecretRewardReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(GetHeroSecretRewardReq)}", typeof(GetHeroSecretRewardReq), () => new GetHeroSecretRewardReq());
        // alteria.GetHeroSecretRewardAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(GetHeroSecretRewardAck)}", typeof(GetHeroSecretRewardAck), () => new GetHeroSecretRewardAck());
        // alteria.GetHeroFinalRewardReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(GetHeroFinalRewardReq)}", typeof(GetHeroFinalRewardReq), () => new GetHeroFinalRewardReq());
        // alteria.GetHeroFinalRewardAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(GetHeroFinalRewardAck)}", typeof(GetHeroFinalRewardAck), () => new GetHeroFinalRewardAck());
        // alteria.AddHeroQuestionReq
        PType.RegisterType($"{nameof(alteria)}.{nameof(AddHeroQuestionReq)}", typeof(AddHeroQuestionReq), () => new AddHeroQuestionReq());
        // alteria.AddHeroQuestionAck
        PType.RegisterType($"{nameof(alteria)}.{nameof(AddHeroQuestionAck)}", typeof(AddHeroQuestionAck), () => new AddHeroQuestionAck());
    }
}
