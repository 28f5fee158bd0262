/*
 * Tracks where each numeric attribute of an owner gets its modifiers from, and turns those
 * modifiers into stored values. Each modifier is filed under a string source key and folded into a
 * running value per combined type in mNumericChangeInfos. That running value is mirrored into
 * mNumericDic. NumericFormula.CalcNumericValue then derives the attribute's final value, which
 * SetFinalNumeric writes back. Additive kinds are summed, SET kinds pick one winner by priority
 * and then timestamp, and FINALPCT kinds are multiplied together. The constructor binds the stores
 * from DataModel.NumericData and subscribes Update to the dictionary's change event; InitFromData
 * then rebuilds derived state from saved per-source data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Pool;
using GARBEZO;

namespace GameCommon.Numeric
{
    /// <summary>
    /// Keeps two layers per attribute: running modifier values keyed by a combined type (attribute
    /// plus calc kind), and final values keyed by the plain attribute type, both stored in
    /// mNumericDic.
    /// </summary>
    public sealed class NumericHandler
    {
        //通用属性
        private NumericValueDictionary mNumericDic;

        /// <summary>
        /// Holds the per-source records (changeSources), the running sum per combined type
        /// (sourceChangeValues) and the SET and FINALPCT bookkeeping, all taken from the
        /// NumericData given to the constructor.
        /// </summary>
        private alteria.NumericChangeInfos mNumericChangeInfos;
        //属性的最大值
        private Dictionary<long, long> mNumericMaxLimitVals;

        //拥有者，玩家或者怪物
        private INumericOwner mOwner;

        /// <summary>
        /// Writes straight into the dictionary with no source record, so RemoveSourceChange can
        /// never undo it; AddSourceChange sends every DirectlyChangeAttrs type here too.
        /// </summary>
        public void SetDirectlyNumericValue(long numericType, long value)
        {
            mNumericDic.SetDirectlyNumericValue(numericType, value);
        }

        /// <summary>
        /// Same bypass as above, but it adjusts the stored value instead of replacing it.
        /// </summary>
        public void ChangeDirectlyNumericValue(long numericType, long value)
        {
            mNumericDic.ChangeDirectlyNumericValue(numericType, value);
        }

        #region 外部接口
        /// <summary>
        /// Builds the key with GetSourceKey, tags the type as ABS and defers to AddSourceChange. It
        /// returns the plain attribute type, or -1 if validation fails. Calling it twice for the
        /// same source and type appends a second entry, so the values accumulate rather than
        /// replace.
        /// </summary>
        public long AddAbsSourceChange(NumericChangeSourceType sourceType, long sourceId,
            long numericType, long value, bool recalc = true)
        {
            if (!IsValidNumericType(numericType))
            {
                D.I?.Error($"numericType: {numericType} is not existed");
                return -1;
            }
            long finalNumericType = NumericUtils.GetNewNumericType(numericType, (int)NumericCalcType.ABS);
            string sourceKey = GetSourceKey(sourceType, sourceId);
            return AddSourceChange(sourceKey, finalNumericType, value, recalc: recalc);
        }

        /// <summary>
        /// The PCT kind takes AddSourceChange's default branch, so it is summed like ABS. For
        /// example, sources adding 500 and 300 leave a running value of 800 for the PCT combined
        /// type.
        /// </summary>
        public long AddPctSourceChange(NumericChangeSourceType sourceType, long sourceId,
            int numericType, long value, bool recalc = true)
        {
            if (!IsValidNumericType(numericType))
            {
                D.I?.Error($"numericType: {numericType} is not existed");
                return -1;
            }
            long finalNumericType = NumericUtils.GetNewNumericType(numericType, (int)NumericCalcType.PCT);
            string sourceKey = GetSourceKey(sourceType, sourceId);
            return AddSourceChange(sourceKey, finalNumericType, value, recalc: recalc);
        }

        /// <summary>
        /// FINALPCT values are kept per source key and multiplied in
        /// RefreshNumericCurFinalPctValue, so a repeat call from the same source replaces that
        /// source's factor instead of adding to it.
        /// </summary>
        public long AddFinalPctSourceChange(NumericChangeSourceType sourceType, long sourceId,
            int numericType, long value, bool recalc = true)
        {
            if (!IsValidNumericType(numericType))
            {
                D.I?.Error($"numericType: {numericType} is not existed");
                return -1;
            }
            long finalNumericType = NumericUtils.GetNewNumericType(numericType, (int)NumericCalcType.FINALPCT);
            string sourceKey = GetSourceKey(sourceType, sourceId);
            return AddSourceChange(sourceKey, finalNumericType, value, recalc: recalc);
        }

        /// <summary>
        /// priority chooses which source wins among all SET entries for this attribute; a repeat
        /// call from the same source key overwrites its earlier entry.
        /// </summary>
        public long AddSetSourceChange(NumericChangeSourceType sourceType, long sourceId,
            long numericType, long value, int priority, bool recalc = true)
        {
            if (!IsValidNumericType(numericType))
            {
                D.I?.Error($"numericType: {numericType} is not existed");
                return -1;
            }
            long finalNumericType = NumericUtils.GetNewNumericType(numericType, (int)NumericCalcType.SET);
            string sourceKey = GetSourceKey(sourceType, sourceId);
            return AddSourceChange(sourceKey, finalNumericType, value, setPriority: priority, recalc: recalc);
        }

        /// <summary>
        /// The bonus is added to the MAX_LIMIT running value without any source record, so
        /// RemoveSourceChange never undoes it, and repeated calls stack (100 then 50 gives 150). It
        /// returns the plain type, not the combined one.
        /// </summary>
        public long AddMaxLimitSourceChange(long numericType, long value, bool recalc = true)
        {
            if (!IsValidNumericType(numericType))
            {
                D.I?.Error($"numericType: {numericType} is not existed");
                return -1;
            }
            long finalNumericType = NumericUtils.GetNewNumericType(numericType, (int)NumericCalcType.MAX_LIMIT);
            ChangeNumericChangedValue(finalNumericType, value);
            if (recalc)
            {
                long newValue = NumericFormula.CalcNumericValue(mNumericDic, numericType);
                SetFinalNumeric(numericType, newValue);
            }
            return numericType;
        }

        /// <summary>
        /// Keys have the form "&lt;int type&gt;_&lt;id&gt;", and the trailing underscore keeps type
        /// 3 from matching "31_5" while it still matches "3_42". The result is a new list, so
        /// callers may remove sources while walking it.
        /// </summary>
        public IReadOnlyList<string> GetSourceKeysBySourceType(NumericChangeSourceType sourceType)
        {
            string startPrefix = $"{(int)sourceType}_";
            return mNumericChangeInfos.changeSources.Keys.Where(key => key.StartsWith(startPrefix)).ToList();
        }

        /// <summary>
        /// Compares only the real part of each recorded combined type, so any calc kind counts; an
        /// unknown source key gives false.
        /// </summary>
        public bool IsContainNumericType(string sourceKey, long numericType)
        {
            if (!mNumericChangeInfos.changeSources.TryGetValue(sourceKey, out var sourceInfo))
            {
                return false;
            }

            foreach (long changeType in sourceInfo.changeNumericTypes)
            {
                if (NumericUtils.GetRealNumericType(changeType) == numericType)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Arguments are type, old value, new value and a flag. The flag is false when a running
        /// modifier value changes (SetNumericValue, RemoveNumeric) and true when it comes from
        /// Update, the dictionary callback.
        /// </summary>
        public event Action<long, long, long, bool> OnNumericChanged;

        #region 初始化
        /// <summary>
        /// Must run before any other member, since every method reads the stores bound here.
        /// </summary>
        public NumericHandler(INumericOwner owner, DataModel.NumericData data)
        {
            mOwner = owner;
            //其他属性初始化
            mNumericDic = data.numericAttrs;
            // Update runs for each change the dictionary reports, which is how related attributes
            // get recalculated and how the change is forwarded with the flag set to true.
            mNumericDic.OnNumericChanged += Update;
            // Initial values come from the owner when one is given, otherwise from the
            // NumericUtils default; InitFromData uses them to reset untouched attributes.
            mNumericDic.GetNumericInitValueFunc = mOwner != null
                ? mOwner.GetNumericInitVal
                : NumericUtils.GetNumericInitVal;
            // Later edits to source records go into this object from the data model, so saving the
            // model keeps them.
            mNumericChangeInfos = data.numericChangeInfos;
            //属性值的上限加成
            mNumericMaxLimitVals = data.numericMaxLimitAddVals;
        }

        //attrInfo: sourceKey, change Str (numericType, value)
        public void InitFromData(Dictionary<string, Dictionary<long, long>> attrInfos)
        {
            // attrInfos maps source key to combined type and value. Two sets are kept: types to
            // recalculate, and every type touched by a source, which the reset pass must skip. The
            // pooled sets are held in discard-named locals so they are disposed when the method
            // exits.
            using var _ = HashSetPool<long>.Get(out var changedNumericTypes);
            using var __ = HashSetPool<long>.Get(out var sourceChangeNumericTypes);
            foreach (var attrPair in attrInfos)
            {
                string sourceKey = attrPair.Key;
                foreach (var valuePair in attrPair.Value)
                {
                    long numericType = valuePair.Key;
                    long value = valuePair.Value;
                    // recalc is false so everything is computed once below; the returned plain
                    // type joins the recalculation set, and both the combined and the plain type
                    // are marked as touched.
                    long finalNumericType = AddSourceChange(sourceKey, numericType, value, recalc: false);
                    changedNumericTypes.Add(finalNumericType);
                    sourceChangeNumericTypes.Add(numericType);
                    sourceChangeNumericTypes.Add(finalNumericType);
                    // Related attributes are scheduled here, which is why the ReCalcNumerics call
                    // below runs with needCheckRelateAttr false.
                    if (NumericRelation.ChangeRelateAttrs.TryGetValue(NumericUtils.GetParentNumericType(finalNumericType),
                        out var relateAttrs))
                    {
                        changedNumericTypes.UnionWith(relateAttrs);
                        sourceChangeNumericTypes.UnionWith(relateAttrs);
                    }
                }
            }

            // Replays the saved max limit bonuses and marks both the MAX_LIMIT combined type and
            // the plain type as touched so the reset pass keeps them.
            foreach (KeyValuePair<long, long> maxLimitPair in mNumericMaxLimitVals)
            {
                AddMaxLimitSourceChange(maxLimitPair.Key, maxLimitPair.Value, recalc: false);
                sourceChangeNumericTypes.Add(NumericUtils.GetNewNumericType(maxLimitPair.Key, (int)NumericCalcType.MAX_LIMIT));
                sourceChangeNumericTypes.Add(maxLimitPair.Key);
                changedNumericTypes.Add(maxLimitPair.Key);
            }
            //重新计算
            ReCalcNumerics(changedNumericTypes, needCheckRelateAttr: false);
            //其他属性里面 移除没有改变的属性 重新设为初始值
            using var ___ = HashSetPool<long>.Get(out var otherNumericTypes);
            // Any stored key that no source touched and that isn't a direct-change type is treated
            // as stale and returned to its initial value.
            otherNumericTypes.UnionWith(mNumericDic.Keys);
            otherNumericTypes.ExceptWith(NumericRelation.DirectlyChangeAttrs);
            otherNumericTypes.ExceptWith(sourceChangeNumericTypes);
            foreach (long numericType in otherNumericTypes)
            {
                long oldValue = mNumericDic.GetAsLong(numericType);
                long initValue = mNumericDic.GetNumericInitValueFunc(numericType);
                // The write goes through mNumericDic.Update with the old value, so the dictionary
                // can report it like other final-value writes.
                if (oldValue != initValue)
                {
                    mNumericDic.Update(numericType, oldValue, initValue);
                }
                // Entries whose initial value is 0 are dropped entirely rather than kept as zero,
                // which matches RemoveNumeric treating a missing entry as 0.
                if (initValue == 0)
                {
                    mNumericDic.Remove(numericType);
                }
            }
        }
        #endregion

        #region 属性变化函数
        //添加属性的变化来源
        public long AddSourceChange(string sourceKey, long numericType, long value, int setPriority = 0,
            bool recalc = true)
        {
            // Validation uses the real part, so a combined type such as the ABS form of a valid
            // attribute passes. Invalid types log and return -1 before anything is recorded.
            long realNumericType = NumericUtils.GetRealNumericType(numericType);
            if (!IsValidNumericType(realNumericType))
            {
                D.I?.Error($"AddSourceChange: SourceKey: {sourceKey} NumericType: {realNumericType} is not valid Numeric");
                return -1;
            }
            //直接变化的属性 直接修改
            if (NumericRelation.DirectlyChangeAttrs.Contains(realNumericType))
            {
                ChangeDirectlyNumericValue(realNumericType, value);
                return realNumericType;
            }

            // The source record is created lazily. Its sourceType comes from parsing the key, and
            // it keeps its default if NumericUtils.TryParse fails.
            if (!mNumericChangeInfos.changeSources.TryGetValue(sourceKey, out var changeSourceInfo))
            {
                changeSourceInfo = new alteria.NumericChangeSourceInfos();
                if (NumericUtils.TryParse(sourceKey, out int sourceType))
                {
                    changeSourceInfo.sourceType = sourceType;
                }

                mNumericChangeInfos.changeSources.Add(sourceKey, changeSourceInfo);
            }

            long numericCalcType = NumericUtils.GetNumericCalcType(numericType);
            // MAX_LIMIT goes only into the running value and is not appended to the source's
            // lists, so source statistics and RemoveSourceChange never see it.
            if (numericCalcType == (int)NumericCalcType.MAX_LIMIT)
            {
                //额外处理
                ChangeNumericChangedValue(numericType, value);
            }
            else
            {
                // The two lists grow together and must stay the same length, because
                // RemoveSourceChange, GetNumericChangeSources and GMGetAllNumericChangeSources
                // read them by shared index.
                changeSourceInfo.changeNumericTypes.Add(numericType);
                changeSourceInfo.changeNumericValues.Add(value);
                switch (numericCalcType)
                {
                    case (int)NumericCalcType.SET:
                        {
                            AddSetChange(sourceKey, numericType, value, setPriority);
                            break;
                        }
                    case (int)NumericCalcType.FINALPCT:
                        {
                            AddFinalPctChange(sourceKey, numericType, value);
                            break;
                        }
                    default:
                        {
                            //最终叠加值
                            ChangeNumericChangedValue(numericType, value);
                            break;
                        }
                }
            }

            // Passing false lets callers batch several changes and then call ReCalcNumerics once;
            // until then the final value in mNumericDic is stale.
            if (recalc)
            {
                //计算属性变化
                long curValue = NumericFormula.CalcNumericValue(mNumericDic, realNumericType);
                SetFinalNumeric(realNumericType, curValue);
            }

            return realNumericType;
        }

        //添加终极百分比的属性和变化值
        private void AddFinalPctChange(string sourceKey, long numericType, long value)
        {
            // The per-type container is created on first use; assigning by source key means one
            // factor per source.
            if (!mNumericChangeInfos.finalPctChangeInfos.TryGetValue(numericType, out var finalPctChangeInfo))
            {
                finalPctChangeInfo = new alteria.FinalPctChangeInfo();
                mNumericChangeInfos.finalPctChangeInfos.Add(numericType, finalPctChangeInfo);
            }

            finalPctChangeInfo.changeInfo[sourceKey] = value;
            //重新计算属性
            RefreshNumericCurFinalPctValue(numericType);
        }

        //移除终级百分比变化
        private void RemoveFinalPctChange(string sourceKey, long numericType)
        {
            // A missing container is logged; the refresh only runs if this source actually had a
            // factor.
            if (!mNumericChangeInfos.finalPctChangeInfos.TryGetValue(numericType, out var finalPctChangeInfo))
            {
                D.I?.Error($"RemoveFinalPctChange: numericType: {numericType} is not existed");
                return;
            }
            if (finalPctChangeInfo.changeInfo.Remove(sourceKey))
            {
                RefreshNumericCurFinalPctValue(numericType);
            }
        }

        //更新终级百分比类型的属性
        private void RefreshNumericCurFinalPctValue(long numericType)
        {
            // Nothing is done for a type that never had a FINALPCT entry.
            if (!mNumericChangeInfos.finalPctChangeInfos.TryGetValue(numericType, out var finalPctChangeInfo))
            {
                return;
            }

            // With no factors left, the running value and the dictionary entry are removed rather
            // than set to the neutral 10000.
            if (finalPctChangeInfo.changeInfo.Count == 0)
            {
                //没有变化了
                RemoveNumeric(numericType);
                return;
            }

            // Values are in units of 1/10000. For example, +2000 and -1000 give 1.2 × 0.9 = 1.08,
            // which is stored as 10800 after rounding half away from zero.
            double value = 1;
            foreach (var changeValue in finalPctChangeInfo.changeInfo.Values)
            {
                value *= (1 + 1.0 * changeValue / 10000d);
            }
            //转换为换百分比 * 10000
            long newValue = (long)Math.Round(value * 10000d, MidpointRounding.AwayFromZero);
            SetNumericValue(numericType, newValue);
        }

        //添加覆盖类型的变化
        private void AddSetChange(string sourceKey, long numericType, long value, int setPriority = 0)
        {
            // Same lazy container as FINALPCT, but each entry also keeps a priority and a
            // timestamp.
            if (!mNumericChangeInfos.setChangeInfos.TryGetValue(numericType, out var setChangeInfo))
            {
                setChangeInfo = new alteria.SetChangeInfo();
                mNumericChangeInfos.setChangeInfos.Add(numericType, setChangeInfo);
            }

            // GameTime.Time is recorded so that, among equal priorities, the most recently added
            // entry wins.
            setChangeInfo.changeInfo[sourceKey] = new alteria.SetChangeItem()
            {
                numericValue = value,
                priority = setPriority,
                timestamp = GameTime.Time
            };
            //重新计算属性
            RefreshNumericCurSetValue(numericType);
        }
        
        //移除覆盖类型的变化
        private void RemoveSetChange(string sourceKey, long numericType)
        {
            if (!mNumericChangeInfos.setChangeInfos.TryGetValue(numericType, out var setChangeInfo))
            {
                D.I?.Error($"RemoveSetChange: numericType: {numericType} is not existed");
                return;
            }
            // The refresh runs even if this key had no entry, recomputing the winner from what
            // remains.
            setChangeInfo.changeInfo.Remove(sourceKey);
            RefreshNumericCurSetValue(numericType);
        }

        //更新覆盖类型的属性
        private void RefreshNumericCurSetValue(long numericType)
        {
            if (!mNumericChangeInfos.setChangeInfos.TryGetValue(numericType, out var setChangeInfo))
            {
                return;
            }
            // The highest priority wins, and ties go to the later timestamp. For example, entries
            // (value 5, priority 1) and (value 9, priority 2) store 9; two priority-1 entries keep
            // the later one.
            alteria.SetChangeItem maxItem = null;
            foreach (var item in setChangeInfo.changeInfo.Values)
            {
                if (maxItem == null)
                {
                    maxItem = item;
                }

                if (item.priority > maxItem.priority)
                {
                    maxItem = item;
                }
                else if (item.priority == maxItem.priority && item.timestamp > maxItem.timestamp)
                {
                    maxItem = item;
                }
            }

            // An empty container means no SET entry remains, so the attribute's running value and
            // dictionary entry are removed.
            if (maxItem != null)
            {
                SetNumericValue(numericType, maxItem.numericValue);
            }
            else
            {
                RemoveNumeric(numericType);
            }
        }
        

        //修改属性的变化值来源
        private void ChangeNumericChangedValue(long numericType, long value, bool isSub = false)
        {
            // Adds to the running value in sourceChangeValues, not the dictionary's current value.
            // With 500 stored, adding 200 with isSub true stores 300.
            long curValue = mNumericChangeInfos.sourceChangeValues.GetValueOrDefault(numericType);
            if (isSub)
            {
                value = -value;
            }

            SetNumericValue(numericType, curValue + value);
        }

        //移除属性的变化来源 因为需要移除变化值的来源，所以对应的属性还没计算
        public HashSet<long> RemoveSourceChange(string sourceKey, bool recalc = true)
        {
            // A new set is returned even for an unknown key, so callers always get a non-null
            // result to recalculate from when they passed recalc false.
            HashSet<long> relateNumericTypes = new HashSet<long>();
            if (!mNumericChangeInfos.changeSources.TryGetValue(sourceKey, out var changeSourceInfo))
            {
                return relateNumericTypes;
            }

            // Each entry is undone the way it was applied: SET and FINALPCT remove this source's
            // slot, and summed kinds subtract the recorded value.
            int infoCount = changeSourceInfo.changeNumericTypes.Count;
            for (int i = 0; i < infoCount; i++)
            {
                long numericType = changeSourceInfo.changeNumericTypes[i];
                long value = changeSourceInfo.changeNumericValues[i];
                long realNumericType = NumericUtils.GetRealNumericType(numericType);
                //直接变化的属性不存储变化来源
                if (NumericRelation.DirectlyChangeAttrs.Contains(realNumericType))
                {
                    // Direct-change types have no running value to undo.
                    continue;
                }
                relateNumericTypes.Add(realNumericType);
                long calcType = NumericUtils.GetNumericCalcType(numericType);
                if (calcType == (int)NumericCalcType.SET)
                {
                    RemoveSetChange(sourceKey, numericType);
                }
                else if (calcType == (int)NumericCalcType.FINALPCT)
                {
                    RemoveFinalPctChange(sourceKey, numericType);
                }
                else if (calcType != (int)NumericCalcType.MAX_LIMIT)
                {
                    ChangeNumericChangedValue(numericType, value, true);
                }
            }
            // The record is dropped only after all its entries are undone, since the loop reads
            // its lists.
            mNumericChangeInfos.changeSources.Remove(sourceKey);
            if (recalc)
            {
                // Recalculation goes through ReCalcNumerics with related attributes expanded, so
                // dependent values follow the removed modifiers.
                ReCalcNumerics(relateNumericTypes);
            }
            return relateNumericTypes;
        }
        #endregion

        /// <summary>
        /// For example, a source type whose int value is 3 with id 42 gives "3_42";
        /// GetSourceKeysBySourceType relies on this shape.
        /// </summary>
        private string GetSourceKey(NumericChangeSourceType sourceType, long sourceID)
        {
            return $"{(int)sourceType}_{sourceID}";
        }

        //重新计算属性
        public void ReCalcNumerics(IEnumerable<long> numericTypes, bool needCheckRelateAttr = true)
        {
            // With expansion on, the input types and their related attributes are merged into one
            // pooled set, so each is calculated once even if it appears in several relations.
            if (needCheckRelateAttr)
            {
                using var _ = HashSetPool<long>.Get(out var changedNumericTypes);
                foreach (long numericType in numericTypes)
                {
                    changedNumericTypes.Add(numericType);
                    if (NumericRelation.ChangeRelateAttrs.TryGetValue(numericType,
                            out HashSet<long> relateAttrs))
                    {
                        changedNumericTypes.UnionWith(relateAttrs);
                    }
                }

                foreach (long changedNumericType in changedNumericTypes)
                {
                    long newValue = NumericFormula.CalcNumericValue(mNumericDic, changedNumericType);
                    SetFinalNumeric(changedNumericType, newValue);
                }
            }
            else
            {
                // Without expansion only the given types are computed; InitFromData and Update use
                // this because they have already collected the related types themselves.
                foreach (long numericType in numericTypes)
                {
                    long newValue = NumericFormula.CalcNumericValue(mNumericDic, numericType);
                    SetFinalNumeric(numericType, newValue);
                }
            }
        }


        /// <summary>
        /// Narrows the caller's set in place to NeedStatisticSourceAttrs, so the caller's set
        /// changes. It returns false, leaving sourceChangeValues untouched, when none of them are
        /// tracked.
        /// </summary>
        public bool GetNumericChangeSources(HashSet<long> changedNumericTypes,
            ref Dictionary<long, alteria.ChangeSourceData> sourceChangeValues)
        {
            // 只取前端需要关注的属性变化来源
            changedNumericTypes.IntersectWith(NumericRelation.NeedStatisticSourceAttrs);
            if (changedNumericTypes.Count == 0)
            {
                return false;
            }
            foreach (var changedNumericType in changedNumericTypes)
            {
                // Each tracked type gets a fresh entry, so totals from an earlier call are
                // discarded rather than added to.
                sourceChangeValues[changedNumericType] = new alteria.ChangeSourceData();
            }
            foreach (var changeSource in mNumericChangeInfos.changeSources.Values)
            {
                int sourceType = changeSource.sourceType;
                var changeNumericTypes = changeSource.changeNumericTypes;
                var changeValues = changeSource.changeNumericValues;
                int sourceCount = changeNumericTypes.Count;
                for (int i = 0; i < sourceCount; i++)
                {
                    // The stored combined type is divided by 10 to get the value compared with the
                    // requested types.
                    long numericType = changeNumericTypes[i] / 10;
                    if (!changedNumericTypes.Contains(numericType))
                    {
                        continue;
                    }

                    if (!sourceChangeValues.TryGetValue(numericType, out var sourceInfo))
                    {
                        sourceInfo = new alteria.ChangeSourceData();
                        sourceChangeValues[numericType] = sourceInfo;
                    }
                    var sourceVals = sourceInfo.changeSourceVals;
                    // Values are summed per source type, so two sources of the same type adding
                    // 100 and 50 show as 150.
                    sourceVals[sourceType] = sourceVals.GetValueOrDefault(sourceType) + changeValues[i];
                }
            }

            return true;
        }

        /// <summary>
        /// Groups every recorded entry by real type, then source type name, then calc kind, adding
        /// into whatever the caller's dictionary already holds.
        /// </summary>
        public void GMGetAllNumericChangeSources(
            ref Dictionary<long, Dictionary<string, Dictionary<long, long>>> sourceChangeValues)
        {
            foreach (var changeSource in mNumericChangeInfos.changeSources.Values)
            {
                // An int with no matching enum member is rendered by ToString as its number.
                string sourceType = ((NumericChangeSourceType)changeSource.sourceType).ToString();
                var changeNumericTypes = changeSource.changeNumericTypes;
                var changeValues = changeSource.changeNumericValues;
                int sourceCount = changeNumericTypes.Count;
                for (int i = 0; i < sourceCount; i++)
                {
                    long realNumericType = NumericUtils.GetRealNumericType(changeNumericTypes[i]);
                    long calcType = NumericUtils.GetNumericCalcType(changeNumericTypes[i]);
                    if (!sourceChangeValues.TryGetValue(realNumericType, out var changeTypeInfo))
                    {
                        changeTypeInfo = new Dictionary<string, Dictionary<long, long>>();
                        sourceChangeValues[realNumericType] = changeTypeInfo;
                    }

                    if (!changeTypeInfo.TryGetValue(sourceType, out var sourceInfo))
                    {
                        sourceInfo = new Dictionary<long, long>();
                        changeTypeInfo[sourceType] = sourceInfo;
                    }
                    // Entries of the same calc kind from several sources of the same type are
                    // summed into one value.
                    sourceInfo[calcType] = sourceInfo.GetValueOrDefault(calcType) + changeValues[i];
                }
            }
        }
        
        /// <summary>
        /// Only the owner reference is cleared; the subscription and the stores bound in the
        /// constructor stay as they are.
        /// </summary>
        public void Destroy()
        {
            mOwner = null;
        }

        /// <summary>
        /// The caller's dictionary is cleared first, so it ends up holding exactly the current
        /// entries, running values and final values alike.
        /// </summary>
        public void GetNumericInfo(Dictionary<long, long> attrs)
        {
            attrs.Clear();
            foreach (var kv in mNumericDic)
            {
                attrs[kv.Key] = kv.Value;
            }
        }

        #region 设置属性值

        /// <summary>
        /// Writes only when the value differs, going through mNumericDic.Update so the change is
        /// reported; the return value says whether a write happened.
        /// </summary>
        private bool SetFinalNumeric(long finalNumericType, long value)
        {
            long oldValue = mNumericDic.GetAsLong(finalNumericType);
            if (oldValue == value)
            {
                return false;
            }

            mNumericDic.Update(finalNumericType, oldValue, value);
            return true;
        }

        //设置属性变化值
        private bool SetNumericValue(long numericType, long newValue)
        {
            // The running value is stored even when the dictionary already holds it; only an
            // actual difference updates the dictionary and raises the event with the flag false.
            mNumericChangeInfos.sourceChangeValues[numericType] = newValue;
            long oldValue = mNumericDic.GetAsLong(numericType);
            if (oldValue == newValue)
            {
                return false;
            }

            mNumericDic[numericType] = newValue;
            OnNumericChanged?.Invoke(numericType, oldValue, newValue, false);
            return true;
        }

        //移除属性
        private bool RemoveNumeric(long numericType)
        {
            // A missing entry reads as 0, so removing one that is already absent or zero raises no
            // event.
            mNumericChangeInfos.sourceChangeValues.Remove(numericType);
            long oldValue = mNumericDic.GetAsLong(numericType);
            if (oldValue == 0)
            {
                return false;
            }
            mNumericDic.Remove(numericType);
            OnNumericChanged?.Invoke(numericType, oldValue, 0, false);
            return true;
        }
        #endregion

        #region 回调函数
        //属性更新回调
        private void Update(long numericType, long oldValue, long newValue)
        {
            // Related attributes are recalculated without further expansion, then the change is
            // forwarded with the flag true so listeners can tell it from a modifier change.
            if (NumericRelation.ChangeRelateAttrs.TryGetValue(NumericUtils.GetParentNumericType(numericType),
                    out var relateAttrs))
            {
                ReCalcNumerics(relateAttrs, needCheckRelateAttr: false);
            }
            //回调属性更新广播出去
            OnNumericChanged?.Invoke(numericType, oldValue, newValue, true);
        }
        #endregion
        

        #region 使用通用属性
        /// <summary>
        /// Reads the dictionary directly, so after a call with recalc false it can return a stale
        /// final value.
        /// </summary>
        public long GetAsLong(long numericType)
        {
            return mNumericDic.GetAsLong(numericType);
        }

        #endregion
        
        #region 杂七杂八
        /// <summary>
        /// Every public entry point checks types through this before recording anything.
        /// </summary>
        private bool IsValidNumericType(long numericType)
        {
            return NumericUtils.IsValidNumericType(numericType);
        }

        #endregion
    }
}
