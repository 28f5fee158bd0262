/*
 * Turns one expedition map log entry into a colored, localized line of text on a UI label. The
 * log's id picks a content template from the map log config and a branch that gathers the
 * template's arguments: union or player names fetched asynchronously through the player's metas,
 * tile names from the expedition scene's tile system, an open time, or item counts. Each argument
 * may be wrapped in a color template from the log color config, and the whole line is then wrapped
 * once more in the line color the branch chose. Nothing is written to the label until every step
 * succeeds, so any failure leaves it blank, and the label's AsyncReqId lets a fill that awaited a
 * lookup notice that a newer call reused the label.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using alteria;

namespace UI
{
    /// <summary>
    /// UI辅助方法
    /// </summary>
    public static partial class UIHelper
    {
        /// <summary>
        /// Does nothing when logText is null, and isShowUtc only affects the open-time entry. Being
        /// UniTaskVoid, the call can't be awaited by its caller; the label is filled whenever the
        /// lookups complete, which may be frames later.
        /// </summary>
        public static async UniTaskVoid ShowExpdLog<T>(alteria.MapSceneExpdLogInfo logInfo, T logText, bool isShowUtc = false) where T : ITFWText
        {
            if (logText != null)
            {
                // Cleared first so a reused label never shows the previous entry while the lookups
                // are pending or after one of them fails, and so an earlier fill still waiting on a
                // lookup finds its mark gone and drops its result.
                logText.text = string.Empty;
                logText.AsyncReqId = 0;
                // Without a player there is no union or name source, so the label is left blank.
                if (Logic.G.Player != null)
                {
                    // The template (Content) comes from the map log config keyed by logID; a
                    // missing entry is logged and the label stays empty.
                    var kvkmaplogcfg = CKVKMapLog.I(logInfo.logID);
                    if (kvkmaplogcfg == null)
                    {
                        D.I?.Error("kvkmaplog_cfg is null", true);
                    }
                    else
                    {
                        // text collects the formatted line and logColorID the line color applied
                        // after the switch. A logID matching no case leaves text empty and
                        // logColorID at 0, so whether color entry 0 exists decides between an
                        // empty colored line and a logged error.
                        string text = string.Empty;
                        int logColorID = 0;
                        switch (logInfo.logID)
                        {
                            case (int)KvkLogType.btid_Occupy: // 占领
                                {
                                    // Both ids go into one set, so when unionID equals unionID1
                                    // the request carries a single id while the check below needs
                                    // at least two caches back.
                                    HashSet<long> unionIDs = new HashSet<long>() { logInfo.unionID, logInfo.unionID1 };
                                    var unionCaches = await G.Player.GetMeta<UnionMeta>().GetUnionCachesAsync(unionIDs, true);
                                    if (unionCaches == null || unionCaches.Count < 2)
                                    {
                                        D.I?.ErrorFormat("GetUnionCachesAsync failed, unionID={0}, unionID1={1}", logInfo.unionID, logInfo.unionID1);
                                        return;
                                    }
                                    else
                                    {
                                        // Positions 0 and 1 of the returned list are taken as the
                                        // caches for unionID and unionID1 respectively, and the
                                        // coloring below pairs them that way.
                                        string unionNickName = unionCaches[0].nickName;
                                        string unionNickName1 = unionCaches[1].nickName;

                                        long self_unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                                        // Three outcomes: player in neither union, or in none
                                        // (UnionID ≤ 0), gives both names color 11 and line color
                                        // 1; player in unionID1 gives the first name 11, the
                                        // second 12 and line color 2; player in unionID gives the
                                        // first 12, the second 11 and line color 3. Across all
                                        // union branches, 12 marks the player's own union and 11
                                        // any other.
                                        if (self_unionID <= 0 || (self_unionID != logInfo.unionID && self_unionID != logInfo.unionID1))
                                        {
                                            logColorID = 1;
                                            var logColorCfg = CKVKLogColor.I(11);
                                            // A missing color entry leaves the plain nickname in
                                            // place instead of failing the whole line.
                                            if (logColorCfg != null)
                                            {
                                                unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCaches[0].nickName);
                                                unionNickName1 = LocalizationMgr.Format(logColorCfg.Color, unionCaches[1].nickName);
                                            }
                                        }
                                        else if (self_unionID == logInfo.unionID1)
                                        {
                                            logColorID = 2;
                                            var logColorCfg = CKVKLogColor.I(11);
                                            if (logColorCfg != null)
                                            {
                                                unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCaches[0].nickName);
                                            }
                                            var logColorCfg1 = CKVKLogColor.I(12);
                                            if (logColorCfg1 != null)
                                            {
                                                unionNickName1 = LocalizationMgr.Format(logColorCfg1.Color, unionCaches[1].nickName);
                                            }
                                        }
                                        else if (self_unionID == logInfo.unionID)
                                        {
                                            logColorID = 3;
                                            var logColorCfg = CKVKLogColor.I(12);
                                            if (logColorCfg != null)
                                            {
                                                unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCaches[0].nickName);
                                            }
                                            var logColorCfg1 = CKVKLogColor.I(11);
                                            if (logColorCfg1 != null)
                                            {
                                                unionNickName1 = LocalizationMgr.Format(logColorCfg1.Color, unionCaches[1].nickName);
                                            }
                                        }
                                        // The template receives the two names in the order
                                        // unionID, unionID1.
                                        text = LocalizationMgr.Format(kvkmaplogcfg.Content, unionNickName, unionNickName1);
                                    }
                                }
                                break;
                            case (int)KvkLogType.btid_Crash: // 冲突
                                {
                                    // The mark is the id being fetched; after the await, any other
                                    // value means the label was cleared or claimed by a newer
                                    // call, and this result is dropped without touching the text.
                                    logText.AsyncReqId = logInfo.unionID;
                                    var unionCache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(logInfo.unionID);
                                    if (logText.AsyncReqId != logInfo.unionID)
                                        return;
                                    // Back to zero once the result is accepted so the label reads
                                    // as idle again; a missing cache after that still ends with a
                                    // blank label.
                                    logText.AsyncReqId = 0;
                                    if (unionCache == null)
                                        return;

                                    string unionNickName = unionCache.nickName;
                                    long self_unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                                    // The > 0 test keeps a player with no union from matching a
                                    // log whose unionID is also 0.
                                    if (self_unionID > 0 && self_unionID == logInfo.unionID)
                                    {
                                        // Own union: name color 12 and line color 3; any other
                                        // union: name color 11 and line color 1.
                                        logColorID = 3;
                                        var logColorCfg = CKVKLogColor.I(12);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    else
                                    {
                                        logColorID = 1;
                                        var logColorCfg = CKVKLogColor.I(11);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, unionNickName);
                                }
                                break;
                            case (int)KvkLogType.btid_JoinExpd: // 组队进军
                                {
                                    logText.AsyncReqId = logInfo.unionID;
                                    var unionCache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(logInfo.unionID);
                                    if (logText.AsyncReqId != logInfo.unionID)
                                        return;
                                    logText.AsyncReqId = 0;
                                    if (unionCache == null)
                                        return;
                                    string unionNickName = unionCache.nickName;
                                    long self_unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                                    if (self_unionID > 0 && self_unionID == logInfo.unionID)
                                    {
                                        // Differs from the conflict entry only in using line color
                                        // 2 instead of 3 for the player's own union and in adding
                                        // a tile name.
                                        logColorID = 2;
                                        var logColorCfg = CKVKLogColor.I(12);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    else
                                    {
                                        logColorID = 1;
                                        var logColorCfg = CKVKLogColor.I(11);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    // Each step of the chain tolerates a missing expedition scene,
                                    // tile system or tile, so an unknown tile leads to localizing
                                    // an empty key instead of an exception.
                                    ExpdTileInfo tileInfo = Logic.G.ExpdScene?.GetSystem<Map.ExpdTileSystem>()?.GetTileInfo(logInfo.tileID);
                                    var tileName = LocalizationMgr.Get(tileInfo?.Name ?? string.Empty);
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, unionNickName, tileName);
                                }
                                break;
                            case (int)KvkLogType.btid_KickOutExpd: // 踢出
                                {
                                    logText.AsyncReqId = logInfo.unionID;
                                    var unionCache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(logInfo.unionID);
                                    if (logText.AsyncReqId != logInfo.unionID)
                                        return;
                                    logText.AsyncReqId = 0;
                                    if (unionCache == null) return;
                                    string unionNickName = unionCache.nickName;
                                    long self_unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                                    if (self_unionID > 0 && self_unionID == logInfo.unionID)
                                    {
                                        // Same coloring as the conflict entry, line color 3 for
                                        // the own union and 1 otherwise; the tile name is added
                                        // without a color of its own.
                                        logColorID = 3;
                                        var logColorCfg = CKVKLogColor.I(12);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    else
                                    {
                                        logColorID = 1;
                                        var logColorCfg = CKVKLogColor.I(11);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    ExpdTileInfo tileInfo = Logic.G.ExpdScene?.GetSystem<Map.ExpdTileSystem>()?.GetTileInfo(logInfo.tileID);
                                    var tileName = LocalizationMgr.Get(tileInfo?.Name ?? string.Empty);
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, unionNickName, tileName);
                                }
                                break;
                            case (int)KvkLogType.btid_OccupyExpd:
                                {
                                    logText.AsyncReqId = logInfo.unionID;
                                    var unionCache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(logInfo.unionID);
                                    if (logText.AsyncReqId != logInfo.unionID)
                                        return;
                                    logText.AsyncReqId = 0;
                                    if (unionCache == null) return;
                                    string unionNickName = unionCache.nickName;
                                    long self_unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                                    if (self_unionID > 0 && self_unionID == logInfo.unionID)
                                    {
                                        // Line color 2 for the own union as in the team march
                                        // entry; unlike that entry, the tile name here is also
                                        // wrapped in color 41.
                                        logColorID = 2;
                                        var logColorCfg = CKVKLogColor.I(12);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    else
                                    {
                                        logColorID = 1;
                                        var logColorCfg = CKVKLogColor.I(11);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    ExpdTileInfo tileInfo = Logic.G.ExpdScene?.GetSystem<Map.ExpdTileSystem>()?.GetTileInfo(logInfo.tileID);
                                    var tileName = LocalizationMgr.Get(tileInfo?.Name ?? string.Empty);
                                    // Color 41 wraps the already localized tile name, so the color
                                    // template receives display text rather than the key.
                                    var tileNameLogColorCfg = CKVKLogColor.I(41);
                                    if (tileNameLogColorCfg != null)
                                    {
                                        tileName = LocalizationMgr.Format(tileNameLogColorCfg.Color, tileName);
                                    }
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, unionNickName, tileName);
                                }
                                break;
                            case (int)KvkLogType.btid_AbandonExpd: // 放弃
                                {
                                    // No lookup is awaited, so this entry fills the label before
                                    // the method first yields and never touches AsyncReqId.
                                    logColorID = 1;
                                    ExpdTileInfo tileInfo = Logic.G.ExpdScene?.GetSystem<Map.ExpdTileSystem>()?.GetTileInfo(logInfo.tileID);
                                    var tileName = LocalizationMgr.Get(tileInfo?.Name ?? string.Empty);
                                    var tileNameLogColorCfg = CKVKLogColor.I(41);
                                    if (tileNameLogColorCfg != null)
                                    {
                                        tileName = LocalizationMgr.Format(tileNameLogColorCfg.Color, tileName);
                                    }
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, tileName);
                                }
                                break;
                            case (int)KvkLogType.btid_OpenExpd: // 时间开启
                                {
                                    logColorID = 4;
                                    ExpdTileInfo tileInfo = Logic.G.ExpdScene?.GetSystem<Map.ExpdTileSystem>()?.GetTileInfo(logInfo.tileID);
                                    var tileName = LocalizationMgr.Get(tileInfo?.Name ?? string.Empty);
                                    var tileNameLogColorCfg = CKVKLogColor.I(41);
                                    if (tileNameLogColorCfg != null)
                                    {
                                        tileName = LocalizationMgr.Format(tileNameLogColorCfg.Color, tileName);
                                    }
                                    // tileOpenTime becomes a UTC DateTime; by default it is shown
                                    // in the device's zone via ToLocalTime, or with isShowUtc it
                                    // stays UTC and goes through the Text_Time_UTC template. Both
                                    // use minute precision on a 24-hour clock, and color 21 then
                                    // wraps the result.
                                    var time = GameTime.GetUtcDateTime(logInfo.tileOpenTime);
                                    var timeStr = !isShowUtc ? time.ToLocalTime().ToString("yyyy-MM-dd HH:mm") : LocalizationMgr.Format("Text_Time_UTC", time.ToString("yyyy-MM-dd HH:mm"));
                                    var timeLogColorCfg = CKVKLogColor.I(21);
                                    if (timeLogColorCfg != null)
                                    {
                                        timeStr = LocalizationMgr.Format(timeLogColorCfg.Color, timeStr);
                                    }
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, tileName, timeStr);
                                }
                                break;
                            case (int)KvkLogType.btid_UnionTerritoryChange: // 联盟疆域变更
                                {
                                    logColorID = 4;
                                    List<long> unionIDs = logInfo.unionTerritoryChangeValue.Keys.ToList();
                                    // Sorts union ids by change value, largest first, because the
                                    // comparer compares o2 with o1. For changes {A:+3, B:-2, C:+5}
                                    // the order is C, A, B, which fixes the order of names in the
                                    // joined text.
                                    unionIDs.Sort((o1, o2) =>
                                    {
                                        return logInfo.unionTerritoryChangeValue[o2].CompareTo(logInfo.unionTerritoryChangeValue[o1]);
                                    });
                                    // The set exists only for the request; display order still
                                    // comes from unionIDs, and each cache is found by matching
                                    // unionId, so the order of the returned list doesn't matter
                                    // here.
                                    var unionCaches = await G.Player.GetMeta<UnionMeta>().GetUnionCachesAsync(unionIDs.ToHashSet(), true);
                                    // Fewer caches than ids aborts the whole entry; an id not
                                    // found in the returned list during the loop below is simply
                                    // skipped.
                                    if (unionCaches == null || unionCaches.Count < unionIDs.Count)
                                    {
                                        D.I?.ErrorFormat("GetUnionCachesAsync failed, unionIDs={0}", string.Join(",", unionIDs));
                                        return;
                                    }
                                    else
                                    {
                                        List<string> unionNickNames = new List<string>();
                                        foreach (var unionID in unionIDs)
                                        {
                                            var unionCache = unionCaches.FirstOrDefault(u => u.unionId == unionID);
                                            if (unionCache != null)
                                            {
                                                var unionNickName = unionCache.nickName;
                                                // The +#;-#;0 format has separate sections for
                                                // positive, negative and zero, so 5 prints as +5, -2
                                                // as -2 and 0 as 0, giving entries like [name]+5.
                                                // These names get no color of their own, only line
                                                // color 4 after the switch.
                                                unionNickNames.Add(string.Format("[{0}]{1:+#;-#;0}", unionNickName, logInfo.unionTerritoryChangeValue[unionID]));
                                            }
                                        }
                                        text = LocalizationMgr.Format(kvkmaplogcfg.Content, string.Join(", ", unionNickNames));
                                    }
                                }
                                break;
                            case (int)KvkLogType.btid_AttackStart: // 开始进攻
                            case (int)KvkLogType.btid_Sos: // 呼救
                                {
                                    logColorID = 1;
                                    string nickName = string.Empty;
                                    // The player's own name is read from BasicMeta with no await;
                                    // any other player is fetched from the player cache with the
                                    // AsyncReqId guard keyed on playerID instead of unionID.
                                    if (G.PlayerID == logInfo.playerID)
                                    {
                                        nickName = G.Player.GetMeta<BasicMeta>().Name;
                                    }
                                    else
                                    {
                                        logText.AsyncReqId = logInfo.playerID;
                                        var playerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(logInfo.playerID);
                                        if (logText.AsyncReqId != logInfo.playerID)
                                            return;
                                        logText.AsyncReqId = 0;
                                        if (playerCache == null)
                                            return;
                                        nickName = playerCache.playerName;
                                    }
                                    // Color 51 wraps player names in both this entry and the
                                    // investment entry.
                                    var logColorCfg = CKVKLogColor.I(51);
                                    if (logColorCfg != null)
                                    {
                                        nickName = LocalizationMgr.Format(logColorCfg.Color, nickName);
                                    }
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, nickName);
                                }
                                break;
                            case (int)KvkLogType.btid_UnionLeaderNomated: // 首领战新归属日志
                                {
                                    // Nothing is fetched; the template text is localized as is and
                                    // only line color 3 is added.
                                    logColorID = 3;
                                    text = LocalizationMgr.Get(kvkmaplogcfg.Content);
                                }
                                break;
                            case (int)KvkLogType.btid_ExpdInvest: // 投资
                                {
                                    logColorID = 1;
                                    string nickName = string.Empty;
                                    if (G.PlayerID == logInfo.playerID)
                                    {
                                        nickName = G.Player.GetMeta<BasicMeta>().Name;
                                    }
                                    else
                                    {
                                        logText.AsyncReqId = logInfo.playerID;
                                        var playerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(logInfo.playerID);
                                        if (logText.AsyncReqId != logInfo.playerID)
                                            return;
                                        logText.AsyncReqId = 0;
                                        if (playerCache == null)
                                            return;
                                        nickName = playerCache.playerName;
                                    }
                                    var logColorCfg = CKVKLogColor.I(51);
                                    if (logColorCfg != null)
                                    {
                                        nickName = LocalizationMgr.Format(logColorCfg.Color, nickName);
                                    }

                                    // Uncolored, the count is plain text; when color 31 exists,
                                    // investNum itself is passed to that color template, so the
                                    // template formats the number instead of the string built
                                    // here.
                                    var itemCount = string.Format("{0}", logInfo.investNum);
                                    var itemNumberLogColorCfg = CKVKLogColor.I(31);
                                    if (itemNumberLogColorCfg != null)
                                    {
                                        itemCount = LocalizationMgr.Format(itemNumberLogColorCfg.Color, logInfo.investNum);
                                    }

                                    // Fallback when the item has no config: investID 1001 would
                                    // show as item_1001. With a config, the item's Name key is
                                    // localized through Format with no arguments.
                                    var itemName = string.Format("item_{0}", logInfo.investID);
                                    var itemcfg = CItem.I(logInfo.investID);
                                    if (itemcfg != null)
                                    {
                                        itemName = LocalizationMgr.Format(itemcfg.Name);
                                    }
                                    
                                    // Template arguments in order: player name, count, item name.
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, nickName, itemCount, itemName);
                                }
                                break;
                            case (int)KvkLogType.btid_LeaderAppoint: // 联盟首领任命日志
                                {
                                    // The line color stays 1 whether or not the union is the
                                    // player's own; only the name color (12 own, 11 other)
                                    // changes.
                                    logColorID = 1;
                                    logText.AsyncReqId = logInfo.unionID;
                                    var unionCache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(logInfo.unionID);
                                    if (logText.AsyncReqId != logInfo.unionID)
                                        return;
                                    logText.AsyncReqId = 0;
                                    if (unionCache == null)
                                        return;

                                    string unionNickName = unionCache.nickName;
                                    long self_unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                                    if (self_unionID > 0 && self_unionID == logInfo.unionID)
                                    {
                                        var logColorCfg = CKVKLogColor.I(12);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    else
                                    {
                                        var logColorCfg = CKVKLogColor.I(11);
                                        if (logColorCfg != null)
                                        {
                                            unionNickName = LocalizationMgr.Format(logColorCfg.Color, unionCache.nickName);
                                        }
                                    }
                                    text = LocalizationMgr.Format(kvkmaplogcfg.Content, unionNickName);
                                }
                                break;
                        }

                        // The line color chosen by the branch wraps the assembled text. If that
                        // entry is missing the method logs and returns, so the label keeps the
                        // empty text set at the start even though the content was built.
                        var logColorConfig = CKVKLogColor.I(logColorID);
                        if (logColorConfig == null)
                        {
                            D.I?.ErrorFormat("kvklogcolor_cfg is null, logID={0}, logColorID={1}", logInfo.logID, logColorID);
                            return;
                        }
                        else
                        {
                            text = LocalizationMgr.Format(logColorConfig.Color, text);
                        }
                        // Reached only when the template, every awaited lookup and the line color
                        // all succeeded.
                        logText.text = text;
                    }
                }
            }
        }
    }
}
