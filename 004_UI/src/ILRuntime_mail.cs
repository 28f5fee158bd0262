/// <summary>
/// Registers 27 mail-related alteria names, each paired with a lambda that builds a fresh instance
/// on every call. Unity runs the private hook after the first scene loads, and it simply forwards
/// to the public Initialize, which other code can also call. Some names here also appear in other
/// registration classes, so the same name may be registered more than once across the program,
/// always with the same type and constructor.
/// </summary>
public class ILRuntime_mail
{
    /// <summary>
    /// Unity invokes methods with this attribute once per play session; among several such methods
    /// with the same load type the call order is not guaranteed, so no registration class here can
    /// rely on another having run first.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        Initialize();
    }

    /// <summary>
    /// Every line follows the same pattern: the string is the full name, typeof gives the runtime
    /// type, and the lambda is the factory. Adding a message means adding one more line of the same
    /// shape, with a matching name and type.
    /// </summary>
    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.MailTitleArkExtraInfo", typeof(alteria.MailTitleArkExtraInfo), () => new alteria.MailTitleArkExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailTitleExtraInfo", typeof(alteria.MailTitleExtraInfo), () => new alteria.MailTitleExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailArenaReportExtraInfo", typeof(alteria.MailArenaReportExtraInfo), () => new alteria.MailArenaReportExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailRouteExtraInfo", typeof(alteria.MailRouteExtraInfo), () => new alteria.MailRouteExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailTransportExtraInfo", typeof(alteria.MailTransportExtraInfo), () => new alteria.MailTransportExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailGvGExtraInfo", typeof(alteria.MailGvGExtraInfo), () => new alteria.MailGvGExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MultiLangMailData", typeof(alteria.MultiLangMailData), () => new alteria.MultiLangMailData());
        ProtoBuf.PType.RegisterType("alteria.MailGvGPlayerInfo", typeof(alteria.MailGvGPlayerInfo), () => new alteria.MailGvGPlayerInfo());
        ProtoBuf.PType.RegisterType("alteria.MailTypeRankExtraInfo", typeof(alteria.MailTypeRankExtraInfo), () => new alteria.MailTypeRankExtraInfo());
        // RankSlotItemData is also registered by ILRuntime_rank with the same name, type and
        // constructor, so either class running first gives the same entry.
        ProtoBuf.PType.RegisterType("alteria.RankSlotItemData", typeof(alteria.RankSlotItemData), () => new alteria.RankSlotItemData());
        ProtoBuf.PType.RegisterType("alteria.MailKvkTowerExtraInfo", typeof(alteria.MailKvkTowerExtraInfo), () => new alteria.MailKvkTowerExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailSummaryUnionInfo", typeof(alteria.MailSummaryUnionInfo), () => new alteria.MailSummaryUnionInfo());
        ProtoBuf.PType.RegisterType("alteria.MailTypeBattleExtraInfo", typeof(alteria.MailTypeBattleExtraInfo), () => new alteria.MailTypeBattleExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailTroopBattleExtraInfo", typeof(alteria.MailTroopBattleExtraInfo), () => new alteria.MailTroopBattleExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailBossExtraInfo", typeof(alteria.MailBossExtraInfo), () => new alteria.MailBossExtraInfo());
        // Vec3 is registered here and in the heroSticker and marquee classes with identical
        // arguments.
        ProtoBuf.PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => new alteria.Vec3());
        ProtoBuf.PType.RegisterType("alteria.MailTroopInfo", typeof(alteria.MailTroopInfo), () => new alteria.MailTroopInfo());
        ProtoBuf.PType.RegisterType("alteria.MailExploreExtraInfo", typeof(alteria.MailExploreExtraInfo), () => new alteria.MailExploreExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailScoutExtraInfo", typeof(alteria.MailScoutExtraInfo), () => new alteria.MailScoutExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.TroopSoldierDetailInfo", typeof(alteria.TroopSoldierDetailInfo), () => new alteria.TroopSoldierDetailInfo());
        ProtoBuf.PType.RegisterType("alteria.MailGvGStarChangeInfo", typeof(alteria.MailGvGStarChangeInfo), () => new alteria.MailGvGStarChangeInfo());
        ProtoBuf.PType.RegisterType("alteria.MailGvGBattleInfo", typeof(alteria.MailGvGBattleInfo), () => new alteria.MailGvGBattleInfo());
        ProtoBuf.PType.RegisterType("alteria.GvGScheduleBattleResultInfo", typeof(alteria.GvGScheduleBattleResultInfo), () => new alteria.GvGScheduleBattleResultInfo());
        ProtoBuf.PType.RegisterType("alteria.GvGDirBattleResult", typeof(alteria.GvGDirBattleResult), () => new alteria.GvGDirBattleResult());
        ProtoBuf.PType.RegisterType("alteria.MailTypeExtraInfo", typeof(alteria.MailTypeExtraInfo), () => new alteria.MailTypeExtraInfo());
        ProtoBuf.PType.RegisterType("alteria.MailExtraInfo", typeof(alteria.MailExtraInfo), () => new alteria.MailExtraInfo());
        // Unlike some other registration classes, every entry in this method supplies a
        // constructor; none passes a null factory.
        ProtoBuf.PType.RegisterType("alteria.MailRewardAttachments", typeof(alteria.MailRewardAttachments), () => new alteria.MailRewardAttachments());
    }
}
