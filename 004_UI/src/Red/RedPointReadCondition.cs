/*
 * Holds one read-data object for each red point type that carries a RedPointReadAttribute, and
 * routes red count checks and Read, Record and Clear calls to it. The constructor creates and
 * initializes these objects by reflection and loads saved state for those that need saving. Each
 * Update call saves dirty serializable data and fires RefreshRedPoint for each changed red point.
 * Dispose de-initializes and drops all of them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameEvent;

namespace Red
{
    public class RedPointReadCondition : IRedPointCondition, IRedUpdate, IDisposable, IRedReadManager
    {
        /// <summary>
        /// Both dictionaries use the integer-based comparer. Serializables holds the same instances
        /// as DataBases, limited to those whose NeedSave is true.
        /// </summary>
        private readonly Dictionary<RedPointType, ReadDataBase> DataBases = new Dictionary<RedPointType, ReadDataBase>(RedPointTypeEqualityComparer.Instance);
        private readonly Dictionary<RedPointType, IRedSerializable> Serializables = new Dictionary<RedPointType, IRedSerializable>(RedPointTypeEqualityComparer.Instance);

        public RedPointReadCondition()
        {
            var typeRedPointType = typeof(RedPointType);
            foreach (var redPointValue in Enum.GetValues(typeRedPointType))
            {
                var redType = (RedPointType)redPointValue;
                var fieldInfo = typeRedPointType.GetField(redType.ToString());
                if (fieldInfo != null)
                {
                    var customAttributeData = fieldInfo.GetCustomAttribute<RedPointReadAttribute>();
                    if (customAttributeData != null)
                    {
                        var types = Activator.CreateInstance(customAttributeData.TimeType);
                        DataBases[redType] = types as ReadDataBase;
                        DataBases[redType]!.RedType = redType;
                        DataBases[redType]!.Init();
                        // Saved state is loaded once here, after Init.
                        if (types is IRedSerializable redSerializable && redSerializable.NeedSave)
                        {
                            redSerializable.Deserialize();
                            Serializables[redType] = redSerializable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null both when the red point has no read data and when its data is not a T.
        /// </summary>
        public T GetReadData<T>(RedPointType redPointType) where T : ReadDataBase
        {
            if (DataBases.TryGetValue(redPointType, out var data))
            {
                return data as T;
            }
            return default(T);
        }

        public void Update(float deltaTime)
        {
            // Saving runs first, ahead of the loop below that sets ReadDataBase.BDirty back to
            // false on these same objects.
            foreach (var serializable in Serializables)
            {
                if (serializable.Value.BDirty)
                {
                    serializable.Value.Serialize();
                }
            }
            foreach (var keyValuePair in DataBases)
            {
                // Each dirty red point fires one RefreshRedPoint event with its type as the
                // argument. Its flag is cleared so later Updates stay silent until BDirty is set
                // again.
                if (keyValuePair.Value.BDirty)
                {
                    keyValuePair.Value.BDirty = false;
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, keyValuePair.Key);
                }
            }
        }

        public void Dispose()
        {
            foreach (var dataBase in DataBases)
            {
                dataBase.Value.DeInit();
            }
        
            DataBases.Clear();
            Serializables.Clear();
        }

        /// <summary>
        /// A red point without a read attribute returns ConditionResult.None and leaves redCount
        /// unchanged.
        /// </summary>
        public ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            if (DataBases.TryGetValue(redPointType, out var readDataBase))
            {
                return readDataBase.CheckRedCount(redPointType, paramBase, ref redCount);
            }

            return ConditionResult.None;
        }

        /// <summary>
        /// Like Record and Clear below, a red point with no read data is silently ignored.
        /// </summary>
        public void Read(RedPointType readPointType, RedPointParamBase param)
        {
            GetReadData<ReadDataBase>(readPointType)?.Read(param);
        }

        public void Record(RedPointType readPointType, RedPointParamBase param)
        {
            GetReadData<ReadDataBase>(readPointType)?.Record(param);
        }

        public void Clear(RedPointType readPointType, RedPointParamBase param)
        {
            GetReadData<ReadDataBase>(readPointType)?.Clear(param);
        }
    }
}
