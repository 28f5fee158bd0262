namespace GameCommon
{
    /// <summary>
    /// Rank types that UIAllianceRank and UIBlackMarketRank pull. The shop score and the alliance's
    /// total and weekly contribution boards take Const.RankType's ids (PLAYER_BLACK_MARKER,
    /// UNION_TOTAL_CONTRIBUTION, UNION_WEEKLY_CONTRIBUTION); the code gives the others no values, so
    /// they take ids that Const.RankType leaves free.
    /// </summary>
    public enum ERankType
    {
        CountryGloryRank = 1,
        CountryCapitalRank = 2,
        CountryContributionRank = Const.RankType.UNION_TOTAL_CONTRIBUTION,
        CountryContributionWeekRank = Const.RankType.UNION_WEEKLY_CONTRIBUTION,
        CountryContributionLastWeekRank = 11,
        RANK_TYPE_SHOP_SCORE = Const.RankType.PLAYER_BLACK_MARKER,
    }
}
