/*
 * Sorts rank type ids into sets that other code checks membership in, and holds the catalog
 * numbers that group those ids. Some sets are filled from constants in their initializers. The
 * static constructor then builds MergeRankTypes and the sorted GloryRankList from those sets and
 * calls HandleCfgRankType, which reads CRankCfg.Instance.RankType2TypeIDs catalog by catalog and
 * adds the configured ids to the player, union, activity, cross, kvk and wonder sets. All of this
 * runs on first access to the class, so CRankCfg and CConstCfg must already be loaded by then. The
 * helper methods answer per-id questions from these sets or from the rank config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;
using GameCommon.Const;
using alteria;

namespace GameCommon.Const
{
    /// <summary>
    /// ranktype的范围必须是int32
    /// </summary>
    public static class RankType
    {
        /// <summary>
        /// The RANK_CATALOG_ values are catalog numbers: they are the keys of RankType2TypeIDs and
        /// the values of a config entry's RankType field. They overlap numerically with the rank
        /// type ids declared further down (5 is both RANK_CATALOG_UNION_TRAP and
        /// UNION_PLAYER_PVP_KILLED_NUMS), so never test a rank type id against a catalog constant.
        /// </summary>
        public const int RANK_CATALOG_UNION = 1;

        public const int RANK_CATALOG_PLAYER = 2;

        public const int RANK_CATALOG_ALL_UNION = 3;

        public const int RANK_CATALOG_BLACK_MARKER = 4;

        public const int RANK_CATALOG_UNION_TRAP = 5;

        public const int RANK_CATALOG_ACTIVITY_PLAYER = 6;

        public const int RANK_CATALOG_ARENA = 7;

        public const int RANK_CATALOG_ACTIVITY_UNION = 8;

        public const int RANK_CATALOG_ROUTE = 9;

        public const int RANK_CATALOG_KVK_PLAYER = 10;

        public const int RANK_CATALOG_KVK_UNION = 11;

        public const int RANK_CATALOG_CROSS_RANK = 12;

        public const int RANK_CATALOG_GLORY_ACTIVITY = 13;

        public const int RANK_CATALOG_GLORY_ACTIVITY_CROSS = 14;

        public const int RANK_CATALOG_KVK_SEASON_UNION = 15;

        public const int RANK_CATALOG_ACTIVITY_SELF_UNION = 16;

        public const int RANK_CATALOG_HERO = 17;

        public const int RANK_CATALOG_UNION_CROSS_RANK = 18;

        public const int RANK_CATALOG_WONDER_UNION = 19;

        /// <summary>
        /// 联盟的类型
        /// </summary>
        public static HashSet<int> UnionRankCatalogs = new HashSet<int>()
            { RANK_CATALOG_ACTIVITY_UNION, RANK_CATALOG_KVK_SEASON_UNION, RANK_CATALOG_KVK_UNION, RANK_CATALOG_UNION_CROSS_RANK };

        /// <summary>
        /// Holds catalog numbers, not rank type ids; these are the two catalogs whose configured
        /// ids HandleCfgRankType adds straight into MergeRankTypes.
        /// </summary>
        public static HashSet<int> MergeServerAutoMergeCatalogs = new HashSet<int>
        {
            RANK_CATALOG_ROUTE,
            RANK_CATALOG_HERO
        };

        /// <summary>
        /// 联盟自己排行的类型
        /// </summary>
        public static readonly HashSet<int> SelfUnionRankTypes = new HashSet<int>()
        {
            UNION_PLAYER_PVP_KILLED_NUMS, UNION_PLAYER_POWER, UNION_DAILY_CONTRIBUTION, UNION_WEEKLY_CONTRIBUTION,
            UNION_TOTAL_CONTRIBUTION, UNION_TRAP_BUILDING_DAMAGE
        };

        /// <summary>
        /// Starts empty. The static constructor fills it with UnionRankTypes and PlayerRankTypes as
        /// they stand before HandleCfgRankType runs, and HandleCfgRankType then adds route and hero
        /// ids.
        /// </summary>
        public static readonly HashSet<int> MergeRankTypes = new HashSet<int>();

        /// <summary>
        /// 不会被排行榜删除的类型
        /// </summary>
        public static readonly HashSet<int> NotDeleteRankTypes = new HashSet<int>()
        {
            PLAYER_POWER, UNION_TOTAL_POWER
        };

        /// <summary>
        /// 联盟的类型
        /// </summary>
        public static readonly HashSet<int> UnionRankTypes = new HashSet<int>()
            { UNION_TOTAL_POWER, UNION_TOTAL_PVP_KILLED_NUMS, UNION_TOTAL_UNION_SHIP_POWER };

        /// <summary>
        /// 没开启联盟前，使用个人数据参与合服排行
        /// </summary>
        public static readonly HashSet<int> PlayerRankTypes = new HashSet<int>()
        {
            PLAYER_BP_FULL_COUNT, PLAYER_POWER,
            PLAYER_PVP_KILLED_NUMS, PLAYER_GOLD_FROM_SALES,
            PLAYER_ENERGY,
            PLAYER_BLACK_MARKER, PLAYER_FISHING, PLAYER_THUMBS_UP
        };

        /// <summary>
        /// 赛季榜
        /// </summary>
        public static readonly HashSet<int> SeasonRankTypes = new HashSet<int>();

        /// <summary>
        /// kvk 排行
        /// </summary>
        public static readonly HashSet<int> KvkRankTypes = new HashSet<int>();

        /// <summary>
        /// Filled by HandleCfgRankType from the kvk season union catalog, and read by
        /// ShowServerName.
        /// </summary>
        public static readonly HashSet<int> KvkSeasonRankTypes = new HashSet<int>();

        /// <summary>
        /// Filled from the wonder union catalog; each id added here also goes into UnionRankTypes.
        /// </summary>
        public static readonly HashSet<int> WonderRankTypes = new HashSet<int>();

        /// <summary>
        /// 工会荣耀展示的排行榜列表
        /// </summary>
        public static readonly List<int> GloryRankList = new List<int>();

        /// <summary>
        /// 左侧排行，联盟个人的key,英雄榜的排行类型
        /// </summary>
        public static readonly HashSet<int> GloryRankHashSet = new HashSet<int>();

        /// <summary>
        /// 跨服排行
        /// </summary>
        public static readonly HashSet<int> CrossRankTypes = new HashSet<int>();

        /// <summary>
        /// Read by IsUpOrderRank. It is not readonly, so the reference itself can be replaced, not
        /// just its contents.
        /// </summary>
        public static HashSet<int> sUpOrderRankTypes = new HashSet<int>();

        public static readonly HashSet<int> RemoveWhenScoreIsZero = new HashSet<int>
        {
            UNION_TOTAL_POWER, UNION_TOTAL_PVP_KILLED_NUMS, PLAYER_POWER
        };

        /// <summary>
        /// 需要额外序列化数据
        /// </summary>
        public static readonly HashSet<int> IncludeExtraDataRankTypes = new HashSet<int>()
        {
            PLAYER_BLACK_MARKER
        };

        /// <summary>
        /// 每日清零的排行榜类型
        /// </summary>
        public static readonly HashSet<int> DailyRankTypes = new HashSet<int>
        {
            PLAYER_BLACK_MARKER, UNION_DAILY_CONTRIBUTION
        };

        /// <summary>
        /// 反向关注对应排行榜的详细统计
        /// </summary>
        public static readonly HashSet<int> BIRankDetailTypes = new HashSet<int>
        {
            UNION_TOTAL_POWER
        };

        /// <summary>
        /// 每周清零的榜单
        /// </summary>
        public static readonly HashSet<int> WeeklyRankTypes = new HashSet<int>
        {
            UNION_WEEKLY_CONTRIBUTION
        };

        /// <summary>
        /// 需要在round top1memeber新增top1记录时间的类型
        /// </summary>
        public static readonly Dictionary<int, long> RecordHistoryTop1TimeRankTypes = new Dictionary<int, long>
        {
            {
                PLAYER_BLACK_MARKER,
                CConstCfg.Instance.BlackMarketRankHistoryRecordTime
            }
        };

        /// <summary>
        /// 需要在赛季ranktype里面记录上赛季Top1玩家的统计
        /// </summary>
        public static readonly HashSet<int> RecordLastSeasonTop1TimeRankTypes = new HashSet<int>
        {
        };

        /// <summary>
        /// Holds every black-market catalog id except PLAYER_BLACK_MARKER, added by
        /// HandleCfgRankType.
        /// </summary>
        public static readonly HashSet<int> ActivityBlackMarketRankTypes = new HashSet<int>
        {
        };

        /// <summary>
        /// Collects ids from the activity player, glory activity, glory cross and activity union
        /// catalogs.
        /// </summary>
        public static readonly HashSet<int> ActivityRankTypes = new HashSet<int>
        {
        };

        /// <summary>
        /// Holds ids from the activity self union catalog; each of them is also added to
        /// PlayerRankTypes.
        /// </summary>
        public static readonly HashSet<int> ActivitySelfUnionRankTypes = new HashSet<int>
        {
        };

        /// <summary>
        /// Rank type ids, used as keys for CRankCfg.I. The set initializers above can name them
        /// before this point because const values are fixed at compile time, not at run time.
        /// </summary>
        public const int UNION_PLAYER_PVP_KILLED_NUMS = 5;
        public const int UNION_PLAYER_POWER = 6;
        public const int UNION_DAILY_CONTRIBUTION = 7;
        public const int UNION_WEEKLY_CONTRIBUTION = 8;
        public const int UNION_TOTAL_CONTRIBUTION = 9;
        public const int UNION_TRAP_BUILDING_DAMAGE = 20;
        
        public const int PLAYER_BP_FULL_COUNT = 3;
        public const int PLAYER_POWER = 10;
        public const int PLAYER_PVP_KILLED_NUMS = 12;
        public const int PLAYER_GOLD_FROM_SALES = 14;
        public const int PLAYER_ENERGY = 15;
        public const int PLAYER_FISHING = 4;
        public const int PLAYER_THUMBS_UP = 21;

        public const int UNION_TOTAL_POWER = 17;
        public const int UNION_TOTAL_PVP_KILLED_NUMS = 18;
        public const int UNION_TOTAL_UNION_SHIP_POWER = 22; // 战盟总城船坞实力
        public const int PLAYER_BLACK_MARKER = 19;
        public const int ARENA_RANK = 201;
        public const int ARENA_DAILY_RANK = 202;
        public const int GVG_RANK = 957;
        public const int GVG_LOTTERY_RANK = 958;

        public const int RANK_PAGE_SIZE = 20;

        /// <summary>
        /// The static field initializers above run first, in textual order, so the hard-coded sets
        /// are complete when this body starts. Step order matters: MergeRankTypes is copied into
        /// GloryRankList before HandleCfgRankType adds config ids, so route, hero and activity ids
        /// from config are not placed in GloryRankList here.
        /// </summary>
        static RankType()
        {
            MergeRankTypes.UnionWith(UnionRankTypes);
            MergeRankTypes.UnionWith(PlayerRankTypes);

            GloryRankList.AddRange(MergeRankTypes);
            // Orders by each entry's Sort field, ascending. CRankCfg.I is dereferenced directly,
            // so every id in MergeRankTypes needs a config entry. List.Sort is unstable, so ids
            // with equal Sort may come out in any order.
            GloryRankList.Sort((a, b) =>
            {
                var aCfg = CRankCfg.I(a);
                var bCfg = CRankCfg.I(b);
                return aCfg.Sort.CompareTo(bCfg.Sort);
            });
            // Keeps only ids whose config catalog is player (2) or all-union (3). For example, an
            // id whose entry has catalog 3 stays, while one with catalog 4 is dropped.
            GloryRankList.RemoveAll(x =>
            {
                var rankType = CRankCfg.I(x).RankType;
                return rankType != RANK_CATALOG_PLAYER && rankType != RANK_CATALOG_ALL_UNION;
            });
            // Mirrors the filtered list so that Contains checks take constant time.
            GloryRankHashSet.UnionWith(GloryRankList);
            HandleCfgRankType();
        }

        /// <summary>
        /// Each block looks up one catalog and skips it when the catalog is absent or its Vals list
        /// is null or empty; otherwise it adds every id to the matching sets. The targets are
        /// HashSets, so calling this again adds no duplicates. This method removes nothing, though,
        /// so a later call can only grow the sets.
        /// </summary>
        public static void HandleCfgRankType()
        {
            {
                var blackMarketRanks =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_BLACK_MARKER);
                if (blackMarketRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in blackMarketRanks.Vals)
                    {
                        PlayerRankTypes.Add(v);
                        IncludeExtraDataRankTypes.Add(v);
                        // PLAYER_BLACK_MARKER stays out of ActivityBlackMarketRankTypes, while
                        // every other black-market id joins it; all of them, that one included,
                        // get extra-data serialization.
                        if (v != RankType.PLAYER_BLACK_MARKER)
                        {
                            ActivityBlackMarketRankTypes.Add(v);
                        }
                    }
                }
            }

            {
                // Activity player ids count both as player boards and as activity boards.
                var activityRanks = CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_ACTIVITY_PLAYER);
                if (activityRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in activityRanks.Vals)
                    {
                        PlayerRankTypes.Add(v);
                        ActivityRankTypes.Add(v);
                    }
                }
            }

            {
                var gloryRanks =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_GLORY_ACTIVITY);
                if (gloryRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in gloryRanks.Vals)
                    {
                        PlayerRankTypes.Add(v);
                        ActivityRankTypes.Add(v);
                    }
                }
            }
            {
                var gloryCrossRanks =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_GLORY_ACTIVITY_CROSS);
                if (gloryCrossRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in gloryCrossRanks.Vals)
                    {
                        // Glory cross ids are player and activity boards, and their place in
                        // CrossRankTypes makes ShowServerName return true for them.
                        CrossRankTypes.Add(v);
                        PlayerRankTypes.Add(v);
                        ActivityRankTypes.Add(v);
                    }
                }
            }
            {
                // Kvk season union ids become union boards and also make ShowServerName true
                // through KvkSeasonRankTypes.
                var kvkSeasonUnionRanks =CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_KVK_SEASON_UNION);
                if (kvkSeasonUnionRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in kvkSeasonUnionRanks.Vals)
                    {
                        KvkSeasonRankTypes.Add(v);
                        UnionRankTypes.Add(v);
                    }
                }
            }
            {
                var mergeServerConsRanks =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_ROUTE);
                if (mergeServerConsRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in mergeServerConsRanks.Vals)
                    {
                        // Route ids join MergeRankTypes here, after GloryRankList was already
                        // built from it.
                        PlayerRankTypes.Add(v);
                        MergeRankTypes.Add(v);
                    }
                }
            }
            {
                var consRanks =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_ACTIVITY_UNION);
                if (consRanks is { Vals: { Count: > 0 } })
                {
                    foreach (var v in consRanks.Vals)
                    {
                        UnionRankTypes.Add(v);
                        ActivityRankTypes.Add(v);
                    }
                }
            }
            {
                var worldRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_WONDER_UNION);
                if (worldRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in worldRankList.Vals)
                    {
                        WonderRankTypes.Add(v);
                        UnionRankTypes.Add(v);
                    }
                }
            }


            {
                // Kvk player ids go into KvkRankTypes, so server names are shown for them, and
                // into PlayerRankTypes.
                var kvkPlayerRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_KVK_PLAYER);
                if (kvkPlayerRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in kvkPlayerRankList.Vals)
                    {
                        KvkRankTypes.Add(v);
                        PlayerRankTypes.Add(v);
                    }
                }
            }
            {
                var kvkUnionRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_KVK_UNION);
                if (kvkUnionRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in kvkUnionRankList.Vals)
                    {
                        KvkRankTypes.Add(v);
                        UnionRankTypes.Add(v);
                    }
                }
            }

            {
                var crossRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_CROSS_RANK);
                if (crossRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in crossRankList.Vals)
                    {
                        CrossRankTypes.Add(v);
                        PlayerRankTypes.Add(v);
                    }
                }
            }

            {
                var selfUnionRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_ACTIVITY_SELF_UNION);
                if (selfUnionRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in selfUnionRankList.Vals)
                    {
                        ActivitySelfUnionRankTypes.Add(v);
                        PlayerRankTypes.Add(v);
                    }
                }
            }

            {
                // This block reads the hero catalog; hero ids become player and merge types in the
                // same way as route ids.
                var selfUnionRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_HERO);
                if (selfUnionRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in selfUnionRankList.Vals)
                    {
                        PlayerRankTypes.Add(v);
                        MergeRankTypes.Add(v);
                    }
                }
            }

            {
                var crossRankList =
                    CRankCfg.Instance.RankType2TypeIDs.GetValueOrDefault(RANK_CATALOG_UNION_CROSS_RANK);
                if (crossRankList is { Vals: { Count: > 0 } })
                {
                    foreach (var v in crossRankList.Vals)
                    {
                        CrossRankTypes.Add(v);
                        UnionRankTypes.Add(v);
                    }
                }
            }
        }

        /// <summary>
        /// True when the id is in any of the kvk, cross or kvk season sets, all of which
        /// HandleCfgRankType fills from config.
        /// </summary>
        public static bool ShowServerName(int rankType)
        {
            return KvkRankTypes.Contains(rankType) || CrossRankTypes.Contains(rankType) ||
                   KvkSeasonRankTypes.Contains(rankType);
        }

        public static int GetMaxSize(int rankType)
        {
            // Falls back to 100 when CRankCfg.I gives null for the id.
            return CRankCfg.I(rankType)?.MaxRankSize ?? 100;
        }

        public static bool IsUpOrderRank(int rankType)
        {
            // Returns false for any id not placed in sUpOrderRankTypes.
            return sUpOrderRankTypes.Contains(rankType);
        }

        public static long GetMinVal(int rankType)
        {
            // Falls back to 0 when the id has no config entry.
            return CRankCfg.I(rankType)?.RankCondition ?? 0;
        }

        /// <summary>
        /// An id of 0 returns the shared GloryRankList itself, so callers must not cast the result
        /// back to a list and change it. Otherwise the season's SeasonRank ids are appended to a
        /// copy and the whole list is re-sorted by Sort: base ids with Sort 1 and 5 plus a season
        /// id with Sort 3 give the order 1, 3, 5. A missing template or an empty SeasonRank also
        /// returns the shared list.
        /// </summary>
        public static IReadOnlyList<int> GetGloryRankList(int kvkSeasonCfgID)
        {
            if (kvkSeasonCfgID == 0)
            {
                return GloryRankList;
            }
            var ranks = CKvkTemplate.I(kvkSeasonCfgID)?.SeasonRank;
            if (ranks != null && ranks.Count > 0)
            {
                var rankList = new List<int>(GloryRankList);
                rankList.AddRange(ranks);
                // Season ids skip the catalog filter used in the static constructor, and each
                // needs a CRankCfg entry because the comparer dereferences it directly.
                rankList.Sort((a, b) => CRankCfg.I(a).Sort.CompareTo(CRankCfg.I(b).Sort));
                return rankList;
            }

            return GloryRankList;
        }
    }
}
