/*
 * Packs and unpacks the long numeric type ids used for attributes, and turns affix or attribute
 * maps into computed NumericValueDictionary or MapNumericData results. An attribute id carries its
 * calc type as its last decimal digit: GetNewNumericType appends it, and GetNumericCalcType and
 * GetRealNumericType read it back. NewNumericTypeID and its four decoders use a second,
 * sign-dependent layout for grouped ids. The conversion methods first sum raw values per encoded
 * id. They then compute each base type with NumericFormula, and after that recompute the types
 * listed in NumericRelation.ChangeRelateAttrs. Sub types are folded to their parent through
 * CBuffTemplate.Sub2ParentNumeric before any NumericRelation set lookup.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using alteria;
using GARBEZO;
using UnityEngine;

namespace GameCommon.Numeric
{
  public static class NumericUtils
  {
    /// <summary>
    /// In NewNumericTypeID ids, the effect type sits at this place value and everything below it
    /// holds the special type, special id and sub type.
    /// </summary>
    private const long EFFECT_TYPE_MAGIC_NUM = 100000000000L; //1000亿 放下2位最大值为99
    /// <summary>
    /// The special type sits at this place value, so the special id and sub type must stay below it
    /// to decode.
    /// </summary>
    private const int MAGIC_NUM = 10000000; //1千万放特种分类
    /// <summary>
    /// In the negative layout the special id is shifted by this factor, leaving four digits for a
    /// sub type of 10 to 9998.
    /// </summary>
    private const int SUB_MAGIC_NAME = 10000; //放四位

    /// <summary>
    /// The special and sub types of the hero group buff ids that UIHeroPower builds with
    /// NewNumericTypeID. The code gives them no values: the special type follows
    /// NumericWatcherType's last, the sub types are numbered in order.
    /// </summary>
    public static class NumericIDGroupType
    {
      public const long BuffAtkPct = 3;
    }

    public static class NumericIDSubType
    {
      public const long StandardGroup = 1;
      public const long StandardDefend = 2;
    }

    /// <summary>
    /// Falls back to 0 when CProperty has no entry for the type.
    /// </summary>
    public static long GetNumericInitVal(long numericType)
    {
      return CProperty.I(numericType)?.InitVal ?? 0L;
    }

    public static bool IsMapNumericType(long numericType)
    {
      numericType = GetParentNumericType(numericType);
      return NumericRelation.MapAttrs.Contains(numericType);
    }

    public static bool IsUnionNumericType(long numericType)
    {
      numericType = GetParentNumericType(numericType);
      return NumericRelation.UnionAttrs.Contains(numericType);
    }

    public static bool IsUnionShipNumericType(long numericType)
    {
      numericType = GetParentNumericType(numericType);
      return NumericRelation.UnionShipOnlyUnionUsedAttrs.Contains(numericType);
    }

    // 属性数据乘以10000
    public static float GetFloat(long value)
    {
      return 1.0f * value / 10000f;
    }

    public static bool IsTroopNumericType(long numericType)
    {
      numericType = GetParentNumericType(numericType);
      return NumericRelation.TroopAttrs.Contains(numericType);
    }

    public static bool IsTroopExcludeAffixId(int affixId)
    {
      return NumericRelation.TroopExcludeAffixIds.Contains(affixId);
    }

    public static bool IsDefendCityIncludeAffixId(int affixId)
    {
      return NumericRelation.DefendCityAffixIds.Contains(affixId);
    }

    /// <summary>
    /// Written as an extension on long; like the other Is* checks it tests the parent type, so a
    /// sub type counts if its parent is in the set.
    /// </summary>
    public static bool IsHeroTroopNumericType(this long numericType)
    {
      numericType = GetParentNumericType(numericType);
      return NumericRelation.HeroTroopAttrs.Contains(numericType);
    }

    /// <summary>
    /// Appends calcType as the last digit and keeps the sign: 1005 with calc 2 gives 10052, and -3
    /// with calc 1 gives -31. This round-trips only for calcType 0 to 9.
    /// </summary>
    public static long GetNewNumericType(long numericType, long calcType)
    {
      if (numericType <= 0)
        return numericType * 10 - calcType;
      return numericType * 10 + calcType;
    }

    public static long GetNumericCalcType(long numericType)
    {
      // Reads the last digit of the absolute value, so both 10052 and -10052 give 2.
      return numericType > 0 ? numericType % 10 : -numericType % 10;
    }

    public static long GetRealNumericType(long numericType)
    {
      // Integer division truncates toward zero, so -31 gives -3 and 10052 gives 1005.
      return numericType / 10;
    }

    public static long GetParentNumericType(long numericType)
    {
      // Types with no parent mapping are returned unchanged.
      return CBuffTemplate.Instance.Sub2ParentNumeric.GetValueOrDefault(numericType, numericType);
    }

    /// <summary>
    /// Sub types below 10 give a positive id with the special id times 10: (2, 3, 1, 5) gives
    /// 200030000051. Larger sub types give a negative id with the special id times 10000: (2, 3,
    /// 12, 5) gives -200030050012. The decoders pick the layout from the sign.
    /// </summary>
    public static long NewNumericTypeID(int effectType, long specialType, long subType, long specialID)
    {
      long numericTypeId = 0;
      // Sub types of 9999 and above would not fit in four digits, so 0 is returned after logging.
      if (subType >= 9999)
      {
        D.I?.Error($"NewNumericTypeID: subType: {subType} is out of range");
        return 0;
      }

      if (subType >= 10)
      {
        numericTypeId = -(effectType * EFFECT_TYPE_MAGIC_NUM + specialType * MAGIC_NUM + specialID * SUB_MAGIC_NAME +
                          subType);
      }
      else
      {
        numericTypeId = effectType * EFFECT_TYPE_MAGIC_NUM + specialType * MAGIC_NUM + specialID * 10 + subType;
      }

      return numericTypeId;
    }

    public static int EffectType(long numericTypeID)
    {
      // The sign is dropped before dividing, so both layouts yield the same effect type.
      return (int) (numericTypeID > 0
        ? numericTypeID / EFFECT_TYPE_MAGIC_NUM
        : -numericTypeID / EFFECT_TYPE_MAGIC_NUM);
    }

    public static long SpecialType(long numericTypeID)
    {
      return numericTypeID > 0
        ? numericTypeID % EFFECT_TYPE_MAGIC_NUM / MAGIC_NUM
        : -numericTypeID % EFFECT_TYPE_MAGIC_NUM / MAGIC_NUM;
    }

    public static long SpecialID(long numericTypeID)
    {
      // The positive layout takes the digits between the sub type digit and the special type. The
      // negative layout takes the digits between the four sub type digits and the special type, so
      // only special ids below 1000 come back intact there.
      return numericTypeID > 0
        ? numericTypeID % MAGIC_NUM / 10
        : -numericTypeID % MAGIC_NUM / SUB_MAGIC_NAME;
    }

    public static long SubType(long numericTypeID)
    {
      // Positive ids keep one sub type digit, negative ids keep four.
      return numericTypeID > 0 ? numericTypeID % 10 : -numericTypeID % SUB_MAGIC_NAME;
    }

    /// <summary>
    /// The value is in hundredths of a percent, so 1250 becomes "12.50%", or "+12.50%" when a plus
    /// is asked for. N2 formatting follows the current culture.
    /// </summary>
    public static string GetAttrPctShowVal(long attrVal, bool needShowAddPlus = false)
    {
      if (attrVal >= 0 && needShowAddPlus)
      {
        return $"+{attrVal / 100f:N2}%";
      }

      return $"{attrVal / 100f:N2}%";
    }

    /// <summary>
    /// The value is scaled by 10000 and shown as a multiplier, so 15000 becomes "1.50", or "x1.50"
    /// with the flag set.
    /// </summary>
    public static string GetAttrFinalPctShowVal(long attrVal, bool needShowAddPlus = false)
    {
      if (attrVal >= 0 && needShowAddPlus)
      {
        return $"x{attrVal / 10000f:N2}";
      }
      
      return $"{attrVal / 10000f:N2}";
    }

    /// <summary>
    /// Only values from 999 to 9999 must exist in CProperty. Anything outside that range is
    /// accepted without a lookup.
    /// </summary>
    public static bool IsValidNumericType(long numericType) =>
      numericType > 9999 || numericType < 999 || CProperty.ContainsKey((int) numericType);

    public static string GetSourceKey(NumericChangeSourceType sourceType, long sourceID)
    {
      // Produces keys like "3_42". Interning makes equal keys share one string instance.
      return string.Intern($"{(int) sourceType}_{sourceID}");
    }

    public static bool TryParse(string sourceKey, out int sourceType)
    {
      // Parses only the text before the first underscore, which is the source type written by
      // GetSourceKey.
      return int.TryParse(sourceKey.Split('_')[0], out sourceType);
    }

    public static bool IsUnionNumericChangeSourceType(string sourceKey)
    {
      if (!TryParse(sourceKey, out var sourceType))
      {
        return false;
      }

      return NumericRelation.UnionNumericChangeSourceType.Contains(sourceType);
    }

    /// <summary>
    /// Types without a CProperty entry are returned unchanged. A nonzero withMaxAttrValue first
    /// clamps to the range 0 to withMaxAttrValue. A nonzero configured max then clamps to min..max.
    /// For example, 150 with cap 100 and config 10..80 ends as 80.
    /// </summary>
    public static long AdjustNumericValue(long numericType, long value, long withMaxAttrValue = 0)
    {
      numericType = GetParentNumericType(numericType);
      if (!CProperty.ContainsKey(numericType))
      {
        return value;
      }

      var cfg = CProperty.I(numericType);
      var minValue = cfg.LMinVal;

      var maxValue = cfg.LMaxVal;
      
      if (withMaxAttrValue != 0)
      {
        value = Math.Max(Math.Min(value, withMaxAttrValue), 0);
      }

      // A max of 0 means the config has no bounds, so the min is ignored as well.
      if (maxValue != 0)
      {
        value = Math.Min(Math.Max(value, minValue), maxValue);
      }

      return value;
    }

    /// <summary>
    /// Affix values are summed under their attribute id joined with the affix calc type. Unknown
    /// affixes, and seasonal ones when useSeasonNumeric is false, are skipped. Raw attrInfo entries
    /// are always encoded with calc type 1.
    /// </summary>
    public static NumericValueDictionary ConvertAffixToNumericValueDictionary(
      this Dictionary<int, long> affixInfo, Dictionary<long, long> attrInfo = null, bool useSeasonNumeric = true)
    {
      HashSet<long> containAttr = new HashSet<long>();
      var allAttrInfo = new Dictionary<long, long>();
      if (affixInfo != null)
      {
        foreach (var (affixId, value) in affixInfo)
        {
          var cfg = CBuffTemplate.I(affixId);
          if (cfg == null)
          {
            continue;
          }

          if (!useSeasonNumeric && cfg.IsSeason)
          {
            continue;
          }

          var numericType = cfg.AttrID;
          containAttr.Add(numericType);
          // 属性最终值需要乘以10000，所以这里得算出真正的数值区间
          var numericID = GetNewNumericType(numericType, cfg.AffixCalcType);
          allAttrInfo[numericID] = allAttrInfo.GetValueOrDefault(numericID, 0L) + value;
        }
      }

      if (attrInfo != null)
      {
        foreach (var (numericType, value) in attrInfo)
        {
          containAttr.Add(numericType);
          var newNumericType = GetNewNumericType(numericType, 1);
          allAttrInfo[newNumericType] = allAttrInfo.GetValueOrDefault(newNumericType, 0L) + value;
        }
      }



      return ConvertAttrToNumericValueDictionary(allAttrInfo);
    }

    /// <summary>
    /// When allNumericTypes is null, the base types are derived by stripping the calc digit from
    /// each key, so 10051 and 10052 both feed type 1005.
    /// </summary>
    public static NumericValueDictionary ConvertAttrToNumericValueDictionary(Dictionary<long, long> allAttrInfo, HashSet<long> allNumericTypes = null)
    {
      var allNumericValue = new NumericValueDictionary(allAttrInfo);
      if (allNumericTypes == null)
      {
        allNumericTypes = new HashSet<long>(allAttrInfo.Keys.Count);
        foreach (var fullNumericType in allAttrInfo.Keys)
        {
          var numericType = GetRealNumericType(fullNumericType);
          allNumericTypes.Add(numericType);
        }
      }

      HashSet<long> relatedNumericType = new HashSet<long>();
      // All base values are computed first, so the related types in the second pass read
      // up-to-date inputs. Related types are recomputed only once and are not expanded further.
      foreach (var numericType in allNumericTypes)
      {
        // 计算基础值
        var newValue = NumericFormula.CalcNumericValue(allNumericValue, numericType);
        allNumericValue.Update(numericType, newValue, newValue);
        
        if (!NumericRelation.ChangeRelateAttrs.TryGetValue(GetParentNumericType(numericType),
              out var relateAttrs))
        {
          continue;
        }

        relatedNumericType.UnionWith(relateAttrs);
      }

      // 重新计算受影响的属性
      foreach (var numericType in relatedNumericType)
      {
        var newValue = NumericFormula.CalcNumericValue(allNumericValue, numericType);
        allNumericValue.Update(numericType, newValue, newValue);
      }

      return allNumericValue;
    }
    
    
    /// <summary>
    /// 移除赛季Affix相关的AffixInfo
    /// </summary>
    public static void RemoveSeasonAffixInfos(Dictionary<int, long> affixInfos)
    {
      // Null or empty input is left as it is.
      if (affixInfos == null || affixInfos.Count == 0)
      {
        return;
      }
      
      // 收集要删除的键
      using var _ = HashSetPool<int>.Get(out var keysToRemove);
      foreach (var affixId in affixInfos.Keys)
      {
        var cfg = CBuffTemplate.I(affixId);
        if (cfg != null && cfg.IsSeason)
        {
          keysToRemove.Add(affixId);
        }
      }
      
      // 删除找到的赛季相关affix
      foreach (var key in keysToRemove)
      {
        affixInfos.Remove(key);
      }
    }

    /// <summary>
    /// Runs the same two-pass computation as ConvertAttrToNumericValueDictionary, taking its base
    /// types from the keys of attrVals.
    /// </summary>
    public static NumericValueDictionary ConvertMapNumericDataToNumericValueDictionary(this MapNumericData numericData)
    {
      var allNumericValue = new NumericValueDictionary(numericData.attrVals);
      HashSet<long> relatedNumericType = new HashSet<long>();
      foreach (var fullNumericType in numericData.attrVals.Keys)
      {
        var numericType = GetRealNumericType(fullNumericType);
        // 计算基础值
        var newValue = NumericFormula.CalcNumericValue(allNumericValue, numericType);
        allNumericValue.Update(numericType, newValue, newValue);

        if (!NumericRelation.ChangeRelateAttrs.TryGetValue(GetParentNumericType(numericType),
              out var relateAttrs))
        {
          continue;
        }

        relatedNumericType.UnionWith(relateAttrs);
      }

      // 重新计算受影响的属性
      foreach (var numericType in relatedNumericType)
      {
        var newValue = NumericFormula.CalcNumericValue(allNumericValue, numericType);
        allNumericValue.Update(numericType, newValue, newValue);
      }

      return allNumericValue;
    }
    
    
    /// <summary>
    /// The result carries a source key built from sourceType and sourceID, and its attrVals hold
    /// affix values summed per encoded id. Seasonal affixes are dropped unless useSeasonNumeric is
    /// true.
    /// </summary>
    public static MapNumericData ConvertAffixToMapNumericData<T>(NumericChangeSourceType sourceType, long sourceID, IReadOnlyDictionary<int, T> affixInfo, bool useSeasonNumeric)
      where T : struct, IConvertible
    {
      var numericData = new MapNumericData()
      {
        sourceKey = NumericUtils.GetSourceKey(sourceType, sourceID)
      };
      foreach (var (affixId, value) in affixInfo)
      {
        var cfg = CBuffTemplate.I(affixId);
        if (cfg == null)
        {
          continue;
        }

        if (!useSeasonNumeric && cfg.IsSeason)
        {
          continue;
        }

        // 属性最终值需要乘以10000，所以这里得算出真正的数值区间
        var numericTypeID = GetNewNumericType(cfg.AttrID, cfg.AffixCalcType);
        // Each value is widened to long through IConvertible, so any numeric struct type can be
        // summed.
        var valueDelta = value.ToInt64(null);
        numericData.attrVals[numericTypeID] = numericData.attrVals.GetValueOrDefault(numericTypeID, 0L) + valueDelta;
      }

      return numericData;
    }
  }
}
