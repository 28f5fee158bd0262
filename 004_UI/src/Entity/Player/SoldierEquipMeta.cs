/*
 * Keeps the client copy of soldier equipment levels keyed by equipment ID, reads soldier attack
 * and defence from NumericMeta, and validates and sends upgrade requests. Every upgrade check goes
 * through the private CheckCanReqUpgradeSoldierEquip, which tests max level, a building star-level
 * precondition and material stock, in that order. The per-soldier query overloads pass showObtain
 * false, while ReqUpgradeSoldierEquipReq keeps the default of true. The upgrade ack writes the new
 * level into Data and fires change and red-point events.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;
using Logic;
using Red;

namespace Entity.Player
{
    [Name("soldierEquip")]
    public class SoldierEquipMeta : PlayerMetaBase<SoldierEquipData>
    {
        public Dictionary<int, int> EquipLevel => Data.equipLevel;

        /// <summary>
        /// Attack and defence differ only in the third part of the numeric type ID (2002 vs 2003).
        /// The soldier type fills the last part, so each soldier type reads its own value.
        /// </summary>
        public long GetSoldierEquipAtk(int soldierType)
        {
            var numericMeta = GetMeta<NumericMeta>();

            return numericMeta.NumericData.GetNumericAbs(NumericUtils.NewNumericTypeID(0, 2, 2002, soldierType));
        }

        public long GetSoldierEquipDef(int soldierType)
        {
            var numericMeta = GetMeta<NumericMeta>();

            return numericMeta.NumericData.GetNumericAbs(NumericUtils.NewNumericTypeID(0, 2, 2003, soldierType));
        }

        /// <summary>
        /// The request goes out only after the full check passes, with showObtain left at true. The
        /// stored level changes later, in OnUpgradeSoldierEquipAck.
        /// </summary>
        public ErrorCode ReqUpgradeSoldierEquipReq(int equipId)
        {
            var res = CheckCanReqUpgradeSoldierEquip(equipId);

            if (res != ErrCodeCommon.ErrCodeSuccess)
            {
                return res;
            }

            var req = new UpgradeSoldierEquipReq()
            {
                soldierEquipId = equipId
            };

            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns true as soon as any equipment type of this soldier can be upgraded. It returns
        /// false when none can, or when AllSoldierEquips is empty.
        /// </summary>
        public bool CheckCanUpgradeSoldierEquip(int soldierType)
        {
            foreach (var equipType in SoldierConst.SoldierEquipType.AllSoldierEquips)
            {
                var id = SoldierConst.GetSoldierEquipID(soldierType, equipType);
                var res = CheckCanReqUpgradeSoldierEquip(id, false);
                if (res)
                {
                    return true;
                }
            }

            return false;
        }

        public bool CheckCanUpgradeSoldierEquip(int soldierType, int soldierEquipType)
        {
            var equipId = SoldierConst.GetSoldierEquipID(soldierType, soldierEquipType);
            var res = CheckCanReqUpgradeSoldierEquip(equipId, false);
            return res;
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnUpgradeSoldierEquipAck(UpgradeSoldierEquipAck ack)
        {
            // A failed ack is ignored without a tip, and Data and red points stay as they were.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The indexer is used so that the first upgrade of an equipment ID adds its entry.
            Data.equipLevel[ack.soldierEquipId] = ack.soldierEquipLevel;
            EventMgr.I.FireEvent(TEventType.SoldierEquipChanged, ack.soldierEquipId, ack.soldierEquipLevel);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierEquip);
        }

        ErrorCode CheckCanReqUpgradeSoldierEquip(int equipId, bool showObtain = true)
        {
            // Equipment with no entry counts as level 0. A missing max-level config also gives 0,
            // so such an ID always reports already max level.
            var curLevel = EquipLevel.GetValueOrDefault(equipId);
            var maxLevel = CSoldierEquipLevel.Instance.MaxLevel.GetValueOrDefault(equipId);
            if (curLevel >= maxLevel)
            {
                return ErrCode.ErrCodeSoldierEquipAlreadyMaxLevel;
            }

            // The next level's config ID is built from the equipment ID and curLevel + 1.
            var cfgID = SoldierConst.GetSoldierEquipCfgID(equipId, curLevel + 1);
            var soldierEquipLevelCfg = CSoldierEquipLevel.I(cfgID);

            // An UpdateCondition of 0 or below means there is no building requirement. Otherwise
            // it is parsed into a building type and a star level, and the building with ID
            // GenID(type, 1) must reach that star level.
            if (soldierEquipLevelCfg.UpdateCondition > 0)
            {
                var (buildingType, starLevel) = BuildingConst.ParseStarLevel(soldierEquipLevelCfg.UpdateCondition);
                if(GetMeta<BuildingMeta>().GetBuildingStarLevel(BuildingConst.GenID(buildingType, 1)) < starLevel)
                {
                    return ErrCode.ErrCodeBuildingPreConditionNotMet;
                }
            }

            var costMaterial = soldierEquipLevelCfg.CostMaterial;
            // CostMaterial is a flat list of item ID and count pairs: for example [101, 5, 102, 3]
            // needs 5 of item 101 and 3 of item 102. The loop stops at the first item that is
            // short.
            for (var i = 0; i < costMaterial.Count; i += 2)
            {
                var itemId = costMaterial[i];
                var itemCount = costMaterial[i + 1];

                if (!GetMeta<StorageMeta>().CheckItemEnough(itemId, itemCount, showObtain: showObtain))
                {
                    return ErrCode.ErrCodeSoldierEquipUpgradeMaterialNotEnough;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
