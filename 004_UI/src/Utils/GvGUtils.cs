/*
 * Static helpers for the GvG mode: packing troop IDs, mapping a star count to a rank group and
 * stage through config tables, picking reward config IDs, working out the activity phase and round
 * from GameTime against per-round offsets, and pairing six unions per round. GetGvGRankStageID and
 * GetGvGRankRewardCfgID both depend on GetGvGRankGroup for the group step. The schedule and
 * opponent lookups share the sGvGMatchScheduleIndexes table, which holds positions into a
 * six-entry union list.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;

namespace Utils;

public static class GvGUtils
{
    /// <summary>
    /// The match index table refers only to positions 0 to 5, so the two schedule methods reject
    /// any union list whose count differs from this.
    /// </summary>
    public const int GVG_UNION_NUM = 6;

    // 玩家ID * 100 + slot

    /// <summary>
    /// 生成GvG部队唯一ID
    /// </summary>
    /// <returns> 部队ID</returns>
    public static long GenGvGTroopUniqueID(long playerID, int slot)
    {
        // For example, player 12345 with slot 3 gives 1234503; a slot outside 0..99 spills into
        // the player part and GenGvGTroopSlot can no longer recover it.
        return (playerID * 100) + slot;
    }

    /// <summary>
    /// 从部队ID分解GvG的槽位
    /// </summary>
    /// <returns> 槽位，从1开始</returns>
    public static int GenGvGTroopSlot(long troopID)
    {
        // Inverse of the packing above: 1234503 % 100 gives slot 3; a negative troop ID gives a
        // negative remainder in C#.
        return (int)(troopID % 100);
    }

    /// <summary>
    /// 根据当前的星数获取配置ID
    /// </summary>
    /// <param name="starCount">当前的星数</param>
    /// <param name="rank">当前的名次</param>
    /// <returns></returns>
    public static int GetGvGRankRewardCfgID(int starCount, int rank)
    {
        var cfgID = 0;
        var group = GetGvGRankGroup(starCount);
        if (!CGvGRankReward.Instance.GroupInfos.TryGetValue(group, out var ids))
            return cfgID;

        // The first entry whose inclusive rank range holds the rank wins, so overlapping ranges
        // resolve by list order; with no match the result stays 0.
        foreach (var it in ids.Vals)
        {
            var cfg = CGvGRankReward.I(it);
            if (cfg != null && rank >= cfg.RankSlotBegin && rank <= cfg.RankSlotEnd)
            {
                cfgID = cfg.ID;
                break;
            }
        }

        return cfgID;
    }

    /// <summary>
    /// 获取当前击败奖励的配置ID
    /// </summary>
    /// <param name="cfgID">GvG基础配置ID</param>
    /// <param name="successCount">当前的次数</param>
    /// <returns></returns>
    public static int GetGvGDefeatRewardCfgID(int cfgID, int successCount)
    {
        var cfg = CGVGBase.I(cfgID);
        if (cfg == null)
            return 0;

        var id = 0;
        // DefeatReward is read as flat pairs of threshold then reward ID, thresholds assumed
        // ascending; with [5, 101, 10, 102] and successCount 7, 7 >= 5 sets 101, then 7 < 10
        // stops, giving 101, and a count below 5 gives 0.
        for (var i = 0; i < cfg.DefeatReward.Count; i += 2)
        {
            var key = cfg.DefeatReward[i];
            if (successCount < key)
                break;

            id = cfg.DefeatReward[i + 1];
        }

        return id;
    }

    /// <summary>
    /// 获取当前星级的分组名次
    /// </summary>
    /// <param name="starCount"></param>
    /// <returns></returns>
    public static int GetGvGRankGroup(int starCount)
    {
        // At or above the top star count, the group is taken straight from the max-star stage
        // instead of searching.
        if (starCount >= CGvGRankStage.Instance.MaxStar)
            return CGvGRankStage.I(CGvGRankStage.Instance.MaxStarID).RankGroup;

        // Groups are checked in sorted order and the first whose max star is at least starCount
        // wins; the indexer throws if a group has no entry in RankGroupMaxStar.
        foreach (var group in CGvGRankBase.Instance.SortedIDs)
        {
            var maxStar = CGvGRankStage.Instance.RankGroupMaxStar[group];
            if (starCount <= maxStar)
                return group;
        }

        var groupIDs = CGvGRankBase.Instance.SortedIDs;

        // Falls back to the last group when no group's max star covers the count; this throws if
        // SortedIDs is empty.
        return groupIDs[^1];
    }

    /// <summary>
    /// 获取当前星级段位
    /// </summary>
    /// <param name="starCount"></param>
    /// <returns></returns>
    public static int GetGvGRankStageID(int starCount)
    {
        //满级了返回最大段位
        if (starCount >= CGvGRankStage.Instance.MaxStar)
            return CGvGRankStage.Instance.MaxStarID;

        // Narrows the search to the stages of the star count's group, which keeps stage ranges
        // from other groups out of the match.
        var rankGroup = GetGvGRankGroup(starCount);
        var stageIDs = CGvGRankStage.Instance.RankGroupIDs.GetValueOrDefault(rankGroup);
        // A group with no stage list, or an empty one, maps to stage 0.
        if (stageIDs == null || stageIDs.Vals.Count == 0)
            return 0;

        // The first stage whose MaxNeedStar reaches starCount is returned, so the stage list order
        // must be ascending by stars.
        foreach (var stageID in stageIDs.Vals)
        {
            var stage = CGvGRankStage.I(stageID);
            if (starCount <= stage.MaxNeedStar)
                return stage.ID;
        }

        var iiDs = stageIDs.Vals;
        return iiDs[^1];
    }

    /// <summary>
    /// 根据当前抽奖次数获取战舰的等级
    /// </summary>
    /// <param name="lotteryCount"></param>
    /// <returns></returns>
    public static int GetGvGFlagshipLevelByLotteryCount(int lotteryCount)
    {
        var level = 0;
        // Walks levels 1..MaxLevel and keeps the last one whose UpdateCondition is met; with
        // conditions 0, 10, 30 and lotteryCount 15 the result is 2, and a count below level 1's
        // condition gives 0.
        for (var i = 1; i <= CGvGFlagShipLevel.Instance.MaxLevel; i++)
        {
            var cfg = CGvGFlagShipLevel.I(i);
            if (lotteryCount < cfg.UpdateCondition)
                break;

            level = i;
        }

        return level;
    }

    /// <summary>
    /// 获取玩家分配的区域
    /// </summary>
    /// <param name="dir">区域</param>
    /// <returns> 区域名称的文本Key</returns>
    public static string GetGvGDirName(alteria.GvGDir dir)
    {
        // Returns a localization text key; any direction other than the three shown gives an empty
        // string.
        return dir switch
        {
            alteria.GvGDir.Left => "Text_GvG_LeftRoad",
            alteria.GvGDir.Center => "Text_GvG_MidRoad",
            alteria.GvGDir.Right => "Text_GvG_RightRoad",
            _ => ""
        };
    }

    /// <summary>
    /// 根据星数获取段位名称
    /// </summary>
    /// <param name="starCount"> 当前的星数</param>
    /// <returns> 军团的段位</returns>
    public static string GetGvGRankStageName(int starCount)
    {
        // A stage ID of 0 or a missing stage config yields an empty string through the
        // null-conditional chain.
        return CGvGRankStage.I(GetGvGRankStageID(starCount))?.RankName ?? string.Empty;
    }

    /// <summary>
    /// Returns the current phase plus the time that phase ends, with 0 for None and End; times are
    /// compared in the same units as GameTime.Time and the config offsets.
    /// </summary>
    public static (alteria.GvGStates, long) GetActivityGvGStates(int activityCfgID, long startTime, long endTime)
    {
        var actvOnlineCfg = CActvOnline.I(activityCfgID);
        if (actvOnlineCfg == null || actvOnlineCfg.ContentID == 0)
            return (alteria.GvGStates.None, 0);

        var gvgBaseCfg = CGVGBase.I(actvOnlineCfg.ContentID);

        // Sign-up lasts SignTime from startTime; the base config is used without a null check.
        var signupToTime = startTime + gvgBaseCfg.SignTime;
        var now = GameTime.Time;

        if (now >= endTime)
            return (alteria.GvGStates.End, 0);

        if (now < signupToTime)
            return (alteria.GvGStates.SignUp, signupToTime);

        var battleTime = now - startTime;
        var stayTime = CConstCfg.Instance.GVGBattleTime;
        // Each round is Prepare until startTime + BattleTime, then Battle for GVGBattleTime; with
        // BattleTime 3600, stay 1800 and 4000 elapsed, 4000 >= 3600 and 4000 < 5400, so Battle
        // ends at startTime + 5400.
        foreach (var id in CGVGRoundTime.Instance.SortedIDs)
        {
            var roundCfg = CGVGRoundTime.I(id);
            if (battleTime < roundCfg.BattleTime)
            {
                var prepareTimeTo = startTime + roundCfg.BattleTime;
                return (alteria.GvGStates.Prepare, prepareTimeTo);
            }

            if (battleTime < roundCfg.BattleTime + stayTime)
            {
                var battleTimeTo = startTime + roundCfg.BattleTime + stayTime;
                return (alteria.GvGStates.Battle, battleTimeTo);
            }
        }

        // Past every round's battle window but before endTime counts as Finish, ending at endTime.
        return (alteria.GvGStates.Finish, endTime);
    }

    /// <summary>
    /// Picks the round ID for the current time: the last round after endTime, the first before
    /// startTime, otherwise the first round whose battle window has not closed.
    /// </summary>
    public static int GetGvGRound(long startTime, long endTime)
    {
        var now = GameTime.Time;

        if (now >= endTime)
        {
            var roundIDs = CGVGRoundTime.Instance.SortedIDs;
            return roundIDs[^1];
        }

        if (now < startTime)
        {
            var roundIDs = CGVGRoundTime.Instance.SortedIDs;
            return roundIDs[0];
        }

        var battleTime = now - startTime;
        var stayTime = CConstCfg.Instance.GVGBattleTime;
        foreach (var id in CGVGRoundTime.Instance.SortedIDs)
        {
            var roundCfg = CGVGRoundTime.I(id);
            // A round stays current through its prepare and battle phases, so with the 3600/1800
            // figures elapsed times from 0 to 5399 all map to the first such round.
            if (battleTime < roundCfg.BattleTime + stayTime)
                return id;
        }

        var roundIDs2 = CGVGRoundTime.Instance.SortedIDs;
        return roundIDs2[^1];
    }

    /// <summary>
    /// 获取GvG当天的匹配表
    /// </summary>
    /// <param name="activityCfgID">活动配置ID</param>
    /// <param name="matchUnionIDs">参与匹配的军团ID列表</param>
    /// <param name="round">当前匹配轮数，从1开始</param>
    /// <returns>匹配列表，item1:攻击方，item2:防守方</returns>
    public static List<(long, long)> GetGvGMatchScheduleUnionIDs(int activityCfgID, IReadOnlyList<long> matchUnionIDs,
        int round)
    {
        // Invalid input logs an error and returns an empty list rather than null.
        if (matchUnionIDs == null || matchUnionIDs.Count != GVG_UNION_NUM)
        {
            D.I?.Error($"GvG GetGvGMatchSchedule matchUnionIDs count invalid:{matchUnionIDs?.Count}", true);
            return new List<(long, long)>();
        }

        if (!sGvGMatchScheduleIndexes.TryGetValue(round, out var indexes))
        {
            D.I?.Error($"GvG GetGvGMatchSchedule round invalid:{round}", true);
            return new List<(long, long)>();
        }

        var schedules = new List<(long, long)>(indexes.Count);
        // Pairs are positions into matchUnionIDs; round 1 pairs positions 0-5, 1-4 and 2-3.
        foreach (var (left, right) in indexes)
        {
            var leftUnionID = matchUnionIDs[left];
            var rightUnionID = matchUnionIDs[right];
            schedules.Add((leftUnionID, rightUnionID));
        }

        return schedules;
    }

    /// <summary>
    /// Returns the opponent of unionID in the given round, or 0 for invalid input or a union not in
    /// the list.
    /// </summary>
    public static long GetGvGHostileUnionID(List<long> matchUnionIDs, int round, long unionID)
    {
        if (matchUnionIDs?.Count != GVG_UNION_NUM)
        {
            D.I?.Error($"GvG GetGvGHostileUnionID matchUnionIDs count invalid:{matchUnionIDs?.Count}", true);
            return 0;
        }

        if (!sGvGMatchScheduleIndexes.TryGetValue(round, out var indexes))
        {
            D.I?.Error($"GvG GetGvGHostileUnionID round invalid:{round}", true);
            return 0;
        }

        foreach (var (left, right) in indexes)
        {
            var leftUnionID = matchUnionIDs[left];
            var rightUnionID = matchUnionIDs[right];
            if (leftUnionID == unionID) return rightUnionID;
            if (rightUnionID == unionID) return leftUnionID;
        }

        return 0;
    }

    /// <summary>
    /// 按积分、战舰积分、击败数降序比较
    /// </summary>
    /// <returns></returns>
    public static int CompareGvGUnionRankSlotItem(alteria.GvGUnionRankSlotItem a, alteria.GvGUnionRankSlotItem b)
    {
        // Sorts descending by score, then flagScore, then defeatCount, returning 0 only when all
        // three tie; fits List.Sort as a Comparison.
        if (a.score != b.score)
            return b.score.CompareTo(a.score);

        if (a.flagScore != b.flagScore)
            return b.flagScore.CompareTo(a.flagScore);

        return b.defeatCount.CompareTo(a.defeatCount);
    }

    public static readonly List<int> GvGDirs = new() { 0, 1, 2 };

    /// <summary>
    /// Across rounds 1 to 5 every pair of the six positions meets exactly once; any other round
    /// number fails the lookup.
    /// </summary>
    private static Dictionary<int, List<(int, int)>> sGvGMatchScheduleIndexes = new()
    {
        {1, new List<(int, int)> {new(0, 5), new(1, 4), new(2, 3) } },
        {2, new List<(int, int)> {new(0, 4), new(1, 3), new(2, 5) } },
        {3, new List<(int, int)> {new(0, 3), new(1, 2), new(4, 5) } },
        {4, new List<(int, int)> {new(0, 2), new(1, 5), new(3, 4) } },
        {5, new List<(int, int)> {new(0, 1), new(2, 4), new(3, 5) } },
    };
}
