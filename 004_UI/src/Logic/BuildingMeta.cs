/*
 * Client-side logic for the player's buildings. It answers UI queries about levels, stars,
 * configs, costs, upgrade queues and timers by combining the stored BuildingData with the static
 * config tables, and it checks unlock and upgrade requests locally before sending the matching
 * request message to the server. Unlock, start and finish requests do not change Data themselves:
 * the MsgHandler methods send successful acks and notifications to the private Do* methods, which
 * update Data and then fire game events and red-point refreshes. Upgrade timing is built from
 * startTime, endTime and a speedUpTime that is subtracted from what remains, and a per-building
 * table of scheduled local notifications is kept in step with that effective end. The tavern's
 * level is taken from the player level, not from upgrade replies.
 */
using System;
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using UI;
using GameCommon.Const;
using GameEvent;
using TGS;
using UnityEngine.Pool;
using static Utils.FlagUtils;
using Red;
using Const = GameCommon.Const;
using Entity.Player;


namespace Logic
{ 
    [Name(MetaName.BUILDING)]
    public sealed class BuildingMeta : PlayerMetaBase<BuildingData>
    {
        /// <summary>
        /// Both gift maps are exposed straight from Data, so readers see later
        /// UpdateBuilding*GiftNtf changes without a separate refresh.
        /// </summary>
        public Dictionary<int, long> BuildingHeroGift => Data.buildingHeroGift;
        public Dictionary<int, long> BuildingPackGift => Data.buildingPackGift;
        /// <summary>
        /// Runs after the base init. CheckUpgradeBuildings first restores red-point timers and
        /// notifications for upgrades already present in the loaded data, and then the player-level
        /// listener is registered with this object as owner.
        /// </summary>
        public override void OnPostInit()
        {
            base.OnPostInit();
            CheckUpgradeBuildings();
            // The registration is tied to this object so that OnDestroy can remove it with a
            // single UnregisterEvent(this) call.
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        /// <summary>
        /// Unregisters every event registered with this object as owner before the base teardown
        /// runs.
        /// </summary>
        public override void OnDestroy()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        /// <summary>
        /// The tavern level is written from the new player level through the shared finish path.
        /// That path also clears any tavern upgrade record, fires the finish events and refreshes
        /// red points. The upgrade ack handlers skip the tavern for level changes because of this.
        /// </summary>
        private void OnPlayerLevelChanged(int oldLevel, int newLevel)
        {
            DoFinishUpgradeBuildingLevel(BuildingConst.ID_TAVERN, newLevel);
        }
        
        public BuildingUpgradeInfo GetBuildingUpgradeInfo(int upgradingBuilding)
        {
            return Data.GetBuildingUpgradeInfo(upgradingBuilding);
        }
        
        /// <summary>
        /// For each building currently in the queues, schedules a delayed building red-point
        /// refresh at its effective end and refreshes its local notification. This is called again
        /// after any start or speed-up so that the timers match the new end times.
        /// </summary>
        private void CheckUpgradeBuildings()
        {
            foreach (var upgradingBuilding in IterUpgradingBuildings())
            {
                var upgradeInfo = Data.GetBuildingUpgradeInfo(upgradingBuilding);
                // The effective end is endTime minus speedUpTime. For example, endTime 500000 with
                // speedUpTime 60000 gives 440000.
                var time = upgradeInfo.endTime - upgradeInfo.speedUpTime;
                // The refresh is requested 100 after the effective end, so the check runs once the
                // upgrade can already be finished.
                EventMgr.I.FireEvent<RedPointType, long>(TEventType.DelayRefreshRedPoint, RedPointType.Building, time + 100);
                CheckNotification(upgradingBuilding);
            }
        }

        public int GetBuildingLevel(int buildingID)
        {
            return Data.GetBuildingLevel(buildingID);
        }

        /// <summary>
        /// The stored star level is a packed value. ParseStarInfo splits it, and only its star part
        /// is returned here. GetBuildingStarLevel returns the raw value.
        /// </summary>
        public int GetBuildingStar(int buildingID)
        {
            return BuildingConst.ParseStarInfo(Data.GetBuildingStarLevel(buildingID)).star;
        }

        public int GetBuildingStarLevel(int buildingID)
        {
            return Data.GetBuildingStarLevel(buildingID);
        }

        /// <summary>
        /// A locked building has level 0. It is read as level 1 so that the unlock checks and the
        /// gold cost can still find a config row.
        /// </summary>
        public CBuildingCfg GetBuildingCfg(int buildingID)
        {
            var level = GetBuildingLevel(buildingID);
            level = level == 0 ? 1 : level;
            return GetBuildingCfgWithLevel(buildingID, level);
        }

        /// <summary>
        /// Returns the row for the current level + 1. Because of the 0→1 rule above, a locked
        /// building gets its level-2 row.
        /// </summary>
        public CBuildingCfg GetBuildingNextLevelCfg(int buildingID)
        {
            var level = GetBuildingLevel(buildingID);
            level = level == 0 ? 1 : level;
            return GetBuildingCfgWithLevel(buildingID, level + 1);
        }

        public int GetBuildingNextStarLevel(int buildingID)
        {
            var nextStarCfg = GetBuildingNextStarCfg(buildingID);
            if (nextStarCfg == null)
                return 0;
            return nextStarCfg.StarLevel;
        }

        /// <summary>
        /// Builds the star config id from the building id and its raw star level. A negative star
        /// level means there is no star row yet.
        /// </summary>
        public CBuildingStarCfg GetBuildingStarCfg(int buildingID)
        {
            var curLevel = GetBuildingStarLevel(buildingID);
            if (curLevel < 0)
                return null;
            return CBuildingStar.I(BuildingConst.GenStarIdByLongId(buildingID, curLevel));
        }

        /// <summary>
        /// When no current star row exists, the first star comes from the BuildingFirstStar table.
        /// Otherwise the current row's NextStarId is followed. Null means there is no next star,
        /// and IsBuildingUpgradable reads that as the star maximum.
        /// </summary>
        public CBuildingStarCfg GetBuildingNextStarCfg(int buildingID)
        {
            var curStarCfg = GetBuildingStarCfg(buildingID);
            if (curStarCfg == null) 
            {
                //未解锁
                if (!CBuildingStar.Instance.BuildingFirstStar.TryGetValue(buildingID, out var nextID))
                    return null;
                return CBuildingStar.I(nextID);
            }
            else
            {
                // A NextStarId of zero or below marks the last star row.
                if (curStarCfg.NextStarId <= 0)
                    return null;
                return CBuildingStar.I(curStarCfg.NextStarId);
            }
        }

        /// <summary>
        /// Follows LastStarId back one step. Null is returned when there is no current star row or
        /// it is the first one.
        /// </summary>
        public CBuildingStarCfg GetBuildingLastStarCfg(int buildingID)
        {
            var curStarCfg = GetBuildingStarCfg(buildingID);
            if (curStarCfg == null)
                return null;
            if (curStarCfg.LastStarId <= 0)
                return null;
            return CBuildingStar.I(curStarCfg.LastStarId);
        }

        /// <summary>
        /// 获取下一个下一项奖励目标
        /// </summary>
        /// <returns></returns>
        public CBuildingCfg GetNextRewardBuildingCfg(int buildingID)
        {
            var curCfg = GetBuildingCfg(buildingID);
            // A NextRewardLevel of 0 in the current row means no later reward level is configured.
            if (curCfg.NextRewardLevel == 0)
                return null;
            return GetBuildingCfgWithLevel(buildingID, curCfg.NextRewardLevel);
        }
        
        /// <summary>
        /// The level maximum is looked up by the full building id, and the star maximum by the id
        /// part from ParseID. If the key is missing, the maximum is 0, so the building counts as
        /// maxed. Any other upgrade type returns false.
        /// </summary>
        public bool CheckIsMax(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            switch (upgradeType)
            {
                case BuildingConst.BuildingUpgradeType.Level:
                    return GetBuildingLevel(buildingID) >= CBuilding.Instance.MaxLevels.GetValueOrDefault(buildingID);
                case BuildingConst.BuildingUpgradeType.Star:
                    return GetBuildingStarLevel(buildingID) >= CBuildingStar.Instance.MaxLevels.GetValueOrDefault(BuildingConst.ParseID(buildingID).id);
            }
            return false;
        }
        
        /// <summary>
        /// The material list is flat (item id, count) pairs, read two at a time by
        /// IsBuildingGoldUpgradable. This method expects a next level or star row to exist. Callers
        /// reach it only after IsBuildingUpgradable has ruled out the maximum.
        /// </summary>
        public IReadOnlyList<int> GetBuildingUpgradeCostMaterial(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            var costMaterial = upgradeType == BuildingConst.BuildingUpgradeType.Level ? GetBuildingNextLevelCfg(buildingID).CostMaterial : GetBuildingNextStarCfg(buildingID).CostMaterial;
            return costMaterial;
        }
        
        /// <summary>
        /// Returns the discount config id of the next level row. It is not a percentage. Star
        /// upgrades have no discount id, so 0 is returned for them.
        /// </summary>
        public int GetBuildingUpgradeDiscount(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            if (upgradeType != BuildingConst.BuildingUpgradeType.Level)
                return 0;
            return GetBuildingNextLevelCfg(buildingID).Discount;
        }
        
        /// <summary>
        /// Returns the encoded prerequisite building levels: the next level row's Buildings for a
        /// level upgrade, or the next star row's BuildingLevel for a star upgrade.
        /// </summary>
        public IReadOnlyList<int> GetBuildingUpgradeBuildingLevel(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            var buildings = upgradeType == BuildingConst.BuildingUpgradeType.Level ? GetBuildingNextLevelCfg(buildingID).Buildings : GetBuildingNextStarCfg(buildingID).BuildingLevel;
            return buildings;
        }
        
        /// <summary>
        /// Star and soldier-equip prerequisites exist only on star rows, so a level upgrade gets
        /// null from this method and the next one.
        /// </summary>
        public IReadOnlyList<int> GetBuildingUpgradeBuildingStar(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            return upgradeType == BuildingConst.BuildingUpgradeType.Level ? null : GetBuildingNextStarCfg(buildingID).BuildingStar;
        }
        
        public IReadOnlyList<int> GetBuildingUpgradeSoldierEquip(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            return upgradeType == BuildingConst.BuildingUpgradeType.Level ? null : GetBuildingNextStarCfg(buildingID).SoldierEquipLevel1;
        }
        
        /// <summary>
        /// Rebuilds the config id from the id part of buildingID plus the requested level, so the
        /// same building at any level maps to its own row.
        /// </summary>
        public CBuildingCfg GetBuildingCfgWithLevel(int buildingID, int level)
        {
            return CBuilding.I(BuildingConst.GenID(BuildingConst.ParseID(buildingID).id, level));
        }

        /// <summary>
        /// The order of checks decides which error the caller sees. The code checks already
        /// unlocked, then missing config, then each prerequisite in order. The first prerequisite
        /// that is not met returns right away.
        /// </summary>
        public ErrorCode IsBuildingUnlockable(int buildingID)
        {
            if (IsBuildingUnlocked(buildingID))
                return ErrCode.ErrCodeBuildingAlreadyUnlocked;
            var buildingCfg = GetBuildingCfg(buildingID);
            if (buildingCfg == null)
                return ErrCode.ErrCodeBuildingCfgNotFound;
            // Each prerequisite packs a building id and a required level. For example, an entry
            // that parses to (id, 5) fails while that building is still below level 5.
            if (buildingCfg.Buildings.Count > 0)
            {
                foreach (var reqBuildingID in buildingCfg.Buildings)
                {
                    var (id, level) = BuildingConst.ParseID(reqBuildingID);
                    // The current level is read through the id rebuilt at level 1, so the
                    // comparison does not depend on which level the entry encodes.
                    var curLevel = GetBuildingLevel(BuildingConst.GenID(id, 1));
                    if (level > curLevel)
                        return ErrCode.ErrCodeBuildingPreConditionNotMet;
                }
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Adds the gold check after the unlock check. As the surrounding checks use it, an
        /// ErrorCode converts to true on success, and the first failing code is passed back. With
        /// showObtain set, the gold check may also show ways to obtain gold.
        /// </summary>
        public ErrorCode IsBuildingGoldUnlockable(int buildingID, bool showObtain = false)
        {
            var ret = IsBuildingUnlockable(buildingID);
            if (!ret)
                return ret;
            var buildingCfg = GetBuildingCfg(buildingID);
            ret = this.GetMeta<ResMeta>().IsResEnough(ResID.GOLD, buildingCfg.GoldCost, showObtain);
            if (!ret)
                return ret;;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Level 0 is the only locked state this method recognizes.
        /// </summary>
        public ErrorCode IsBuildingUnlocked(int buildingID)
        {
            if (Data.GetBuildingLevel(buildingID) == 0)
                return ErrCode.ErrCodeBuildingNotUnlocked;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// On a local failure the error tip is shown here and the code is returned. On success only
        /// the request is sent. The building becomes unlocked later, when OnUnlockBuildingAck
        /// reports success.
        /// </summary>
        public ErrorCode UnlockBuilding(int buildingID)
        {
            var buildingCfg = GetBuildingCfg(buildingID);
            var ret = IsBuildingGoldUnlockable(buildingID, true);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
                return ret;
            }
            SendGameMsg(new UnlockBuildingReq { buildingID = buildingID });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Writes the unlock into Data first and then fires the unlock event and three red-point
        /// refreshes, so listeners already see the unlocked state.
        /// </summary>
        private void DoUnlockBuilding(int buildingID)
        {
            Data.UnlockBuilding(buildingID);
            EventMgr.I.FireEvent<int>(TEventType.BuildingUnlocked, buildingID);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.Building);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.ToDoList);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.SoldierEquip);
        }

        /// <summary>
        /// Checks for unlocked, then not already upgrading, then the type-specific maximum and
        /// equipment rules. After those, every level and star prerequisite from the chosen row is
        /// checked. Only the first failure is returned.
        /// </summary>
        public ErrorCode IsBuildingUpgradable(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            //是否已解锁
            var ret = IsBuildingUnlocked(buildingID);
            if (!ret)
                return ret;
            //是否已经在升级
            if (IsBuildingUpgrading(buildingID))
                return ErrCode.ErrCodeBuildingAlreadyUpgrading;
            // Both lists are rented from the pool and returned when the method exits, including on
            // every early return.
            using var _ = ListPool<int>.Get(out var conditionBuildings);
            using var __ = ListPool<int>.Get(out var conditionStarBuildings);
            switch (upgradeType)
            {
                case BuildingConst.BuildingUpgradeType.Level:
                {
                    var curLevel = GetBuildingLevel(buildingID);
                    // A building missing from MaxLevels has maximum 0 and is always reported as
                    // max level.
                    var maxLevel = CBuilding.Instance.MaxLevels.GetValueOrDefault(buildingID, 0);
                    if (curLevel >= maxLevel)
                        return ErrCode.ErrCodeBuildingAlreadyMaxLevel;

                    var nextBuildingCfg = GetBuildingNextLevelCfg(buildingID);
                    conditionBuildings.AddRange(nextBuildingCfg.Buildings);
                    break;
                }
                case BuildingConst.BuildingUpgradeType.Star:
                {
                    // For a star upgrade, a null next star row means the star chain is finished.
                    var curStarCfg = GetBuildingNextStarCfg(buildingID);
                    if (curStarCfg == null)
                        return ErrCode.ErrCodeBuildingAlreadyMaxStar;
                    if (curStarCfg.SoldierEquipLevel1.Count > 0)
                    {
                        var equipLevelMeta = this.GetMeta<SoldierEquipMeta>();
                        foreach (var soldierEquipLevel in curStarCfg.SoldierEquipLevel1)
                        {
                            var (nextEquipType, nextEquipLevel) = SoldierConst.GetSoldierEquipLevelInfo(soldierEquipLevel);
                            // Soldier equipment levels are looked up by equip type. A type that
                            // has never been levelled counts as level 0.
                            var curLevel = equipLevelMeta.EquipLevel.GetValueOrDefault(nextEquipType);
                            if (curLevel < nextEquipLevel)
                                return ErrCode.ErrCodeBuildingPreConditionNotMet;
                        }
                    }

                    conditionBuildings.AddRange(curStarCfg.BuildingLevel);
                    conditionStarBuildings.AddRange(curStarCfg.BuildingStar);
                    break;
                }
            }
            
            // Level prerequisites for either upgrade type are checked in the same way as in
            // IsBuildingUnlockable.
            if (conditionBuildings.Count > 0)
            {
                foreach (var reqBuildingID in conditionBuildings)
                {
                    var (id, level) = BuildingConst.ParseID(reqBuildingID);
                    var curLevel = GetBuildingLevel(BuildingConst.GenID(id, 1));
                    if (level > curLevel)
                        return ErrCode.ErrCodeBuildingPreConditionNotMet;
                }
            }
            // Star prerequisites are decoded with ParseStarLevel and compared against the raw
            // stored star level of the building rebuilt at level 1.
            if (conditionStarBuildings.Count > 0)
            {
                foreach (var reqBuildingID in conditionStarBuildings)
                {
                    var (id, level) = BuildingConst.ParseStarLevel(reqBuildingID);
                    var curLevel = GetBuildingStarLevel(BuildingConst.GenID(id, 1));
                    if (level > curLevel)
                        return ErrCode.ErrCodeBuildingPreConditionNotMet;
                }
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Tries a level upgrade first and falls back to a star upgrade. The returned type is Star
        /// whenever the level check fails, even if the star check fails too, so callers must test
        /// the code before trusting the type.
        /// </summary>
        public (ErrorCode, BuildingConst.BuildingUpgradeType) IsBuildingGoldUpgradable(int buildingID, bool showObtain = false, List<long> tipsMaterials = null)
        {
            var ret = IsBuildingGoldUpgradable(buildingID, BuildingConst.BuildingUpgradeType.Level, false, null);
            if (ret)
                return (ret, BuildingConst.BuildingUpgradeType.Level);
            else
                return (IsBuildingGoldUpgradable(buildingID, BuildingConst.BuildingUpgradeType.Star, false, null), BuildingConst.BuildingUpgradeType.Star);
        }
        
        /// <summary>
        /// Checks in this order: upgradable, the tavern's extra item, gold after discount, and then
        /// each material. The last step separates materials that are missing from materials that
        /// are held but not unlocked. A held-but-locked item is added to tipsMaterials, and the
        /// method then returns ErrCodeBuildingMaterialLockTips instead of success.
        /// </summary>
        public ErrorCode IsBuildingGoldUpgradable(int buildingID, BuildingConst.BuildingUpgradeType upgradeType, bool showObtain = false, List<long> tipsMaterials = null)
        {
            //是否已解锁
            var ret = IsBuildingUpgradable(buildingID, upgradeType);
            if (!ret)
                return ret;
            //金币是否足够
            //特殊道具是否足够（目前只有酒馆需要酒壶）
            if (buildingID == BuildingConst.ID_TAVERN && upgradeType == BuildingConst.BuildingUpgradeType.Level)
            {
                //判断是否有奶油酥酒券
                var (itemID, itemCnt) = GetTavernBreakSpecialItemCost();
                // The special item is checked only for a tavern level upgrade. Below the break
                // level its count is 0 (see GetTavernBreakSpecialItemCost). Any shortfall is
                // reported as a generic material shortage.
                ret = this.GetMeta<StorageMeta>().CheckItemEnough(itemID, itemCnt, null, showObtain);
                if (!ret)
                    return ErrCode.ErrCodeBuildingUpgradeMaterialNotEnough;
            }
            // The gold needed is the discounted and, for the tavern, multiplied cost from
            // GetBuildingUpgradeGoldCost, not the raw config cost.
            var discountGold = GetBuildingUpgradeGoldCost(buildingID, upgradeType);
            ret = this.GetMeta<ResMeta>().IsResEnough(ResID.GOLD, discountGold, showObtain);
            if (!ret)
                return ret;;

            //材料是否足够
            var costMaterial = GetBuildingUpgradeCostMaterial(buildingID, upgradeType);
            // The list is walked in steps of 2: costMaterial[i] is the item id and costMaterial[i
            // + 1] is its count.
            for (int i = 0; i < costMaterial.Count; i += 2)
            {
                var itemID = costMaterial[i];
                var itemCnt = costMaterial[i + 1];
                ret = this.GetMeta<StorageMeta>().CheckItemEnough(itemID, itemCnt, null, showObtain);
                if (!ret)
                {
                    if (upgradeType == BuildingConst.BuildingUpgradeType.Star)
                    {
                        return ErrCode.ErrCodeBuildingUpgradeStarMaterialNotEnough;
                    }
                    else
                    {
                        return ErrCode.ErrCodeBuildingUpgradeMaterialNotEnough;
                    }
                }
                // unlockCnt is the usable amount and totalCnt includes locked stock. If total
                // covers the cost but unlocked does not, the item is only recorded for a tip. If
                // total falls short as well, a not-enough error is returned for the upgrade type.
                var (unlockCnt, _, totalCnt) = this.GetMeta<StorageMeta>().GetItemNumWithCheck(itemID);
                if (unlockCnt < itemCnt)
                {
                    if (totalCnt < itemCnt)
                    {
                        if (upgradeType != BuildingConst.BuildingUpgradeType.Level)
                            return ErrCode.ErrCodeBuildingUpgradeStarMaterialNotEnough;
                        return ErrCode.ErrCodeBuildingUpgradeMaterialNotEnough;
                    }
                    // The caller supplies this list. When it is null, locked-material shortfalls
                    // are ignored and the method can return success.
                    tipsMaterials?.Add(itemID);
                }
            }
            // Only reached after every material passed the hard checks, so this code means "enough
            // items, but some are locked".
            if (tipsMaterials is { Count: > 0 })
                return ErrCode.ErrCodeBuildingMaterialLockTips;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取当前的升级队列数量
        /// </summary>
        /// <returns></returns>
        public int GetUpgradeQueueSize()
        {
            return (int)this.GetMeta<NumericMeta>().NumericData.BuildingUpgradeSlot;
        }

        /// <summary>
        /// 获取最大的升级队列数量（是一个特色数据）
        /// </summary>
        /// <returns></returns>
        public int GetUpgradeQueueMaxSize()
        {
            // The maximum is 2 when the second-queue function is unlocked, and 1 otherwise.
            // StartUpgradeBuilding compares it with the current size to choose between offering
            // more queue and showing an error.
            return !this.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.SecondBuildingQueue) ? 1 : 2;
        }
        
        /// <summary>
        /// 升级队列是否已经满了
        /// </summary>
        /// <returns></returns>
        public bool IsUpgradeQueueFull()
        {
            // The queue is full once the number of upgrading buildings reaches the current queue
            // size from numeric data.
            return Data.GetUpgradingBuildCount() >= GetUpgradeQueueSize();
        }

        /// <summary>
        /// 某个升级队列是否可用
        /// </summary>
        /// <returns></returns>
        public bool IsUpgradeQueueAvailable(int queueIdx)
        {
            // A valid index must be within the current size and not occupied. Negative indices are
            // rejected here.
            return queueIdx >= 0 && queueIdx < GetUpgradeQueueSize() && !Data.IsQueueInUse(queueIdx);
        }

        /// <summary>
        /// 获取一个可用的升级队列
        /// </summary>
        /// <returns></returns>
        public int GetAvailableUpgradeQueue()
        {
            // Returns the lowest free index, or -1 when all queues are busy.
            for (int i = 0; i < GetUpgradeQueueSize(); i++)
            {
                if (!Data.IsQueueInUse(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The current queue size is passed so that Data only reports buildings in queues within
        /// that size.
        /// </summary>
        public IEnumerable<int> IterUpgradingBuildings()
        {
            return Data.IterUpgradingBuildings(GetUpgradeQueueSize());
        }
        
        /// <summary>
        /// 是否已经满级
        /// </summary>
        /// <param name="buildingID"></param>
        /// <returns></returns>
        public bool IsBuildingLevelMax(int buildingID)
        {
            // A locked building is never reported as max level, even when its MaxLevels entry is
            // 0.
            if (!IsBuildingUnlocked(buildingID))
                return false;
            var curLevel = GetBuildingLevel(buildingID);
            var maxLevel = CBuilding.Instance.MaxLevels.GetValueOrDefault(buildingID, 0);
            return curLevel >= maxLevel;
        }

        /// <summary>
        /// Returns true only if every building listed in MaxLevels is unlocked and at or above its
        /// maximum. An empty table gives true.
        /// </summary>
        public bool IsAllBuildingLevelMax()
        {
            foreach (var (buildingID, maxLevel) in CBuilding.Instance.MaxLevels)
            {
                if (!IsBuildingUnlocked(buildingID))
                    return false;
                var curLevel = GetBuildingLevel(buildingID);
                if (curLevel < maxLevel)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an error code rather than a bool, so callers test it through the ErrorCode truth
        /// conversion used throughout this class.
        /// </summary>
        public ErrorCode IsBuildingUpgrading(int buildingID)
        {
            if (!Data.IsBuildingUpgrading(buildingID))
                return ErrCode.ErrCodeBuildingNotUpgrading;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取升级的配置时间
        /// </summary>
        /// <param name="buildingID"></param>
        /// <param name="upgradeType"></param>
        /// <returns></returns>
        public long GetBuildingUpgradeCfgTime(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            // Returns the raw configured time from the next level or star row, with no speed
            // factor applied.
            return upgradeType == BuildingConst.BuildingUpgradeType.Level ? GetBuildingNextLevelCfg(buildingID).UpgradeTime : GetBuildingNextStarCfg(buildingID).UpgradeTime;
        }

        /// <summary>
        /// 获取升级时间
        /// </summary>
        /// <param name="buildingID"></param>
        /// <param name="upgradeType"></param>
        /// <returns></returns>
        public long GetBuildingUpgradeTime(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            // Divides the configured time by the player's BuildingUpgradeSpeed, and Math.Ceiling
            // rounds the quotient up. StartUpgradeBuilding bases its gem price on this value.
            return (long)Math.Ceiling((upgradeType == BuildingConst.BuildingUpgradeType.Level ? GetBuildingNextLevelCfg(buildingID).UpgradeTime : GetBuildingNextStarCfg(buildingID).UpgradeTime) / this.GetMeta<NumericMeta>().NumericData.BuildingUpgradeSpeed);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first.
        /// </summary>
        public void GetUpgradingBuildingIDs(List<int> buildingIDs)
        {
            buildingIDs.AddRange(IterUpgradingBuildings());
        }

        public bool GetBuildingIDInUpgradeQueue(int queueIdx, out int buildingID)
        {
            return Data.GetBuildingIDInUpgradeQueue(queueIdx, out buildingID);
        }

        public BuildingUpgradeInfo GetBuildingBuildingUpgradeInfo(int buildingID)
        {
            return Data.GetBuildingUpgradeInfo(buildingID);
        }
        
        /// <summary>
        /// 获取升级进度
        /// </summary>
        /// <param name="buildingID"></param>
        /// <returns></returns>
        public float GetBuildingUpgradeProgress(int buildingID)
        {
            // 0 is returned for a building that is not upgrading.
            if (!Data.IsBuildingUpgrading(buildingID))
                return 0;
            var curTime = GameTime.Time;
            var upgradeInfo = Data.GetBuildingUpgradeInfo(buildingID);
            // Speed-up counts as time already passed, and the 1.0f factor forces float division.
            // Example: start 0, end 100000, speedUp 20000, now 30000 gives (30000 + 20000) /
            // 100000 = 0.5. The clamp keeps the result in 0 to 1 after the end.
            return Math.Clamp(1.0f * (curTime - upgradeInfo.startTime + upgradeInfo.speedUpTime) / (upgradeInfo.endTime - upgradeInfo.startTime), 0, 1.0f);
        }
        
        /// <summary>
        /// 获取剩余时间
        /// </summary>
        /// <param name="buildingID"></param>
        /// <returns></returns>
        public long GetBuildingUpgradeLeftTime(int buildingID)
        {
            if (!Data.IsBuildingUpgrading(buildingID))
                return 0;
            var curTime = GameTime.Time;
            var upgradeInfo = Data.GetBuildingUpgradeInfo(buildingID);
            // Example: end 100000, now 30000, speedUp 20000 leaves 50000. This value never goes
            // below 0, and both the finish check and the gem price rely on that.
            return Math.Max(upgradeInfo.endTime - curTime - upgradeInfo.speedUpTime, 0);
        }

        /// <summary>
        /// The getters below return 0 for a building that is not upgrading, so 0 cannot tell "no
        /// upgrade" apart from a real zero time.
        /// </summary>
        public long GetBuildingSpeedUpTime(int buildingID)
        {
            if (!Data.IsBuildingUpgrading(buildingID))
                return 0;
            var upgradeInfo = Data.GetBuildingUpgradeInfo(buildingID);
            return upgradeInfo.speedUpTime;
        }
        
        public long GetBuildingUpgradeStartTime(int buildingID)
        {
            if (!Data.IsBuildingUpgrading(buildingID))
                return 0;
            var upgradeInfo = Data.GetBuildingUpgradeInfo(buildingID);
            return upgradeInfo.startTime;
        }
        
        public long GetBuildingUpgradeEndTime(int buildingID)
        {
            if (!Data.IsBuildingUpgrading(buildingID))
                return 0;
            var upgradeInfo = Data.GetBuildingUpgradeInfo(buildingID);
            return upgradeInfo.endTime;
        }
        
        /// <summary>
        /// Validates locally and then sends the request. The queue slot is chosen here, but Data
        /// changes only when OnStartUpgradeBuildingAck reports success.
        /// </summary>
        public ErrorCode StartUpgradeBuilding(int buildingID, bool useGem, BuildingConst.BuildingUpgradeType upgradeType, int queueIdx = -1, List<long> tipsMaterials = null)
        {
            var ret = IsBuildingGoldUpgradable(buildingID, upgradeType, true, tipsMaterials);
            // The lock-tips code is returned before CheckErrorCode, so no generic error popup
            // appears and the caller can show the locked items collected in tipsMaterials instead.
            if (ret == ErrCode.ErrCodeBuildingMaterialLockTips)
                return ret;
            if (!UIHelper.CheckErrorCode(ret,true))
                return ret;
            // A gem upgrade skips the queue checks, because a successful gem ack finishes the
            // upgrade at once.
            if (useGem)
            {
                // Dividing by 60000 turns the time into minutes, which is multiplied by the
                // per-minute gem rate and rounded up. Example: 90000 is 1.5 minutes, and at 3 per
                // minute that is 4.5, which rounds up to 5 gems.
                long gem = (long)Math.Ceiling(GetBuildingUpgradeTime(buildingID, upgradeType) / 60000f * CConstCfg.Instance.BuildingLevelupDiamondPerMinute);
                ret = this.GetMeta<ResMeta>().IsResEnough(ResID.GEM, gem, true);
                if (!UIHelper.CheckErrorCode(ret,true))
                    return ret;
            }
            else
            {
                // With a full queue, the queue pack is offered when the player can still own more
                // queues. Otherwise the error tip is shown.
                if (IsUpgradeQueueFull())
                {
                    ret = ErrCode.ErrCodeBuildingUpgradeQueueFull;
                    if (GetUpgradeQueueSize() < GetUpgradeQueueMaxSize())
                        UIHelper.ShowBuildingQueuePack();
                    else
                        UIHelper.PopErrCodeTips(ret);
                    return ret;
                }
                // A missing or unusable requested index is replaced with the first free queue. If
                // that also finds none, -1 leads to the error below.
                if (queueIdx < 0 || !IsUpgradeQueueAvailable(queueIdx))
                    queueIdx = GetAvailableUpgradeQueue();
                if (queueIdx < 0)
                {
                    ret = ErrCode.ErrCodeBuildingUpgradeQueueNotAvailable;
                    UIHelper.PopErrCodeTips(ret);
                    return ret;
                }
            }

            SendGameMsg(new StartUpgradeBuildingReq { buildingID = buildingID, useGem = useGem, queueIdx = queueIdx, upgradeType = (int)upgradeType});
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 执行升级操作
        /// </summary>
        /// <param name="buildingID"></param>
        /// <param name="endUpgradeTime"></param>
        private void DoStartUpgradeBuilding(int buildingID, long startUpgradeTime, long endUpgradeTime, int queueIdx, BuildingConst.BuildingUpgradeType upgradeType)
        {
            // The end time is passed as a duration (end - start).
            Data.AddUpgradingInfo(buildingID, startUpgradeTime, endUpgradeTime - startUpgradeTime, queueIdx, upgradeType);
            EventMgr.I.FireEvent<int>(TEventType.BuildingUpgradeStarted, buildingID);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.ToDoList);
            // Re-runs the timers for every upgrading building. The extra CheckNotification call
            // afterwards cancels and reschedules this building's notification again.
            CheckUpgradeBuildings();
            CheckNotification(buildingID);
        }

        /// <summary>
        /// The gem path charges for the remaining time only. The free path is allowed only once no
        /// time remains. In both cases the state changes only when the finish ack or notification
        /// arrives.
        /// </summary>
        public ErrorCode FinishUpgradeBuilding(int buildingID, bool useGem)
        {
            //是否已经在升级
            var ret = IsBuildingUpgrading(buildingID);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
                return ret;
            }
            var leftTime = GetBuildingUpgradeLeftTime(buildingID);
            if (useGem)
            {
                // The same minute conversion as in StartUpgradeBuilding. When 0 is left, no gems
                // are needed and the resource check is skipped.
                long gem = (long)Math.Ceiling(leftTime / 60000f * CConstCfg.Instance.BuildingLevelupDiamondPerMinute);
                if (gem > 0)
                {
                    ret = this.GetMeta<ResMeta>().IsResEnough(ResID.GEM, gem, true);
                    if (!UIHelper.CheckErrorCode(ret, true))
                        return ret;
                }
            }
            else
            {
                if (leftTime > 0)
                {
                    ret = ErrCode.ErrCodeBuildingUpgradeProgressNotEnough;
                    UIHelper.PopErrCodeTips(ret);
                    return ret;
                }
            }

            SendGameMsg(new FinishUpgradeBuildingReq { buildingID = buildingID, useGem = useGem});
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Used by all level-finish replies. The tavern is skipped because its level is driven by
        /// OnPlayerLevelChanged.
        /// </summary>
        private void DoFinishUpgradeBuildingIgnoreTravel(int buildingID, int newLevel)
        {
            if (buildingID == BuildingConst.ID_TAVERN)
                return;
            DoFinishUpgradeBuildingLevel(buildingID, newLevel);
        }
        
        /// <summary>
        /// A tavern star change is also passed to MichelinMeta before the star level is stored. The
        /// shared finish step then reports the Star upgrade type.
        /// </summary>
        private void DoFinishUpgradeBuildingStar(int buildingID, int newStarLevel)
        {
            if (buildingID == BuildingConst.ID_TAVERN)
                this.GetMeta<MichelinMeta>().UpdateStarLevel(newStarLevel);
            Data.SetBuildingStarLevel(buildingID,newStarLevel);
            DoFinishUpgradeBuilding(buildingID, BuildingConst.BuildingUpgradeType.Star);
        }
        
        private void DoFinishUpgradeBuildingLevel(int buildingID, int newLevel)
        {
            Data.SetBuildingLevel(buildingID, newLevel);
            DoFinishUpgradeBuilding(buildingID);
        }
        
        /// <summary>
        /// The upgrade record is removed before CheckNotification runs, so the building's
        /// notification is cancelled and not rescheduled. Its help-flag is then cleared, and finish
        /// and red-point events follow.
        /// </summary>
        private void DoFinishUpgradeBuilding(int buildingID, BuildingConst.BuildingUpgradeType upgradeType = BuildingConst.BuildingUpgradeType.Level)
        {
            Data.RemoveUpgradingInfo(buildingID);
            CheckNotification(buildingID);
            RemoveFlag(GetUnionHelpBuildingUpgradeFlag(buildingID));
            EventMgr.I.FireEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, buildingID, upgradeType);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.Building);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.ToDoList);
            EventMgr.I.FireEvent<RedPointType>(TEventType.RefreshRedPoint, RedPointType.SoldierEquip);
        }

        /// <summary>
        /// Builds the per-building flag name that is removed when an upgrade finishes.
        /// </summary>
        public string GetUnionHelpBuildingUpgradeFlag(int buildingID)
        {
            return "BTN_UNION_HELP_BUILDING_UPGRADE_" + buildingID;
        }

        /// <summary>
        /// Applied only while the building is upgrading and only when the notice targets the level
        /// right after the current one. Other notices are dropped.
        /// </summary>
        private void OnBuildingSpeedUpTimeChanged(int buildingID, int toLevel, long speedUpTime)
        {
            if (!IsBuildingUpgrading(buildingID))
                return;
            if (toLevel != GetBuildingLevel(buildingID) + 1)
                return;
            // The new speed-up shortens the effective end, so the red-point timers and the
            // notification are recalculated after it.
            Data.GetBuildingUpgradeInfo(buildingID).speedUpTime = speedUpTime;
            CheckUpgradeBuildings();
            CheckNotification(buildingID);
            EventMgr.I.FireEvent<int>(TEventType.BuildingSpeedUpTimeChanged, buildingID);
        }

        /// <summary>
        /// 根据服务器同步数据重置积分
        /// </summary>
        /// <param name="buildingID"></param>
        private void ClearBuildingScore(int buildingID)
        {
            // Called when the server confirms an upgrade start, resetting the score to 0. The
            // stage check can then fire a change event if the old score had reached a discount
            // tier.
            var oldScore = Data.GetBuildingScore(buildingID);
            var score = 0;
            Data.SetBuildingScore(buildingID, score);
            DoCheckDiscountStageChanged(buildingID, oldScore, score);
        }
        
        /// <summary>
        /// 增加积分
        /// </summary>
        /// <param name="buildingID"></param>
        /// <param name="score"></param>
        public void AddBuildingScore(int buildingID, int score)
        {
            // Score is not kept for locked or max-level buildings. While upgrading, the next
            // level's discount config applies, and a missing discount config drops the score.
            if (!IsBuildingUnlocked(buildingID))
                return;
            if (IsBuildingLevelMax(buildingID))
                return;
            var curBuildingCfg = IsBuildingUpgrading(buildingID) ? GetBuildingNextLevelCfg(buildingID) : GetBuildingCfg(buildingID);
            var discountCfg = CBuildingDiscount.I(curBuildingCfg.Discount);
            if (discountCfg == null)
                return;
            var maxScore = discountCfg.RequireScore3;
            var oldScore = Data.GetBuildingScore(buildingID);
            // The score is capped at the top tier's RequireScore3. Example: cap 300, old 280, +50
            // stores 300.
            var finalScore = Math.Min(oldScore + score, maxScore);
            Data.SetBuildingScore(buildingID, finalScore);
            // The change tip is shown only for configs whose Type is 2. The shown change is the
            // capped difference, 20 in the example above.
            if (curBuildingCfg.Type == 2)
            {
                var change = finalScore - oldScore;
                UIHelper.PopChangeTips(ChangeTipType.Building, finalScore, maxScore,  change, buildingID);
            }
            DoCheckDiscountStageChanged(buildingID, oldScore, finalScore);
        }

        /// <summary>
        /// Finds the discount percent reached by each score and fires an event with (building, new
        /// percent, old percent) only when the two differ.
        /// </summary>
        private void DoCheckDiscountStageChanged(int buildingID, int curScore, int newScore)
        {
            var discountCfg = CBuildingDiscount.I((IsBuildingUpgrading(buildingID) ? GetBuildingNextLevelCfg(buildingID) : GetBuildingCfg(buildingID)).Discount);
            if (discountCfg == null)
                return;
            using var _ = GameCommon.Pool.ListPool<int>.Get(out var discountList);
            discountList.Add(discountCfg.Discount1);
            discountList.Add(discountCfg.Discount2);
            discountList.Add(discountCfg.Discount3);
            using var __ = GameCommon.Pool.ListPool<int>.Get(out var scoreList);
            scoreList.Add(discountCfg.RequireScore1);
            scoreList.Add(discountCfg.RequireScore2);
            scoreList.Add(discountCfg.RequireScore3);
            // 100 is the no-discount percent used when no tier is reached.
            var curDiscount = 100;
            var newDiscount = 100;
            // The tiers are scanned in order and the last one met wins. Example: scores
            // 100/200/300 with discounts 90/80/70, old 150 gives 90 and new 250 gives 80, so the
            // event fires with (id, 80, 90).
            for (var i = 0; i < scoreList.Count; i++)
            {
                if (curScore >= scoreList[i])
                    curDiscount = discountList[i];
                if (newScore >= scoreList[i])
                    newDiscount = discountList[i];
            }

            if (curDiscount != newDiscount)
                EventMgr.I.FireEvent<int, int, int>(TEventType.BuildingDiscountStageChanged, buildingID, newDiscount, curDiscount);
        }

        /// <summary>
        /// 获取建筑积分
        /// </summary>
        /// <param name="buildingID"></param>
        public int GetBuildingScore(int buildingID)
        {
            return Data.GetBuildingScore(buildingID);
        }

        /// <summary>
        /// 根据积分获取升级金币花费
        /// </summary>
        /// <param name="buildingID"></param>
        /// <param name="upgradeType"></param>
        /// <returns></returns>
        public long GetBuildingUpgradeGoldCost(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            // A max-level building costs 0 for a level upgrade, which also keeps the next-level
            // lookup from running.
            if (upgradeType == BuildingConst.BuildingUpgradeType.Level && IsBuildingLevelMax(buildingID))
                return 0;
            var discount = 100;
            var multiples = 1;
            long goldCost = 0;
            if (upgradeType == BuildingConst.BuildingUpgradeType.Level)
            {
                var curCfg = GetBuildingCfg(buildingID);
                goldCost = GetBuildingNextLevelCfg(buildingID).GoldCost;
                var score = GetBuildingScore(buildingID);
                var discountCfg = CBuildingDiscount.I(curCfg.Discount);
                if (discountCfg != null)
                {
                    // Tiers are checked from the highest down, so the highest tier reached sets
                    // the percent. The discount config comes from the current row here, while
                    // AddBuildingScore uses the next row during an upgrade.
                    if (score >= discountCfg.RequireScore3)
                        discount = discountCfg.Discount3;
                    else if (score >= discountCfg.RequireScore2)
                        discount = discountCfg.Discount2;
                    else if (score >= discountCfg.RequireScore1)
                        discount = discountCfg.Discount1;
                }
                
                //计算酒馆
                if (buildingID == BuildingConst.ID_TAVERN)
                {
                    // From the break level upward, the tavern cost is multiplied by (level + 1 -
                    // limit) raised to TavernBreakPowerSeries, times TavernBreakPerLvMultiples.
                    // Example: level 22, limit 20, power 2, factor 3 gives 3² × 3 = 27.
                    var level = GetBuildingLevel(BuildingConst.ID_TAVERN);
                    var limitLevel = this.GetMeta<WorldTrendMeta>().PlayerLvLimit;
                    if (level >= limitLevel)
                        multiples = (int)Math.Pow(level + 1 - limitLevel, CConstCfg.Instance.TavernBreakPowerSeries) * CConstCfg.Instance.TavernBreakPerLvMultiples;
                }
            } else if (upgradeType == BuildingConst.BuildingUpgradeType.Star)
            {
                goldCost =GetBuildingNextStarCfg(buildingID).GoldCost;
            }
            
            // The calculation uses integer arithmetic, and the division by 100 comes last and
            // truncates. Example: 999 gold at 85 percent is 84915 / 100 = 849.
            return goldCost * multiples * discount / 100;
        }

        /// <summary>
        /// Returns the tavern's extra item id and the count needed for its next level upgrade.
        /// </summary>
        public (int, long) GetTavernBreakSpecialItemCost()
        {
            var curLevel = GetBuildingLevel(BuildingConst.ID_TAVERN);
            var limitLevel = this.GetMeta<WorldTrendMeta>().PlayerLvLimit;
            var itemId = CConstCfg.Instance.TavernBreakExtraItemID;
            // Below the player-level limit, no extra item is needed, but the item id is still
            // returned.
            if (curLevel < limitLevel)
            {
                return (itemId, 0);
            }
            // This reduces to base + (level - limit) × per-level. Example: base 5, per-level 2,
            // level 22, limit 20 gives 5 + 2 × 2 = 9. At the limit itself, only the base count is
            // needed.
            var cnt = CConstCfg.Instance.TavernBreakExtraItemBaseCount + ((curLevel + 1) - limitLevel - 1) * CConstCfg.Instance.TavernBreakExtraItemPerLvMultiples;
            return (itemId, cnt);
        }
        
        /// <summary>
        /// 是否能满份充积分到顶
        /// </summary>
        /// <param name="buildingID"></param>
        public bool CheckCanMaxDiscountUpgradeBuilding(int buildingID)
        {
            // Returns true only if a level upgrade is currently allowed and the score has reached
            // the top tier, so the next upgrade gets the best discount.
            if (!IsBuildingGoldUpgradable(buildingID, BuildingConst.BuildingUpgradeType.Level))
                return false;
            var curCfg = GetBuildingCfg(buildingID);
            var discountCfg = CBuildingDiscount.I(curCfg.Discount);
            if (discountCfg == null)
                return false;
            return GetBuildingScore(buildingID) >= discountCfg.RequireScore3;
        }

        /// <summary>
        /// 获取保护金币上限
        /// </summary>
        /// <returns></returns>
        public long GetProtectGoldCap()
        {
            // A locked vault gives no protection. Otherwise the config cap for its level is added
            // to the player's numeric protection bonus.
            if (!IsBuildingUnlocked(BuildingConst.ID_VAULT))
                return 0;
            return GetBuildingCfg(BuildingConst.ID_VAULT).ProtectCoinCap + this.GetMeta<NumericMeta>().NumericData.CoinProtectCapacity;
        }

        /// <summary>
        /// The hero and ship level caps are read from the tavern's current-level row. A locked
        /// tavern uses its level-1 row.
        /// </summary>
        public int GetCurHeroLvLimit()
        {
            return GetBuildingCfg(BuildingConst.ID_TAVERN).HeroLvLimit;
        }
        
        public int GetCurShipLVLimit()
        {
            return GetBuildingCfg(BuildingConst.ID_TAVERN).ShipLvLimit;
        }
        
        /// <summary>
        /// Reads the hero cap from the tavern row at its configured maximum level.
        /// </summary>
        public int GetMaxHeroLvLimit()
        {
            var maxLevel = CBuilding.Instance.MaxLevels.GetValueOrDefault(BuildingConst.ID_TAVERN, 0);
            return GetBuildingCfgWithLevel(BuildingConst.ID_TAVERN, maxLevel).HeroLvLimit;
        }
        
        /// <summary>
        /// Returns the first tavern level whose hero cap reaches the wanted level. If none does,
        /// the maximum level is returned. Example: caps 10/20/30 at levels 1-3, wanting 15 gives 2,
        /// and wanting 40 gives 3.
        /// </summary>
        public int GetNeededTavernLevelForHeroLvLimit(int expectHeroLv)
        {
            var maxLevel = CBuilding.Instance.MaxLevels.GetValueOrDefault(BuildingConst.ID_TAVERN, 0);
            for (int i = 1; i <= maxLevel; i++)
            {
                if (GetBuildingCfgWithLevel(BuildingConst.ID_TAVERN, i).HeroLvLimit >= expectHeroLv)
                    return i;
            }
            return maxLevel;
        }

        /// <summary>
        /// Buildings with no gift entry return 0.
        /// </summary>
        public long GetBuildingHeroGift(int buildingId)
        {
            return BuildingHeroGift.GetValueOrDefault(buildingId);
        }

        public long GetBuildingPackGift(int buildingId)
        {
            return BuildingPackGift.GetValueOrDefault(buildingId);
        }

        /// <summary>
        /// 获取推荐的升级建筑
        /// </summary>
        public (int, BuildingConst.BuildingUpgradeType) GetRecommendUpgradeBuildingID()
        {
            //拿到所有等级、升星列表
            var buildingList = new List<Building>();
            var buildingAllowTypes = new Dictionary<int, BuildingConst.BuildingUpgradeType>();
            foreach (var building in Data.buildings.Values)
            {
                var (retCode, upgradeType) = IsBuildingGoldUpgradable(building.id);
                if (retCode)
                {
                    buildingList.Add(building);
                    buildingAllowTypes[building.id] = upgradeType;
                }
            }
            // Orders the candidates by config Priority from high to low, then by current level
            // from low to high, then by id, so the first entry is the recommendation.
            buildingList.Sort((a, b) =>
            {
                var aCfg = GetBuildingCfg(a.id);
                var bCfg = GetBuildingCfg(b.id);
                if (aCfg.Priority != bCfg.Priority)
                    return bCfg.Priority - aCfg.Priority;
                if (a.level != b.level)
                    return a.level - b.level;
                return a.id - b.id;
            });
            //客户端优化，如果没有可以升级的主城，则默认酒馆
            var recommendID = buildingList.Count > 0 ? buildingList[0].id : BuildingConst.ID_TAVERN;
            // When nothing can be upgraded, the tavern is returned with type None, since it has no
            // entry in buildingAllowTypes.
            return (recommendID, buildingAllowTypes.GetValueOrDefault(recommendID, BuildingConst.BuildingUpgradeType.None));
        }
        
        /// <summary>
        /// Maps each building id to its scheduled local notification id, so each building has at
        /// most one pending notification.
        /// </summary>
        private readonly Dictionary<int, int> mNotificationIDs = new();
        private void CheckNotification(int buildingID)
        {
            // Any earlier notification is cancelled first, so calling this after a finish or a
            // time change never leaves a stale one behind.
            if (mNotificationIDs.Remove(buildingID, out int notificationID))
            {
                Singleton<TgsHelper>.Instance.CancelNotification(notificationID);
            }
            // A new notification is scheduled only while the building is upgrading and some time
            // remains. It fires at the current time plus the remaining time.
            if (!IsBuildingUpgrading(buildingID))
                return;
            var leftTime = GetBuildingUpgradeLeftTime(buildingID);
            if (leftTime <= 0)
                return;
            mNotificationIDs[buildingID] = Singleton<TgsHelper>.Instance.ScheduleNotification(300104, GameTime.Time + leftTime);
        }

        /// <summary>
        /// Gift updates from the server are stored in Data and then announced with the building id
        /// and the gift id.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateBuildingPackGiftNtf(UpdateBuildingPackGiftNtf ntf)
        {
            Data.UpdateBuildingPackGift(ntf.buildingId, ntf.giftId);
            EventMgr.I.FireEvent<int, long>(TEventType.UpdateBuildingPackGift, ntf.buildingId, ntf.giftId);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateBuildingHeroGiftNtf(UpdateBuildingHeroGiftNtf ntf)
        {
            Data.UpdateBuildingHeroGift(ntf.buildingId, ntf.giftId);
            EventMgr.I.FireEvent<int, long>(TEventType.UpdateBuildingHeroGift, ntf.buildingId, ntf.giftId);
        }
        
        /// <summary>
        /// A failed ack changes nothing. Local checks already showed their errors before the
        /// request was sent.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnlockBuildingAck(UnlockBuildingAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            DoUnlockBuilding(ack.buildingID);
        }
        
        /// <summary>
        /// A successful start always clears the building's score first. This happens before any
        /// upgrade record exists, so the stage check inside ClearBuildingScore reads the current
        /// level's discount config.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnStartUpgradeBuildingAck(StartUpgradeBuildingAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            ClearBuildingScore(ack.buildingID);
            // A gem start finishes at once: raw type 2 takes the level path (skipped for the
            // tavern) and 1 takes the star path. A normal start only records the timer and queue
            // slot.
            if (ack.useGem)
            {
                if (ack.upgradeType == 2)
                    DoFinishUpgradeBuildingIgnoreTravel(ack.buildingID, ack.newLevel);
                else if (ack.upgradeType == 1)
                    DoFinishUpgradeBuildingStar(ack.buildingID, ack.newBuildingStarLevel);
            }
            else
            {
                DoStartUpgradeBuilding(ack.buildingID, ack.startUpgradeTime, ack.endUpgradeTime, ack.queueIdx, (BuildingConst.BuildingUpgradeType)ack.upgradeType);
            }
        }
        
        /// <summary>
        /// The ack and the notification below share the same rule: raw type 2 finishes a level and
        /// 1 finishes a star. Any other value is ignored.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnFinishUpgradeBuildingAck(FinishUpgradeBuildingAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            if (ack.upgradeType == 2)
                DoFinishUpgradeBuildingIgnoreTravel(ack.buildingID, ack.newLevel);
            else if (ack.upgradeType == 1)
                DoFinishUpgradeBuildingStar(ack.buildingID, ack.newBuildingStarLevel);
        }

        /// <summary>
        /// Finishes reported by the server without a finish request from this client are applied in
        /// the same way as the ack.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnFinishUpgradeBuildingNtf(FinishUpgradeBuildingNtf ntf)
        {
            if (ntf.upgradeType == 2)
                DoFinishUpgradeBuildingIgnoreTravel(ntf.buildingID, ntf.newLevel);
            else if (ntf.upgradeType == 1)
                DoFinishUpgradeBuildingStar(ntf.buildingID, ntf.newBuildingStarLevel);
        }

        /// <summary>
        /// Passes the server's speed-up change to OnBuildingSpeedUpTimeChanged, which applies it
        /// only if it matches the current upgrade target.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnBuildingSpeedUpTimeChangedNtf(BuildingSpeedUpTimeChangedNtf ntf)
        {
            OnBuildingSpeedUpTimeChanged(ntf.buildingID, ntf.toLevel, ntf.speedUpTime);
        }

        /// <summary>
        /// A full level sync. Each listed building is unlocked first if needed, so the unlock
        /// events fire, and its level is then set through the same path as a finish. The tavern is
        /// unlocked here, but its level is not changed.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateBuildingDataNtf(UpdateBuildingDataNtf ntf)
        {
            foreach (var (buildingID, level) in ntf.levels)
            {
                if (!IsBuildingUnlocked(buildingID))
                    DoUnlockBuilding(buildingID);
                DoFinishUpgradeBuildingIgnoreTravel(buildingID, level);
            }
        }
    }
}
