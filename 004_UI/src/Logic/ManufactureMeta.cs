/*
 * Client-side manufacturing state for one player: owned blueprints, crafting orders and the
 * crafting and order slot counts. Public request methods check things locally first, in a fixed
 * order: blueprint state, building levels, materials, queue space, storage and resource costs.
 * Only then do they send a request, and the matching ack handler applies the server's result.
 * Between a request and its ack, materials and storage are held back through the Occupy fields so
 * that a second request cannot count them again. DealOrderInfo replays order progress from
 * LastCalculateTime up to now and is called before order states are read. CalAllOrderLeftTime
 * projects when every order will be done, and that time drives a single local notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using GameEvent;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using Utils;

namespace Logic
{
    /// <summary>
    /// Player meta backed by ManufactureData. Orders and blueprints live in Data; the fields below
    /// hold only client bookkeeping: new-blueprint markers, first-acquire times, the notification
    /// handle, the daily collect flag and reservations waiting for server acks.
    /// </summary>
    [Name("manufacture")]
    public sealed class ManufactureMeta : PlayerMetaBase<ManufactureData>
    {
        /// <summary>
        /// Config IDs from AcquireBlueprintNtf that the player has not yet looked at. Each
        /// notification appends, so an ID can appear more than once. MarkNewBlueprintOld removes
        /// entries by class and type, and the count feeds the blueprint red point.
        /// </summary>
        public List<int> NewBlueprints { get; } = new List<int>();
        /// <summary>
        /// Game time when each blueprint was first received. An entry is written only when Data had
        /// no record of that blueprint at the time of the notification.
        /// </summary>
        public Dictionary<int, long> AcquireBlueprintTime = new Dictionary<int, long>();
        /// <summary>
        /// Handle of the scheduled completion notification. Zero means nothing is scheduled;
        /// Order_CancelNotification resets it to zero after cancelling.
        /// </summary>
        private int mNotificationID;

        /// <summary>
        /// True while the date saved under DAY_SHOW_COLLECT_KEY is earlier than today's UTC date.
        /// DoFinishItem shows the collect window only while it is true.
        /// </summary>
        private bool mDayShowCollect;

        private const string DAY_SHOW_COLLECT_KEY = "DayShowCollect";

        #region Occupy

        /// <summary>
        /// Material amounts, keyed by the item ID built from config ID and quality, that AddOrder
        /// requests have reserved while their acks are pending. CheckMakeMaterialsByBpCfg adds
        /// these to each requirement, so a second order sent before the first ack sees those
        /// materials as already used.
        /// </summary>
        private Dictionary<long, long> mOccupyMaterials = new Dictionary<long, long>();
        /// <summary>
        /// Number of finished orders whose collect request is still waiting for its ack.
        /// GetFinishOrder adds it to the storage space it asks for.
        /// </summary>
        private int mOccupyCapacity;
        /// <summary>
        /// Tasks taken out of Data while their collect request is in flight. They are kept here so
        /// a failed ack can put them back.
        /// </summary>
        private Dictionary<long, ManufactureTaskData> mOccupyTasks = new Dictionary<long, ManufactureTaskData>();
        /// <summary>
        /// Gates the extra logging of the reservation steps.
        /// </summary>
        private bool mOccupyDebugLog;

        #endregion

        public override void OnInit()
        {
            base.OnInit();
            // Lets the data object set up its own structures once base initialisation has run.
            Data.OnInit();
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            // Drops any reservation state before the daily flag is computed, so pending counts
            // start from zero.
            InitOccupy();
            var now = GameTime.Time;
            RefreshDayShowCollect(now);
        }

        public override void OnDestroy()
        {
            // Unregisters this meta's event handlers so they stop receiving events once it is
            // destroyed.
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public override void OnDayUpdate(long now)
        {
            // Recomputes the daily collect flag at each day rollover, so the collect window can
            // show again on the new day.
            RefreshDayShowCollect(now);
        }

        #region Public

        public int UnlockSlotCount => Data.unlockSlotCount;

        /// <summary>
        /// 今日是否尚未显示过收集信息
        /// </summary>
        public bool DayShowCollect => mDayShowCollect;

        /// <summary>
        /// 是否解锁原物料
        /// </summary>
        /// <param name="materialID"></param>
        /// <returns></returns>
        public bool IsUnlockMaterial(int materialID)
        {
            return Data.IsUnlockMaterial(materialID);
        }

        /// <summary>
        /// Finds the config of the next manufacture slot the player could unlock. It scans slot
        /// numbers from SlotCount + 1 up to the configured maximum and returns the first one that
        /// has a config ID. Example: SlotCount 2, maxSlot 5, lookup holding 4 and 5 gives slot 4's
        /// config. It returns null when the player is at the maximum or either lookup is missing.
        /// </summary>
        public CSlotsCfg GetCanUnlockSlotsConfig()
        {
            if (!CSlots.Instance.MaxUnlockData.TryGetValue((int)SlotsConst.SlotType.Manufacture, out int maxSlot))
            {
                return null;
            }

            if (!CSlots.Instance.SlotIDLookup.TryGetValue((int)SlotsConst.SlotType.Manufacture, out var slotsIDLookup))
            {
                return null;
            }

            for (int i = Data.SlotCount + 1; i <= maxSlot; ++i)
            {
                if (slotsIDLookup.Vals.TryGetValue(i, out int csCfgID))
                {
                    return CSlots.I(csCfgID);
                }
            }
            
            return null;
        }

        public ErrorCode CheckCanMakeItem(int blueprintCfgID, bool checkBuildingLevel = true, bool checkMaterials = true)
        {
            // Checks run in a fixed order and the first failure is returned: blueprint owned, then
            // blueprint unlocked, then building levels, then materials. Queue space is not checked
            // here; AddOrder checks it.
            BlueprintData blueprintData = Data.GetBlueprintData(blueprintCfgID);
            if (blueprintData == null)
            {
                return ErrCode.ErrCodeManufatureUnacquiredBP;
            }

            //未解锁蓝图
            if (blueprintData.bpState == BlueprintState.Unacquired || blueprintData.bpState == BlueprintState.Acquired)
            {
                return ErrCode.ErrCodeManufatureLockedBP;
            }

            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            if (checkBuildingLevel)
            {
                //建筑等级不足
                ErrorCode buildingLevelRet = CheckMakeBuildingLevelByBpCfg(blueprintCfg);
                // ErrorCode is tested as a bool here. A false value means the check failed, and
                // that code is passed back to the caller.
                if (!buildingLevelRet)
                {
                    return buildingLevelRet;
                }
            }

            if (checkMaterials)
            {
                //原物料不足
                ErrorCode materialsRet = CheckMakeMaterialsByBpCfg(blueprintCfg);
                if (!materialsRet)
                {
                    return materialsRet;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Runs the same checks as CheckCanMakeItem plus a config check and a queue check. When the
        /// caller supplies lackMaterials and tipsMaterials, the material check fills them for the
        /// UI. On success it reserves locally and sends the request; the real result arrives in
        /// OnAddOrderAck.
        /// </summary>
        public ErrorCode AddOrder(int bpCfgID, bool isGuide = false, ItemQualityType quality = ItemQualityType.White,
            Dictionary<int, (int, int, int)> lackMaterials = null, List<long> tipsMaterials = null)
        {
            //检查成品是否已被获取
            BlueprintData blueprintData = Data.GetBlueprintData(bpCfgID);
            if (blueprintData == null)
            {
                return ErrCode.ErrCodeManufatureUnacquiredBP;
            }

            //未解锁蓝图
            if (blueprintData.bpState == BlueprintState.Unacquired || blueprintData.bpState == BlueprintState.Acquired)
            {
                return ErrCode.ErrCodeManufatureLockedBP;
            }

            var blueprintCfg = CBlueprints.I(bpCfgID);
            if (blueprintCfg == null)
            {
                return ErrCode.ErrCodeManufatureBPIDError;
            }

            //建筑等级不足
            ErrorCode buildingLevelRet = CheckMakeBuildingLevelByBpCfg(blueprintCfg);
            if (buildingLevelRet != ErrCodeCommon.ErrCodeSuccess)
            {
                // Every building-level failure is reported as the single shortage code, whatever
                // the check returned.
                return ErrCode.ErrCodeManufatureBuildingLevelShortage;
            }

            //原物料不足
            ErrorCode materialsRet = CheckMakeMaterialsByBpCfg(blueprintCfg, lackMaterials, tipsMaterials);
            if (materialsRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return materialsRet;
            }

            //队列空位不足
            if (IsQueueFull())
            {
                return ErrCode.ErrCodeManufatureQueueFull;
            }

            // The order ID is generated on the client so the local placeholder task and the
            // server's ack share one key. RecoverOccupyAddOrder and TryAddOrSet both depend on
            // this.
            long orderID = Singleton<IdGenerater>.Instance.GenerateId();
            // Reserving before the request is sent makes the task show up at once and blocks its
            // materials from other orders until the ack arrives.
            OccupyAddOrder(orderID, bpCfgID);
            AddOrderReq req = new AddOrderReq
            {
                orderID = orderID,
                cfgID = bpCfgID,
                isGuide = isGuide,
                quality = quality,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CancelOrder(long orderID)
        {
            // Brings order states up to the current time first, so an order that has started in
            // the meantime is refused as Making.
            DealOrderInfo();
            ManufactureTaskData manufactureTaskData = Data.GetOrderData(orderID);
            if (manufactureTaskData == null)
            {
                return ErrCode.ErrCodeManufatureNotFindMfTask;
            }

            if (manufactureTaskData.orderState == OrderState.Making)
            {
                return ErrCode.ErrCodeManufatureOrderMaking;
            }

            if (manufactureTaskData.orderState == OrderState.Finish)
            {
                return ErrCode.ErrCodeManufatureFinished;
            }
            // Only Waiting orders reach this point. The local task is removed only when
            // OnCancelOrderAck reports success.
            CancelOrderReq req = new CancelOrderReq
            {
                orderID = orderID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode GetFinishOrder(long orderID, bool isGuide = false, ItemQualityType quality = ItemQualityType.White)
        {
            DealOrderInfo();
            var manufactureTaskData = Data.GetOrderData(orderID);
            if (manufactureTaskData == null)
            {
                D.I?.ErrorFormat("Can not find OrderData by ID {0}", orderID);
                return ErrCode.ErrCodeManufatureNotFindMfTask;
            }
            // Collecting requires the Finish state, as of the DealOrderInfo call just above.
            if (manufactureTaskData.orderState != OrderState.Finish)
            {
                return ErrCode.ErrCodeManufatureUnfinished;
            }
            
            //存储空间不足
            int cost = manufactureTaskData.isDouble ? 2 : 1;
            int totalCost = mOccupyCapacity > 0 ? mOccupyCapacity + cost : cost;
            var retCode = this.GetMeta<StorageMeta>().CheckStorageContainEnough(manufactureTaskData.cfgID, totalCost, false);
            if (retCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return retCode;
            }

            GetFinishOrderReq req = new GetFinishOrderReq
            {
                orderID = orderID,
                isGuide = isGuide,
                quality = quality
            };
            // Moves the task out of Data into mOccupyTasks right away, so it leaves the list
            // before the ack arrives. If the ack fails, the task is put back.
            OccupyGetFinishOrder(orderID);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Asks the server to double the output of an order, and can finish it early by paying gems
        /// or energy. isCheckDouble marks a request already in flight; while it is set, the method
        /// returns success without sending anything.
        /// </summary>
        public ErrorCode SelectDoubleItem(long orderID, bool isSpeedup = false, SpeedupMFType speedupType = SpeedupMFType.Energy)
        {
            DealOrderInfo();
            var manufactureTaskData = Data.GetOrderData(orderID);
            if (manufactureTaskData == null)
            {
                D.I?.ErrorFormat("Can not find ManufactureTaskData by ID {0}", orderID);
                return ErrCode.ErrCodeManufatureNotFindMfTask;
            }

            if (manufactureTaskData.isCheckDouble)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            if (isSpeedup)
            {
                //加速完成
                long remainTime = manufactureTaskData.finishTime - GameTime.Time;
                ErrorCode retCode;
                if (speedupType == alteria.SpeedupMFType.Gem)
                {
                    retCode = this.GetMeta<ResMeta>().IsResEnough((int)ResourceType.Gem, M.CalGemCraft(remainTime), true);
                    if (!retCode)
                    {
                        return retCode;
                    }
                }
                else
                {
                    retCode = this.GetMeta<ResMeta>().IsResEnough((int)ResourceType.Energy, CalEnergySpeedup(manufactureTaskData.cfgID, remainTime), true);
                    if (!retCode)
                    {
                        return retCode;
                    }
                }
            }
            else
            {
                //非完成状态
                if (manufactureTaskData.orderState != OrderState.Finish)
                {
                    return ErrCode.ErrCodeManufatureUnfinished;
                }
            }

            if (manufactureTaskData.isDouble)
            {
                //翻倍成功
                return ErrCode.ErrCodeManufatureDoubleItemError;
            }

            // Set before sending, so repeated calls return early until OnSelectDoubleItemAck
            // clears the flag.
            manufactureTaskData.isCheckDouble = true;
            
            SelectDoubleItemReq req = new SelectDoubleItemReq
            {
                orderID = orderID,
                isSpeedup = isSpeedup,
                speedupMFType = speedupType
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 是否解锁蓝图
        /// </summary>
        /// <param name="blueprintCfgID"></param>
        /// <returns></returns>
        public bool IsUnlockBlueprint(int blueprintCfgID)
        {
            // A missing blueprint counts as not unlocked. Only Unlocked and Skillful states count
            // as unlocked.
            BlueprintData blueprintData = Data.GetBlueprintData(blueprintCfgID);
            if (blueprintData == null)
            {
                return false;
            }

            return blueprintData.bpState == BlueprintState.Unlocked ||
                   blueprintData.bpState == BlueprintState.Skillful;
        }

        /// <summary>
        /// 检查材料是否满足
        /// </summary>
        /// <param name="blueprintCfgID"></param>
        /// <returns></returns>
        public ErrorCode CheckMakeMaterials(int blueprintCfgID)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            return CheckMakeMaterialsByBpCfg(blueprintCfg);
        }

        /// <summary>
        /// 检查建筑等级是否满足
        /// </summary>
        /// <param name="blueprintCfgID"></param>
        /// <param name="lackBuildingLevels">构建不足建筑ID，建筑等级</param>
        /// <returns></returns>
        public ErrorCode CheckMakeBuildingLevel(int blueprintCfgID,
            Dictionary<int, int> lackBuildingLevels = null)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            return CheckMakeBuildingLevelByBpCfg(blueprintCfg, lackBuildingLevels);
        }

        /// <summary>
        /// 获取蓝图工坊增值加成记录里程碑得到的加成<br/>
        /// return 大于0的倍率(1 = 100%增值)
        /// </summary>
        /// <param name="blueprintCfgID"></param>
        /// <returns></returns>
        public float GetMilestonePriceUp(int blueprintCfgID)
        {
            MilestoneData msData = this.GetMeta<ManufactureMeta>().GetMilestoneData(blueprintCfgID);
            float priceUp = 1f;
            foreach (int appreciation in msData.lisAppreciation)
            {
                priceUp *= (0.01f * (100 + appreciation));
            }

            return priceUp;
        }

        /// <summary>
        /// 获取蓝图加成属性
        /// </summary>
        /// <param name="blueprintCfgID"></param>
        /// <returns></returns>
        public MilestoneData GetMilestoneData(int blueprintCfgID)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            var blueprintData = Data.GetBlueprintData(blueprintCfg.ID);
            int totalCount = blueprintData?.totalCount ?? 0;
            var msData = new MilestoneData();
            foreach (var craftingUpData in blueprintCfg.CraftingUpDatas.Values)
            {
                if (totalCount >= craftingUpData.Need)
                {
                    var type = (ManufatureConst.CraftingUpgradeType)craftingUpData.Type;
                    switch (type)
                    {
                        case ManufatureConst.CraftingUpgradeType.Appreciation:
                            // Appreciations are kept as a list rather than a sum, because
                            // GetMilestonePriceUp compounds them.
                            msData.lisAppreciation.Add(craftingUpData.Rwd.First());
                            break;
                        case ManufatureConst.CraftingUpgradeType.TimeReduction:
                            msData.speedUpPct += craftingUpData.Rwd.First();
                            break;
                        case ManufatureConst.CraftingUpgradeType.SourceReduction:
                            // For source and component reductions, Rwd[0] is the material ID and
                            // Rwd[1] is the amount. Several milestones for the same material add
                            // together.
                            if (msData.sourceReduction.ContainsKey(craftingUpData.Rwd[0]))
                            {
                                msData.sourceReduction[craftingUpData.Rwd[0]] += craftingUpData.Rwd[1];
                            }
                            else
                            {
                                msData.sourceReduction[craftingUpData.Rwd[0]] = craftingUpData.Rwd[1];
                            }

                            break;
                        case ManufatureConst.CraftingUpgradeType.ComponentReduction:
                            if (msData.comReduction.ContainsKey(craftingUpData.Rwd[0]))
                            {
                                msData.comReduction[craftingUpData.Rwd[0]] += craftingUpData.Rwd[1];
                            }
                            else
                            {
                                msData.comReduction[craftingUpData.Rwd[0]] = craftingUpData.Rwd[1];
                            }

                            break;
                        case ManufatureConst.CraftingUpgradeType.QualityIncrease:
                            msData.lisQuality.Add(craftingUpData.Rwd.First());
                            break;
                    }
                }
            }

            return msData;
        }

        /// <summary>
        /// Divides the config crafting time by the speed factor from GetSpeedUp. Example:
        /// CraftingTime 600 and a factor of 1.5 give 400.
        /// </summary>
        public float GetMakeTime(int blueprintCfgID)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            float speedUp = GetSpeedUp(blueprintCfgID);
            return (blueprintCfg.CraftingTime / speedUp);
        }

        public BlueprintData GetBlueprintByID(int bpID)
        {
            return Data.GetBlueprintData(bpID);
        }

        /// <summary>
        /// Appends every stored blueprint, whatever its state. The caller owns the list, and it is
        /// not cleared first.
        /// </summary>
        public void GetAllHaveBlueprint(List<BlueprintData> list)
        {
            list.AddRange(Data.blueprintDatas.Values);
        }

        public IReadOnlyList<BlueprintData> GetAllUnlockedBlueprint()
        {
            return Data.GetAllUnlockedBlueprint();
        }

        /// <summary>
        /// Keeps the unlocked blueprints whose config lists the building among its required
        /// buildings (the BuildingLevels keys).
        /// </summary>
        public List<BlueprintData> GetAllUnlockedBlueprintByBuildingID(int buildingID)
        {
            List<BlueprintData> lis = new List<BlueprintData>();
            var all = Data.GetAllUnlockedBlueprint();
            foreach (var bd in all)
            {
                CBlueprintsCfg bpCfg = CBlueprints.I(bd.cfgID);
                if (bpCfg != null && bpCfg.BuildingLevels.ContainsKey(buildingID))
                {
                    lis.Add(bd);
                }
            }

            return lis;
        }

        /// <summary>
        /// Decides by craft count, not by bpState. It returns true when totalCount has reached the
        /// Need of the crafting-up entry stored under key 5, and false when the blueprint config is
        /// missing.
        /// </summary>
        public bool IsSkillfulByID(int cfgID)
        {
            bool isSkillful = false;
            BlueprintData bd = Data.GetBlueprintData(cfgID);
            var cfg = CBlueprints.I(cfgID);
            if (cfg != null)
            {
                if (bd.totalCount >= cfg.CraftingUpDatas[5].Need)
                {
                    isSkillful = true;
                }
            }

            return isSkillful;
        }

        public List<BlueprintData> GetAllSkillfulBlueprintDatas()
        {
            List<BlueprintData> lis = new List<BlueprintData>();
            var all = this.GetAllUnlockedBlueprint();
            foreach (var p in all)
            {
                if (IsSkillfulByID(p.cfgID))
                {
                    lis.Add(p);
                }
            }

            return lis;
        }

        /// <summary>
        /// For each owned blueprint, every NextIDs entry not yet in Data becomes a placeholder in
        /// the Unacquired state with zero counts. A next ID that two owned blueprints share is
        /// added once for each of them.
        /// </summary>
        public void GetAllNextBlueprint(List<BlueprintData> list)
        {
            list.AddRange(Data.blueprintDatas.Values.SelectMany(bpData =>
                    CBlueprints.I(bpData.cfgID).NextIDs,
                (bpData, nextCfgID) => new
                {
                    bpData,
                    nextCfgID
                }).Where(a => Data.GetBlueprintData(a.nextCfgID) == null)
                .Select(a => new BlueprintData
                    { cfgID = a.nextCfgID, totalCount = 0, starLevel = 0, bpState = BlueprintState.Unacquired }));
        }

        /// <summary>
        /// 获取图纸解锁建筑条件
        /// </summary>
        /// <returns></returns>
        public bool IsBPBuildingUnlockable(int bpCfgID)
        {
            CBlueprintsCfg cfg = CBlueprints.I(bpCfgID);
            if (cfg == null)
            {
                return false;
            }

            BuildingMeta bm = this.GetMeta<BuildingMeta>();
            foreach (KeyValuePair<int, int> p in cfg.BuildingLevels)
            {
                if (!bm.IsBuildingUnlocked(p.Key) && !bm.IsBuildingUnlockable(p.Key))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 获取可开启的建筑图纸
        /// </summary>
        /// <param name="list"></param>
        /// <param name="ignoreBuildingUnlockable">忽略建筑解锁限制</param>
        public void GetAllBuildingBlueprint(List<BlueprintData> list, bool ignoreBuildingUnlockable = false)
        {
            list.AddRange(CBuilding.Instance.Configs.Values.Where(buildingCfg => buildingCfg.BlueprintUnlock != null)
                .SelectMany(buildingCfg => buildingCfg.BlueprintUnlock, (buildingCfg, blueprintID) =>
                    new
                    {
                        buildingCfg,
                        blueprintID,
                    })
                .Where(a => !IsHaveBlueprint(a.blueprintID) && (ignoreBuildingUnlockable || IsBPBuildingUnlockable(a.blueprintID)))
                .Select(a => new BlueprintData
                {
                    cfgID = a.blueprintID,
                    totalCount = 0,
                    starLevel = 0,
                    bpState = BlueprintState.Unacquired,
                }));
        }

        /// <summary>
        /// Returns a new list filtered by the stored states. DealOrderInfo is not run here, so the
        /// states are as of its last call.
        /// </summary>
        public List<ManufactureTaskData> GetAllOrderTasksByState(OrderState state)
        {
            return Data.orderTaskDatas.Where(taskData =>
            {
                return taskData.orderState == state;
            }).ToList();
        }

        public List<ManufactureTaskData> GetAllUnfinishedOrderTasks()
        {
            return Data.orderTaskDatas.Where(taskData => taskData.orderState != OrderState.Finish).ToList();
        }

        /// <summary>
        /// 制作队列是否已满
        /// </summary>
        /// <returns>true-已满，false-未满</returns>
        public bool IsQueueFull()
        {
            return Data.IsQueueFull();
        }

        /// <summary>
        /// 是否为最大队列
        /// </summary>
        /// <returns></returns>
        public bool IsMaxQueueCount()
        {
            bool isMax = false;
            if (CSlots.Instance.MaxUnlockData.TryGetValue((int)SlotsConst.SlotType.Manufacture, out int maxSlot))
            {
                isMax = SlotCount >= maxSlot;
            }

            return isMax;
        }

        /// <summary>
        /// 是否拥有该图纸
        /// </summary>
        /// <param name="bpCfgID"></param>
        /// <returns></returns>
        public bool IsHaveBlueprint(int bpCfgID)
        {
            // Any state other than Unacquired counts as owned, so Acquired, Unlocked and Skillful
            // all count.
            BlueprintData bpData = Data.GetBlueprintData(bpCfgID);

            return bpData != null && bpData.bpState != BlueprintState.Unacquired;
        }

        public bool IsHaveUnlockedBlueprint(int bpCfgID)
        {
            BlueprintData bpData = Data.GetBlueprintData(bpCfgID);
            return bpData != null &&
                   (bpData.bpState == BlueprintState.Unlocked || bpData.bpState == BlueprintState.Skillful);
        }

        public bool IsHaveBlueprintByItemID(long itemID)
        {
            // Maps the item ID to its item config, then checks the blueprint linked from that
            // config.
            var itemCfgID = ItemUtils.GetItemCfgID(itemID);
            var itemCfg = CItem.I(itemCfgID);
            return IsHaveBlueprint(itemCfg.Blueprint);
        }

        public void MarkNewBlueprintOld(int clearClass, int idType)
        {
            // Removes every entry whose config matches both class and type, and fires the
            // red-point refresh only when something was removed. IDs without a config are never
            // removed.
            if (NewBlueprints.RemoveAll((p) =>
            {
                CBlueprintsCfg bluePrintCfg = CBlueprints.I(p);
                return bluePrintCfg != null && bluePrintCfg.Class == clearClass && bluePrintCfg.Type == idType;
            }) > 0)
            {
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Blueprints);
            }
        }

        public ManufactureTaskData GetOrderTaskData(long orderID)
        {
            return Data.GetOrderData(orderID);
        }

        /// <summary>
        /// 计算剩余时间到完成蓝图，花费的加速类道具的能量值
        /// </summary>
        public int CalEnergySpeedup(int bpCfgID, long remainTime)
        {
            if (remainTime <= 0)
            {
                return 0;
            }

            CBlueprintsCfg bpCfg = CBlueprints.I(bpCfgID);
            return (int)Math.Ceiling(1f * CItem.I(bpCfg.ItemLink).SpeedUpEnergy / bpCfg.CraftingTime * remainTime);
        }

        /// <summary>
        /// Finishes an order at once for gems or energy. Order states are read as stored, without
        /// running DealOrderInfo first. Checks run in order: order exists, time remains, order not
        /// occupied, enough resources, one unit of storage. Nothing is reserved locally;
        /// OnSpeedupFinishMakeItemAck applies the result.
        /// </summary>
        public ErrorCode SpeedupFinishMakeItem(long orderID, SpeedupMFType type)
        {
            ManufactureTaskData manufactureTaskData = Data.GetOrderData(orderID);
            if (manufactureTaskData == null)
            {
                return ErrCode.ErrCodeManufatureNotFindMfTask;
            }

            // A Waiting order still needs its whole duration. A Making order needs its end minus
            // now: start 1000, duration 300, now 1200 leaves 100. Anything else counts as zero and
            // is refused as already finished.
            long remainTime = manufactureTaskData.orderState switch
            {
                OrderState.Waiting => manufactureTaskData.durationTime,
                OrderState.Making => manufactureTaskData.startTime + manufactureTaskData.durationTime - GameTime.Time,
                _ => 0L,
            };
            if (remainTime <= 0)
            {
                return ErrCode.ErrCodeManufatureFinished;
            }
            
            if (manufactureTaskData.isOccupied)
            {
                D.I?.DebugFormat("ManufatureTaskData is occupied by ID {0}", orderID);
                return ErrCode.ErrCodeManufatureFinishedError;
            }

            if (type == alteria.SpeedupMFType.Gem)
            {
                ErrorCode retCode = this.GetMeta<ResMeta>().IsResEnough((int)ResourceType.Gem, M.CalGemCraft(remainTime), true);
                if (!retCode)
                {
                    return retCode;
                }
            }
            else
            {
                ErrorCode retCode = this.GetMeta<ResMeta>().IsResEnough((int)ResourceType.Energy, CalEnergySpeedup(manufactureTaskData.cfgID, remainTime), true);
                if (!retCode)
                {
                    return retCode;
                }
            }

            //存储空间已满
            var retCode2 = this.GetMeta<StorageMeta>().CheckStorageContainEnough(manufactureTaskData.cfgID, 1, false);
            if (retCode2 != ErrCodeCommon.ErrCodeSuccess)
            {
                return retCode2;
            }
            var req = new SpeedupFinishMakeItemReq
            {
                orderID = orderID,
                speedupMFType = type,
            };
            SendGameMsg(req);
            if (mOccupyDebugLog)
            {
                D.I?.DebugFormat("[Occupy] SpeedupFinishMakeItemReq: taskID {0}", orderID);
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public Dictionary<int, (int, int, int)> GetMakeMaterials(int blueprintCfgID)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            return GetMakeMaterialsByBpCfg(blueprintCfg);
        }

        //key -> itemCfgId|componentCfgId, item1 -> id, item2 -> num, item3 -> quality
        public Dictionary<int, (int, int, int)> GetMakeMaterialsByBpCfg(CBlueprintsCfg blueprintCfg)
        {
            Dictionary<int, (int, int, int)> dic = new Dictionary<int, (int, int, int)>();

            if (blueprintCfg == null)
            {
                return dic;
            }

            //是否消耗资源减半
            bool makeItemCostResHalf = G.Player.GetMeta<NumericMeta>().NumericData.MakeItemCostResHalfNum > 0;

            MilestoneData msData = GetMilestoneData(blueprintCfg.ID);
            foreach (var upKV in blueprintCfg.SourceCosts)
            {
                int num = upKV.Value;
                if (msData.sourceReduction.TryGetValue(upKV.Key, out int red))
                {
                    num = num - red;
                }

                if (num > 0)
                {
                    num = makeItemCostResHalf ? (num / 2) : num;
                    num = Math.Max(1, num);
                }

                // Sources always carry quality 0. Components carry the quality set in their
                // config.
                dic[upKV.Key] = (upKV.Key, num, 0);
            }

            foreach (var cost in blueprintCfg.ComponentCosts)
            {
                int num = cost.Num;
                if (msData.comReduction.TryGetValue(cost.Id, out int red))
                {
                    num = num - red;
                }

                if (num > 0)
                {
                    num = makeItemCostResHalf ? (num / 2) : num;
                    num = Math.Max(1, num);
                }

                dic[cost.Id] = (cost.Id, num, cost.Quality);
            }

            return dic;
        }

        /// <summary>
        /// Replays the order queue from LastCalculateTime up to now, one event at a time. At each
        /// simulated moment, Waiting tasks start if a slot is free and they have been added, and
        /// Making tasks whose end has passed become Finish. The clock then jumps to the next moment
        /// something changes. It stops at now, when every task is finished, or after 30 steps.
        /// LastCalculateTime is set to now in every case.
        /// </summary>
        public void DealOrderInfo()
        {
            var now = GameTime.Time;
            // All() is also true for an empty list, so with no orders only the timestamp moves
            // forward.
            if (Data.orderTaskDatas.All(task => task.orderState == OrderState.Finish))
            {
                Data.LastCalculateTime = now;
                return;
            }

            // With no earlier calculation, the replay starts at the first task's add time.
            var calculateTime = Data.LastCalculateTime == 0 ? Data.orderTaskDatas.First().addOrderTime : Data.LastCalculateTime;
            var makingCount = Data.orderTaskDatas.Count(task => task.orderState == OrderState.Making);
            long offset = 0;
            int loopCount = 0;
            int dealOrderInfoLoopMaxCount = 30;
            do
            {
                var currentTime = calculateTime + offset;
                // A slot freed by a Making task in this pass can be used in the same pass only by
                // Waiting tasks that come later in the list. Example: one slot, tasks A then B
                // both added at 0, 100 long each, now 250. At 0, A starts. At 100, A finishes and
                // B starts. At 200, B finishes.
                foreach (var task in Data.orderTaskDatas)
                {
                    switch (task.orderState)
                    {
                        case OrderState.Waiting:
                            if (makingCount < Data.SlotCount && task.addOrderTime <= currentTime)
                            {
                                task.orderState = OrderState.Making;
                                task.startTime = currentTime;
                                makingCount++;
                            }
                            break;
                        case OrderState.Making:
                            if (task.startTime + task.durationTime <= currentTime)
                            {
                                task.orderState = OrderState.Finish;
                                makingCount--;
                            }
                            break;
                        case OrderState.Finish:
                            break;
                    }
                }

                // Stops once the simulated time has reached the real current time.
                if (currentTime >= now)
                {
                    break;
                }
                
                // The next step is the smallest of three gaps: until the next Waiting task's add
                // time, until the next Making end that is not later than now, and until now
                // itself.
                long minProgress = now - currentTime;
                foreach (var task in Data.orderTaskDatas)
                {
                    switch (task.orderState)
                    {
                        case OrderState.Waiting:
                            if (task.addOrderTime > currentTime)
                            {
                                minProgress = Math.Min(minProgress, task.addOrderTime - currentTime);
                            }

                            break;
                        case OrderState.Making:
                            var remainDuration = task.startTime + task.durationTime;
                            // Tasks that end after now limit the step to now, so the replay never
                            // runs ahead of the real clock.
                            if (remainDuration <= now)
                            {
                                minProgress = Math.Min(minProgress, remainDuration - currentTime);
                            }
                            else
                            {
                                minProgress = Math.Min(minProgress, now - currentTime);
                            }

                            break;
                        case OrderState.Finish:
                            break;
                    }
                }

                offset += minProgress;
                if (Data.orderTaskDatas.All(task => task.orderState == OrderState.Finish))
                {
                    break;
                }

                loopCount++;
            }
            while (loopCount < dealOrderInfoLoopMaxCount);

            // Reaching the cap only logs an error. The states stay wherever the replay stopped.
            if (loopCount >= dealOrderInfoLoopMaxCount)
            {
                D.I?.Error("Maybe dead loop in DealOrderInfo");
            }
            Data.LastCalculateTime = now;
        }

        /// <summary>
        /// 计算最迟完成制作时间
        /// </summary>
        public long CalAllOrderLeftTime()
        {
            List<Order> waitingOrders = new List<Order>();
            List<Order> makingOrders = new List<Order>();
            foreach (ManufactureTaskData taskData in Data.orderTaskDatas)
            {
                switch (taskData.orderState)
                {
                    case OrderState.Waiting:
                        waitingOrders.Add(new Order { StartTime = 0, ProcessingTime = taskData.durationTime });
                        break;
                    case OrderState.Making:
                        makingOrders.Add(new Order
                            { StartTime = taskData.startTime, ProcessingTime = taskData.durationTime });
                        break;
                    case OrderState.Finish:
                        break;
                }
            }

            makingOrders.Sort((a, b) => (int)(a.StartTime + a.ProcessingTime - b.StartTime - b.ProcessingTime));
            waitingOrders.Sort((a, b) => a.ProcessingTime.CompareTo(b.ProcessingTime));
            List<Order> allOrder = new List<Order>();
            allOrder.AddRange(makingOrders);
            allOrder.AddRange(waitingOrders);
            // With no open orders there is nothing to wait for, and 0 is returned.
            if (allOrder.Count == 0)
            {
                return 0;
            }

            long currentTime = GameTime.Time;
            // Starts from the start time of the earliest-ending Making order. If there are only
            // waiting orders, it starts from now.
            long calculatedTime = allOrder[0].StartTime > 0 ? allOrder[0].StartTime : currentTime;
            long notificationTime = 0;
            int finishCount = 0;
            int loopCount = 0;
            int maxLoopCount = 100;
            while (finishCount < allOrder.Count)
            {
                makingOrders.Sort((a, b) => (int) (a.StartTime + a.ProcessingTime - b.StartTime - b.ProcessingTime));
                while (makingOrders.Count > 0 && makingOrders.First().ProcessingTime +
                                                     makingOrders.First().StartTime <= calculatedTime)
                {
                    makingOrders.RemoveAt(0);
                    finishCount++;
                }

                // Waiting orders take free slots in list order, which is shortest first because of
                // the sort above. Each one gets the current projected time as its start.
                foreach (Order order in allOrder.Where(o => o.StartTime == 0 && !makingOrders.Contains(o))
                             .Take(SlotCount - makingOrders.Count)
                             .ToList())
                {
                    order.StartTime = calculatedTime;
                    makingOrders.Add(order);
                }

                calculatedTime += (makingOrders.Count > 0
                    ? makingOrders.First().StartTime + makingOrders.First().ProcessingTime - calculatedTime
                    : 0);
                // Only times at which some order is still open move the notification time forward.
                if (finishCount < allOrder.Count)
                {
                    notificationTime = Math.Max(notificationTime, calculatedTime);
                }

                loopCount++;
                if (loopCount >= maxLoopCount)
                {
                    D.I?.Error("Maybe dead loop in CalAllOrderLeftTime");
                    break;
                }
            }

            return notificationTime - currentTime;
        }

        /// <summary>
        /// Saves the current time under a per-role key. Today's date is then no longer earlier than
        /// the saved one, so the collect window stays hidden until the next UTC day.
        /// </summary>
        public void SaveDayShowCollect()
        {
            long now = GameTime.Time;
            GamePlayerPrefs.SetLongByRole(DAY_SHOW_COLLECT_KEY, now);
            RefreshDayShowCollect(now);
        }

        #endregion

        #region Private
        
        /// <summary>
        /// For each material, the requirement is its cost plus whatever pending orders have
        /// reserved. If the stored count falls short and the count returned as maxNum also falls
        /// short, the material is a shortage and is recorded in lackMaterials. If only the stored
        /// count falls short, the item is added as a tip instead. The loop checks every material,
        /// so all shortages are collected. Shortage wins over tips; tips are reported only when
        /// nothing was short.
        /// </summary>
        private ErrorCode CheckMakeMaterialsByBpCfg(CBlueprintsCfg blueprintCfg, Dictionary<int, (int, int, int)> lackMaterials = null,
            List<long> tipsMaterials = null,Dictionary<int, (int, int, int)> costMaterials = null)
        {
            var storageMeta = this.GetMeta<StorageMeta>();
            Dictionary<int, (int, int, int)> dicMakeMaterials = GetMakeMaterialsByBpCfg(blueprintCfg);
            if (costMaterials != null)
            {
                costMaterials = dicMakeMaterials;
            }
            ErrorCode checkMaterialRet = ErrCodeCommon.ErrCodeSuccess;
            foreach (var makeMat in dicMakeMaterials)
            {
                var val = makeMat.Value;
                var newItemID = ItemUtils.NewItemID(val.Item1, val.Item3);
                var (num, maxItemID, maxNum) = storageMeta.GetItemNumWithCheck(val.Item1, (ItemQualityType)val.Item3);
                var occupyResNum = GetOccupyResNum(newItemID);
                // Example: cost 3 with 2 reserved needs 5. A stored count of 4 is short. If maxNum
                // is 6, the item becomes a tip rather than a shortage.
                if (num < val.Item2 + occupyResNum)
                {
                    if (maxNum < val.Item2 + occupyResNum)
                    {
                        if (lackMaterials != null)
                        {
                            lackMaterials[makeMat.Key] = makeMat.Value;
                        }
                        checkMaterialRet = ErrCode.ErrCodeManufatureMaterialShortage;
                    }
                    else
                    {
                        tipsMaterials?.Add(maxItemID > 0 ? maxItemID : newItemID);
                    }
                }
                else if (tipsMaterials != null && maxItemID > 0 && storageMeta.GetItemNumByID(newItemID) < val.Item2)
                {
                    tipsMaterials.Add(maxItemID);
                }
            }

            if (checkMaterialRet && tipsMaterials is { Count: > 0 })
            {
                checkMaterialRet = ErrCode.ErrCodeManufactureMaterialTips;
            }

            return checkMaterialRet;
        }

        /// <summary>
        /// Returns at the first building below its required level, so lackBuildingLevels gets at
        /// most one entry per call.
        /// </summary>
        private ErrorCode CheckMakeBuildingLevelByBpCfg(CBlueprintsCfg blueprintCfg,
            Dictionary<int, int> lackBuildingLevels = null)
        {
            var buildingMeta = this.GetMeta<BuildingMeta>();
            foreach (KeyValuePair<int, int> p in blueprintCfg.BuildingLevels)
            {
                if (buildingMeta.GetBuildingLevel(p.Key) < p.Value)
                {
                    if (lackBuildingLevels != null)
                    {
                        lackBuildingLevels[p.Key] = p.Value;
                    }

                    return ErrCode.ErrCodeManufatureBuildingLevelShortage;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 计算具体完成制作（物品）花费时间
        /// </summary>s
        /// <param name="blueprintCfg"></param>
        /// <returns></returns>
        private long CalDurationTime(CBlueprintsCfg blueprintCfg)
        {
            float makeTime = GetMakeTime(blueprintCfg.ID);
            //是否制作物品时间减半
            if (this.GetMeta<NumericMeta>().NumericData.MakeItemCostTimeHalfNum > 0)
            {
                makeTime /= 2.0f;
            }

            return (long)makeTime;
        }

        /// <summary>
        /// 计算具体完成制作（物品）花费时间
        /// </summary>s
        /// <param name="blueprintCfg"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        private long CalFinishTime(CBlueprintsCfg blueprintCfg, long startTime)
        {
            float makeTime = GetMakeTime(blueprintCfg.ID);
            //是否制作物品时间减半
            if (G.Player.GetMeta<NumericMeta>().NumericData.MakeItemCostTimeHalfNum > 0)
            {
                makeTime /= 2.0f;
            }

            return startTime + (long)makeTime;
        }

        /// <summary>
        /// 计算制作倍率
        /// </summary>
        private float GetSpeedUp(int blueprintCfgID)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintCfgID);
            long speedUp = 0;

            speedUp += GetMsSpeedUpPct(blueprintCfgID);
            BuildingMeta bm = this.GetMeta<BuildingMeta>();
            foreach (KeyValuePair<int, int> p in blueprintCfg.BuildingLevels)
            {
                int lv = bm.GetBuildingLevel(p.Key);
                // A building that is only at the required level gives no bonus; it has to be above
                // it.
                if (p.Value < lv)
                {
                    int upPct = GetBuildingSpeedUpPct(p.Key);
                    speedUp += upPct;
                }
            }

            speedUp *= 100;

            long numID = NumericUtils.NewNumericTypeID((int)NumericBelongType.Base,
                SpecialNumericConvertType.SPECIAL_TYPE_PRODUCT_TYPE, NumericType.CraftingSpd, blueprintCfg.Type);
            if (!CBuffTemplate.Instance.Sub2ParentNumeric.ContainsKey(numID))
            {
                numID = NumericType.CraftingSpd;
            }

            var nm = this.GetMeta<NumericMeta>();
            var value = nm.NumericData;
            speedUp += value.GetNumericPct(numID);
            var initVal = CProperty.I((int)NumericType.CraftingSpd).InitVal;
            var sumVal = value.GetNumericAbs(numID);
            return 1f * NumericFormula.BaseCalcNumericVal(initVal, sumVal, speedUp, 0, 0, 0) /
                   10000f;
        }

        /// <summary>
        /// 获取里程碑加速百分比
        /// </summary>
        private int GetMsSpeedUpPct(int blueprintCfgID)
        {
            MilestoneData msData = GetMilestoneData(blueprintCfgID);
            return msData.speedUpPct;
        }

        /// <summary>
        /// 获取建筑加速百分比
        /// </summary>
        private int GetBuildingSpeedUpPct(int buildingID)
        {
            var buildingMeta = this.GetMeta<BuildingMeta>();
            return buildingMeta.GetBuildingCfg(buildingID).CraftingSpdPctAdd;
        }

        /// <summary>
        /// Applies a finished craft: building scores, the award event, removal of the task, and
        /// storage of the server's blueprint data. It then replays the queue so a freed slot starts
        /// the next order, and shows popups. A missing order does nothing.
        /// </summary>
        private void DoFinishItem(ManufactureTaskData orderData, BlueprintData blueprintData)
        {
            if (orderData == null)
            {
                return;
            }

            var quality = orderData.quality;
            AddBuildingScore(blueprintData.cfgID, quality);
            EventMgr.I.FireEvent(TEventType.OnReceiveBPTaskFinishedAward, orderData);
            Data.RemoveOrderTask(orderData.orderID);
            //已存在该图纸，只刷新数量，否则添加图纸
            var oldBpData = Data.GetBlueprintData(blueprintData.cfgID);
            Data.AddBlueprintData(blueprintData.cfgID, blueprintData);
            // Removing the task frees a slot, so the replay can move the next waiting order to
            // Making.
            DealOrderInfo();
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
            var cfg = CBlueprints.I(blueprintData.cfgID);
            // The collect window opens only for qualities above White, and only while the daily
            // flag is set.
            if (quality != ItemQualityType.White && mDayShowCollect)
            {
                UIManufactureCollectData data = new UIManufactureCollectData
                {
                    itemID = ItemUtils.NewItemID(cfg.ItemLink, (int)quality),
                    from = ManufactureCollectFrom.FinishItem,
                };
                WndMgr.Push<UIManufactureCollect>(data);       
            }

            if (oldBpData.bpState != BlueprintState.Skillful)
            {
                // Uses an exact match on Need, so only the craft that lands on a threshold shows
                // the popup. Example: with Need 10, the popup appears when totalCount becomes 10.
                var ups = cfg.CraftingUpDatas.FirstOrDefault(upData => upData.Value.Need == blueprintData.totalCount);
                //蓝图升级或者科研
                if (ups.Value != null)
                {
                    PushMsUpgradePopup(blueprintData.cfgID, ups.Key);
                }
            }
        }

        /// <summary>
        /// An UnlockBlueprint milestone opens the research window for the rewarded blueprint ID.
        /// Every other milestone type opens the milestone upgrade window for this blueprint.
        /// </summary>
        private void PushMsUpgradePopup(int bpCfgID, int msUpKey)
        {
            var cfg = CBlueprints.I(bpCfgID);
            var msUpData = cfg.CraftingUpDatas[msUpKey];
            if (msUpData.Type == (int)ManufatureConst.CraftingUpgradeType.UnlockBlueprint)
            {
                UIBlueprintsResearchData data = new UIBlueprintsResearchData
                {
                    BpCfgID = msUpData.Rwd.First()
                };
                WndMgr.Push<UIBlueprintsResearch>(data);
            }
            else
            {
                UIMilestoneUpgradeData data = new UIMilestoneUpgradeData
                {
                    BpCfgID = bpCfgID,
                    MsUpKey = msUpKey
                };
                WndMgr.Push<UIMilestoneUpgrade>(data);
            }
        }

        /// <summary>
        /// Each source item tied to a resource building gives that building DiscountScore × the
        /// base cost amount. The forge score is the blueprint's DiscountScore × the quality
        /// multiplier, truncated. It goes to each required building and to the forge factory.
        /// Example: 10 × 1.5 = 15. When it is zero or less, only the resource scores are given.
        /// </summary>
        private void AddBuildingScore(int bpCfgID, ItemQualityType itemQuality)
        {
            CBlueprintsCfg cfg = CBlueprints.I(bpCfgID);
            if (cfg == null)
            {
                return;
            }

            BuildingMeta bm = this.GetMeta<BuildingMeta>();

            //添加资源建筑积分
            foreach (KeyValuePair<int, int> p in cfg.SourceCosts)
            {
                CItemCfg itemCfg = CItem.I(p.Key);
                if (itemCfg != null && itemCfg.ResourceBuilding > 0)
                {
                    int addNum = itemCfg.DiscountScore * p.Value;
                    if (addNum > 0)
                    {
                        bm.AddBuildingScore(itemCfg.ResourceBuilding, addNum);
                    }
                }
            }

            //添加锻造积分
            int num = (int)(cfg.DiscountScore * CConstCfg.Instance.ItemXpMult[(int)itemQuality]);
            if (num <= 0)
            {
                return;
            }

            //添加生产建筑积分
            foreach (KeyValuePair<int, int> p in cfg.BuildingLevels)
            {
                bm.AddBuildingScore(p.Key, num);
            }

            bm.AddBuildingScore((int)BuildingType.ForgeFactory, num);
        }

        private void Order_ScheduleNotification()
        {
            // Cancels first, so at most one completion notification is ever scheduled.
            Order_CancelNotification();

            var min = CalAllOrderLeftTime();
            // Nothing is scheduled when no order is open or the projected finish is not in the
            // future.
            if (min <= 0)
            {
                return;
            }

            mNotificationID = Singleton<TgsHelper>.Instance.ScheduleNotification(300108, GameTime.Time + min, null);
        }

        private void Order_CancelNotification()
        {
            if (mNotificationID == 0)
            {
                return;
            }

            Singleton<TgsHelper>.Instance.CancelNotification(mNotificationID);
            mNotificationID = 0;
        }

        private void RefreshDayShowCollect(long now)
        {
            // Compares UTC calendar dates only. Example: a value saved at 23:00 yesterday and a
            // check at 01:00 today gives true.
            System.DateTime showDt = GameTime.GetUtcDateTime(GamePlayerPrefs.GetLongByRole(DAY_SHOW_COLLECT_KEY));
            System.DateTime nowDt = GameTime.GetUtcDateTime(now);
            mDayShowCollect = showDt.Date < nowDt.Date;
        }

        #endregion

        #region Handle Message

        [MsgHandler(MsgScopeType.Gs)]
        private void OnAcquireBlueprintNtf(AcquireBlueprintNtf ntf)
        {
            List<int> list = new List<int>();
            foreach (BlueprintData blueprintData in ntf.blueprintDatas)
            {
                // The first-acquire time is recorded only for blueprints Data has not seen before.
                // Known ones are just refreshed.
                if (Data.GetBlueprintData(blueprintData.cfgID) == null)
                {
                    //首次获得时间
                    AcquireBlueprintTime.Add(blueprintData.cfgID, GameTime.Time);
                }

                Data.AddBlueprintData(blueprintData.cfgID, blueprintData);
                list.Add(blueprintData.cfgID);
            }

            // Every ID in the notification is marked new, including ones already known, which
            // drives the blueprint red point.
            NewBlueprints.AddRange(list);
            EventMgr.I.FireEvent(TEventType.OnBPRefresh);
            EventMgr.I.FireEvent(TEventType.AcquireBlueprint, list);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Blueprints);
        }

        [MsgHandler(MsgScopeType.Gs)]
        private void OnUpdateBlueprintNtf(UpdateBlueprintNtf ntf)
        {
            foreach (BlueprintData blueprintData in ntf.blueprintDatas)
            {
                // Replaces the stored data of each blueprint with the server's version.
                Data.AddBlueprintData(blueprintData.cfgID, blueprintData);
            }

            EventMgr.I.FireEvent(TEventType.OnBPRefresh);
        }

        [MsgHandler(MsgScopeType.Gs)]
        private void OnAddOrderAck(AddOrderAck ack)
        {
            // Releases the material reservation before anything else, whatever the result. On
            // failure it also removes the local placeholder task.
            RecoverOccupyAddOrder(ack.orderID, ack.errCode);
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Takes the server's calculation time and replaces the placeholder with the server's
            // task under the shared ID. It then replays the queue and reschedules the
            // notification.
            Data.LastCalculateTime = ack.lastCalculateTime;
            Data.TryAddOrSet(ack.orderID, ack.manufactureTaskData);
            DealOrderInfo();
            Order_ScheduleNotification();
            Data.GetBlueprintData(ack.manufactureTaskData.cfgID).sortTime = ack.manufactureTaskData.addOrderTime;
            var itemName = LocalizationMgr.Get(CItem.I(CBlueprints.I(ack.manufactureTaskData.cfgID).ItemLink).Name);
            UIHelper.PopTips(LocalizationMgr.Format("Text_Craft_Start", itemName));
            EventMgr.I.FireEvent(TEventType.AddOrder);
        }

        [MsgHandler(MsgScopeType.Gs)]
        private void OnCancelOrderAck(CancelOrderAck ack)
        {
            // A failed cancel leaves the order untouched.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            Data.RemoveOrderTask(ack.orderID);
            Order_ScheduleNotification();
            EventMgr.I.FireEvent(TEventType.CancelOrder);
        }

        [MsgHandler(MsgScopeType.Gs)]
        private void OnGetFinishOrderAck(GetFinishOrderAck ack)
        {
            // Releases the storage hold first. On failure, the task that was taken out is restored
            // to Data.
            RecoverOccupyGetFinishOrder(ack.orderID, ack.errCode);
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            DoFinishItem(ack.manufactureTaskData, ack.blueprintData);
        }

        [MsgHandler(MsgScopeType.Gs)]
        private void OnSelectDoubleItemAck(SelectDoubleItemAck ack)
        {
            var order = Data.GetOrderData(ack.orderID);
            if (order!= null)
            {
                // Clears the in-flight flag and copies the server's state and doubling result,
                // even when the request failed.
                order.isCheckDouble = false;
                order.orderState = ack.manufactureTaskData.orderState;
                order.startTime = ack.manufactureTaskData.startTime;
                order.isDouble = ack.manufactureTaskData.isDouble;
            }
            // A successful speed-up also finishes the item. Any other outcome only reports the
            // doubling result.
            if (ack.isSpeedup && (ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                DoFinishItem(ack.manufactureTaskData, ack.blueprintData);
            }
            else
            {
                EventMgr.I.FireEvent(TEventType.OnMakeItemDoubleChanged, ack.orderID, ack.manufactureTaskData.isDouble);
            }
        }

        [MsgHandler(MsgScopeType.Gs)]
        private void OnSpeedupFinishMakeItemAck(SpeedupFinishMakeItemAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The server's calculation time becomes the new replay start before the finished item
            // is applied.
            Data.LastCalculateTime = ack.lastCalculateTime;
            DoFinishItem(ack.manufactureTaskData, ack.blueprintData);
            Order_ScheduleNotification();
        }

        #endregion

        #region Numeric Change

        [NumericWatcher(NumericType.PlayerCraftingSlot, (int)NumericBelongType.Base)]
        void OnManufactureSlotChanged(long numericType, long oldValue, long newValue)
        {
            // A changed crafting slot count can start or hold back waiting orders, so the queue is
            // replayed at once.
            Data.SlotCount = (int)newValue;
            DealOrderInfo();
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
        }

        [NumericWatcher(NumericType.CraftingSlot, (int)NumericBelongType.Base)]
        void OnOrderSlotChanged(long numericType, long oldValue, long newValue)
        {
            // Stores the new order-slot value and replays the queue.
            Data.OrderSlot = (int)newValue;
            DealOrderInfo();
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
        }


        [NumericWatcher(NumericType.MakeItemCostResHalfNum, (int)NumericBelongType.Base)]
        void OnMakeItemCostResHalfNumChanged(long numericType, long oldValue, long newValue)
        {
            // Material costs read this value each time they are computed, so only a UI refresh
            // event is needed.
            EventMgr.I.FireEvent(TEventType.OnMakeItemCostResHalfNumChanged);
        }

        #endregion

        #region Properties

        public int SlotCount => Data.SlotCount;

        public int OrderSlotCount => Data.OrderSlot;

        public int OrderCount => Data.OrderCount;

        public int LeftOrderCount => Data.LeftOrderCount;

        public int SkillfulBpCount => Data.SkillfulBpCount;

        /// <summary>
        /// ToList returns a new list that callers can change freely. The task objects inside are
        /// the same ones Data holds.
        /// </summary>
        public List<ManufactureTaskData> OrderTaskDatas => Data.orderTaskDatas.ToList();

        public int NewBlueprintsCount => NewBlueprints.Count;

        #endregion

        #region Occupy
        /// <summary>
        /// Clears every reservation; called from OnPostInit.
        /// </summary>
        private void InitOccupy()
        {
            mOccupyMaterials.Clear();
            mOccupyCapacity = 0;
            mOccupyTasks.Clear();
        }

        private long GetOccupyResNum(long itemID)
        {
            // Returns 0 for items with no reservation.
            return mOccupyMaterials.GetValueOrDefault(itemID, 0);
        }

        /// <summary>
        /// Builds the placeholder task that starts now and lasts the computed duration. It records
        /// each material the order will use, both on the task and in the reservation totals.
        /// Example: two pending orders that each need 3 of an item reserve 6. Adding the task and
        /// replaying the queue can mark it Making locally before the server confirms.
        /// </summary>
        private void OccupyAddOrder(long orderID, int bpCfgID)
        {
            CBlueprintsCfg blueprintCfg = CBlueprints.I(bpCfgID);
            long now = GameTime.Time;
            long durationTime = CalDurationTime(blueprintCfg);
            var taskData = new ManufactureTaskData
            {
                orderID = orderID,
                cfgID = bpCfgID,
                startTime = now,
                durationTime = durationTime
            };
            foreach (var material in GetMakeMaterials(bpCfgID))
            {
                int itemID = ItemUtils.NewItemID(material.Value.Item1, material.Value.Item3);
                taskData.manufactureRes.Add(new ManufactureRes
                {
                    itemID = itemID,
                    num = material.Value.Item2
                });
                mOccupyMaterials[itemID] = mOccupyMaterials.GetValueOrDefault(itemID, 0) + material.Value.Item2;
            }

            Data.AddOrderTask(taskData);
            DealOrderInfo();
            if (mOccupyDebugLog)
            {
                D.I?.Info($"OccupyAddOrder: orderID {orderID} bpCfgID {bpCfgID}");
            }
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
        }

        // ReSharper disable UnusedParameter.Local
        private void RecoverOccupyAddOrder(long orderID, int errCode)
        {
            if (mOccupyDebugLog)
            {
                D.I?.Info($"RecoverOccupyAddOrder: orderID {orderID} errCode {errCode}");
            }

            var taskData = Data.GetOrderData(orderID);
            if (taskData == null)
            {
                return;
            }
            foreach (var material in taskData.manufactureRes)
            {
                mOccupyMaterials[material.itemID] = mOccupyMaterials.GetValueOrDefault(material.itemID, 0) - material.num;
                if (mOccupyMaterials[material.itemID] < 0)
                {
                    D.I?.ErrorFormat($"RecoverOccupyAddOrder: reduce itemID {material.itemID} num {material.num} is {mOccupyMaterials[material.itemID]}");
                }
            }

            if ((ErrorCode)errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                Data.RemoveOrderTask(orderID);
                EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
            }
        }

        /// <summary>
        /// Fires the award event and moves the task from Data into mOccupyTasks, counting one
        /// pending collect. TryAdd means a second call for the same order neither moves nor counts
        /// it again.
        /// </summary>
        private void OccupyGetFinishOrder(long orderID)
        {
            if (mOccupyDebugLog)
            {
                D.I?.Info($"OccupyGetFinishOrder: orderID {orderID}");
            }

            var taskData = Data.GetOrderData(orderID);
            if (taskData == null)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.OnReceiveBPTaskFinishedAward, taskData);
            if (mOccupyTasks.TryAdd(orderID, taskData))
            {
                Data.RemoveOrderTask(orderID);
                mOccupyCapacity++;
            }
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
        }

        /// <summary>
        /// Releases the pending collect if it was recorded. On failure, the task goes back into
        /// Data and the order list is refreshed.
        /// </summary>
        private void RecoverOccupyGetFinishOrder(long orderID, int errCode)
        {
            if (mOccupyDebugLog)
            {
                D.I?.Info($"RecoverOccupyGetFinishOrder: orderID {orderID} errCode {errCode}");
            }
            if (mOccupyTasks.TryGetValue(orderID, out var taskData))
            {
                mOccupyCapacity--;
                mOccupyTasks.Remove(orderID);
                if ((ErrorCode)errCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    Data.AddOrderTask(taskData);
                    EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
                }
            }
        }
        // ReSharper restore UnusedParameter.Local

        #endregion

        private class Order
        {
            /// <summary>
            /// A value of zero marks an order that CalAllOrderLeftTime has not yet scheduled into a
            /// slot.
            /// </summary>
            public long StartTime { get; set; }
            public long ProcessingTime { get; set; }
        }
    }
}
