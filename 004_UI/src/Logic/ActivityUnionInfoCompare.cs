/*
 * Sorts union entries in descending order of a numeric score. The score combines whether the union
 * has activity entries, whether its ID is in the vote set, and whether its activity count plus the
 * comparer's count still fits a limit.
 */
using System.Collections.Generic;
using alteria;
#nullable  enable
namespace Logic
{

internal class ActivityUnionInfoCompare : IComparer<ActivityUnionInfo>
{
    private int mActivityNum;
    private HashSet<long> mVoteUnionIds;
    private int mMaxNum;

    public ActivityUnionInfoCompare(int activityNum, HashSet<long> voteUnionIds, int maxNum)
    {
        this.mActivityNum = activityNum;
        this.mVoteUnionIds = voteUnionIds;
        this.mMaxNum = maxNum;
    }

    public int Compare(ActivityUnionInfo activityUnionInfo1, ActivityUnionInfo activityUnionInfo2)
    {
        // The arguments are swapped in the comparison, so higher scores sort first.
        return this.GetScore(activityUnionInfo2).CompareTo(this.GetScore(activityUnionInfo1));
    }

    /// <summary>
    /// Example: a voted union with activityNum 3 and maxNum 5, with mActivityNum 2, scores
    /// 100000+10000+100 = 110100. With mActivityNum 4 and mMaxNum 5, the total of 7 fits neither
    /// limit and it scores 110001. A null entry or a non-positive activityNum scores 0.
    /// </summary>
    public int GetScore(ActivityUnionInfo activityUnionInfo)
    {
        var score = 0;
        if (activityUnionInfo == null || activityUnionInfo.activityNum <= 0)
            return score;

        score += 100000;
        if (mVoteUnionIds.Contains(activityUnionInfo.unionId))
            score += 10000;

        var totalNum = activityUnionInfo.activityNum + mActivityNum;
        if (totalNum <= activityUnionInfo.maxNum || totalNum <= mMaxNum)
            score += 100;
        else
            score++;
        return score;
    }
}

}
