/*
 * Keeps the client's view of the player's soldiers in Data: idle counts, one running recruitment
 * per soldier type, hospital contents with a single cure batch and its timers, and a gift id per
 * soldier type. The Try methods check config, numeric stats and resources on the client and then
 * send a request; they do not change Data themselves. The handlers marked MsgHandler apply server
 * acks and notifications to Data, fire UI and red-point events, and go through CheckNotification
 * to reschedule local recruitment reminders. Gem prices are computed the same way for recruitment
 * and for curing: remaining milliseconds are turned into minutes, multiplied by a per-minute rate
 * and rounded up.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using GameEvent;
using Network;
using Red;
using GARBEZO;
using UI;
using UnityEngine;
using Utils;
using GameCommon.Troop;

namespace Logic
{
    /// <summary>
    /// 士兵（SoldierData）
    /// </summary>
    [Name("soldier")]
    public sealed class SoldierMeta : PlayerMetaBase<DataModel.SoldierData>
    {
        /// <summary>
        /// Maps soldier type to the id returned by ScheduleNotification, so a pending reminder can
        /// be cancelled before it is rescheduled. An entry exists only while that type has a
        /// recruitment with time left.
        /// </summary>
        private Dictionary<int, int> mNotificationIDs = new();

        /// <summary>
        /// Reads the soldier type to gift id map directly from Data. OnUpdateSoldierGiftNtf changes
        /// it through Data.UpdateSoldierGiftId.
        /// </summary>
        private Dictionary<int, long> SoldierGiftIds => Data.soldierGiftIds;

        public override void OnPostInit()
        {
            base.OnPostInit();
            // Recruitments that were already running when the data loaded get their delayed
            // red-point refresh and their reminder here, because no start ack arrives for them.
            CheckRecruitingSoldiers();
        }

        private void CheckRecruitingSoldiers()
        {
            foreach (var pair in Data.recruitInfos)
            {
                var type = pair.Key;
                var info = pair.Value;
                // The refresh is delayed to 100 ms past the sped-up end time, so the Building red
                // point is re-evaluated only after the recruitment is due.
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DelayRefreshRedPoint, RedPointType.Building,
                    info.GetEndTimeAfterSpeedUp() + 100L);
                CheckNotification(type);
            }
        }

        public Dictionary<int, int> SelectSoldiersByType(int soldierType, int num)
        {
            return TroopUtils.SelectSoldiersByType(Data.soldiers, soldierType, num);
        }

        /// <summary>
        /// 获取捍卫部队最低准备士兵数
        /// </summary>
        public int GetMinimumTroopsByTargetType(int soldierType)
        {
            return (int)GetMeta<NumericMeta>().NumericData.GetMinimumTroopsByTargetType(soldierType);
        }

        public int GetMinimumTroops()
        {
            return GetMinimumTroopsByTargetType(3);
        }

        public Dictionary<int, int> GetStrongestSoldierIds(List<int> sortedSoldierTypes, int num)
        {
            return TroopUtils.CalculateValidSoldiers(Data.soldiers, sortedSoldierTypes, num);
        }

        /// <summary>
        /// 获取空闲士兵数量
        /// </summary>
        public int GetSoldierCount(int soldierType, int level)
        {
            // SoldierConst.GetSoldierID builds the soldier id from type and level, so both
            // overloads read the same idle count.
            return GetSoldierCount(SoldierConst.GetSoldierID(soldierType, level));
        }

        /// <summary>
        /// 获取空闲士兵数量
        /// </summary>
        public int GetSoldierCount(int soldierID)
        {
            return Data.GetSoldierCount(soldierID);
        }

        public int GetSoldierCountByType(int soldierType)
        {
            return Data.GetSoldierCountByType(soldierType);
        }

        /// <summary>
        /// 获取所有部队+空闲（已招募未出征的）士兵数量
        /// </summary>
        /// <param name="soldierType"></param>
        /// <returns></returns>
        public int GetAllSoldierCountByType(int soldierType)
        {
            // Adds the idle soldiers held here to the soldiers placed in troops, as reported by
            // TroopMeta. Hospital soldiers are not included.
            return Data.GetSoldierCountByType(soldierType) +
                   GetMeta<TroopMeta>().GetAllTroopSoldierCountByType(soldierType);
        }

        /// <summary>
        /// 获取空闲士兵具体信息
        /// </summary>
        /// <returns></returns>
        public IReadOnlyDictionary<int, int> GetSoldierInfo()
        {
            // No copy is made: the read-only view wraps Data.soldiers itself.
            return Data.soldiers;
        }

        public int GetSoldierCount()
        {
            return Data.GetSoldierTotalCount();
        }

        public int GetSoldierProduceMaxLevel(int soldierType)
        {
            return (int)GetMeta<NumericMeta>().NumericData.GetSoldierProduceMaxLevelByTargetType(soldierType);
        }

        public int GetSoldierProduceCapacity(int soldierType)
        {
            return (int)GetMeta<NumericMeta>().NumericData.GetSoldierProduceCapacityByTargetType(soldierType);
        }

        public float GetSoldierProduceSpeedPctAdd(int soldierType)
        {
            return GetMeta<NumericMeta>().NumericData.GetSoldierProduceSpeedByTargetType(soldierType);
        }

        public long GetSoldierRecruitTimeCost(int soldierID, int count)
        {
            var cfg = CSoldier.I(soldierID);
            // Produce time times count, divided by the speed multiplier of the soldier's type,
            // then truncated to long. The gem pricing below divides this by 1000 and 60, so the
            // value is in milliseconds. Example: ProduceTime 2000, count 10 and multiplier 1.25
            // give 16000.
            return (long)(cfg.ProduceTime * count / GetSoldierProduceSpeedPctAdd(cfg.Type));
        }

        public long GetSoldierUpgradeTimeCost(int soldierID, int count, int targetSoldierID)
        {
            var cfg = CSoldier.I(soldierID);
            var targetCfg = CSoldier.I(targetSoldierID);
            // Only the difference in produce time between the target and the current soldier is
            // charged, scaled by the source type's speed. TryStartRecruitSoldier requires both
            // soldiers to have the same type. Example: 5000 minus 2000, count 4, multiplier 2
            // gives 6000.
            return (long)((targetCfg.ProduceTime - cfg.ProduceTime) * count / GetSoldierProduceSpeedPctAdd(cfg.Type));
        }

        public int GetSoldierGemRecruitGemCost(int soldierID, int count)
        {
            // Converts milliseconds to minutes, multiplies by RecruitDiamondPerMinute and rounds
            // up, so a partial step costs a whole gem. Example: 90000 ms is 1.5 minutes; at a rate
            // of 3 that is 4.5, which becomes 5.
            return (int)(long)System.Math.Ceiling(
                GetSoldierRecruitTimeCost(soldierID, count) / 1000f / 60f * CConstCfg.Instance.RecruitDiamondPerMinute);
        }

        public int GetSoldierGemUpgradeGemCost(int soldierID, int count, int targetSoldierID)
        {
            return (int)(long)System.Math.Ceiling(
                GetSoldierUpgradeTimeCost(soldierID, count, targetSoldierID) / 1000f / 60f *
                CConstCfg.Instance.RecruitDiamondPerMinute);
        }

        public int GetSoldierRecruitSpeedUpGemCost(int soldierType)
        {
            // Returns 0 when the type has no running recruitment, since there is nothing to speed
            // up.
            var info = Data.recruitInfos.GetValueOrDefault(soldierType);
            if (info == null)
                return 0;
            return (int)(long)System.Math.Ceiling(
                info.GetLeftTime() / 1000f / 60f * CConstCfg.Instance.RecruitDiamondPerMinute);
        }

        public SoldierRecruitInfo GetSoldierRecruitInfo(int soldierType)
        {
            return Data.recruitInfos.GetValueOrDefault(soldierType);
        }

        /// <summary>
        /// 尝试开始训练士兵
        /// </summary>
        public ErrorCode TryStartRecruitSoldier(int soldierID, int count, bool useGem, bool isUpgrade = false,
            int lowLevelSoldierID = -1)
        {
            // Checks run in order, and the first failure is returned as is. A non-positive count
            // is rejected before any config lookup.
            if (count <= 0)
                return ErrCodeCommon.ErrCodeParamError;

            var cfg = CSoldier.I(soldierID);
            if (cfg == null)
                return ErrCode.ErrCodeSoldierConfigNotExist;

            // The requested level may not exceed the highest level the numeric stats allow this
            // type to produce.
            if (cfg.Level > GetSoldierProduceMaxLevel(cfg.Type))
                return ErrCode.ErrCodeSoldierUpgradeLevelError;

            // recruitInfos is keyed by soldier type, so a type can have only one recruitment at a
            // time.
            if (Data.recruitInfos.GetValueOrDefault(cfg.Type) != null)
                return ErrCode.ErrCodeSoldierRecruiting;

            // This config is read only when isUpgrade is set, including the item loop below, so
            // the default id of -1 does not matter for plain recruitment.
            var lowLevelSoldierCfg = CSoldier.I(lowLevelSoldierID);
            if (isUpgrade)
            {
                if (!UIHelper.IsUnlock(FunctionType.SoldierUpgrade, false))
                {
                    return ErrCode.ErrCodeSoldierUpgradeFunctionNotOpen;
                }

                if (lowLevelSoldierCfg == null)
                    return ErrCode.ErrCodeSoldierConfigNotExist;

                if (cfg.Type != lowLevelSoldierCfg.Type)
                    return ErrCode.ErrCodeSoldierTypeNotMatch;

                // An upgrade must raise the level strictly. The player must also own at least
                // count idle soldiers of the source id.
                if (cfg.Level <= lowLevelSoldierCfg.Level)
                    return ErrCode.ErrCodeSoldierUpgradeLevelError;
                    
                if (GetSoldierCount(lowLevelSoldierID) < count)
                    return ErrCode.ErrCodeSoldierNotEnough;
            }

            var resMeta = GetMeta<ResMeta>();
            var storageMeta = GetMeta<StorageMeta>();
            // 检查 Gem 是否足够
            if (useGem)
            {
                // For an upgrade, the source id goes first and the target id third, matching the
                // parameter order of GetSoldierGemUpgradeGemCost.
                var gemCost = !isUpgrade
                    ? GetSoldierGemRecruitGemCost(soldierID, count)
                    : GetSoldierGemUpgradeGemCost(lowLevelSoldierID, count, soldierID);
                // IsResEnough returns an ErrorCode that is tested with the ! operator. A failing
                // code is passed back to the caller unchanged.
                var errorCode = resMeta.IsResEnough(1002, gemCost);
                if (!errorCode)
                    return errorCode;
            }

            // 检查道具是否足够
            var costData = new UICostItemData();
            // ProduceItem and ProduceItemCount are parallel lists read by the same index. For an
            // upgrade, the source soldier's amount at that index is subtracted when the index
            // exists. Example: target needs 50, source needed 30, count 10, so 200 are checked.
            for (int i = 0; i < cfg.ProduceItem.Count; i++)
            {
                var itemID = cfg.ProduceItem[i];
                var itemNum = cfg.ProduceItemCount[i];
                if (isUpgrade && lowLevelSoldierCfg.ProduceItemCount.Count > i)
                {
                    itemNum -= lowLevelSoldierCfg.ProduceItemCount[i];
                }

                var errorCode = storageMeta.CheckItemEnough(itemID, itemNum * count);
                if (!errorCode)
                    return errorCode;
                // Items that are not resources and are locked in storage are collected, so the
                // player confirms spending them before the request goes out.
                if (!StorageConst.IsResType(CItem.I(itemID).Type))
                {
                    var itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(itemID);
                    if (itemData is { locked: true })
                        costData.costItems[itemData.ID] = UIHelper.TipsItemType.Locked;
                }
            }

            // 发送开始训练士兵请求
            if (costData.costItems.Count > 0)
            {
                costData.onConfirm = () =>
                {
                    SendGameMsg(new StartRecruitSoldierReq()
                    {
                        soldierId = soldierID,
                        soldierNum = count,
                        useGem = useGem,
                        isUpgrade = isUpgrade,
                        lowLevelSoldierId = lowLevelSoldierID
                    });
                };
                WndMgr.Show<UICostItem>(costData);
            }
            else
            {
                SendGameMsg(new StartRecruitSoldierReq()
                {
                    soldierId = soldierID,
                    soldierNum = count,
                    useGem = useGem,
                    isUpgrade = isUpgrade,
                    lowLevelSoldierId = lowLevelSoldierID
                });    
            }

            return ErrCodeCommon.ErrCodeSuccess;

        }

        /// <summary>
        /// 尝试完成训练士兵
        /// </summary>
        /// <param name="soldierType"></param>
        /// <param name="useGem"></param>
        public ErrorCode TryFinishRecruitSoldier(int soldierType, bool useGem = false)
        {
            var recruitInfo = Data.recruitInfos.GetValueOrDefault(soldierType);
            if (recruitInfo == null)
                return ErrCode.ErrCodeSoldierRecruitNotFound;

            // With gems, the remaining time is priced at RecruitDiamondPerMinute. Without gems,
            // finishing is allowed only once no time is left.
            var leftTime = recruitInfo.GetLeftTime();
            if (useGem)
            {
                var gemCost = (long)System.Math.Ceiling(leftTime / 1000f / 60f * CConstCfg.Instance
                    .RecruitDiamondPerMinute);
                var errorCode = GetMeta<ResMeta>().IsResEnough(1002, gemCost);
                if (!errorCode)
                    return errorCode;
            }
            else
            {
                if (leftTime > 0)
                {
                    return ErrCode.ErrCodeSoldierRecruitEndTimeNotReached;
                }
            }

            // Data changes only when FinishRecruitSoldierAck comes back, through
            // OnSoldierRecruitFinished.
            SendGameMsg(new FinishRecruitSoldierReq()
            {
                soldierType = soldierType,
                useGem = useGem,
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode TryCancelRecruitSoldier(int soldierType)
        {
            var recruitInfo = Data.recruitInfos.GetValueOrDefault(soldierType);
            if (recruitInfo == null)
                return ErrCode.ErrCodeSoldierRecruitNotFound;

            var endtime = recruitInfo.GetEndTimeAfterSpeedUp();
            // Cancelling is refused once the sped-up end time is at or before GameTime.Time,
            // because the recruitment is then already due.
            if (endtime <= GameTime.Time)
                return ErrCode.ErrCodeSoldierRecruitEndTimeReached;

            SendGameMsg(new CancelRecruitSoldierReq()
            {
                soldierType = soldierType,
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private void OnSoldierRecruitFinished(int soldierID, int count)
        {
            var cfg = CSoldier.I(soldierID);
            // The removed entry is kept so its isUpgrade and lowLevelSoldierID can go into the
            // finish event. CheckNotification then finds no info and only cancels any pending
            // reminder.
            Data.recruitInfos.Remove(cfg.Type, out var removeSoldier);
            CheckNotification(cfg.Type);
            
            EventMgr.I.FireEvent(TEventType.SoldierRecruitInfoChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);

            EventMgr.I.FireEvent(TEventType.SoldierRecruitFinished, soldierID, count, removeSoldier.isUpgrade,
                removeSoldier.lowLevelSoldierID);
        }

        /// <summary>
        /// 获取医院总容量
        /// </summary>
        public int GetHospitalCapacity()
        {
            return (int)GetMeta<NumericMeta>().NumericData.HospitalCapacity;
        }

        /// <summary>
        /// 获取当前医院内的士兵数量
        /// </summary>
        public int GetHospitalSoldierTotalCount()
        {
            return Data.GetHospitalSoldierTotalCount();
        }

        public long GetCureTimeCap()
        {
            // The cap from the numeric stats is multiplied by 60 × 1000, which treats it as
            // minutes and converts it to milliseconds.
            return GetMeta<NumericMeta>().NumericData.PerTreartmentTimeCap * 60 * 1000; //ms
        }
        
        /// <summary>
        /// 获取医院剩余容量
        /// </summary>
        /// <returns></returns>
        public int GetHospitalLeftCapacity()
        {
            return GetHospitalCapacity() - GetHospitalSoldierTotalCount();
        }

        /// <summary>
        /// 获取空闲士兵数量
        /// </summary>
        /// <param name="soldierType"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetHospitalSoldierCount(int soldierType, int level)
        {
            return GetHospitalSoldierCount(SoldierConst.GetSoldierID(soldierType, level));
        }

        /// <summary>
        /// 获取空闲士兵数量
        /// </summary>
        /// <param name="soldierID"></param>
        /// <returns></returns>
        public int GetHospitalSoldierCount(int soldierID)
        {
            return Data.GetHospitalSoldierCount(soldierID);
        }

        /// <summary>
        /// 获取空闲士兵
        /// </summary>
        /// <returns></returns>
        public IReadOnlyDictionary<int, int> GetHospitalSoldierInfo()
        {
            // Returns the hospital dictionary itself, wrapped as read-only.
            return Data.hospitalInfo.soldiers;
        }

        /// <summary>
        /// 获取治疗中的士兵
        /// </summary>
        /// <returns></returns>
        public IReadOnlyDictionary<int, int> GetHospitalCuringSoldierInfo()
        {
            // Returns the batch currently being cured. OnStartCureSoldierAck sets it, and
            // OnFinishCureSoldierNtf clears it.
            return Data.hospitalInfo.curingSoldiers;
        }

        public DataModel.SoldierHospitalInfo GetHospitalInfo()
        {
            return Data.hospitalInfo;
        }

        /// <summary>
        /// 获取士兵的治疗时间
        /// </summary>
        public long GetCureTime(CSoldierCfg cfg)
        {
            var treatmentSpeed = GetMeta<NumericMeta>().NumericData.TreatmentSpeed;
            // Per-soldier cure time is CureTime divided by TreatmentSpeed, rounded up before it is
            // multiplied by a count. Example: CureTime 1000 and speed 3 give 333.3, rounded to
            // 334; ten soldiers give 3340.
            return (long)System.Math.Ceiling(cfg.CureTime / treatmentSpeed);
        }

        public long GetSpeedUpItemTotalTime()
        {
            long totalTime = 0;
            // Adds up the storage items of category 5 whose SubType is 5 or 1. UseParameter[0] is
            // multiplied by 1000 and by the stack size, which reads it as seconds and gives a
            // total in milliseconds. Example: two items with parameter 300 give 600000.
            var itemInfos = G.Player.GetMeta<StorageMeta>().GetStorageItems(5);

            foreach (var itemInfo in itemInfos.Values)
            {
                if (CItem.I(itemInfo.cfgID) is { } itemCfg && (itemCfg.SubType == 5 || itemCfg.SubType == 1))
                {
                    totalTime += itemCfg.UseParameter[0] * 1000 * itemInfo.itemNum;
                }
            }

            return totalTime;
        }

        /// <summary>
        /// 获取治疗时间
        /// </summary>
        /// <param name="soldierInfo">医院中的士兵</param>
        public long GetCureTimeCost(IReadOnlyDictionary<int, int> soldierInfo)
        {
            long timeCost = 0;

            foreach (var (soldierID, count) in soldierInfo)
            {
                var cfg = CSoldier.I(soldierID);
                timeCost += GetCureTime(cfg) * count;
            }

            return timeCost;
        }

        /// <summary>
        /// 获取士兵的治疗资源消耗
        /// </summary>
        /// <param name="soldierInfo">医院中的士兵</param>
        public Dictionary<int, int> GetCureResCost(IReadOnlyDictionary<int, int> soldierInfo)
        {
            // Same summing as in TryStartCureSoldier. A missing count entry adds 0 but still
            // creates the key. Example: two soldier ids needing 5 and 3 of one item, with counts
            // 10 and 20, give 110.
            Dictionary<int, int> costMap = new Dictionary<int, int>();
            foreach (var (soldierID, count) in soldierInfo)
            {
                var cfg = CSoldier.I(soldierID);
                for (int i = 0; i < cfg.CureItem.Count; i++)
                {
                    var itemID = cfg.CureItem[i];
                    var itemNum = i < cfg.CureItemCount.Count ? cfg.CureItemCount[i] : 0;
                    costMap[itemID] = costMap.GetValueOrDefault(itemID) + itemNum * count;
                }
            }

            return costMap;
        }

        /// <summary>
        /// 尝试开始治疗士兵
        /// </summary>
        /// <param name="soldierInfo"></param>
        /// <param name="useGem"></param>
        public ErrorCode TryStartCureSoldier(IReadOnlyDictionary<int, int> soldierInfo, bool useGem,
            bool useSpeedUpItem)
        {
            // A null or empty selection is a parameter error. Only one cure batch can run at a
            // time.
            if (soldierInfo == null || soldierInfo.Count == 0)
                return ErrCodeCommon.ErrCodeParamError;

            if (Data.IsHospitalCuring())
                return ErrCode.ErrCodeSoldierHospitalCuring;

            var costMap = new Dictionary<int, int>();
            long timeCost = 0;
            foreach (var pair in soldierInfo)
            {
                var soldierID = pair.Key;
                var count = pair.Value;
                // Each requested count must be positive and no larger than the number of that
                // soldier id in the hospital. Cure items and time are summed over the whole
                // selection.
                if (count <= 0)
                    return ErrCodeCommon.ErrCodeParamError;

                var cfg = CSoldier.I(soldierID);
                if (cfg == null)
                    return ErrCode.ErrCodeSoldierConfigNotExist;

                var hospitalSoldierCount = Data.GetHospitalSoldierCount(soldierID);
                if (count > hospitalSoldierCount)
                    return ErrCode.ErrCodeSoldierHospitalSoldierCountError;

                for (int i = 0; i < cfg.CureItem.Count; i++)
                {
                    var itemID = cfg.CureItem[i];
                    var itemNum = i < cfg.CureItemCount.Count ? cfg.CureItemCount[i] : 0;
                    costMap[itemID] = costMap.GetValueOrDefault(itemID) + itemNum * count;
                }

                timeCost += GetCureTime(cfg) * count;
            }

            // 检查治疗资源消耗是否足够
            var resMeta = GetMeta<ResMeta>();
            // Every summed cure cost is checked with ResMeta, and the first shortfall is returned.
            foreach (var pair in costMap)
            {
                var itemID = pair.Key;
                var itemNum = pair.Value;
                var errorCode = resMeta.IsResEnough(itemID, itemNum);
                if (!errorCode)
                    return errorCode;
            }

            // 检查GEM消耗是否足够
            var usedItems = new List<(long, int)>();
            if (useGem)
            {
                // Speed-up items are considered only when gems are used. SpeedUpMeta picks items
                // to cover timeCost, and their time is subtracted, so gems pay only the rest.
                if (useSpeedUpItem)
                {
                    var speedUpMeta = GetMeta<SpeedUpMeta>();
                    usedItems = speedUpMeta.GetOneKeySpeedUpItems(5, timeCost);
                    timeCost -= speedUpMeta.GetSpeedUpTime(usedItems);
                }

                // Curing uses RecoveryDiamondPerMinute, not the recruitment rate. Gems are checked
                // only when the rounded remainder is above zero, for example when the items cover
                // the whole time.
                var gemCost = (long)System.Math.Ceiling(timeCost / 1000f / 60f * CConstCfg.Instance
                    .RecoveryDiamondPerMinute);
                if (gemCost > 0)
                {
                    var errorCode = resMeta.IsResEnough(1002, gemCost);
                    if (!errorCode)
                    {
                        return errorCode;
                    }
                }
            }

            // When no speed-up items were chosen, usedItems stays empty and the request carries
            // none.
            var req = new StartCureSoldierReq { useGem = useGem };
            foreach (var (itemID, itemNum) in usedItems)
            {
                req.usedItems.Add(itemID, itemNum);
            }

            // 发送开始治疗士兵请求
            foreach (var pair in soldierInfo)
            {
                var soldierID = pair.Key;
                var countToCure = pair.Value;
                req.soldierInfo.Add(soldierID, countToCure);
            }

            // Hospital state in Data changes only when StartCureSoldierAck arrives.
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode TryFinishCureSoldierByGem(bool useSpeedUpItem)
        {
            if (!Data.IsHospitalCuring())
                return ErrCode.ErrCodeSoldierHospitalCuringNotFound;

            var leftTime = Data.hospitalInfo.GetLeftTime();
            // A batch with no time left cannot be bought out, so an error is returned.
            if (leftTime <= 0)
                return ErrCode.ErrCodeSoldierCureEndTimeReached;

            var usedItems = new List<(long, int)>();
            // Here gems are always the payment, and speed-up items only lower the gem amount.
            // After the items, the gem check is skipped when nothing remains.
            if (useSpeedUpItem)
            {
                var speedUpMeta = GetMeta<SpeedUpMeta>();
                usedItems = speedUpMeta.GetOneKeySpeedUpItems(5, leftTime);
                leftTime -= speedUpMeta.GetSpeedUpTime(usedItems);
            }

            var gemCost = (long)System.Math.Ceiling(leftTime / 1000f / 60f * CConstCfg.Instance
                .RecoveryDiamondPerMinute);
            if (gemCost > 0)
            {
                var errorCode = GetMeta<ResMeta>().IsResEnough(1002, gemCost);
                if (!errorCode)
                    return errorCode;
            }

            var req = new GemSpeedUpCureSoldierReq();
            foreach (var (itemID, itemNum) in usedItems)
            {
                req.usedItems.Add(itemID, itemNum);
            }

            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private void OnSpeedUpTimeChanged(long speedUpTime)
        {
            if (!Data.IsHospitalCuring())
                return;

            // The speed-up notice is dropped when no cure is running; otherwise it is stored for
            // the remaining-time math.
            Data.hospitalInfo.SpeedUpTime = speedUpTime;

            EventMgr.I.FireEvent(TEventType.SoldierCureInfoChanged);
        }

        private void OnSoldierCureFinished(Dictionary<int, int> soldierInfo)
        {
            // The flag is removed before listeners learn that the cure finished.
            FlagUtils.RemoveFlag("BTN_UNION_HELP_CURE_SOLDIER");
            EventMgr.I.FireEvent(TEventType.SoldierCureFinished, soldierInfo);
        }

        public long GetSoldierGiftIdBySoldierType(int soldierType)
        {
            // Returns 0 when the type has no gift id.
            return SoldierGiftIds.GetValueOrDefault(soldierType,0);
        }

        public bool CheckShowGiftCanBuyRed(int soldierType)
        {
            if (!SoldierGiftIds.TryGetValue(soldierType, out var giftId))
            {
                return false;
            }

            // No red dot when the type has no gift, or when the per-role timestamp stored under
            // BtnSoldierPack_{type} falls on the current day. Otherwise GiftMeta decides whether
            // the gift can be bought.
            var time = GamePlayerPrefs.GetLongByRole($"BtnSoldierPack_{soldierType}", 0);
            if (GameCommon.GameTime.InSameDay(time))
            {
                return false;
            }
            return GetMeta<GiftMeta>().CheckCanBuyGift(giftId);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnUpdateSoldierGiftNtf(UpdateSoldierGiftNtf ntf)
        {
            // Three events fire for each entry, so an update for n types fires 3n events.
            foreach (var pair in ntf.soldierGifts)
            {
                var soldierType = pair.Key;
                var giftId = pair.Value;
                Data.UpdateSoldierGiftId(soldierType, giftId);
                EventMgr.I.FireEvent(TEventType.SoldierGiftUpdate, soldierType, giftId);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierGift);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
            }
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnGemSpeedUpCureSoldierAck(GemSpeedUpCureSoldierAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                // Only failures are shown. A successful ack needs no state change in this handler.
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
            }
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnSoldierInfoChangedNtf(SoldierInfoSyncNtf ntf)
        {
            // Each section is applied and announced only when it is non-empty.
            // RefreshTotalSoldierCount still fires for an empty notification.
            if (ntf.soldierInfo.Count > 0)
            {
                foreach (var pair in ntf.soldierInfo)
                {
                    var soldierID = pair.Key;
                    var count = pair.Value;

                    Data.SetSoldierCount(soldierID, count);
                }

                EventMgr.I.FireEvent(TEventType.SoldierCountChanged, ntf.soldierInfo);
            }

            if (ntf.hospitalSoldierInfo.Count > 0)
            {
                foreach (var pair in ntf.hospitalSoldierInfo)
                {
                    var soldierID = pair.Key;
                    var count = pair.Value;

                    Data.SetHospitalSoldierCount(soldierID, count);
                }

                EventMgr.I.FireEvent(TEventType.HospitalSoldierCountChanged, ntf.hospitalSoldierInfo);
            }

            Event.FireEvent(TEventType.RefreshTotalSoldierCount);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnStartRecruitSoldierAck(StartRecruitSoldierAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            // 招募立即完成的情况下由服务器推送消息
            if (ack.useGem)
            {
                EventMgr.I.FireEvent(TEventType.SoldierRecruitFinished, ack.soldierId, ack.soldierNum,
                    ack.isUpgrade, ack.lowLevelSoldierId);
                return;
            }

            var soldierCfg = CSoldier.I(ack.soldierId);
            // The entry is keyed by the soldier's type, which blocks further recruitments of that
            // type in TryStartRecruitSoldier until it is removed.
            Data.recruitInfos[soldierCfg.Type] = new SoldierRecruitInfo
            {
                id = ack.soldierId,
                count = ack.soldierNum,
                startTime = ack.startTime,
                endTime = ack.endTime,
                isUpgrade = ack.isUpgrade,
                lowLevelSoldierID = ack.lowLevelSoldierId,
            };

            EventMgr.I.FireEvent(TEventType.SoldierRecruitInfoChanged);
            CheckNotification(soldierCfg.Type);

            // Same 100 ms delay past the end time as in CheckRecruitingSoldiers.
            EventMgr.I.FireEvent(TEventType.DelayRefreshRedPoint, RedPointType.Building, 
                ack.endTime + 100L);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ToDoList);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnFinishRecruitSoldierAck(FinishRecruitSoldierAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            OnSoldierRecruitFinished(ack.soldierId, ack.soldierNum);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ToDoList);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnFinishRecruitSoldierNtf(FinishRecruitSoldierNtf ntf)
        {
            OnSoldierRecruitFinished(ntf.soldierId, ntf.soldierNum);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnCancelRecruitSoldierAck(CancelRecruitSoldierAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            // Once the entry is gone, CheckNotification cancels the reminder and schedules no new
            // one.
            Data.recruitInfos.Remove(ack.soldierType);
            CheckNotification(ack.soldierType);

            EventMgr.I.FireEvent(TEventType.SoldierRecruitInfoChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnSoldierRecruitSpeedUpTimeChangedNtf(SoldierRecruitSpeedUpTimeChangedNtf ack)
        {
            var info = Data.recruitInfos.GetValueOrDefault(ack.soldierType);
            if (info != null)
            {
                // A new speedUpTime moves the sped-up end time, so the reminder and the delayed
                // red point are rescheduled. Types with no entry are ignored.
                info.speedUpTime = ack.speedUpTime;
                CheckNotification(ack.soldierType);

                EventMgr.I.FireEvent(TEventType.SoldierRecruitInfoChanged);
                EventMgr.I.FireEvent(TEventType.DelayRefreshRedPoint, RedPointType.Building, 
                    info.GetEndTimeAfterSpeedUp() + 100L);
            }
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnStartCureSoldierAck(StartCureSoldierAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            if (ack.useGem)
            {
                // A gem cure finishes at once, so the hospital times and the curing set are left
                // unchanged.
                OnSoldierCureFinished(ack.soldierInfo);
                return;
            }

            Data.hospitalInfo.StartTime = ack.startTime;
            Data.hospitalInfo.EndTime = ack.endTime;
            // The ack's dictionary is stored as curingSoldiers; it is not copied.
            Data.hospitalInfo.curingSoldiers = ack.soldierInfo;

            EventMgr.I.FireEvent(TEventType.SoldierCureInfoChanged);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnFinishCureSoldierNtf(FinishCureSoldierNtf ntf)
        {
            // All four cure fields are reset before the finish and change events fire, so
            // listeners already read the emptied state.
            Data.hospitalInfo.StartTime = 0;
            Data.hospitalInfo.EndTime = 0;
            Data.hospitalInfo.curingSoldiers.Clear();
            Data.hospitalInfo.SpeedUpTime = 0;

            OnSoldierCureFinished(ntf.soldierInfo);

            EventMgr.I.FireEvent(TEventType.SoldierCureInfoChanged);
        }

        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnSoldierCureSpeedUpTimeChangedNtf(SoldierCureSpeedUpTimeChangedNtf ntf)
        {
            OnSpeedUpTimeChanged(ntf.speedUpTime);
        }
        
        [MsgHandler(MsgScopeType.GameServer, false)]
        private void OnTroopDepotAddSoldierNtf(TroopDepotAddSoldierNtf ntf)
        {
            // An empty addition is ignored. A positive startTime also brings a cure batch, which
            // replaces the hospital times and the curing set before the popup data is sent.
            if (ntf.addSoldierDict.Count <= 0) return;
            if (ntf.startTime > 0)
            {
                Data.hospitalInfo.StartTime = ntf.startTime;
                Data.hospitalInfo.EndTime = ntf.endTime;
                Data.hospitalInfo.curingSoldiers = ntf.cureSoldierInfo;
            }

            EventMgr.I.FireEvent(TEventType.ShowUIMinimumTroopsPop, new UIMinimumTroopsPopData()
            {
                addSolderDict = ntf.addSoldierDict,
                soldierNumDict = ntf.soldierNumDict
            });
        }

        /// <summary>
        /// The PowerCap numeric value is watched, and its old and new values are forwarded as an
        /// event.
        /// </summary>
        [NumericWatcher((long)NumericType.PowerCap)]
        private void OnPowerCapChanged(long numericType, long oldValue, long newValue)
        {
            // 战力变化时，刷新显示
            EventMgr.I.FireEvent(TEventType.PowerCapChanged, oldValue, newValue);
        }

        private void CheckNotification(int soldierType)
        {
            // The old reminder is always cancelled first, so each type has at most one reminder
            // scheduled.
            if (mNotificationIDs.Remove(soldierType, out var notificationID))
            {
                TgsHelper.Instance.CancelNotification(notificationID);
            }

            var info = GetSoldierRecruitInfo(soldierType);
            if (info == null)
                return;
            var leftTime = info.GetLeftTime();
            // No reminder is scheduled when there is no recruitment or when it is already due.
            if (leftTime <= 0)
                return;

            // The reminder is set for the current GameTime.Time plus the remaining milliseconds,
            // and its id is kept for later cancellation.
            mNotificationIDs[soldierType] = TgsHelper.Instance.ScheduleNotification(300106,
                GameCommon.GameTime.Time + leftTime);
        }
    }
}
