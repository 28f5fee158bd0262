/*
 * Turns map expedition, alliance activity and alliance wonder log entries into display text, and
 * sorts lists of sub-activity data. Each Set…Content method first gets the value CKVKMapLogCfg.I
 * gives for the entry's logType. It fills a localized template with a formatted time and the
 * entry's string parameters and writes the result to logText. A second pass, chosen by Param2,
 * then formats that same text again with a player name fetched asynchronously or an enemy-type
 * label. The methods return UniTaskVoid and await the player lookup, so callers cannot wait on
 * them, and logText shows the first-pass text until the lookup finishes. CreateBuilding passes a
 * building placement request to the current scene's teleport system.
 */
using DG.Tweening;
using GameCommon.Cfg;
using System.Collections.Generic;
using System.Linq;
using GARBEZO.UI;
using alteria;
using Logic;
using Cysharp.Threading.Tasks;
using GARBEZO;
namespace UI
{
    public static partial class UIHelper
    {
        #region 子活动排序

        /// <summary>
        /// 以目标分数排序
        /// </summary>
        public static List<UISubActivityData> GetSortListByAimScore(List<UISubActivityData> subActivityData)
        {
            // List.Sort works in place and is not stable, so entries with equal AimScore may come
            // out in any relative order. The list passed in is the same object that is returned.
            subActivityData.Sort((a, b) => CActvScoreGroup.I(a.SubActivityId).AimScore.CompareTo(
                CActvScoreGroup.I(b.SubActivityId).AimScore));
            return subActivityData;
        }

        /// <summary>
        /// 以子活动ID排序
        /// </summary>
        public static List<UISubActivityData> GetSortListBySubActivityId(List<UISubActivityData> subActivityData)
        {
            // This is an in-place ascending sort on SubActivityId. The caller's list is reordered
            // and returned, not copied.
            subActivityData.Sort((a, b) => a.SubActivityId.CompareTo(b.SubActivityId));
            return subActivityData;
        }

        #endregion

        /// <summary>
        /// 设置日志内容
        /// </summary>
        public static async UniTaskVoid SetLogContent<T>(MapSceneExpdLogInfo logInfo, T logText, bool isShowUtc)
            where T : ITFWText
        {
            // When c is null, the else branch at the end shows the first raw parameter as the
            // whole text. No template is used and no Param2 pass runs.
            CKVKMapLogCfg c = CKVKMapLogCfg.I(logInfo.logType);
            if (c != null)
            {
                // param1 stays 0 unless the ReloadTime case runs. With 0, the Param2 player loops
                // below never execute and the player name stays null, which string.Format renders
                // as an empty string.
                int param1 = 0;
                switch (c.Param1)
                {
                    // This is the only Param1 case. For any other value, logText.Text is not set
                    // here, and any Param2 step formats whatever text logText already held.
                    case (int)ELogParamType.ReloadTime:
                        string timeStr;
                        // An empty first parameter means the entry's own time is shown with
                        // seconds. Otherwise that parameter is parsed as a timestamp and shown
                        // without seconds. long.Parse throws on non-numeric text.
                        if (string.IsNullOrEmpty(logInfo.actParams[0]))
                        {
                            timeStr = Framework.Common.GetDateTimeByTimeStamp(logInfo.time, isShowUtc);
                        }
                        else
                        {
                            timeStr =
                                Framework.Common.GetDateTimeByTimeStampNoSecond(long.Parse(logInfo.actParams[0]),
                                    isShowUtc);
                        }

                        // param1 records the full parameter count. The Param2 case 1 loop reads
                        // player ids at odd indices up to this count.
                        param1 = logInfo.actParams.Count;
                        // Most log types fill the template as {0}=time, {1}=chapter text from
                        // parameter 0 and {2}=mine name from parameter 1, with later parameters
                        // passed raw. EXPD_GATHER_RES and GARRISON_ARMY_ATK_PLAYER take the mine
                        // from the last parameter ([^1]) whatever the count. For
                        // UNION_CAPTURE_PERCENT, the general template is filled first, then fixed
                        // placeholder names are swapped for occupier names from parameters 0–10.
                        // Three of those placeholders are localized via Get and the rest are
                        // matched as literal text. Parameters 4–6 are comma-separated id lists
                        // whose names are joined with "、".
                        string text = c.LogType switch
                        {
                            (int)EMapExpdLogType.GARRISON_CHANGE or
                                    (int)EMapExpdLogType.EXPD_CHANGE_GARRISON_SEND or (int)EMapExpdLogType.EXPD_PEOPLE_DIG or
                                (int)EMapExpdLogType.FORTRESS_CURE_RECOVERY => GetParamContent(c, logInfo.actParams, timeStr),
                            (int)EMapExpdLogType.EXPD_SEND_PEOPLE => string.Format(GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1]),
                                logInfo.actParams[2]),
                            (int)EMapExpdLogType.EXPD_BOSS_2_REWARD => string.Format(GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1]),
                                logInfo.actParams[2]),
                            (int)EMapExpdLogType.EXPD_HOT => GetParamContent(c, logInfo.actParams, logInfo.time,
                                timeStr, isShowUtc),
                            (int)EMapExpdLogType.ATK_TEAM_MAX_HURT => string.Format(GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1]),
                                logInfo.actParams[2],
                                logInfo.actParams[3]),
                            (int)EMapExpdLogType.EXPD_DAILY_DISCOVERY => string.Format(GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1])),
                            (int)EMapExpdLogType.UNION_RALLY_2_TARGET or
                                (int)EMapExpdLogType.UNION_RALLY_2_REINFORCE => string.Format(
                                GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1])),
                            (int)EMapExpdLogType.EXPD_GATHER_RES or
                                (int)EMapExpdLogType.GARRISON_ARMY_ATK_PLAYER => string.Format(
                                GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[^1])),
                            (int)EMapExpdLogType.EXPD_MONSTER_2_REWARD => string.Format(
                                GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1]),
                                logInfo.actParams[2]),
                            (int)EMapExpdLogType.RALLY_CALL_ALLIANCE => string.Format(GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1])
                            ),
                            (int)EMapExpdLogType.FLAG_GATE_ATK_PLAYER_REWARD => string.Format(
                                GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                GetMapLogChapterText(logInfo.actParams[0]),
                                GetMapLogMineName(logInfo.actParams[1]),
                                logInfo.actParams[2]
                            ),
                            (int)EMapExpdLogType.EXPD_SPY_INFO => GetParamContent(c, logInfo.actParams, logInfo.time,
                                timeStr, isShowUtc, logInfo.scenario),
                            (int)EMapExpdLogType.DEFENSE_TEAM_CRUSH_LOG => GetParamContent(c, logInfo.actParams,
                                timeStr, $"{TextHelper.Get(6006703)}<color=#6c2d12>{logInfo.scenario}</color>"),
                            (int)EMapExpdLogType.UNION_CAPTURE_PERCENT => GetParamContent(c, logInfo.actParams,
                                        timeStr)
                                    .Replace("CommunalLand_TGCa3_name".Get(), TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[0])))
                                    .Replace("Barbarcity_name".Get(), TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[1])))
                                    .Replace("DevilCity_name".Get(), TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[2])))
                                    .Replace("MineBase_name_1", TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[3])))
                                    .Replace("药剂营地", TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[7])))
                                    .Replace("secretCity_name", TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[1])))
                                    .Replace("TGC_TornadoRuins_name", string.Join("、", _GetNamesByTerritoryIds(logInfo.actParams[4])))
                                    .Replace("CommunalLand_TGCa8_name", string.Join("、", _GetNamesByTerritoryIds(logInfo.actParams[5])))
                                    .Replace("TGC_CommunalLand_name", string.Join("、", _GetNamesByTerritoryIds(logInfo.actParams[6])))
                                    .Replace("TGC_TerritoryA7_name", TerritoryUtility.GetTerritoryNameByTerritoryId(long.Parse(logInfo.actParams[8])))
                                    .Replace("TGC_TerritoryA6_name", TerritoryUtility.GetTerritoryNameByTerritoryId(long.Parse(logInfo.actParams[9])))
                                    .Replace("TGC_TerritoryB5_name", TerritoryUtility.GetTerritoryNameByTerritoryId(long.Parse(logInfo.actParams[10]))),
                            _ => GetParamContent(c, logInfo.actParams, timeStr)
                        };
                        // This text is also the format string for the Param2 pass. Any {0}-style
                        // placeholder left in it is filled there, and stray braces would make
                        // string.Format throw.
                        logText.Text = text;
                        break;
                }

                // The Param2 value selects a second substitution into the text just written. Any
                // value other than 1, 2 or 3 leaves the text as it is.
                switch (c.Param2)
                {
                    case 1:
                    {
                        string playerName = default;
                        if (c.LogType == (int)EMapExpdLogType.EXPD_SPY_INFO)
                        {
                            playerName = logInfo.tagPlayerName;
                        }
                        else
                        {
                            List<long> playerList = new ();
                            // Parameters are read as pairs, with the player id in the second slot.
                            // For example, a count of 4 collects ids from indices 1 and 3.
                            for (int i = 0; i < param1; i += 2)
                            {
                                playerList.Add(long.Parse(logInfo.actParams[i + 1]));
                            }

                            // The method suspends here until one batched request returns cached
                            // info for every collected id. The mapping is done afterwards, with no
                            // request per player.
                            var playerListInfo = await PlayerModel.GetPlayerCacheInfoArray(playerList, login: false);
                            // playerName is reassigned on each pair, so only the name matching the
                            // last pair's id reaches the text.
                            for (int i = 0; i < param1; i += 2)
                            {
                                playerListInfo.SearchByPlayerId(long.Parse(logInfo.actParams[i + 1]), out var info);
                                playerName = info.playerName;
                            }
                        }

                        // The fetched name fills the placeholder left in the first-pass text. For
                        // spy logs it is tagPlayerName from the entry itself, with no lookup.
                        logText.Text = string.Format(logText.Text, playerName);
                        break;
                    }
                    case 2:
                    {
                        // The raw first parameter is the fallback. It is replaced only when
                        // GetMapLogEnemyType returns a non-empty label for it.
                        var temp  = (logInfo.actParams[0]);
                        var text3 = Common.GetMapLogEnemyType(logInfo.actParams[0]);
                        if (!string.IsNullOrEmpty(text3))
                        {
                            temp = text3;
                        }

                        logText.Text = string.Format(logText.Text, temp);
                        break;
                    }
                    case 3:
                    {
                        // This gives the same result as case 2: a non-empty enemy-type label if
                        // there is one, otherwise the first parameter as text.
                        var text3 = Common.GetMapLogEnemyType(logInfo.actParams[0]);
                        if (!string.IsNullOrEmpty(text3))
                        {
                            logText.Text = string.Format(logText.Text, text3);
                        }
                        else
                        {
                            var text4 = $"{logInfo.actParams[0]}";
                            logText.Text = string.Format(logText.Text, text4);
                        }

                        break;
                    }
                }
            }
            else
            {
                // actParams must hold at least one element here, or the indexer throws.
                logText.Text = logInfo.actParams[0];
            }
        }

        /// <summary>
        /// 获取地块名称
        /// </summary>
        private static List<string> _GetNamesByTerritoryIds(string ids)
        {
            // The id string is split on commas and each part is parsed on its own. For example,
            // "101,102" gives two names in that order. An empty string yields one empty part,
            // which long.Parse rejects.
            var id = ids.Split(",");
            var result = new List<string>();
            for (var i = 0; i < id.Length; i++)
            {
                // Each id is turned into a territory name, not an occupation name, unlike the
                // single-id replacements in the capture-percent case.
                result.Add(TerritoryUtility.GetTerritoryNameByTerritoryId(long.Parse(id[i])));
            }

            return result;
        }

        /// <summary>
        /// 设置军团活动记录
        /// </summary>
        public static async UniTaskVoid SetUnionActivityContent<T>(MapSceneExpdLogInfo logInfo, T logText)
            where T : ITFWText
        {
            // This follows the same two-pass flow as SetLogContent, but the first pass always runs
            // and writes logText regardless of Param1.
            CKVKMapLogCfg c = CKVKMapLogCfg.I(logInfo.logType);
            if (c != null)
            {
                int param1 = 0;
                // The time is formatted without the isShowUtc flag, unlike SetLogContent, and
                // always comes from the entry's own time field.
                var timeStr = Framework.Common.GetDateTimeByTimeStamp(logInfo.time);
                // For territory ownership logs, {1} is the raw first parameter. {2} and {3} are
                // territory and occupation names localized through Utility.Text.Get. {4} is
                // parameter 3 divided by 60 with integer division, so 150 gives 2.
                string text = c.LogType switch
                {
                    (int)EMapExpdLogType.UNION_TERRITORY_OWNERSHIP_LOG => string.Format(GARBEZO.Localization.LocalizationMgr.Get(c.Content),
                                timeStr,
                                logInfo.actParams[0],
                                Utility.Text.Get(TerritoryUtility.GetTerritoryNameByTerritoryId(long.Parse(logInfo.actParams[1]))),
                                Utility.Text.Get(TerritoryUtility.GetOccupationNameByTerritoryId(long.Parse(logInfo.actParams[2]))),
                                long.Parse(logInfo.actParams[3]) / 60
                            ),
                    _ => GetParamContent(c, logInfo.actParams, timeStr)
                };
                logText.Text = text;

                // The count is taken after the text is built. It bounds the paired id loops below.
                param1 = logInfo.actParams.Count;
                switch (c.Param2)
                {
                    case 1:
                    {
                        string playerName = default;

                        // The lookup runs only with three or more parameters. Otherwise playerName
                        // stays null and the placeholder is filled with an empty string.
                        if (logInfo.actParams.Count >= 3)
                        {
                            List<long> playerList = new();
                            // The i + 1 < param1 bound stops at the last full pair. With 3
                            // parameters only i = 0 runs, reading the id at index 1.
                            for (int i = 0; i + 1 < param1; i += 2)
                            {
                                playerList.Add(long.Parse(logInfo.actParams[i + 1]));
                            }

                            // This overload also passes CommandType.ST_PlayerCacheInfoArray. As
                            // before, the last pair's name wins in the loop that follows.
                            var playerListInfo = await PlayerModel.GetPlayerCacheInfoArray(playerList,
                                CommandType.ST_PlayerCacheInfoArray, login: false);
                            for (int i = 0; i + 1 < param1; i += 2)
                            {
                                playerListInfo.SearchByPlayerId(long.Parse(logInfo.actParams[i + 1]), out var info);
                                playerName = info.playerName;
                            }
                        }

                        logText.Text = string.Format(logText.Text, playerName);
                        break;
                    }
                    case 2:
                    {
                        // The enemy-type label is used directly, with no fallback to the raw
                        // parameter, so an empty label leaves the placeholder blank.
                        logText.Text = string.Format(logText.Text,
                            Common.GetMapLogEnemyType(logInfo.actParams[0]));
                        break;
                    }
                }
            }
            else
            {
                // With no value for this logType, the first parameter is shown verbatim.
                logText.Text = logInfo.actParams[0];
            }
        }

        /// <summary>
        /// 设置军团奇观建设log
        /// </summary>
        public static async UniTaskVoid SetUnionMiracleContent<T>(UnionPaltformLogInfo logInfo, T logText)
            where T : ITFWText
        {
            CKVKMapLogCfg c = CKVKMapLogCfg.I(logInfo.logType);
            if (c != null)
            {
                int param1 = 0;
                var timeStr = Framework.Common.GetDateTimeByTimeStamp(logInfo.time);
                // Wonder-construction logs always use the general parameter template and have no
                // per-type switch.
                string text = GetParamContent(c, logInfo.actParams, timeStr);
                logText.Text = text;

                param1 = logInfo.actParams.Count;
                switch (c.Param2)
                {
                    case 1:
                    {
                        string playerName = "";

                        // Only Param2 = 1 is handled here. playerName starts as "" instead of
                        // null, and both render the same in string.Format.
                        if (logInfo.actParams.Count >= 3)
                        {
                            List<long> playerList = new();
                            for (int i = 0; i + 1 < param1; i += 2)
                            {
                                playerList.Add(long.Parse(logInfo.actParams[i + 1]));
                            }

                            var playerListInfo = await PlayerModel.GetPlayerCacheInfoArray(playerList,
                                CommandType.ST_PlayerCacheInfoArray, login: false);
                            for (int i = 0; i + 1 < param1; i += 2)
                            {
                                playerListInfo.SearchByPlayerId(long.Parse(logInfo.actParams[i + 1]), out var info);
                                playerName = info.playerName;
                            }
                        }

                        logText.Text = string.Format(logText.Text, playerName);
                        break;
                    }
                }
            }
            else
            {
                logText.Text = logInfo.actParams[0];
            }
        }

        /// <summary>
        /// 创建建筑
        /// </summary>
        public static void CreateBuilding(UnityEngine.Vector3 center, int unitType, int typeID,
            System.Action<bool, UnityEngine.Vector3> onConfirm = null)
        {
            // Nothing happens, and onConfirm is never called, when there is no current scene or it
            // has no TeleportSystem. Forget discards the returned task, so completion and errors
            // are not observed here.
            Logic.G.CurScene?.GetSystem<Map.TeleportSystem>()?.StartCreateBuildingAsync(center, unitType, typeID, onConfirm).Forget();
        }
    }
}
