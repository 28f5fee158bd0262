/*
 * Stateless helpers that turn season and activity config tables into values for the expedition
 * map. They compose config ids from a season template's SeasonMonster entries and pick the day to
 * display from a list of open days. They also find the monument season-award bracket for a score,
 * sum the capture buffs of occupied wonders, decide whether two kill logs may be merged, and
 * derive a monument vote time window. Each method reads the static config singletons and the game
 * clock afresh and keeps no state, so calls need no particular order. Missing config in the
 * checked lookups yields 0, null, -1 or a (0, 0) window instead of throwing, and some of these
 * cases are logged.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GameCommon.Pool;
using System.Linq;
using Cysharp.Threading.Tasks;
using alteria;
using Game.Extensions;
using GARBEZO;
using UnityEngine;

namespace Utils {
    public static class ExpdUtils {
        /// <summary>
        /// Composes an id as SeasonMonster[1] * 1000 + areaID, so SeasonMonster[1] = 5 and areaID =
        /// 12 give 5012; ids stay distinct only while areaID is below 1000. Returns 0 and logs when
        /// the season has no template.
        /// </summary>
        public static int GenExpdMonsterRefreshCfgId(int seasonID, int areaID) {
            var templateCfg = CKvkTemplate.I(seasonID);
            if (templateCfg == null) {
                D.I?.Error($"GenExpdMonsterRefreshCfgId no templateCfg for seasonID:{seasonID}", true);
                return 0;
            }

            return templateCfg.SeasonMonster[1] * 1000 + areaID;
        }

        /// <summary>
        /// Uses the same SeasonMonster[1] value as GenExpdMonsterRefreshCfgId as the key into
        /// SeasonAreaIds. Returns null when either the template or the list entry is missing, so
        /// callers must null-check the result.
        /// </summary>
        public static IReadOnlyList<int> GenExpdMonsterRefreshAreaIds(int seasonID) {
            var templateCfg = CKvkTemplate.I(seasonID);
            if (templateCfg == null) {
                D.I?.Error($"GenExpdMonsterRefreshCfgId no templateCfg for seasonID:{seasonID}", true);
                return null;
            }

            int refreshIndex = templateCfg.SeasonMonster[1];
            return CKVKMonsterRefresh.Instance.SeasonAreaIds.GetValueOrDefault(refreshIndex)?.Vals;
        }
        
        /// <summary>
        /// Composes SeasonMonster[2] * 100 + type, so 3 and type 4 give 304; ids stay distinct only
        /// while type is below 100.
        /// </summary>
        public static int GenExpdMonsterGroupCfgId(int seasonID, int type) {
            var templateCfg = CKvkTemplate.I(seasonID);
            if (templateCfg == null) {
                D.I?.Error($"GenExpdMonsterGroupCfgId no templateCfg for seasonID:{seasonID}", true);
                return 0;
            }

            return templateCfg.SeasonMonster[2] * 100 + type;
        }

        /// <summary>
        /// Returns SeasonMonster[3], which the two methods below use as their group key, or 0 with
        /// a logged error when the template is missing.
        /// </summary>
        public static int GetExpdMonsterGroupRefreshGroupID(int seasonID) {
            var templateCfg = CKvkTemplate.I(seasonID);
            if (templateCfg == null) {
                D.I?.Error($"GetKVKMonsterGroupRefreshGroupID no templateCfg for seasonID:{seasonID}", true);
                return 0;
            }
            
            return templateCfg.SeasonMonster[3];
        }
        
        /// <summary>
        /// A group with no entry yields 0 from GetValueOrDefault rather than an error.
        /// </summary>
        public static int GetExpdMonsterGroupRefreshMinVal(int seasonID) {
            int groupId = GetExpdMonsterGroupRefreshGroupID(seasonID);
            return CKVKMonsterGroupRefresh.Instance.ContentMinVal.GetValueOrDefault(groupId);
        }
        
        /// <summary>
        /// Returns the first id, in list order, whose PlotValueArea[0] is at most territoryValue,
        /// so the list order decides which threshold wins. With thresholds 500, 200 and 0 and a
        /// value of 350, the second id is returned. Returns 0 when the list is missing or empty, or
        /// when no threshold is reached.
        /// </summary>
        public static int GenExpdMonsterRefreshGroupCfgId(int seasonID, long territoryValue) {
            int groupId = GetExpdMonsterGroupRefreshGroupID(seasonID);
            IReadOnlyList<int> idList = CKVKMonsterGroupRefresh.Instance.ContentIndexIds.GetValueOrDefault(groupId)?.Vals;
            if (idList == null || idList.Count == 0) {
                return 0;
            }

            foreach (int id in idList) {
                var cfg = CKVKMonsterGroupRefresh.I(id);
                if (territoryValue >= cfg.PlotValueArea[0]) {
                    return id;
                }
            }

            return 0;
        }

        public static int GetCurrentShowDay(IReadOnlyList<int> openDays, long startTime) {
            int showDay = -1;
            if (openDays == null || openDays.Count == 0) {
                return showDay;
            }

            // Converts the elapsed milliseconds since startTime into fractional days; 86400000 is
            // one day in milliseconds. A start 1.5 days ago with openDays [1, 3, 5] skips 1 and
            // returns 3. Once the elapsed time passes every entry, the result stays -1.
            long gapTime = GameTime.Time - startTime;
            long dayTime = 86400000L;
            float scoreDay = (float)gapTime / dayTime;
            foreach (int day in openDays) {
                if (scoreDay <= day) {
                    showDay = day;
                    break;
                }
            }

            return showDay;
        }

        /// <summary>
        /// Maps a score to its award bracket and then to that bracket's RewardID. Returns 0 when no
        /// bracket is found or the bracket has no config.
        /// </summary>
        public static int GetMonumentRankRewardByScore(int actvCfgID, long score) {
            int seasonAwardID = GetMonumentSeasonAwardIDByScore(actvCfgID, score);
            return CActvKvKWonderSeasonAward.I(seasonAwardID)?.RewardID ?? 0;
        }

        public static int GetMonumentSeasonAwardIDByScore(int actvCfgID, long score) {
            var seasonAwardID = 0;
            CActvOnlineCfg actvOnlineCfg = CActvOnline.I(actvCfgID);
            if (actvOnlineCfg == null) {
                return seasonAwardID;
            }
  
            CActvKvKWonderCfg activityCfg = CActvKvKWonder.I(actvOnlineCfg.ContentID);
            if (activityCfg == null) {
                return seasonAwardID;
            }

            // The activity's SeasonAward selects a group of bracket ids; without a group the
            // result is 0.
            if (!CActvKvKWonderSeasonAward.Instance.GroupInfo.TryGetValue(activityCfg.SeasonAward, out CListInt32InnerMessage rankIds)) {
                return seasonAwardID;
            }
            
            // Brackets are inclusive at both ends, and the first match in list order wins. Ids
            // without config are skipped.
            foreach (int id in rankIds.Vals) {
                CActvKvKWonderSeasonAwardCfg config = CActvKvKWonderSeasonAward.I(id);
                if (config == null) {
                    continue;
                }
                
                if (score >= config.ScoreSlotBegin && score <= config.ScoreSlotEnd) {
                    seasonAwardID = config.ID;
                    break;
                }
            }

            // A positive score that fits no bracket, such as one past the highest ScoreSlotEnd,
            // falls back to the group's first bracket if it reaches that bracket's ScoreSlotBegin.
            // A zero or negative score without a bracket stays 0.
            if (seasonAwardID != 0 || score <= 0) {
                return seasonAwardID;
            }
            CActvKvKWonderSeasonAwardCfg firstCfg = CActvKvKWonderSeasonAward.I(rankIds.Vals.FirstOrDefault());
            if (firstCfg == null) {
                return seasonAwardID;
            }
            
            if (score >= firstCfg.ScoreSlotBegin) {
                seasonAwardID = firstCfg.ID;
            }

            return seasonAwardID;
        }

        /// <summary>
        /// Adds each occupied wonder's CaptureAffixInfos into buffDict, summing values per affix
        /// key: two wonders that each grant key 7 with 50 leave buffDict[7] = 100. Existing entries
        /// are added to, not replaced, and the dictionary is filled in place. Wonders with no
        /// config, no cell template or no affixes are skipped.
        /// </summary>
        public static void GetKvkWonderOccupyBuffs(IReadOnlyCollection<int> occupyWonderIds, ref Dictionary<int, long> buffDict) {
            if (occupyWonderIds == null || occupyWonderIds.Count == 0) {
                return;
            }

            foreach (int wonderID in occupyWonderIds) {
                CKVKWonderCfg wonderCfg = CKVKWonder.I(wonderID);
                if (wonderCfg == null) {
                    continue;
                }
                var wonderCellCfg = CKVKCellTemplate.I(wonderCfg.CellTemplateID);
                var cellAffix = wonderCellCfg?.CaptureAffixInfos;
                if (cellAffix != null) {
                    foreach (KeyValuePair<int,int> pair in cellAffix) {
                        buffDict[pair.Key] = buffDict.GetValueOrDefault(pair.Key) + pair.Value;
                    }
                }
            }
        }

        public static MapNumericData GetKvkWonderOccupyBuffMapNumericData(IReadOnlyCollection<int> occupyWonderIds, bool useSeasonNumeric) {
            if (occupyWonderIds == null || occupyWonderIds.Count == 0) {
                return null;
            }
            // The dictionary comes from a pool; the using declaration disposes the handle when the
            // method returns, after the conversion below has read buffDict.
            using var ps = DictionaryPool<int, long>.Get(out Dictionary<int, long> buffDict);
            GetKvkWonderOccupyBuffs(occupyWonderIds, ref buffDict);
            
            // Null is returned both when no wonder ids are given and when none of them contributes
            // an affix.
            if (buffDict.Count == 0) {
                return null;
            }
            return NumericUtils.ConvertAffixToMapNumericData<long>(NumericChangeSourceType.OccupyKvkWonder, 1, buffDict, useSeasonNumeric);
        }
        
        // 是否可以进行地图事件合并
        public static bool CheckCanExpdLogCombine(MapSceneExpdLogInfo lastLog, MapSceneExpdLogInfo logInfo) {
            if (lastLog == null || logInfo == null) {
                return false;
            }
            // Merging requires both entries to be kill logs from the same player with equal
            // investID and tileID. The earlier log's logTime must also be no older than
            // KVKLogCombineTime before the current game time.
            return lastLog != null && lastLog.logID == (int)ExpdLogType.ExpdLogTypeKill
                                   && logInfo.logID == (int)ExpdLogType.ExpdLogTypeKill 
                                   && lastLog.playerID == logInfo.playerID
                                   && lastLog.investID == logInfo.investID
                                   && lastLog.tileID == logInfo.tileID
                                   && (GameTime.Time - lastLog.logTime <= CConstCfg.Instance.KVKLogCombineTime);
        }

        /// <summary>
        /// Returns a (leftTime, endTime) pair in milliseconds, derived from the expedition start;
        /// (0, 0) means there is no window. A missing wonder config also gives (0, 0) in every
        /// branch, even though only the last branch reads it.
        /// </summary>
        public static (long leftTime, long endTime) GetMonumentVoteTime(IMonumentInfo monumentInfo, int wonderCfgID, int activityPassDay, long expdStartTime) {
            long leftTime = 0;
            long endTime = 0;

            var wonderCfg = CKVKWonder.I(wonderCfgID);
            if (wonderCfg == null) {
                return (leftTime, endTime);
            }
            
            // For a monument with no union, the window opens two days before the start of its open
            // day and lasts one day. For example, openDay 5 gives expdStartTime + 2 days to
            // expdStartTime + 3 days.
            if (monumentInfo.unionID == 0) {
                leftTime = expdStartTime + (monumentInfo.openDay - 1) * 86400000L - 2 * 86400000L;
                endTime = leftTime + 86400000L;
            } else {
                // On the open day itself, a window exists only while voting is in progress. It
                // starts at battleEndTime and ends two days after the open day's start.
                if (activityPassDay == monumentInfo.openDay) {
                    if (monumentInfo.monumentState == MonumentVoteState.Voting) {
                        leftTime = monumentInfo.battleEndTime;
                        endTime = expdStartTime + (monumentInfo.openDay - 1) * 86400000L + 2 * 86400000L;
                    } 
                } else {
                    // 其他时间开启
                    int index = wonderCfg.OpenDayList.IndexOf(monumentInfo.openDay);
                    // Uses the open day that precedes this one in OpenDayList. The first and last
                    // entries, and days not in the list (IndexOf gives -1), leave (0, 0). With
                    // OpenDayList [3, 6, 9] and openDay 6, the window runs from expdStartTime + 2
                    // days to expdStartTime + 4 days.
                    if (index > 0 && index < wonderCfg.OpenDayList.Count - 1) {
                        int result = wonderCfg.OpenDayList[index - 1];
                        leftTime = expdStartTime + (result - 1) * 86400000L;
                        endTime = leftTime + 2 * 86400000L;
                    }
                }
            }

            return (leftTime, endTime);
        }
    }
}
