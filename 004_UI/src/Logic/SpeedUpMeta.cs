/*
 * Routes speed-up work for building upgrades, recruiting, hospital cures and research to the
 * player module that owns each one, chosen by an int speed-up type. It reads remaining time
 * through those modules and finishes a task with gems by calling into them. It prices speed-up
 * items from item config and checks an item request locally before sending a SpeedUpReq. It also
 * picks a greedy item set for one-key use, which relies on the order that
 * GetSortedAvailableSpeedUpItems returns. The server's reply reaches OnSpeedUpAck and is re-fired
 * as an OnSpeedUpFinished event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UI;
using GARBEZO;

// ReSharper disable CheckNamespace

namespace Logic
{
    // 玩家：【加速模块】
    //  - 加速项有多种，有自己的子模块
    //  - 该模块用来集合所有加速项
    [Name("speedup")]
    public class SpeedUpMeta : PlayerMetaBase
    {
        /// <summary>
        /// Accepts any int from ST_Building through ST_Hospital inclusive, so which types pass
        /// depends on how the enum values are ordered.
        /// </summary>
        public bool IsSpeedUpTypeValid(int speedUpType)
        {
            return speedUpType >= (int)SpeedUpType.ST_Building &&
                   speedUpType <= (int)SpeedUpType.ST_Hospital;
        }

        /// <summary>
        /// Asks the owning module for the time left and clamps the result to 0 or more. An unknown
        /// type logs an error and gives 0. extraInfo must be non-null for the building, recruit and
        /// tech cases because their fields are read; the hospital case ignores it.
        /// </summary>
        public long GetLeftTime(int speedUpType, SpeedUpExtraInfo extraInfo)
        {
            long leftTime = 0;
            switch (speedUpType)
            {
                case (int)SpeedUpType.ST_Building:
                    {
                        var buildingMeta = GetMeta<BuildingMeta>();
                        leftTime = buildingMeta.GetBuildingUpgradeLeftTime(extraInfo.buildingID);
                    }
                    break;
                case (int)SpeedUpType.ST_Recruit:
                    {
                        var soldierMeta = GetMeta<SoldierMeta>();
                        var recruitInfo = soldierMeta.GetSoldierRecruitInfo(extraInfo.soldierType);
                        // A missing recruit record counts as no time left rather than an error.
                        leftTime = recruitInfo != null ? recruitInfo.GetLeftTime() : 0;
                    }
                    break;
                case (int)SpeedUpType.ST_Hospital:
                    {
                        var soldierMeta = GetMeta<SoldierMeta>();
                        var hospitalInfo = soldierMeta.GetHospitalInfo();
                        leftTime = hospitalInfo != null ? hospitalInfo.GetLeftTime() : 0;
                    }
                    break;
                case (int)SpeedUpType.ST_Tech:
                    {
                        var techMeta = GetMeta<TechMeta>();
                        leftTime = techMeta.GetLeftTime(extraInfo.researchID);
                    }
                    break;
                default:
                    D.I?.ErrorFormat("GetLeftTime: unknown speedUpType {0}", speedUpType);
                    break;
            }

            return Math.Max(0L, leftTime);
        }

        /// <summary>
        /// Each known type returns the owning module's own error code directly. Only types that
        /// fall out of the switch reach the log and the unknown-type code below.
        /// </summary>
        public ErrorCode TryGemSpeedUp(int speedUpType, SpeedUpExtraInfo extraInfo)
        {
            switch (speedUpType)
            {
                case (int)SpeedUpType.ST_Building:
                    {
                        var buildingMeta = GetMeta<BuildingMeta>();
                        return buildingMeta.FinishUpgradeBuilding(extraInfo.buildingID, true);
                    }
                case (int)SpeedUpType.ST_Recruit:
                    {
                        var soldierMeta = GetMeta<SoldierMeta>();
                        return soldierMeta.TryFinishRecruitSoldier(extraInfo.soldierType, true);
                    }
                case (int)SpeedUpType.ST_Hospital:
                    {
                        var soldierMeta = GetMeta<SoldierMeta>();
                        return soldierMeta.TryFinishCureSoldierByGem(false);
                    }
                case (int)SpeedUpType.ST_Tech:
                    {
                        var techMeta = GetMeta<TechMeta>();
                        return techMeta.TryFinishResearchTech(extraInfo.researchID);
                    }
            }

            D.I?.ErrorFormat("TryGemSpeedUp: unknown speedUpType {0}", speedUpType);
            return ErrCode.ErrCodeSpeedUpTypeUnknown;
        }

        /// <summary>
        /// Time for one item stack is its config's first use parameter times 1000 times count; for
        /// example, parameter 300 with count 2 gives 600000.
        /// </summary>
        public long GetSpeedUpTime(long itemId, int count)
        {
            var itemCfgId = ItemUtils.GetItemCfgID(itemId);
            var cfg = CItem.I(itemCfgId);
            return (cfg.UseParameter[0] - 0) * 1000L * count;
        }

        // speedupItems : dictionary of (itemId, count)
        public long GetSpeedUpTime(Dictionary<long, int> speedupItems)
        {
            // Same per-item formula as the single-item overload, summed over every entry; an empty
            // dictionary gives 0.
            long totalTime = 0;
            foreach (var kvp in speedupItems)
            {
                var itemId = kvp.Key;
                var count = kvp.Value;
                var itemCfgId = ItemUtils.GetItemCfgID(itemId);
                var cfg = CItem.I(itemCfgId);
                totalTime += (cfg.UseParameter[0] - 0) * 1000L * count;
            }
            return totalTime;
        }

        public long GetSpeedUpTime(List<(long id, int count)> speedupItems)
        {
            // List form of the same sum, so a repeated id is counted once per entry.
            long totalTime = 0;
            foreach (var pair in speedupItems)
            {
                var itemId = pair.id;
                var count = pair.count;
                var itemCfgId = ItemUtils.GetItemCfgID(itemId);
                var cfg = CItem.I(itemCfgId);
                totalTime += (cfg.UseParameter[0] - 0) * 1000L * count;
            }
            return totalTime;
        }

        /// <param name="usedItems">使用的加速物品列表</param>
        public ErrorCode TryItemSpeedUp(int speedUpType,
            List<(long itemUID, int count)> usedItems,
            SpeedUpExtraInfo extraInfo = null)
        {
            // Checks run in a fixed order: type, remaining time, a non-empty list, then each item
            // in turn. The first failure returns its code, and nothing is sent.
            if (!IsSpeedUpTypeValid(speedUpType))
            {
                return ErrCode.ErrCodeSpeedUpTypeUnknown;
            }

            long leftTime = GetLeftTime(speedUpType, extraInfo);
            if (leftTime <= 0)
            {
                return ErrCode.ErrCodeSpeedUpLeftTimeZero;
            }

            if (usedItems == null || usedItems.Count == 0)
            {
                return ErrCode.ErrCodeSpeedUpItemError;
            }

            StorageMeta storageMeta = GetMeta<StorageMeta>();
            foreach (var pair in usedItems)
            {
                long itemUID = pair.itemUID;
                int count = pair.count;
                if (count <= 0)
                {
                    return ErrCode.ErrCodeSpeedUpItemError;
                }

                var itemCfgId = ItemUtils.GetItemCfgID(itemUID);
                var cfg = CItem.I(itemCfgId);
                if (cfg == null)
                {
                    return ErrCode.ErrCodeItemCfgIDNotExisted;
                }

                // An item qualifies only if it is a speed-up item and its subtype either equals
                // the requested type or is the universal subtype.
                if (cfg.Type != GameCommon.Const.StorageConst.ITEM_TYPE_SPEED_UP ||
                    (cfg.SubType != speedUpType && cfg.SubType != GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_UNIVERSAL))
                {
                    return ErrCode.ErrCodeSpeedUpItemError;
                }

                var itemData = storageMeta.GetItemDataByID(itemUID);
                if (itemData == null || itemData.itemNum < count)
                {
                    return ErrCode.ErrCodeStorageNotEnough;
                }
            }

            // The request is built only after every entry has passed, so a bad entry never leads
            // to a partial send.
            SpeedUpReq req = new SpeedUpReq
            {
                speedUpType = speedUpType,
                extraInfo = extraInfo,
            };
            foreach (var pair in usedItems)
            {
                long itemUID = pair.itemUID;
                int count = pair.count;
                req.usedItems.Add(itemUID, count);
            }

            SendGameMsg(req);

            // Success here only means the request went out; the real outcome arrives later through
            // OnSpeedUpAck.
            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 已经按优先级排序。使用小于所需时间的加速物品时，可以先用一个高级加速道具，再用所有的低级道具
        public List<ItemData> GetSortedAvailableSpeedUpItems(int speedUpType)
        {
            // Reads the speed-up storage through G.Player and keeps stacks whose config subtype is
            // universal or matches the type. Stacks with no config are skipped.
            var res = new List<ItemData>();
            var itemsData = G.Player.GetMeta<StorageMeta>().GetStorageItems(GameCommon.Const.StorageConst.STORAGE_TYPE_SPEED_UP);
            foreach (var itemDataPair in itemsData)
            {
                var itemCfgId = itemDataPair.Key;
                var cfg = UIHelper.GetItemCfgByID(itemCfgId);
                if (cfg == null)
                {
                    continue;
                }

                if (cfg.SubType == GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_UNIVERSAL || cfg.SubType == speedUpType)
                {
                    res.Add(itemDataPair.Value);
                }
            }

            // Sorts by subtype descending, for example subtype 3 before 1, and within one subtype
            // by per-item time ascending. The greedy picker below depends on this order.
            res.Sort((a, b) =>
            {
                var aCfg = CItem.I(a.cfgID);
                var bCfg = CItem.I(b.cfgID);
                if (aCfg.SubType != bCfg.SubType)
                {
                    // 特定道具，在前
                    return bCfg.SubType - aCfg.SubType;
                }

                // 使用单个道具能减少的加速，小的在前
                return aCfg.UseParameter[0] - bCfg.UseParameter[0];
            });
            return res;
        }

        /// <summary>
        /// Working copy of one stack used by the picker: its id, count in stock, subtype and
        /// per-item time (use parameter times 1000).
        /// </summary>
        private struct AlternativeItem
        {
            public long id;
            public int count;
            public int subType;
            public long time;
        }

        /// <summary>
        /// Returns an empty list when nothing is available; otherwise it greedily picks stacks
        /// until leftTime is covered or the candidates run out.
        /// </summary>
        public List<(long id, int count)> GetOneKeySpeedUpItems(int speedUpType, long leftTime)
        {
            List<ItemData> availableItems = GetSortedAvailableSpeedUpItems(speedUpType);
            if (availableItems.Count == 0)
            {
                return new List<(long id, int count)>();
            }

            List<AlternativeItem> alternativeItems = new List<AlternativeItem>();
            foreach (var itemData in availableItems)
            {
                var cfg = CItem.I(itemData.cfgID);
                alternativeItems.Add(new AlternativeItem
                {
                    id = itemData.ID,
                    count = itemData.itemNum,
                    subType = cfg.SubType,
                    time = cfg.UseParameter[0] * 1000L,
                });
            }

            Dictionary<long, int> selectedItems = new Dictionary<long, int>();
            var selectedIds = new List<long>();
            int loopCount = 0;
            while (leftTime > 0 && alternativeItems.Count > 0)
            {
                int selectedIndex = -1;
                // Recomputed every round, so once all type-specific stacks are removed, universal
                // stacks become eligible.
                bool existsSpecialType = alternativeItems.Any(item => item.subType == speedUpType);
                // Walks the sorted list and stops at the first universal stack while a specific
                // one still exists, or at the first item longer than leftTime. selectedIndex ends
                // on the last item before that stop, which is the largest one that still fits.
                foreach (var tempItem in alternativeItems)
                {
                    if (existsSpecialType && tempItem.subType == GameCommon.Const.StorageConst.ITEM_SUBTYPE_SPEEDUP_UNIVERSAL)
                    {
                        break;
                    }

                    if (tempItem.time > leftTime)
                    {
                        break;
                    }

                    ++selectedIndex;
                }

                if (selectedIndex < 0)
                {
                    // If even the first candidate is longer than leftTime, it is used anyway, so
                    // the chosen set may overshoot the time.
                    selectedIndex = 0;
                }

                var item = alternativeItems[selectedIndex];
                // Uses as many as fit without passing leftTime, at least 1 and at most the stack
                // count. For example, leftTime 3600000 with item time 900000 and count 10 gives 4
                // and leaves 0; item time 5000000 gives floor 0, clamped to 1, and leftTime goes
                // negative, which ends the loop.
                int needCount = Math.Clamp((int)Math.Floor(1f * leftTime / item.time), 1, item.count);
                leftTime -= item.time * needCount;
                // Adds to the count if this id was already chosen; selectedIds keeps the order of
                // first choice for the output.
                if (selectedItems.TryGetValue(item.id, out var selectedCount))
                {
                    selectedItems[item.id] = selectedCount + needCount;
                }
                else
                {
                    selectedItems[item.id] = needCount;
                    if (!selectedIds.Contains(item.id))
                    {
                        selectedIds.Add(item.id);
                    }
                }

                item.count -= needCount;
                // When the chosen quantity uses the whole stack, the entry leaves the candidate
                // list.
                if (item.count <= 0)
                {
                    alternativeItems.RemoveAt(selectedIndex);
                }

                ++loopCount;
                // Guard: logs and stops after 1001 rounds.
                if (loopCount > 1000)
                {
                    D.I?.Error("UISpeedupUseAll.RefreshUI: loopCount > 10000", true);
                    break;
                }
            }

            // Emits (id, total count) pairs in first-selection order.
            return selectedIds.Select(id => (id, selectedItems[id])).ToList();
        }

        [MsgHandler(MsgScopeType.MST_Player, false)]
        private void OnSpeedUpAck(SpeedUpAck ack)
        {
            // Passes the server's error code, returned item config id and returned count to event
            // listeners.
            EventMgr.I.FireEvent(TEventType.OnSpeedUpFinished, (ErrorCode)ack.errCode, ack.returnItemCfgId, ack.returnItemCount);
        }
    }
}
