/*
 * Stores one player's rank scores and per-entry extra display data, keyed by a string built from
 * rank type and id. Scores live in two stores chosen by RankType.SeasonRankTypes. Season boards go
 * to seasonScores, where each entry carries a season number. All other boards go to totalScores as
 * a plain running total. Every set, delta and delete method first checks that Cfg.CRankCfg knows
 * the rank type and that the call matches the board's season-ness, logging and returning false
 * otherwise. Writes then share UpdateExtraInfo to keep extraInfos aligned with the same key.
 */
using Bson;
using alteria;
using GameCommon;
using GameCommon.Const;
using RankType = GameCommon.Const.RankType;
using Cfg = GameCommon.Cfg;
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;
using System;
using GARBEZO;
using Utils;

namespace DataModel
{
    /// <summary>
    /// 玩家排行榜数据类
    /// </summary>
    [BsonModel]
    public class RankData
    {
        /// <summary>
        ///  基础积分统计及赛季积分统计rankType值，玩家数据盛放以下数据
        /// </summary>
        public long GetScore(int rankType, long id, int seasonNum)
        {
            // An unconfigured rank type reads as 0 without touching any store.
            if (!Cfg.CRankCfg.ContainsKey(rankType))
            {
                return 0;
            }

            // Keys combine rank type and id, so the same id on two boards maps to two separate
            // entries in every dictionary here.
            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id); //RankSlotItemItem的uniqueID，即排行
            // Season membership decides the store. A season board never reads totalScores, even if
            // a key with the same string exists there.
            if (RankType.SeasonRankTypes.Contains(rankType))
            {
                //赛季排行榜
                if (seasonScores.TryGetValue(rankUniqueFlag, out var data))
                {
                    //存在数据 && 赛季变化需要清理掉之前的数据
                    if (data.seasonNum == seasonNum)
                    {
                        // A stored score is returned only for the exact season asked for.
                        return data.score;
                    }

                    // Reading with a different season deletes the stale entry, so this getter
                    // mutates state. For example, with data stored for season 3, a query for
                    // season 4 removes the entry and returns 0, and a later query for season 3
                    // also returns 0.
                    seasonScores.Remove(rankUniqueFlag);
                }

                //不存在积分
                return 0;
            }
            else
            {
                //总排行榜
                return totalScores.GetValueOrDefault(rankUniqueFlag, 0);
            }
        }

        /// <summary>
        /// 获取排行榜额外信息RankSlotItemExtraData
        /// </summary>
        public RankSlotItemExtraData GetRankSlotItemExtraData(int rankType, long id, int seasonNum)
        {
            // Looks up extraInfos with the same key as the scores and returns null when nothing
            // was recorded. Unlike the score methods, it does not check the rank type against the
            // config.
            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id);
            return extraInfos.GetValueOrDefault(rankUniqueFlag, null);
        }

        /// <summary>
        /// 删除积分榜积分[智能判定为总榜还是赛季榜]
        /// 赛季挂会存在跨赛季的累加移除等问题
        /// </summary>
        /// <returns></returns>
        public bool DeleteScore(int rankType, long id)
        {
            // An unknown type returns false and leaves extraInfos untouched as well.
            if (!Cfg.CRankCfg.ContainsKey(rankType))
            {
                return false;
            }

            bool res = false;
            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id);
            // Only the store matching the board's season-ness is cleared, so the return value
            // reflects whether that store held the key.
            if (RankType.SeasonRankTypes.Contains(rankType))
            {
                res = seasonScores.Remove(rankUniqueFlag);
            }
            else
            {
                res = totalScores.Remove(rankUniqueFlag);
            }

            // Extra info is removed whether or not a score entry existed, keeping extraInfos from
            // outliving a deleted score.
            extraInfos.Remove(rankUniqueFlag);

            return res;
        }
        /// <summary>
        /// Adds a delta to the season score. A delta of 0 returns false before any checks, so no
        /// empty entry is created for it.
        /// </summary>
        public bool DeltaUpdateSeasonScore(int rankType, long id, long score, int seasonNum, RankSlotItemExtraData extraData)
        {
            if (0 == score)
            {
                return false;
            }

            if (!Cfg.CRankCfg.ContainsKey(rankType))
            {
                //无效的榜单类型
                D.I?.Warn($"UpdateSeasonScore rankType:{rankType} is not support rank type");
                return false;
            }

            if (!RankType.SeasonRankTypes.Contains(rankType))
            {
                //不是赛季累计积分的榜单
                D.I?.Warn($"UpdateSeasonScore rankType:{rankType} is not season rank type, can not update season score");
                return false;
            }

            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id);
            // The first write for a key creates an empty SeasonScoreData. How the season number
            // and delta combine is left to SeasonScoreData.DeltaUpdateScore.
            if (!seasonScores.TryGetValue(rankUniqueFlag, out var seasonScoreData))
            {
                seasonScoreData = new SeasonScoreData();
                seasonScores.Add(rankUniqueFlag, seasonScoreData);
            }

            seasonScoreData.DeltaUpdateScore(seasonNum, score);
            // This method has no saveMetaExtraData switch, so it always updates extra info, and
            // passing null clears any existing extra info for the key.
            UpdateExtraInfo(rankUniqueFlag, extraData);

            return true;
        }

        /// <summary>
        /// Overwrites rather than adds. Unlike the delta variant, a score of 0 is accepted and
        /// still creates or keeps the entry.
        /// </summary>
        public bool SetSeasonScore(int rankType, long id, long score, int seasonNum, RankSlotItemExtraData extraData, bool saveMetaExtraData = true)
        {
            if (!Cfg.CRankCfg.ContainsKey(rankType))
            {
                //无效的榜单类型
                D.I?.Warn($"UpdateSeasonScore rankType:{rankType} is not support rank type");
                return false;
            }

            if (!RankType.SeasonRankTypes.Contains(rankType))
            {
                //不是赛季累计积分的榜单
                D.I?.Warn($"UpdateSeasonScore rankType:{rankType} is not season rank type, can not update season score");
                return false;
            }

            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id);
            if (!seasonScores.TryGetValue(rankUniqueFlag, out var seasonScoreData))
            {
                seasonScoreData = new SeasonScoreData();
                seasonScores.Add(rankUniqueFlag, seasonScoreData);
            }

            seasonScoreData.SetScore(seasonNum, score);

            // With saveMetaExtraData set to false, extraInfos keeps whatever it held, even when
            // extraData is null.
            if (saveMetaExtraData)
            {
                UpdateExtraInfo(rankUniqueFlag, extraData);
            }

            return true;
        }

        /// <summary>
        /// The total-board counterpart of DeltaUpdateSeasonScore. It rejects a zero delta and
        /// season board types.
        /// </summary>
        public bool DeltaUpdateTotalScore(int rankType, long id, long score, RankSlotItemExtraData extraData, bool saveMetaExtraData = true)
        {
            if (0 == score)
            {
                return false;
            }

            if (!Cfg.CRankCfg.ContainsKey(rankType))
            {
                //无效的榜单类型
                D.I?.Warn($"UpdateSeasonScore rankType:{rankType} is not support rank type");
                return false;
            }

            if (RankType.SeasonRankTypes.Contains(rankType))
            {
                //是赛季积分榜单，不允许更新
                D.I?.Warn($"UpdateTotalScore rankType:{rankType} is season rank type, can not update total score");
                return false;
            }

            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id);
            // A missing key starts from 0 and negative deltas subtract. For example, a stored 120
            // with a delta of -20 becomes 100, and a first delta of 50 stores 50.
            totalScores[rankUniqueFlag] = totalScores.GetValueOrDefault(rankUniqueFlag, 0) + score;

            if (saveMetaExtraData)
            {
                UpdateExtraInfo(rankUniqueFlag, extraData);
            }

            return true;
        }

        public bool SetTotalScore(int rankType, long id, long score, RankSlotItemExtraData extraData, bool saveMetaExtraData = true)
        {
            if (!Cfg.CRankCfg.ContainsKey(rankType))
            {
                //无效的榜单类型
                D.I?.Warn($"UpdateSeasonScore rankType:{rankType} is not support rank type");
                return false;
            }

            if (RankType.SeasonRankTypes.Contains(rankType))
            {
                //是赛季积分榜单，不允许更新
                D.I?.Warn($"SetTotalScore rankType:{rankType} is season rank type, can not update total score");
                return false;
            }

            string rankUniqueFlag = RankUtils.GenRankUniqueFlag(rankType, id);
            // Plain overwrite, so the previous total is discarded without being read.
            totalScores[rankUniqueFlag] = score;

            if (saveMetaExtraData)
            {
                UpdateExtraInfo(rankUniqueFlag, extraData);
            }

            return true;
        }

        /// <summary>
        /// Shared by every writer. A non-null extraData replaces the stored object for the key, and
        /// a null one deletes it, so callers pass null to drop extra info.
        /// </summary>
        private void UpdateExtraInfo(string rankUniqueFlag, RankSlotItemExtraData extraData)
        {
            //添加额外信息
            if (extraData != null)
            {
                extraInfos[rankUniqueFlag] = extraData;
            }
            else
            {
                extraInfos.Remove(rankUniqueFlag);
            }
        }

        /// <summary>
        /// 总积分数据[有些积分统计不会重置，有必要的就用它计算积分榜]
        /// [key->value] [rankId,Score]
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Mongo)]
        public Dictionary<string, long> totalScores = new Dictionary<string, long>();

        /// <summary>
        /// 赛季积分数据-是一个容器[每赛季都有个独立的积分记录]
        /// [key,value]  [rankId,[seasonNum,Score]]
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Mongo)]
        public Dictionary<string, SeasonScoreData> seasonScores = new Dictionary<string, SeasonScoreData>();

        /// <summary>
        /// 排行榜额外信息  
        /// [key,value]  [rankId,RankSlotItemExtraData]
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Mongo)]
        public Dictionary<string, RankSlotItemExtraData> extraInfos = new Dictionary<string, RankSlotItemExtraData>();

        /// <summary>
        /// 隐藏名字的排行榜类型
        /// </summary>
        public HashSet<int> hideNameRankTypes = new HashSet<int>();

        /// <summary>
        /// 联盟活动积分加权中，玩家的排名信息
        /// Key 为排行榜的ID
        /// </summary>
        public Dictionary<string, string> selfUnionActivityIndexRank = new Dictionary<string, string>();
    }
}
