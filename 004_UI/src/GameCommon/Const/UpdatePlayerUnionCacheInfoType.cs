/*
 * Which part of a player's cached union info to update, from Summary at 0 through LimitLv at 4.
 */
namespace GameCommon.Const
{
    public enum UpdatePlayerUnionCacheInfoType
    {
        Summary = 0,
        Desc,
        Manifesto,
        JoinCondition,
        LimitLv,
    }
}
