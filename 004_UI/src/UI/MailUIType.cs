namespace UI
{
    /// <summary>
    /// CMailTypeCfg.UIType as the mail screens name it. Those that GameCommon.Mail.MailConst plainly
    /// names take its MAIL_UITYPE_ value; the code gives the others no values, so they follow
    /// MailConst's last (18).
    /// </summary>
    public enum MailUIType
    {
        Explore = 3, // MAIL_UITYPE_MAP_EXPLORE
        ExploreReport = Explore,
        Rank = 5, // MAIL_UITYPE_RANK
        Scout = 7, // MAIL_UITYPE_SCOUT
        Battle = 19,
        GuildBossUnion,
        GuildBossCrossServer,
        WorldBoss,
        TroopCheck,
        UnionSoldier,
        Arena,
        GuildBossCenter,
        TowerUnion,
        TowerCrossServer,
        Settle,
        GuildContest,
        GuildContestJoinRankInfo,
        PvPPlayer,
        DefendInSelfLandHasCover,
        Report,
        BossReport,
        WorldBossReport,
    }
}
