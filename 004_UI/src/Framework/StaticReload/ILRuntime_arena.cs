/*
 * Registers twelve alteria arena types with ProtoBuf.PType. The list holds plain data types, one
 * update notification, three Req and Ack pairs, and two rank slot types placed between the pairs.
 * Unity's AfterSceneLoad hook forwards to Initialize, and Initialize can also be called directly.
 * Each call repeats every registration, because nothing records a previous run.
 */
namespace Framework.StaticReload{
public class ILRuntime_arena {
    /// <summary>
    /// Unity invokes this private method by itself after the first scene has loaded; nothing else
    /// in this class calls it.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Public and stateless, so a direct call works at any time but registers every name once more.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ArenaPlayer", typeof(alteria.ArenaPlayer), () => { return new alteria.ArenaPlayer(); });
        ProtoBuf.PType.RegisterType("alteria.GlobalArenaData", typeof(alteria.GlobalArenaData), () => { return new alteria.GlobalArenaData(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateGlobalArenaDataNtf", typeof(alteria.UpdateGlobalArenaDataNtf), () => { return new alteria.UpdateGlobalArenaDataNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ArenaChallengeListReq", typeof(alteria.ArenaChallengeListReq), () => { return new alteria.ArenaChallengeListReq(); });
        ProtoBuf.PType.RegisterType("alteria.ArenaChallengeListAck", typeof(alteria.ArenaChallengeListAck), () => { return new alteria.ArenaChallengeListAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetArenaSeasonNumReq", typeof(alteria.GetArenaSeasonNumReq), () => { return new alteria.GetArenaSeasonNumReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetArenaSeasonNumAck", typeof(alteria.GetArenaSeasonNumAck), () => { return new alteria.GetArenaSeasonNumAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullArenaRankListReq", typeof(alteria.PullArenaRankListReq), () => { return new alteria.PullArenaRankListReq(); });
        // RankSlotItemExtraData and RankSlotItemData sit among the arena request pairs; they are
        // registered under the same "alteria." prefix as everything else here.
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemExtraData", typeof(alteria.RankSlotItemExtraData), () => { return new alteria.RankSlotItemExtraData(); });
        ProtoBuf.PType.RegisterType("alteria.PullArenaRankListAck", typeof(alteria.PullArenaRankListAck), () => { return new alteria.PullArenaRankListAck(); });
        // Each type here is registered by its own line, so leaving one out affects only that name.
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemData", typeof(alteria.RankSlotItemData), () => { return new alteria.RankSlotItemData(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateArenaRankScoreNtf", typeof(alteria.UpdateArenaRankScoreNtf), () => { return new alteria.UpdateArenaRankScoreNtf(); });
    }
}
}
