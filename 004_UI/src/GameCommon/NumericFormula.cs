/*
 * Computes the effective value of a numeric type from a NumericValueDictionary. CalcNumericValue
 * first checks sCalcNumericFunc for a per-type override, which exists only for type 11 via
 * CalcMaxHP. Every other type takes the default path. That path returns a stored final value if
 * one exists and otherwise combines the base, additive, percentage and final parts through
 * BaseCalcNumericVal.
 */
using System;
using System.Collections.Generic;
using GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GARBEZO;

// ReSharper disable once CheckNamespace
namespace GameCommon
{
    public static class NumericFormula
    {
        public static long CalcNumericValue(NumericValueDictionary numericValue, long numericType)
        {
            if (sCalcNumericFunc.TryGetValue(numericType, out var calcNumericFunc))
            {
                return calcNumericFunc(numericValue, numericType);
            }

            return CalcNumericValueDefault(numericValue, numericType);
        }

        private static long CalcNumericValueDefault(NumericValueDictionary numericValue, long numericType)
        {
            var finalValueType = NumericUtils.GetNewNumericType(numericType, 3);
            // Presence of the derived final-value key decides this, not its value, so a stored 0
            // is returned as 0.
            if (!numericValue.TryGetValue(finalValueType, out long finalValue)) // 未配置最终值，普通计算逻辑
            {
                long absLimitType = NumericUtils.GetNewNumericType(numericType, 9);// 数值 + 附加属性 （作为进阶数值的的上限）
                
                long absLimitVal = numericValue.GetAsLong(absLimitType);
                long finalAbsVal = numericValue.GetNumericFinalAbs(numericType);
                long absVal = numericValue.GetNumericAbs(numericType);
                long pctVal = numericValue.GetNumericPct(numericType);
                long initVal = numericValue.GetNumericInitVal(numericType);
                long finalPctVal = numericValue.GetNumericFinalPct(numericType);
                return BaseCalcNumericVal(initVal, absVal, pctVal, finalPctVal, finalAbsVal, absLimitVal);
            }

            return finalValue;
        }

        /// <summary>
        /// Percentages are over 10000. For example, init 1000, add 200, pct 2500, finalPct 8000 and
        /// finalAbs 50 give round(1200 × 1.25 × 0.8) + 50 = 1250. A finalPct of 0 means no final
        /// multiplier rather than ×0, and midpoints round away from zero.
        /// </summary>
        public static long BaseCalcNumericVal(long initVal, long addVal, long pctVal, long finalPctVal, long finalAbs = 0, long maxLimitVal = 0)
        {
            if (pctVal == 0 && finalPctVal == 0)
            {
                return (initVal + addVal + maxLimitVal + finalAbs);
            }

            if (finalPctVal == 0)
            {
                return ((long)Math.Round(1d * (initVal + addVal) * (NumericConst.SCALE_FACTOR + pctVal) / NumericConst.SCALE_FACTOR, MidpointRounding.AwayFromZero) + finalAbs + maxLimitVal);
            }

            // The product is taken in double, so it cannot overflow long but stops being exact
            // above 2^53.
            return ((long)Math.Round(1d * (initVal + addVal) * (NumericConst.SCALE_FACTOR + pctVal) / NumericConst.SCALE_FACTOR * finalPctVal / NumericConst.SCALE_FACTOR, MidpointRounding.AwayFromZero) + finalAbs + maxLimitVal);
        }

        /// <summary>
        /// Ignores numericType and always reads type 11. A nonzero init value wins outright.
        /// Otherwise ATK plus DEF is summed per player soldier type, falling back to plain ATK +
        /// DEF when that sum is not positive.
        /// </summary>
        private static long CalcMaxHP(NumericValueDictionary numericValue, long numericType)
        {
            var initVal = numericValue.GetNumericInitVal(11);
            if (initVal != 0)
            {
                return initVal;
            }
            
            long maxHp = 0;
            foreach (var soldierType in SoldierConst.SoldierType.AllPlayerSoldierTypes)
            {
                maxHp += numericValue.GetATKByTargetType(soldierType);
                maxHp += numericValue.GetDEFByTargetType(soldierType);
            }

            return maxHp <= 0 ? numericValue.ATK + numericValue.DEF : maxHp;
        }

        private static Dictionary<long, Func<NumericValueDictionary, long, long>> sCalcNumericFunc = new() {
            { 11,  CalcMaxHP },
        };
    }
}
