/*
 * Holds numeric attributes as long values keyed by long numeric-type ids. Every read goes through
 * GetByKey: a stored value wins, then an initial value for ids known to CProperty, otherwise 0.
 * Float and double views divide by 10000. Targeted getters build composite ids with
 * NumericUtils.NewNumericTypeID, and effect-type getters fall back to the parent id when the
 * composite is not registered in CBuffTemplate's Sub2ParentNumeric. Writes go through Update,
 * which validates the id, adjusts the value against an optional max attribute, stores it and
 * raises OnNumericChanged only when the value changed.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;

namespace GameCommon.Numeric
{
    /// <summary>
    /// Deriving from Dictionary means the base indexer, Add and Remove are still public. Writes
    /// through them skip Update's validation and never raise OnNumericChanged.
    /// </summary>
    public sealed class NumericValueDictionary : Dictionary<long, long>
    {
        /// <summary>
        /// Optional override for initial values. It is called with the parent numeric type, and
        /// when set its result is always used, even 0. NumericUtils' default applies only while it
        /// is null.
        /// </summary>
        public Func<long, long> GetNumericInitValueFunc;

        /// <summary>
        /// Arguments are (numericType, oldValue, newValue). Update raises it only when the adjusted
        /// new value differs from the old one it was given.
        /// </summary>
        public event Action<long, long, long> OnNumericChanged;

        public NumericValueDictionary()
        {
        }

        /// <summary>
        /// Copies the entries of dict. OnNumericChanged and GetNumericInitValueFunc start unset on
        /// the new instance.
        /// </summary>
        public NumericValueDictionary(Dictionary<long, long> dict) : base(dict)
        {
        }

        /// <summary>
        /// Each property reads one fixed id. Long-typed ones return the raw value, and float-typed
        /// ones return it divided by 10000, so a stored 1500 under id 1009 gives ResourceProduction
        /// 0.15.
        /// </summary>
        public long StorageCap => GetAsLong(1000L);
        public long TavernSpace => GetAsLong(1001L);
        public long EnergyCap => GetAsLong(1002L);
        public long EnergyObtain => GetAsLong(1003L);
        public long ManufactureSlot => GetAsLong(1004L);
        public long QuestSlots => GetAsLong(1005L);
        public long SecretShopSlot => GetAsLong(1006L);
        public long PowerCap => GetAsLong(1007L);
        public float ResourceProduction => GetAsFloat(1009L);
        public float CraftingSpd => GetAsFloat(1010L);
        public long BuildingUpgradeSlot => GetAsLong(1011L);
        public float TroopMarchSpd => GetAsFloat(1013L);
        public long SoldierProduceCapacity => GetAsLong(1016L);
        public float SoldierProduceSpeed => GetAsFloat(1017L);
        public long SoldierProduceMaxLevel => GetAsLong(1018L);
        public long HospitalCapacity => GetAsLong(1019L);
        public long TroopCapacity => GetAsLong(1020L);
        public float ExploreEfficiency => GetAsFloat(1021L);
        public long LoadCapacity => GetAsLong(1022L);
        public float BuildingUpgradeSpeed => GetAsFloat(1023L);
        public float ResearchSpeed => GetAsFloat(1024L);
        public float TreatmentSpeed => GetAsFloat(1025L);
        public long RallySoldierExtraCapacity => GetAsLong(1026L);
        public long CoinProtectCapacity => GetAsLong(1027L);
        public long EnergyObtainDiscount => GetAsLong(1028L);
        public long EnergyUseIncreasePrice => GetAsLong(1029L);
        public long EnergyUseIntroduce => GetAsLong(1030L);
        public long EnergyObtainChatSuccess => GetAsLong(1031L);
        public long EnergyObtainChatFailed => GetAsLong(1032L);
        public long BlackMarketIdentificationNum => GetAsLong(1033L);
        public long OrderSlot => GetAsLong(1034L);
        public long ShipEquipStorageCap => GetAsLong(1035L);
        public long CraftUncommonyProbability => GetAsLong(1036L);
        public long MakingExtraStorageCap => GetAsLong(1037L);
        public long PerTreartmentTimeCap => GetAsLong(1038L);
        public long ResourcesUnlimited => GetAsLong(1039L);
        public long ActvDonateScoreAdd => GetAsLong(1040L);
        public long MinimumTroops => GetAsLong(1041L);
        public long JinhaiCertificate => GetAsLong(1042L);
        public float ReciprocalTreatyProfitRatio => GetAsFloat(1043L);
        public float ReciprocalTreatyExtraGoldBonus => GetAsFloat(1044L);
        public long JinhaiCoinExchange => GetAsLong(1045L);
        public long HeroLevel => GetAsLong(1100L);
        public long HeroSkillLevel => GetAsLong(1101L);
        public long ATK => GetAsLong(2000L);
        public long DEF => GetAsLong(2001L);
        public long SoldierATK => GetAsLong(2002L);
        public long SoldierDEF => GetAsLong(2003L);
        public float DamagePctAdd => GetAsFloat(2010L);
        public float DamagePctAddToA => GetAsFloat(2011L);
        public float DamagePctAddToB => GetAsFloat(2012L);
        public float DamagePctAddToC => GetAsFloat(2013L);
        public float DamagePctAddToD => GetAsFloat(2014L);
        public float DamagePctAddToE => GetAsFloat(2015L);
        public float BossDamagePctAdd => GetAsFloat(2016L);
        public float DamageTakenPctAdd => GetAsFloat(2020L);
        public float DamageTakenPctAddFromA => GetAsFloat(2021L);
        public float DamageTakenPctAddFromB => GetAsFloat(2022L);
        public float DamageTakenPctAddFromC => GetAsFloat(2023L);
        public float PlayerInjurePctAdd => GetAsFloat(2024L);
        public float EnemyInjurePctAdd => GetAsFloat(2025L);
        public float PlayerDeathPctAdd => GetAsFloat(2026L);
        public float EnemyDeathPctAdd => GetAsFloat(2027L);
        public float RestoreHP => GetAsFloat(2028L);
        public long ReduceFatalDamage => GetAsLong(2029L);
        public long HeroHurt => GetAsLong(2030L);
        public float RoundEndAddDamage => GetAsFloat(2031L);
        public float PropertyRate => GetAsFloat(2032L);
        public float ItemATKBoost => GetAsFloat(2033L);
        public float ItemDEFBoost => GetAsFloat(2034L);
        public float ItemATKandDEFBoost => GetAsFloat(2035L);
        public long AddEffectiveTime => GetAsLong(2036L);
        public float FinalDamage => GetAsFloat(2037L);
        public float HeroATK => GetAsFloat(2038L);
        public float HeroDEF => GetAsFloat(2039L);
        public float HeroHurtProbability => GetAsFloat(2040L);
        public long SummonFollower => GetAsLong(2041L);
        public float FollowerAttr => GetAsFloat(2042L);
        public long TroopMarchTime => GetAsLong(2043L);
        public long HeroNotUseSkill => GetAsLong(2044L);
        public long ImmunityHeroNotUseSkill => GetAsLong(2045L);
        public long UnableToSeekRevenge => GetAsLong(2046L);
        public long KnockOutCity => GetAsLong(2047L);
        public long DisperseMonumentStorm => GetAsLong(2048L);
        public float ShipSuicideAttack => GetAsFloat(2049L);
        public long GvGTroopBattleTimes => GetAsLong(2050L);
        public long PowerBiggerWin => GetAsLong(2051L);
        public long GvGTroopBattleNumber => GetAsLong(2052L);
        public float DefeatTroopSuppressionPowerRatio => GetAsFloat(2053L);
        public long LowTierInjuryOnDefeat => GetAsLong(2054L);
        public long LowTierInjuryOnVictory => GetAsLong(2055L);
        public float VictoryTroopSuppressionPowerRatio => GetAsFloat(2056L);
        public float ExploreNumUpCoefficient => GetAsFloat(2057L);
        public long HeroStarSuppression => GetAsLong(2058L);
        public float PlunderingMaxResource => GetAsFloat(2059L);
        public float SkillValueMultiplier => GetAsFloat(2060L);
        public long SoldierCapacityMilitaryAdd => GetAsLong(2061L);
        public float ShipEquipDurable => GetAsFloat(2100L);
        public long AddDamage => GetAsLong(2101L);
        public long ImmuneDamage => GetAsLong(2102L);
        public long GuildMemberCapacity => GetAsLong(3001L);
        public long GuildHelpTime => GetAsLong(3002L);
        public long GuildHelpCount => GetAsLong(3003L);
        public long RallyMemberCapacity => GetAsLong(3004L);
        public long GuildSoldierRecruitCap => GetAsLong(3005L);
        public long FlagShipCapacity => GetAsLong(3006L);
        public float GuildSoldierRecruitSpeed => GetAsFloat(3007L);
        public long FlagShipExtraGarrisonCapacity => GetAsLong(3008L);
        public long DoubleVisitReward => GetAsLong(4001L);
        public long DoubleVisitedReward => GetAsLong(4002L);
        public long ExpdMapInfluenceRecoverSpeed => GetAsLong(5001L);
        public long ExpdMapInfluenceReduceSpeed => GetAsLong(5002L);
        public long ConcurrentEscortTimes => GetAsLong(5010L);
        public long EscortLimit => GetAsLong(5011L);
        public long EscortTimesConSume => GetAsLong(5012L);
        public long TransportShipPlundered => GetAsLong(5013L);
        public long NotAffectedTimes => GetAsLong(5014L);
        public float FightKvkEchoMonsterTiredDebuff => GetAsFloat(5015L);
        public float Stage1TechConsumeDown => GetAsFloat(5016L);
        public float Stage2TechConsumeDown => GetAsFloat(5017L);
        public long KVKPowerNew => GetAsLong(5018L);
        public float HeroEquipAttrEnhance => GetAsFloat(5019L);
        public float KVKPureEchoGetSpeed => GetAsFloat(5020L);
        public long KVKPureEchoStorageLimit => GetAsLong(5021L);
        public long FightCrazy => GetAsLong(5022L);
        public long ActivateHeroStarAttr => GetAsLong(5023L);

        /// <summary>
        /// These small ids are narrowed to int. In an unchecked context a value beyond int range
        /// keeps only its low 32 bits.
        /// </summary>
        public int CustomMaxLimit => (int)GetAsLong(2L);
        public int CustomRefreshInterval => (int)GetAsLong(3L);
        public int SellCustomMaxLimit => (int)GetAsLong(4L);
        public int SellCustomRefreshInterval => (int)GetAsLong(5L);
        /// <summary>
        /// Adds 1 to the stored value, so a missing or 0 entry gives a ratio of 1, and a stored 2
        /// gives 3.
        /// </summary>
        public int ShopSellPriceRatio => 1 + (int)GetAsLong(6L);
        public int MakeItemDoubleNum => (int)GetAsLong(7L);
        public int MakeItemCostResHalfNum => (int)GetAsLong(8L);
        public int MakeItemCostTimeHalfNum => (int)GetAsLong(9L);
        public long HP => GetAsLong(10L);
        public long MaxHP => GetAsLong(11L);
        public long RallyMaxHP => GetAsLong(12L);

        /// <summary>
        /// Targeted getters pass 0 in the position where GetEffectNumericType passes an effect
        /// type, plus a fixed second and third argument and the caller's target type. The composite
        /// id is read as is, with no parent fallback.
        /// </summary>
        public float GetCraftingSpdByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 5L, 1010L, targetType));
        }

        public float GetTroopMarchSpdByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 3L, 1013L, targetType));
        }

        public long GetSoldierProduceCapacityByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 1016L, targetType));
        }

        public float GetSoldierProduceSpeedByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 1017L, targetType));
        }

        public long GetSoldierProduceMaxLevelByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 1018L, targetType));
        }

        /// <summary>
        /// Passes through GetEffectNumericType. With both effectType and targetType at 0 it reads
        /// id 1020, the same value as TroopCapacity.
        /// </summary>
        public long GetTroopCapacityByEffectType(int effectType, int targetType = 0)
        {
            return GetAsLong(GetEffectNumericType(effectType, targetType, 1020L));
        }

        public long GetMakingExtraStorageCapByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 1L, 1L, targetType));
        }

        public long GetMinimumTroopsByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 1041L, targetType));
        }

        public long GetATKByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 2000L, targetType));
        }

        public long GetATKByEffectType(int effectType, int targetType = 0)
        {
            return GetAsLong(GetEffectNumericType(effectType, targetType, 2000L));
        }

        public long GetDEFByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 2001L, targetType));
        }

        public long GetDEFByEffectType(int effectType, int targetType = 0)
        {
            return GetAsLong(GetEffectNumericType(effectType, targetType, 2001L));
        }

        public long GetSoldierATKByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 2002L, targetType));
        }

        public long GetSoldierDEFByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 2003L, targetType));
        }

        public float GetDamagePctAddByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 2010L, targetType));
        }

        public float GetDamagePctAddToAByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 2011L, targetType));
        }

        public float GetDamagePctAddToBByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 2012L, targetType));
        }

        public float GetDamagePctAddToCByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 2013L, targetType));
        }

        public float GetDamagePctAddToDByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 2014L, targetType));
        }

        public float GetDamageTakenPctAddByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 2L, 2020L, targetType));
        }

        public float GetPlayerInjurePctAddByEffectType(int effectType, int targetType = 0)
        {
            return GetAsFloat(GetEffectNumericType(effectType, targetType, 2024L));
        }

        public float GetEnemyInjurePctAddByEffectType(int effectType, int targetType = 0)
        {
            return GetAsFloat(GetEffectNumericType(effectType, targetType, 2025L));
        }

        public float GetPlayerDeathPctAddByEffectType(int effectType, int targetType = 0)
        {
            return GetAsFloat(GetEffectNumericType(effectType, targetType, 2026L));
        }

        public float GetEnemyDeathPctAddByEffectType(int effectType, int targetType = 0)
        {
            return GetAsFloat(GetEffectNumericType(effectType, targetType, 2027L));
        }

        public long GetAddEffectiveTimeByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 6L, 2L, targetType));
        }

        public float GetHeroATKByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 7L, 4L, targetType));
        }

        public float GetHeroDEFByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 7L, 5L, targetType));
        }

        public float GetHeroHurtProbabilityByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 7L, 3L, targetType));
        }

        public long GetHeroNotUseSkillByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 8L, 2044L, targetType));
        }

        public long GetImmunityHeroNotUseSkillByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 8L, 2045L, targetType));
        }

        public long GetHeroStarSuppressionByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 7L, 7L, targetType));
        }

        public float GetSkillValueMultiplierByTargetType(int targetType)
        {
            return GetAsFloat(NumericUtils.NewNumericTypeID(0, 6L, 8L, targetType));
        }

        public long GetSoldierCapacityMilitaryAddByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 2L, 2061L, targetType));
        }

        public long GetActivateHeroStarAttrByTargetType(int targetType)
        {
            return GetAsLong(NumericUtils.NewNumericTypeID(0, 7L, 6L, targetType));
        }

        /// <summary>
        /// 按效果类型与目标类型取子属性，配置中不存在时退回父属性
        /// </summary>
        private static long GetEffectNumericType(int effectType, int targetType, long parentType)
        {
            // A positive effect or target type asks for a sub-attribute. When both are 0 or
            // negative the parent id is used unchanged.
            if (effectType > 0 || targetType > 0)
            {
                long subType = NumericUtils.NewNumericTypeID(effectType, 0L, parentType, targetType);
                // Uses the composite only if it is registered as a sub-type. For example,
                // effectType 3 with targetType 0 builds a composite id, and if that id has no
                // Sub2ParentNumeric entry the read falls back to parentType.
                return CBuffTemplate.Instance.Sub2ParentNumeric.ContainsKey(subType) ? subType : parentType;
            }
            return parentType;
        }

        /// <summary>
        /// These four wrappers differ only in the calc type they pass to GetAsLong(long, long): 1,
        /// 2, 4 or 5.
        /// </summary>
        public long GetNumericAbs(long numericType)
        {
            return GetAsLong(numericType, 1L);
        }

        public long GetNumericPct(long numericType)
        {
            return GetAsLong(numericType, 2L);
        }

        public long GetNumericFinalPct(long numericType)
        {
            return GetAsLong(numericType, 4L);
        }

        public long GetNumericFinalAbs(long numericType)
        {
            return GetAsLong(numericType, 5L);
        }

        /// <summary>
        /// Values are fixed-point with 4 decimal places, so 2500 reads as 0.25. The 1f factor makes
        /// the division floating-point, and float keeps only about 7 significant digits for large
        /// values.
        /// </summary>
        public float GetAsFloat(long numericType)
        {
            return 1f * GetByKey(numericType) / 10000f;
        }

        /// <summary>
        /// Same scaling as GetAsFloat, but in double, which keeps more precision for large stored
        /// values.
        /// </summary>
        public double GetAsDouble(long numericType)
        {
            return 1d * GetByKey(numericType) / 10000d;
        }

        /// <summary>
        /// Truncating cast: a stored value outside int range does not round-trip.
        /// </summary>
        public int GetAsInt(long numericType)
        {
            return (int)GetByKey(numericType);
        }

        public long GetAsLong(long numericType)
        {
            return GetByKey(numericType);
        }

        /// <summary>
        /// Only ids in NumericRelation.DirectlyChangeAttrs may be set here. Any other id reports an
        /// error and leaves the dictionary untouched.
        /// </summary>
        public void SetDirectlyNumericValue(long numericType, long value)
        {
            if (!NumericRelation.DirectlyChangeAttrs.Contains(numericType))
            {
                D.I?.Error(string.Format("SetNumericValue: numericType: {0} is not support", numericType), true);
                return;
            }
            // The current value, including an initial value from GetByKey, is passed as oldValue
            // so Update can decide whether to raise the change event.
            long oldValue = GetByKey(numericType);
            Update(numericType, oldValue, value);
        }

        /// <summary>
        /// Adds a signed delta instead of replacing the value. It has the same DirectlyChangeAttrs
        /// guard as SetDirectlyNumericValue.
        /// </summary>
        public void ChangeDirectlyNumericValue(long numericType, long value)
        {
            if (!NumericRelation.DirectlyChangeAttrs.Contains(numericType))
            {
                D.I?.Error(string.Format("ChangeNumericValue: numericType: {0} is not support", numericType), true);
                return;
            }
            long oldValue = GetByKey(numericType);
            long newValue = oldValue + value;
            // Clamps at 0 before Update adjusts the value further. For example, old 5 with delta
            // -8 gives -3, which becomes 0.
            if (newValue < 0L)
            {
                newValue = 0L;
            }
            Update(numericType, oldValue, newValue);
        }

        /// <summary>
        /// oldValue comes from the caller and is not re-read from the dictionary. The event
        /// comparison therefore uses whatever the caller passed in.
        /// </summary>
        public void Update(long numericType, long oldValue, long newValue)
        {
            // An id that NumericUtils does not accept is silently ignored: nothing is stored and
            // no event fires.
            if (!NumericUtils.IsValidNumericType(numericType))
            {
                return;
            }
            // Without a MaxRelations entry the value is adjusted with a max of 0. With one, the
            // current value of the linked max attribute is read first.
            long maxValue = 0L;
            if (NumericRelation.MaxRelations.TryGetValue(numericType, out long maxType))
            {
                maxValue = GetByKey(maxType);
            }
            newValue = NumericUtils.AdjustNumericValue(numericType, newValue, maxValue);
            // The adjusted value is stored even when it equals oldValue, so an id read only
            // through defaults becomes an explicit entry.
            this[numericType] = newValue;
            if (oldValue != newValue)
            {
                OnNumericChanged?.Invoke(numericType, oldValue, newValue);
            }
        }

        /// <summary>
        /// The id is reduced to its parent first, so every sub-type shares its parent's initial
        /// value.
        /// </summary>
        public long GetNumericInitVal(long numericType)
        {
            numericType = NumericUtils.GetParentNumericType(numericType);
            return GetNumericInitValueFunc?.Invoke(numericType) ?? NumericUtils.GetNumericInitVal(numericType);
        }

        /// <summary>
        /// A missing key is different from a stored 0. Only a missing key falls back to the initial
        /// value, and only when CProperty knows the id. Unknown missing ids read as 0.
        /// </summary>
        private long GetByKey(long key)
        {
            if (!TryGetValue(key, out long value))
            {
                if (CProperty.ContainsKey(key))
                {
                    return GetNumericInitVal(key);
                }
                return 0L;
            }
            return value;
        }

        /// <summary>
        /// For a registered sub-type, the result is the parent's value plus the sub-type's own
        /// value, both under the same calc type. For example, sub S with parent P and calc 2 gives
        /// value(P at 2) + value(S at 2). Only one level is summed, because the parent is read with
        /// the single-argument GetAsLong.
        /// </summary>
        public long GetAsLong(long numericType, long calcType)
        {
            if (CBuffTemplate.Instance.Sub2ParentNumeric.TryGetValue(numericType, out long parentType))
            {
                return GetAsLong(NumericUtils.GetNewNumericType(parentType, calcType))
                       + GetAsLong(NumericUtils.GetNewNumericType(numericType, calcType));
            }
            return GetAsLong(NumericUtils.GetNewNumericType(numericType, calcType));
        }
    }
}
