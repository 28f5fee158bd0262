/*
 * Keeps the player's numeric attributes and a separate set of season troop attributes in step with
 * server notifications, and answers attribute, capacity, price and power-cap queries from them.
 * InitFromData and the season-attribute handler each rebuild the cached season dictionary from
 * Data.seasonTroopAttrInfos, so the cache changes only through those two paths. The Get-Numeric
 * methods can strip the season share from a value while an expedition season is set. Each changed
 * attribute goes first to NumericDispatcher and is then raised as an OnNumericChanged event. Power
 * caps and change sources are stored per key and read back with defaults when absent.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;
    using alteria;
    using DataModel;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Numeric;
    using GameEvent;
    using MongoDB.Bson;

    [Name("numeric")]
    public sealed class NumericMeta : PlayerMetaBase<NumericData>
    {
        /// <summary>
        /// Season troop attributes converted to a NumericValueDictionary. It is set in InitFromData
        /// and replaced whenever the season attributes notification arrives, so it follows
        /// Data.seasonTroopAttrInfos.
        /// </summary>
        private NumericValueDictionary mSeasonTroopAttrInfos;

        public NumericValueDictionary NumericData
        {
            get { return Data.numericAttrs; }
        }

        public NumericValueDictionary SeasonTroopNumeric
        {
            get { return mSeasonTroopAttrInfos; }
        }

        public override void InitFromData(BsonDocument data)
        {
            base.InitFromData(data);

            mSeasonTroopAttrInfos = NumericUtils.ConvertAttrToNumericValueDictionary(Data.seasonTroopAttrInfos);
        }

        /// <summary>
        /// Returns the full absolute value unless the caller passes useSeasonNumeric as false while
        /// an expedition season is set (ExpdSeasonCfgID above zero). In that case the season troop
        /// share is subtracted: a full value of 500 with a season share of 120 gives 380.
        /// GetNumericPct and GetNumericFinalPct follow the same rule.
        /// </summary>
        public long GetNumericAbs(long numericId, bool useSeasonNumeric = true)
        {
            var expMeta = Player.GetMeta<ExpdMeta>();
            if (expMeta.ExpdSeasonCfgID <= 0 || useSeasonNumeric)
            {
                return NumericData.GetNumericAbs(numericId);
            }

            long origin = NumericData.GetNumericAbs(numericId);
            long season = mSeasonTroopAttrInfos.GetNumericAbs(numericId);
            return origin - season;
        }

        public long GetNumericPct(long numericId, bool useSeasonNumeric = true)
        {
            var expMeta = Player.GetMeta<ExpdMeta>();
            if (expMeta.ExpdSeasonCfgID <= 0 || useSeasonNumeric)
            {
                return NumericData.GetNumericPct(numericId);
            }

            long origin = NumericData.GetNumericPct(numericId);
            long season = mSeasonTroopAttrInfos.GetNumericPct(numericId);
            return origin - season;
        }

        public long GetNumericFinalPct(long numericId, bool useSeasonNumeric = true)
        {
            var expMeta = Player.GetMeta<ExpdMeta>();
            if (expMeta.ExpdSeasonCfgID <= 0 || useSeasonNumeric)
            {
                return NumericData.GetNumericFinalPct(numericId);
            }

            long origin = NumericData.GetNumericFinalPct(numericId);
            long season = mSeasonTroopAttrInfos.GetNumericFinalPct(numericId);
            return origin - season;
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnUpdateNumericInfosNtf(UpdateNumericInfosNtf ntf)
        {
            var numericAttrs = Data.numericAttrs;
            foreach (var attr in ntf.attrs)
            {
                // The value is written and dispatched only when it differs from the stored one, so
                // a repeated value raises no event.
                long oldValue = Data.GetAsLong(attr.Key);
                long newValue = attr.Value;
                if (oldValue != newValue)
                {
                    numericAttrs[attr.Key] = newValue;

                    OnNumericChanged(attr.Key, oldValue, newValue);
                }
            }

            // Change sources are overwritten per key and are never removed here.
            foreach (var changeSource in ntf.changeSources)
            {
                Data.numericChangeSources[changeSource.Key] = changeSource.Value;
            }
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnUpdateSeasonTroopAttrsNtf(UpdateSeasonTroopAttrsNtf ntf)
        {
            // Clearing first drops keys that are absent from the notification, so the message
            // replaces the whole set instead of merging into it.
            Data.seasonTroopAttrInfos.Clear();
            foreach (var attr in ntf.attrs)
            {
                Data.seasonTroopAttrInfos[attr.Key] = attr.Value;
            }

            // The cached dictionary is rebuilt from the refreshed data. Without this step the
            // season subtraction in the Get methods would use stale values.
            mSeasonTroopAttrInfos = NumericUtils.ConvertAttrToNumericValueDictionary(Data.seasonTroopAttrInfos);
        }

        private void OnNumericChanged(long numericType, long oldValue, long newValue)
        {
            // The dispatcher runs first, and then the event is raised with the same type and
            // values.
            NumericDispatcher.Dispatch(Player, numericType, oldValue, newValue);

            Event.FireEvent(TEventType.OnNumericChanged, numericType, oldValue, newValue);
        }

        public long RallyExtraSoldierCapacity
        {
            get
            {
                return CConstCfg.Instance.RallySoldierNumDefault +
                       NumericData.RallySoldierExtraCapacity;
            }
        }

        // 作战兵力容量
        public long GetTroopCapacity(NumericEffectType effectType, bool useSeasonNumeric)
        {
            // A non-default effect type reads the capacity recorded for that effect type, and the
            // default value falls back to the general TroopCapacity. Both branches add the
            // configured base cap.
            return effectType != default(NumericEffectType) ?
                CConstCfg.Instance.BaseTroopSoldierCap + NumericData.GetTroopCapacityByEffectType((int)effectType, 0) :
                CConstCfg.Instance.BaseTroopSoldierCap + NumericData.TroopCapacity;
        }

        // 体力提升价格百分比
        public long GetEnergyObtainDiscount(int initVal)
        {
            return GetItemNumericValue(initVal, 1028L);
        }

        // 体力恢复提升货币数量
        public long GetEnergyUseIncreasePrice(int initVal)
        {
            return GetItemNumericValue(initVal, 1029L);
        }

        // 货币替代恢复贵品转化比例
        public long GetEnergyUseIntroduce(int initVal)
        {
            return GetItemNumericValue(initVal, 1030L);
        }

        /// <summary>
        /// Combines the full absolute, percent and final-percent bonuses of one numeric type with
        /// the base value through NumericFormula.BaseCalcNumericVal. These bonuses are not
        /// season-adjusted, and zero is passed for the formula's last two arguments.
        /// </summary>
        private long GetItemNumericValue(int initVal, long numericType)
        {
            long abs = NumericData.GetNumericAbs(numericType);
            long pct = NumericData.GetNumericPct(numericType);
            long finalPct = NumericData.GetNumericFinalPct(numericType);
            return NumericFormula.BaseCalcNumericVal(initVal, abs, pct, finalPct, 0, 0);
        }

        public int PowerProgressID => Data.powerProgressId;

        public List<PowerCapSourceTypeData> PowerCapSourceTypeData => Data.powerCapSourceTypeDatas;

        public bool CheckCanShowPowerUp(Boolean showTips = false)
        {
            // 功能未解锁
            if (!GetMeta<FunctionUnlockMeta>().IsUnlock(1052, showTips))
                return false;

            // The time cycle is checked for the player's origin sea area. When the cycle is
            // closed, a tip is shown only if showTips is set.
            int areaId = (int)GetMeta<BasicMeta>().OriginSeaArea;
            if (!GetMeta<TimeCycleMeta>().IsTimeCycleOpen(7002, areaId))
            {
                if (showTips)
                {
                    UI.UIHelper.PopTips("Text_Power_Up_Unlock_Tips");
                }
                return false;
            }

            return true;
        }

        public ChangeSourceData GetSourceChangeInfos(long numericType)
        {
            // Returns the type's default value when no source has been recorded for the numeric
            // type.
            return Data.numericChangeSources.GetValueOrDefault(numericType);
        }

        public long GetPowerCapByType(int type)
        {
            // Gives 0 for a type that has no stored cap.
            return Data.powerCaps.GetValueOrDefault(type);
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnUpdatePowerProgressIDNtf(UpdatePowerProgressIDNtf ntf)
        {
            Data.powerProgressId = ntf.id;
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnUpdateSourcePowerCapNtf(UpdateSourcePowerCapNtf ntf)
        {
            Data.powerCaps[ntf.type] = ntf.powerCap;
            Event.FireEvent(TEventType.UpdateSourcePowerCapNumeric, ntf.type, ntf.powerCap);
        }

        [MsgHandler(MsgScopeType.Self)]
        private void OnBatchUpdateSourcePowerCapNtf(BatchUpdateSourcePowerCapNtf ntf)
        {
            // Batch entries are merged into the existing caps, so types missing from the message
            // keep their old values.
            foreach (var item in ntf.powerCaps)
            {
                Data.powerCaps[item.Key] = item.Value;
            }
            // A single event is raised for the whole batch with type 0 and cap 0. The
            // single-update handler instead passes the actual type and cap.
            Event.FireEvent(TEventType.UpdateSourcePowerCapNumeric, 0, 0L);
        }
    }
}
