/*
 * Client-side state and rules for the player's technology research: it keeps per-research levels
 * and running research entries in the shared TechData, answers UI queries (levels, costs,
 * prerequisites, red points, suggestions) and sends start, cancel, finish and gem speed-up
 * requests. Each request method only checks locally and sends a message; the matching Ack handler
 * is what updates Data, local notifications and red points once the server replies. Server
 * notifications overwrite Technology records in Data.techInfos and fire UpdateTechInfo. Season
 * (KVK) techs follow a separate prerequisite path, and their records are dropped when season data
 * is set or cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using GameEvent;
using UI;
using UnityEngine;

namespace Logic
{
    [Name("tech")]
    public sealed class TechMeta : PlayerMetaBase<TechData>
    {
        /// <summary>
        /// Live view of the shared dictionary keyed by research ID, not a copy, so writes made by
        /// this class, such as GetOrAddTechnology, show through it.
        /// </summary>
        public Dictionary<int, alteria.Technology> TechInfos => Data.techInfos;

        public override void OnInit()
        {
            base.OnInit();
            // Both season events are registered with this meta as the owner, and both lead to
            // RemoveSeasonTech.
            Event.RegisterEvent<long, int>(TEventType.OnSetKvkSeasonData, OnSetKvkSeasonData, this);
            Event.RegisterEvent<long, int>(TEventType.OnClearKvkSeasonData, OnClearKvkSeasonData, this);
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            // Runs after init so that research already running when the player data loads gets its
            // local notification and delayed red point refresh.
            Tech_AllScheduleNotification();
            CheckTechRedPoint();
        }

        /// <summary>
        /// For each running research, asks for a red point refresh at the moment its timer ends
        /// plus 100 on the GameTime clock, so the refresh lands just after the research can be
        /// finished.
        /// </summary>
        private void CheckTechRedPoint()
        {
            var now = GameTime.Time;
            var allIds = Data.GetAllResearchingId();
            foreach (var id in allIds)
            {
                EventMgr.I.FireEvent(TEventType.DelayRefreshRedPoint, Red.RedPointType.Tech, Data.GetLeftTime(id) + now + 100);
            }
        }

        /// <summary>
        /// Builds item ID to amount for the next level of a research: gold from GoldValue under key
        /// 1001, plus each positive UpItemInfos entry, then applies any KVK stage discount and
        /// drops amounts that end at zero or below. Returns an empty map when the next level has no
        /// config, which is also what a maxed tech gets.
        /// </summary>
        public Dictionary<int, long> GetResearchTechCost(int researchId)
        {
            var costList = new Dictionary<int, long>();
            var level = GetTechLevel(researchId);
            var nextTechID = Utils.TechUtils.GenTechId(researchId, level + 1);
            var nextTechCfg = CResearch.I(nextTechID);
            if (nextTechCfg == null)
            {
                return costList;
            }

            if (nextTechCfg.GoldValue > 0)
            {
                costList[1001] = nextTechCfg.GoldValue;
            }

            if (nextTechCfg.UpItemInfos.Count > 0)
            {
                foreach (var itemCost in nextTechCfg.UpItemInfos)
                {
                    if (itemCost.Key <= 0 || itemCost.Value <= 0)
                        continue;
                    costList[itemCost.Key] = itemCost.Value;
                }
            }

            // The discount applies only when the research has a KVK config whose Stage is 1 or 2
            // and the matching NumericData value is non-zero; stage 1 is checked first.
            var kvkConfig = CKVKResearchInfo.I(nextTechCfg.ResearchID);
            if (kvkConfig != null)
            {
                var numericMeta = GetMeta<NumericMeta>();
                float downRatio = 0;
                if (kvkConfig.Stage == 1 &&
                    numericMeta.NumericData.Stage1TechConsumeDown != 0)
                {
                    downRatio = numericMeta.NumericData.Stage1TechConsumeDown;
                }
                else if (kvkConfig.Stage == 2 &&
                         numericMeta.NumericData.Stage2TechConsumeDown != 0)
                {
                    downRatio = numericMeta.NumericData.Stage2TechConsumeDown;
                }

                if (downRatio != 0)
                {
                    // The loop runs over a snapshot of the keys so that values can be rewritten
                    // while iterating. Each amount is scaled and rounded up: 333 with a ratio of
                    // 0.1 gives ceil(299.7) = 300, and 500 gives exactly 450.
                    var tmpKeyList = costList.Keys.ToList();
                    foreach (var key in tmpKeyList)
                    {
                        costList[key] = (long)Math.Ceiling(costList[key] * (1 - downRatio));
                    }
                }
            }

            // This filter also removes entries driven to zero or below by a ratio of 1 or more, so
            // callers never see non-positive costs.
            var removeList = costList.Keys.ToList();
            foreach (var key in removeList)
            {
                if (costList[key] <= 0)
                {
                    costList.Remove(key);
                }
            }

            return costList;
        }

        /// <summary>
        /// True when some building in TechConst.BuildingID2GroupType is unlocked and its group
        /// either has a research whose timer has run out, or has a research that passes
        /// CheckResearchRequire while a queue is free. Groups behind locked buildings are skipped
        /// entirely.
        /// </summary>
        public bool CheckHaveRedPoint()
        {
            foreach (var pair in TechConst.BuildingID2GroupType)
            {
                var buildingID = pair.Key;
                if (!GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingID))
                    continue;

                // 是否有科技研究完成
                var groupType = pair.Value;
                var researchingIDs = Data.GetAllResearchingIdByGroupType(groupType);
                foreach (var researchingID in researchingIDs)
                {
                    var leftTime = Data.GetLeftTime(researchingID);
                    if (leftTime <= 0)
                    {
                        return true;
                    }
                }

                // 可研究的科技数量和有研究队列数量是否一致
                if (CResearch.Instance.GroupInfos.TryGetValue(groupType, out var groupInfos))
                {
                    var canResearch = false;
                    foreach (var researchID in groupInfos.Vals)
                    {
                        if (CheckResearchRequire(researchID))
                        {
                            canResearch = true;
                            break;
                        }
                    }

                    var hasFreeQuene = Data.CheckHasFreeQuene(groupType);
                    if (canResearch && hasFreeQuene)
                        return true;
                }
            }

            return false;
        }

        public int GetLibraryResearchingIds()
        {
            // Fixed group type 1; returns the first running research ID in that group or 0.
            return GetResearchingIds(1);
        }

        /// <summary>
        /// Returns only the first running ID of the group, or 0 when none runs, so callers that use
        /// 0 as "nothing running" depend on that default.
        /// </summary>
        public int GetResearchingIds(int groupType)
        {
            var researchingIds = Data.GetAllResearchingIdByGroupType(groupType);
            if (researchingIds.Count <= 0)
                return 0;
            return researchingIds[0];
        }

        public bool CheckHasFreeQuene(int groupType)
        {
            return Data.CheckHasFreeQuene(groupType);
        }

        public alteria.TechResearchingInfo GetTechResearchingInfo(int researchId)
        {
            return Data.FindResearchingInfo(researchId);
        }

        /// <summary>
        /// Per-research red point: false while the fixed building 1425001 is locked, otherwise true
        /// once the research's left time is zero or less.
        /// </summary>
        public bool CheckHaveRedPoint(int researchId)
        {
            var buildingID = 1425001;
            if (!GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingID))
            {
                return false;
            }

            var leftTime = Data.GetLeftTime(researchId);
            return leftTime <= 0;
        }

        /// <summary>
        /// cfgID names one research at one level. Returns true when the player's level of that
        /// research is at least that level: a config at level 3 counts as finished when the server
        /// level is 3 or higher, and a missing config gives false.
        /// </summary>
        public bool CheckFinishTech(int cfgID)
        {
            var techCfg = CResearch.I(cfgID);
            if (techCfg == null)
            {
                return false;
            }

            var researchID = techCfg.ResearchID;
            var techLevel = techCfg.Level;

            var serverLevel = GetTechLevel(researchID);
            return techLevel <= serverLevel;
        }

        /// <summary>
        /// Returns null for research IDs absent from CResearch MaxLevels even when Data holds a
        /// record, and null when no record exists yet.
        /// </summary>
        public alteria.Technology GetTechnology(int researchID)
        {
            if (!CResearch.Instance.MaxLevels.ContainsKey(researchID))
                return null;
            return Data.techInfos.GetValueOrDefault(researchID);
        }

        /// <summary>
        /// Unlike GetTechnology, this inserts a level-0 record into Data.techInfos when none
        /// exists, so later lookups and TechInfos see that entry.
        /// </summary>
        public alteria.Technology GetOrAddTechnology(int researchId)
        {
            if (Data.techInfos.TryGetValue(researchId, out var tech))
            {
                return tech;
            }

            tech = new alteria.Technology
            {
                researchID = researchId,
                level = 0
            };
            Data.techInfos.Add(researchId, tech);
            return tech;
        }

        public int GetTechLevel(int researchID)
        {
            // Unknown IDs and IDs without a record both read as level 0.
            return GetTechnology(researchID)?.level ?? 0;
        }

        /// <summary>
        /// 是否已达到最大等级
        /// </summary>
        public bool IsTechLevelMax(int researchID)
        {
            var technology = GetTechnology(researchID);
            // False when no record exists, so a research never started is never reported as maxed.
            return null != technology && CResearch.Instance.MaxLevels.TryGetValue(researchID, out int maxLevel) &&
                   technology.level >= maxLevel;
        }

        /// <summary>
        /// Decides whether the next level of a research can be started: not maxed, the next-level
        /// config exists, research or season prerequisites hold, and every required building is
        /// high enough. The first failing check returns false.
        /// </summary>
        public bool CheckResearchRequire(int researchID)
        {
            if (IsTechLevelMax(researchID))
                return false;

            var level = GetTechLevel(researchID);
            var nextLevelTechID = Utils.TechUtils.GenTechId(researchID, level + 1);
            var nextTechCfg = CResearch.I(nextLevelTechID);
            if (nextTechCfg == null)
                return false;

            var researchInfo = CResearch.Instance.ResearchInfos.GetValueOrDefault(nextTechCfg.ResearchID);
            // Research info Type 3 takes the season path; every other type takes the plain
            // RequireTech path in the else branch.
            if (researchInfo != null && researchInfo.Type == 3)
            {
                // 如果不是赛季科技则不判断，因为当赛季改变时存留的科技不会消失
                if (GetMeta<ExpdMeta>().ExpdSeasonCfgID <= 0)
                    return false;

                var kvkTechCfg = CKVKResearchInfo.I(researchID);
                if (kvkTechCfg != null)
                {
                    // 需要前置科技
                    if (kvkTechCfg.RequireResearchID.Count > 0)
                    {
                        // Fails only when every listed prerequisite is at level 0 or below, so one
                        // unlocked prerequisite is enough. ParseId's first item is used as the
                        // research ID.
                        var allLock = kvkTechCfg.RequireResearchID.All(preID =>
                            GetTechLevel(Utils.TechUtils.ParseId(preID).Item1) <= 0);
                        if (allLock)
                            return false;
                    }

                    // The season tech level is the sum of all levels in the current season's tech
                    // group; see GetSeasonTechLevel. A RequireLevel of 0 or less skips this check.
                    var seasonTechLevel = GetCurrentSeasonTechLevel();
                    if (kvkTechCfg.RequireLevel > 0 && kvkTechCfg.RequireLevel > seasonTechLevel)
                        return false;
                }
            }
            else
            {
                // Each entry is parsed into a research ID and a needed level, and every one must
                // be met. For example, an entry meaning research A at level 2 fails while A is at
                // level 1.
                foreach (var requireID in nextTechCfg.RequireTech)
                {
                    var (needResearchID, needLevel) = Utils.TechUtils.ParseId(requireID);
                    var curLevel = GetTechLevel(needResearchID);
                    if (curLevel < needLevel)
                    {
                        return false;
                    }
                }
            }

            foreach (var requireBuildingID in nextTechCfg.RequireBuilding)
            {
                // Building levels are read through the level-1 config ID of the parsed building
                // type, and the current level is compared with the level parsed from the
                // requirement.
                var (buildingType, needLevel) = BuildingConst.ParseID(requireBuildingID);
                var itemCfgID = BuildingConst.GenID(buildingType, 1);
                var curLevel = GetMeta<BuildingMeta>().GetBuildingLevel(itemCfgID);
                if (curLevel < needLevel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 当科技前置需求都达到某个等级时返回 true
        /// </summary>
        public bool IsUnlockTechWithLevel(int researchID, int level = 1)
        {
            // Maxed techs count as unlocked here, unlike CheckResearchRequire, which returns false
            // for them.
            if (IsTechLevelMax(researchID))
                return true;

            var curLevel = GetTechLevel(researchID);
            var nextLevelTechID = Utils.TechUtils.GenTechId(researchID, curLevel + 1);
            var nextTechCfg = CResearch.I(nextLevelTechID);
            if (nextTechCfg == null)
                return false;

            // 这个科技没有前置需求
            if (nextTechCfg.RequireTech.Count == 0)
            {
                return true;
            }

            // The level stored in each RequireTech entry is ignored; every prerequisite is
            // compared with the level argument instead. With prerequisites A and B and level 1,
            // both A and B must be at level 1 or more.
            var result = true;
            foreach (var requireID in nextTechCfg.RequireTech)
            {
                var (needResearchID, _) = Utils.TechUtils.ParseId(requireID);
                var needLevelTechLevel = GetTechLevel(needResearchID);
                if (needLevelTechLevel < level)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 当科技前置需求存在某个科技达到指定等级时返回 true
        /// </summary>
        public bool IsUnlockTechWithLevelAny(int researchID, int level = 1)
        {
            if (IsTechLevelMax(researchID))
                return true;

            var curLevel = GetTechLevel(researchID);
            var nextLevelTechID = Utils.TechUtils.GenTechId(researchID, curLevel + 1);
            var nextTechCfg = CResearch.I(nextLevelTechID);
            if (nextTechCfg == null)
                return false;

            // 这个科技没有前置需求
            if (nextTechCfg.RequireTech.Count == 0)
            {
                return true;
            }

            // Returns on the first prerequisite at or above level, so with prerequisites A at 0
            // and B at 2 and level 1 the result is true.
            foreach (var requireID in nextTechCfg.RequireTech)
            {
                var (needResearchID, _) = Utils.TechUtils.ParseId(requireID);
                var needLevelTechLevel = GetTechLevel(needResearchID);
                if (needLevelTechLevel >= level)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks a research to suggest in a group. It scans each category's rows in order, stops a
        /// category after the first row holding a level-0 tech, sorts startable and locked
        /// candidates by level, then config Row, then research ID, and returns the first startable
        /// one, else the first locked one, else 0.
        /// </summary>
        public int GetSuggestID(int groupType = 1)
        {
            var researchTechList = new List<alteria.Technology>();
            var lockTechList = new List<alteria.Technology>();
            if (!CResearch.Instance.CategoryInfos.TryGetValue(groupType, out var categoryType))
            {
                return 0;
            }

            // found is reset for each category, so an unresearched row ends the scan of that
            // category only; later categories are still scanned.
            foreach (var (cat, categoryInfos) in categoryType.CategoryInfos)
            {
                int minRow = categoryInfos.MinRow;
                int maxRow = categoryInfos.MaxRow;
                bool found = true;
                for (int row = minRow; row <= maxRow; row++)
                {
                    var rowInfo = categoryInfos.RowInfos[row];
                    foreach (var researchID in rowInfo.Vals)
                    {
                        if (IsTechLevelMax(researchID))
                        {
                            continue;
                        }

                        // Calling GetOrAddTechnology here writes level-0 records into
                        // Data.techInfos for every non-maxed research the scan visits.
                        var serverTech = GetOrAddTechnology(researchID);
                        if (CheckResearchRequire(researchID))
                        {
                            researchTechList.Add(serverTech);
                        }
                        else
                        {
                            lockTechList.Add(serverTech);
                        }

                        // 记录第一个等级为0的科技的行列数，其他列表只保留与之相同行列的科技
                        if (serverTech.level == 0)
                        {
                            found = false;
                        }
                    }

                    if (!found) // 第一个等级为0的科技的行
                        break;
                }
            }

            // Ascending order: lower level first, then lower Row, then lower research ID. If
            // either research info is missing the pair compares equal.
            Comparison<alteria.Technology> compare = (t1, t2) =>
            {
                if (t1.level != t2.level)
                {
                    return t1.level - t2.level;
                }

                var cfg1 = CResearch.Instance.ResearchInfos.GetValueOrDefault(t1.researchID);
                var cfg2 = CResearch.Instance.ResearchInfos.GetValueOrDefault(t2.researchID);
                if (cfg1 == null || cfg2 == null)
                {
                    return 0;
                }

                if (cfg1.Row != cfg2.Row)
                {
                    return cfg1.Row - cfg2.Row;
                }

                return t1.researchID - t2.researchID;
            };
            researchTechList.Sort(compare);
            lockTechList.Sort(compare);

            var suggestTech = researchTechList.FirstOrDefault();
            if (null == suggestTech)
            {
                return lockTechList.FirstOrDefault()?.researchID ?? 0;
            }

            return suggestTech.researchID;
        }

        /// <summary>
        /// Scans one category from its highest row down and returns the first research in that row
        /// order that passes CheckResearchRequire, or 0 when the group or category is unknown or
        /// nothing can be started.
        /// </summary>
        public int GetMaxRowCanResearchTechID(int category, int groupType = 1)
        {
            int canResearchId = 0;
            if (!CResearch.Instance.CategoryInfos.TryGetValue(groupType, out var categoryInfo))
            {
                return 0;
            }
            if (!categoryInfo.CategoryInfos.TryGetValue(category, out var subCategoryInfo))
            {
                return canResearchId;
            }

            int minRow = subCategoryInfo.MinRow;
            int maxRow = subCategoryInfo.MaxRow;
            for (int row = maxRow; row >= minRow; row--)
            {
                var mapInfoRow = subCategoryInfo.RowInfos[row];
                foreach (var researchID in mapInfoRow.Vals)
                {
                    if (CheckResearchRequire(researchID))
                    {
                        canResearchId = researchID;
                        return canResearchId;
                    }
                }
            }

            return canResearchId;
        }

        public long GetLeftTime(int researchingId)
        {
            return Data.GetLeftTime(researchingId);
        }

        public long GetLeftTime(alteria.TechResearchingInfo researchingInfo)
        {
            return Data.GetLeftTime(researchingInfo);
        }

        /// <summary>
        /// Duration of the next level: the config UpgradeTime divided by NumericData.ResearchSpeed
        /// and rounded up, so an UpgradeTime of 1000 at speed 2 gives 500. Maxed techs and missing
        /// next-level configs give 0.
        /// </summary>
        public long GetTechResearchingTime(int researchID)
        {
            if (IsTechLevelMax(researchID))
                return 0;

            var level = GetTechLevel(researchID);
            var nextLevelTechID = Utils.TechUtils.GenTechId(researchID, level + 1);
            var nextTechCfg = CResearch.I(nextLevelTechID);
            if (nextTechCfg == null)
            {
                return 0;
            }

            return (long)Math.Ceiling(nextTechCfg.UpgradeTime / GetMeta<NumericMeta>().NumericData.ResearchSpeed);
        }

        /// <summary>
        /// Local validation before sending ResearchTechReq. In order it checks: not already
        /// running, season open for group type 3, a free queue unless useGem, a next-level config,
        /// prerequisites, item costs, then the gem cost. Success means only that the request was
        /// sent; Data changes in OnResearchTechAck.
        /// </summary>
        public ErrorCode StartResearchTech(int researchId, bool useGem)
        {
            if (Data.GetLeftTime(researchId) > 0)
            {
                return ErrCode.ErrCodeTechResearching;
            }

            int groupType = Utils.TechUtils.GetGroupTypeByResearchId(researchId);
            var seasonCfgID = GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            if (groupType == 3 && seasonCfgID <= 0)
            {
                return ErrCode.ErrCodeTechKvkSeasonNotOpen;
            }

            // With useGem a full queue does not block the request.
            if (!Data.CheckHasFreeQuene(groupType) && !useGem)
            {
                return ErrCode.ErrCodeTechNoFreeQueue;
            }

            var level = GetTechLevel(researchId);
            var nextLevelTechID = Utils.TechUtils.GenTechId(researchId, level + 1);
            var nextTechCfg = CResearch.I(nextLevelTechID);
            if (nextTechCfg == null)
            {
                return ErrCode.ErrCodeTechInvalidId;
            }

            if (!CheckResearchRequire(researchId))
            {
                return ErrCode.ErrCodeTechResearchRequire;
            }

            var itemOIData = new ItemObtainIgnoreData()
            {
                jumpType = FunctionJumpType.TechResearch
            };

            // Pooled list returned when the method exits; it records the bind item IDs, which get
            // different buy-and-use handling below.
            using var _ = ListPool<int>.Get(out var bindItemList);
            var costList = GetResearchTechCost(researchId);
            if (costList.Count > 0)
            {
                // 科技花费如果为赛季道具，则需要判断当前账号赛季道具是否足够，不够的话用消耗品补
                var seasonConfig = CKvkTemplate.I(seasonCfgID);
                // When the season's stage config exists and a cost uses its ResourceID, any
                // shortfall moves to the stage's BindItem. For example, a cost of 100 with 30 held
                // becomes 30 resource plus 70 bind item, and with 0 held the resource entry is
                // removed and the bind item covers all 100.
                var stageCfg = CKVKResearchStageInfo.I(seasonConfig?.SeasonTech ?? 0);
                if (stageCfg != null)
                {
                    var removeList = costList.Keys.ToList();
                    foreach (var costItemId in removeList)
                    {
                        if (costItemId == stageCfg.ResourceID)
                        {
                            bindItemList.Add(stageCfg.BindItem);
                            var curRes = GetMeta<StorageMeta>().GetItemNum(costItemId, alteria.ItemQualityType.White, true);
                            if (curRes < costList[costItemId])
                            {
                                // This assignment replaces, not adds to, any amount already listed
                                // under the bind item ID.
                                costList[stageCfg.BindItem] = costList[costItemId] - curRes;
                                costList[costItemId] = curRes;
                                if (curRes <= 0)
                                {
                                    costList.Remove(costItemId);
                                }
                            }
                        }
                    }
                }

                foreach (var (costItemId, costItemCount) in costList)
                {
                    var nowCount = GetMeta<StorageMeta>().GetItemNum(costItemId);
                    if (nowCount < costItemCount)
                    {
                        // ignoreBuyAndUse and the CheckItemEnough flag are both true for ordinary
                        // items and false for bind items. A failed bind item check also opens the
                        // item obtain UI before the error is returned.
                        itemOIData.ignoreBuyAndUse = !bindItemList.Contains(costItemId);
                        var errorCode = GetMeta<StorageMeta>()
                            .CheckItemEnough(costItemId, costItemCount, null, !bindItemList.Contains(costItemId), itemOIData);
                        if (!errorCode)
                        {
                            if (bindItemList.Contains(costItemId))
                            {
                                UIHelper.ShowItemObtain(costItemId);
                            }

                            return errorCode;
                        }
                    }
                }
            }

            if (useGem)
            {
                // Gem cost is the research duration times ResearchDiamondPerMinute divided by
                // 60000, rounded up: a rate of 10 and a duration of 90000 give 15.
                var diamond = (long)Mathf.Ceil(CConstCfg.Instance.ResearchDiamondPerMinute * GetTechResearchingTime(researchId) / 60000f);
                var errorCode = GetMeta<ResMeta>().IsResEnough(1002, diamond, true, itemOIData);
                if (!errorCode)
                {
                    return errorCode;
                }
            }

        
            SendGameMsg(new alteria.ResearchTechReq
            {
                researchID = researchId,
                useGem = useGem
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only a running research with time left can be cancelled; the notification and Data are
        /// cleared when OnCancelResearchTechAck arrives.
        /// </summary>
        public ErrorCode CancelResearchTech(int researchId)
        {
            var researchInfo = Data.FindResearchingInfo(researchId);
            if (researchInfo == null)
            {
                return ErrCode.ErrCodeTechNotResearching;
            }

            var leftTime = Data.GetLeftTime(researchInfo);
            if (leftTime <= 0)
            {
                return ErrCode.ErrCodeTechResearchEndTimeReached;
            }

            SendGameMsg(new alteria.CancelResearchTechReq
            {
                researchID = researchId
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The reverse of cancel: the research must exist and its timer must already be at zero or
        /// below.
        /// </summary>
        public ErrorCode FinishResearchTech(int researchId)
        {
            var researchInfo = Data.FindResearchingInfo(researchId);
            if (researchInfo == null)
            {
                return ErrCode.ErrCodeTechNotResearching;
            }

            var leftTime = Data.GetLeftTime(researchInfo);
            if (leftTime > 0)
            {
                return ErrCode.ErrCodeTechResearching;
            }

            SendGameMsg(new alteria.FinishResearchTechReq
            {
                researchID = researchId
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Gem finish for a research that still has time left. Cost is
        /// ceil(ResearchDiamondPerMinute * leftTime / 60000): a rate of 6 gives 3 for a left time
        /// of 30000 and 4 for 30001.
        /// </summary>
        public ErrorCode TryFinishResearchTech(int researchId)
        {
            var researchInfo = Data.FindResearchingInfo(researchId);
            if (researchInfo == null)
            {
                return ErrCode.ErrCodeTechNotResearching;
            }
            var leftTime = Data.GetLeftTime(researchInfo);
            if (leftTime <= 0)
            {
                return ErrCode.ErrCodeTechResearchEndTimeReached;
            }
            var diamond = (long)Mathf.Ceil(CConstCfg.Instance.ResearchDiamondPerMinute * leftTime / 60000f);
            var itemOIData = new ItemObtainIgnoreData()
            {
                jumpType = FunctionJumpType.TechResearch
            };
            var errorCode = GetMeta<ResMeta>().IsResEnough(1002, diamond, true, itemOIData);
            if (!errorCode)
            {
                return errorCode;
            }

            SendGameMsg(new alteria.GemSpeedUpResearchTechReq
            {
                researchID = researchId
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Server push of completed research: completed IDs have their running entry reset first,
        /// then the sent Technology records replace local ones. Each touched ID fires
        /// UpdateTechInfo, and null records are skipped.
        /// </summary>
        [MsgHandler(MsgScopeType.Player, false)]
        void OnCompleteTechInfoNtf(alteria.CompleteTechInfoNtf ntf)
        {
            foreach (var id in ntf.completeIds)
            {
                Data.ResetResearchingInfo(id);
                EventMgr.I.FireEvent(TEventType.UpdateTechInfo, id);
            }

            foreach (var tech in ntf.techs)
            {
                if (tech == null)
                {
                    continue;
                }

                Data.techInfos[tech.researchID] = tech;
                EventMgr.I.FireEvent(TEventType.UpdateTechInfo, tech.researchID);
            }
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnUpdateTechInfoNtf(alteria.UpdateTechInfoNtf ntf)
        {
            // The running entry is updated first. UpdateTechInfo is fired again for its research
            // ID after the tech loop, even if that ID was already fired inside the loop.
            Data.UpdateResearchInfo(ntf.researchingInfo);
            var researchId = ntf.researchingInfo.researchID;
            foreach (var tech in ntf.techs)
            {
                if (tech == null)
                {
                    continue;
                }

                Data.techInfos[tech.researchID] = tech;
                EventMgr.I.FireEvent(TEventType.UpdateTechInfo, tech.researchID);
            }

            EventMgr.I.FireEvent(TEventType.UpdateTechInfo, researchId);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnResearchSpeedUpTimeChangedNtf(alteria.ResearchSpeedUpTimeChangedNtf ntf)
        {
            // A speed-up changes the end time, so the notification is rescheduled and delayed red
            // points are requested again from the new left times.
            Data.SetResearchUpTime(ntf.researchID, ntf.speedUpTime);
            Tech_ScheduleNotification(ntf.researchID);
            CheckTechRedPoint();
            EventMgr.I.FireEvent(TEventType.ResearchSpeedUpTimeChanged, ntf.researchID);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnResearchTechAck(alteria.ResearchTechAck ack)
        {
            // Failed acks change nothing locally.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            Data.AddResearchingInfo(ack.researchingInfo);
            int researchId = 0;
            if (ack.tech != null)
            {
                researchId = ack.tech.researchID;
                Data.techInfos[ack.tech.researchID] = ack.tech;
                // A gem start completes right away, so the upgrade tip is shown here rather than
                // in a finish ack.
                if (ack.useGem)
                {
                    var name = Utils.TechUtils.GetResearchName(researchId);
                    UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_upgrade_success", name));
                }
            }

            // researchId stays 0 when the ack carries no tech, and the notification scheduling and
            // the StartResearchTech event then use 0.
            Tech_ScheduleNotification(researchId);
            CheckTechRedPoint();
            EventMgr.I.FireEvent(TEventType.StartResearchTech, researchId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Tech);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ToDoList);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnCancelResearchTechAck(alteria.CancelResearchTechAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The notification is cancelled before the running entry is reset.
            Tech_CancelNotification(ack.researchID);
            Data.ResetResearchingInfo(ack.researchID);
            EventMgr.I.FireEvent(TEventType.CancelResearchTech, ack.researchID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Tech);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ToDoList);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnFinishResearchTechAck(alteria.FinishResearchTechAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // All local clearing and the tip depend on ack.tech; without it only the events fire,
            // with research ID 0.
            int researchId = 0;
            if (ack.tech != null)
            {
                researchId = ack.tech.researchID;
                Tech_CancelNotification(researchId);
                Data.ResetResearchingInfo(researchId);
                Data.techInfos[ack.tech.researchID] = ack.tech;

                var name = Utils.TechUtils.GetResearchName(researchId);
                UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_upgrade_success", name));
            }

            EventMgr.I.FireEvent(TEventType.FinishResearchTech, researchId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Tech);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ToDoList);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnGemSpeedUpResearchTechAck(alteria.GemSpeedUpResearchTechAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Red points are rechecked before Data is reset, while the running entry for this
            // research is still present.
            CheckTechRedPoint();
            int researchId = 0;
            if (ack.tech != null)
            {
                researchId = ack.tech.researchID;
                Tech_CancelNotification(researchId);
                Data.ResetResearchingInfo(researchId);
                Data.techInfos[ack.tech.researchID] = ack.tech;

                var name = Utils.TechUtils.GetResearchName(researchId);
                UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_upgrade_success", name));
            }

            EventMgr.I.FireEvent(TEventType.GemSpeedUpResearchTech, researchId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Tech);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ToDoList);
        }

        //--------notification-------------
        private Dictionary<int, int> mNotificationIDs = new Dictionary<int, int>();

        void Tech_AllScheduleNotification()
        {
            var ids = Data.GetAllResearchingId();
            foreach (var id in ids)
            {
                Tech_ScheduleNotification(id);
            }
        }

        /// <summary>
        /// Cancels any earlier notification first, so each research keeps at most one. Nothing is
        /// scheduled when the timer has already run out. The notification fires at GameTime.Time
        /// plus the left time, using template 300105.
        /// </summary>
        void Tech_ScheduleNotification(int researchId)
        {
            Tech_CancelNotification(researchId);

            var leftTime = GetLeftTime(researchId);
            if (leftTime <= 0)
                return;
            var notificationId = Singleton<GARBEZO.TgsHelper>.Instance.ScheduleNotification(300105, GameTime.Time + leftTime);
            mNotificationIDs[researchId] = notificationId;
        }

        void Tech_CancelNotification(int researchId)
        {
            // GetValueOrDefault gives 0 for IDs never scheduled, and 0 returns early without
            // calling the scheduler.
            var notificationId = mNotificationIDs.GetValueOrDefault(researchId);
            if (notificationId == 0)
                return;  
            Singleton<GARBEZO.TgsHelper>.Instance.CancelNotification(notificationId);
            mNotificationIDs.Remove(researchId);
        }
        
        private void OnSetKvkSeasonData(long activityID, int seasonCfgID)
        {
            RemoveSeasonTech(0);
        }

        private void OnClearKvkSeasonData(long activityID, int seasonCfgID)
        {
            RemoveSeasonTech(seasonCfgID);
        }

        /// <summary>
        /// 0 when no season config ID is set.
        /// </summary>
        public int GetCurrentSeasonTechLevel()
        {
            var seasonID = GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            if (seasonID <= 0)
                return 0;
            return GetSeasonTechLevel(seasonID);
        }

        /// <summary>
        /// Adds up the levels of every held tech whose KVK config GroupID equals the season
        /// template's SeasonTech: techs at levels 2 and 3 in that group give 5. A missing template
        /// gives group 0.
        /// </summary>
        public int GetSeasonTechLevel(int seasonID)
        {
            var seasonTechID = CKvkTemplate.I(seasonID)?.SeasonTech ?? 0;
            return Data.techInfos.Sum(techInfo =>
            {
                var kvkTechCfg = CKVKResearchInfo.I(techInfo.Key);
                if (kvkTechCfg != null)
                {
                    var groupId = kvkTechCfg.GroupID;
                    if (groupId == seasonTechID)
                    {
                        return techInfo.Value.level;
                    }
                }

                return 0;
            });
        }

        /// <summary>
        /// Drops every tech record whose KVK config has a GroupID above 0, then resets the first
        /// running group-3 research, if any, and fires CancelResearchTech for it. Its notification
        /// entry is left in place.
        /// </summary>
        public void RemoveSeasonTech(int seasonID)
        {
            var copyKeyList = Data.techInfos.Keys.ToList();
            foreach (var key in copyKeyList)
            {
                var kvkTechCfg = CKVKResearchInfo.I(key);
                if (kvkTechCfg != null && kvkTechCfg.GroupID > 0)
                {
                    Data.techInfos.Remove(key);
                }
            }

            var researchingID = GetResearchingIds(3);
            if (researchingID > 0)
            {
                Data.ResetResearchingInfo(researchingID);
                EventMgr.I.FireEvent(TEventType.CancelResearchTech, researchingID);
            }
        }
        
        /// <summary>
        /// Returns 0 without a season or outside the season's start and end times; otherwise the
        /// highest stage whose start offset has passed. With StartTime1..3 of 0, 100 and 200, an
        /// elapsed time of 150 gives 2.
        /// </summary>
        public int GetSeasonStage()
        {
            var expdMeta = GetMeta<ExpdMeta>();
            var seasonID = expdMeta.ExpdSeasonCfgID;
            if (seasonID <= 0)
            {
                return 0;
            }
            
            var startTime = expdMeta.ExpdStartTime;
            var endTime = expdMeta.ExpdEndTime;
            var curTime = GameTime.Time;
            var passtime = curTime - startTime;
            var stage = 0;
            if (curTime < startTime || curTime > endTime)
            {
                return stage;
            }

            var stageCfg = CKVKResearchStageInfo.I(CKvkTemplate.I(seasonID)?.SeasonTech ?? 0);
            if (stageCfg != null)
            {
                if (passtime >= stageCfg.StartTime1)
                    stage = 1;
                if (passtime >= stageCfg.StartTime2)
                    stage = 2;
                if (passtime >= stageCfg.StartTime3)
                    stage = 3;
            }

            return stage;
        }

        /// <summary>
        /// Builds the stage key from the season ID and the current stage, starts from the first ID
        /// of that stage group and collects the unresearched season techs reachable from it. It
        /// returns the one with the highest Type, breaking ties by highest ID, or 0 when nothing is
        /// found.
        /// </summary>
        public int GetSeasonSuggestID()
        {
            var suggestID = 0;
            var seasonID = GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            var season_stage = GetSeasonStage();
            var stageID = Utils.TechUtils.GenKvKStageId(seasonID, season_stage);
            if (CKVKResearchInfo.Instance.GroupInfos.TryGetValue(stageID, out var groupInfos))
            {
                var stageStartID = groupInfos.Vals.FirstOrDefault();
                var seasonTechList = new List<int>();
                GetSeasonSuggestList(stageStartID, ref seasonTechList);
                if (seasonTechList.Count > 0)
                {
                    seasonTechList.Sort((a, b) =>
                    {
                        var tech_a = CKVKResearchInfo.I(a);
                        var tech_b = CKVKResearchInfo.I(b);
                        // 根据类型排序（大类繁荣发展优先于军事）
                        if (tech_a.Type != tech_b.Type)
                        {
                            return tech_b.Type.CompareTo(tech_a.Type);
                        }

                        // 根据科技ID排序（ID前2位代表一行科技，同样行数中以科技前置目标为左）
                        return tech_b.ID.CompareTo(tech_a.ID);
                    });
                    suggestID = seasonTechList[0];
                }
            }
            
            return suggestID;
        }
        
        /// <summary>
        /// Depth-first walk. A tech at level 0 or below is added and not descended into; researched
        /// techs pass on to their NextIDs. IDs of 0 or less and IDs already listed are skipped, and
        /// techs without a KVK config end the branch.
        /// </summary>
        private void GetSeasonSuggestList(int researchID, ref List<int> suggestList)
        {
            var kvkTechCfg = CKVKResearchInfo.I(researchID);
            if (kvkTechCfg == null)
                return;
            if (GetTechLevel(researchID) <= 0)
            {
                suggestList.Add(researchID);
                return;
            }

            foreach (var nextID in kvkTechCfg.NextIDs)
            {
                if (nextID <= 0 || suggestList.Contains(nextID)) continue;
                GetSeasonSuggestList(nextID, ref suggestList);
            }
        }
    }
}
