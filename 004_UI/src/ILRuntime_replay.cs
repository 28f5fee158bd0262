/// <summary>
/// Registers six replay and battle record names with constructor lambdas when Unity finishes
/// loading the first scene, or whenever Initialize is called directly.
/// </summary>
public class ILRuntime_replay
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ReplayInfos", typeof(alteria.ReplayInfos), () => new alteria.ReplayInfos());
        ProtoBuf.PType.RegisterType("alteria.ReplayFightInfo", typeof(alteria.ReplayFightInfo), () => new alteria.ReplayFightInfo());
        ProtoBuf.PType.RegisterType("alteria.ReplayFightBattleScoreInfo", typeof(alteria.ReplayFightBattleScoreInfo), () => new alteria.ReplayFightBattleScoreInfo());
        ProtoBuf.PType.RegisterType("alteria.ReplayFightBattleResultInfo", typeof(alteria.ReplayFightBattleResultInfo), () => new alteria.ReplayFightBattleResultInfo());
        // MapNumericData is the only entry here without Replay or Battle in its name, yet it is
        // registered in the same way and at the same time.
        ProtoBuf.PType.RegisterType("alteria.MapNumericData", typeof(alteria.MapNumericData), () => new alteria.MapNumericData());
        ProtoBuf.PType.RegisterType("alteria.VerifyBattleRecordInfo", typeof(alteria.VerifyBattleRecordInfo), () => new alteria.VerifyBattleRecordInfo());
    }
}
