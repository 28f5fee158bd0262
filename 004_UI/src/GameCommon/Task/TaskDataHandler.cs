/*
 * Stores task-trigger counters in an EventData indexed by a task type plus up to two int
 * parameters, and notifies listeners registered per task type after each change. Typed keys with
 * no, one or two parameters carry the task type as PrimaryKey. Their parameters go through
 * IConvertible.ToInt32 before reaching the store, while listeners get them in their original type.
 * Server notices and int-only callers enter through ChangeTriggerData and the int overloads, which
 * read the task's ParamCount config to pick the typed key and then run the same Add or Set path:
 * write to mData first, then fire events. Add also fills lower parameter slots for task types
 * listed in CommonTaskType.NeedChangeLowLevelTasks.
 */
using alteria;
using DataModel;
using System;
using System.Globalization;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using GARBEZO;

namespace GameCommon.Task
{
    public class TaskDataHandler
    {
        /// <summary>
        /// Supplied by the creator of the handler; RemoveTaskType and every Get, Add and Set go
        /// straight to it.
        /// </summary>
        private EventData mData;

        /// <summary>
        /// Maps a task type to the callbacks registered for it, each stored with its listener
        /// object; the callback's delegate type depends on which key arity registered it.
        /// </summary>
        private EventContainer<int> mTriggerDataEventContainer = new EventContainer<int>();
        
        public TaskDataHandler(EventData data)
        {
            mData = data;
        }

        /// <summary>
        /// After this the container reference is null, so any later Register, Unregister, Add or
        /// Set throws NullReferenceException.
        /// </summary>
        public void Destroy()
        {
            mTriggerDataEventContainer.Clear();
            mTriggerDataEventContainer = null;
        }

        /// <summary>
        /// Drops the stored entry for the whole task type; no change event is fired.
        /// </summary>
        public void RemoveTaskType(int taskType)
        {
            mData.RemoveKey(taskType);
        }

        public long GetTriggerData(NoParameterKey key, long defaultValue = 0)
        {
            int taskType = key.PrimaryKey;
            return mData.GetValue(taskType, defaultValue);
        }

        /// <summary>
        /// Conversion uses the invariant culture; a parameter whose value does not fit in an int
        /// makes ToInt32 throw OverflowException before the store is read.
        /// </summary>
        public long GetTriggerData<T>(OneParameterKey<T> key, T param, long defaultValue = 0) where T : IConvertible
        {
            int taskType = key.PrimaryKey;
            int parameter1 = param.ToInt32(CultureInfo.InvariantCulture);
            return mData.GetValue(taskType, parameter1, defaultValue);
        }

        public long GetTriggerData<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long defaultValue = 0)
            where T1 : IConvertible
            where T2 : IConvertible
        {
            int taskType = key.PrimaryKey;
            int parameter1 = param1.ToInt32(CultureInfo.InvariantCulture);
            int parameter2 = param2.ToInt32(CultureInfo.InvariantCulture);
            return mData.GetValue(taskType, parameter1, parameter2, defaultValue);
        }

        public void AddTriggerData(NoParameterKey noParameterKey, long value)
        {
            int taskType = noParameterKey.PrimaryKey;
            mData.AddValue(taskType, value);
            // value here is the amount added, not the new total, and the flag is false, so a
            // listener that needs the total must read it back.
            FireTriggerDataChangeEvent(noParameterKey, value);
        }

        public void AddTriggerData<T>(OneParameterKey<T> key, T param, long value)
            where T : IConvertible
        {
            int taskType = key.PrimaryKey;
            int parameter1 = param.ToInt32(CultureInfo.InvariantCulture);
            mData.AddValue(taskType, parameter1, value);
            FireTriggerDataChangeEvent(key, param, value);
            // 开放/解锁X次子活动的特殊处理：也需要同时刷新开放/解锁子活动总数(解锁X个子活动)的进度
            if (CommonTaskType.NeedChangeLowLevelTasks.TryGetValue(taskType, out int minTaskParam1))
            {
                for (int i = minTaskParam1; i < parameter1; i++)
                {
                    // The store is updated before the conversion is tried, so a failed conversion
                    // still leaves the slot incremented; only its event is lost.
                    mData.AddValue(taskType, i, value);
                    try
                    {
                        // Converts the int back into T for listeners; Convert.ChangeType throws
                        // InvalidCastException when T is an enum type, which the catch logs before
                        // the loop moves on.
                        T cvtParam = (T)Convert.ChangeType(i, typeof(T), CultureInfo.InvariantCulture);
                        FireTriggerDataChangeEvent(key, cvtParam, value);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormatWithoutStackTrace("AddTriggerData {0}", e);
                    }
                }
            }
        }

        public void AddTriggerData<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long value)
            where T1 : IConvertible
            where T2 : IConvertible
        {
            int taskType = key.PrimaryKey;
            int int_param1 = param1.ToInt32(CultureInfo.InvariantCulture);
            int int_param2 = param2.ToInt32(CultureInfo.InvariantCulture);
            mData.AddValue(taskType, int_param1, int_param2, value);
            FireTriggerDataChangeEvent(key, param1, param2, value);
            // 开放/解锁X次子活动的特殊处理：也需要同时刷新开放/解锁子活动总数(解锁X个子活动)的进度
            if (CommonTaskType.NeedChangeLowLevelTasks.TryGetValue(taskType, out int minTaskParam2))
            {
                // Only the second parameter is expanded and the first stays fixed. With param1 5,
                // minimum 1 and param2 3, slots (5,1) and (5,2) are also incremented.
                for (int i = minTaskParam2; i < int_param2; i++)
                {
                    mData.AddValue(taskType, int_param1, i, value);
                    try
                    {
                        T2 cvtParam2 = (T2)Convert.ChangeType(i, typeof(T2), CultureInfo.InvariantCulture);
                        FireTriggerDataChangeEvent(key, param1, cvtParam2, value);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormatWithoutStackTrace("AddTriggerData {0}", e);
                    }
                }
            }
        }

        //目前会封装一下接口(因为有些任务会触发2次)
        public void AddTriggerData(int taskType, int param1, int param2, long value)
        {
            // A task type with no config yields 0 and falls to the default warning; ParamCount 1,
            // 2 and 3 select a key with no, one or two parameters.
            int paramCount = CTaskType.I(taskType)?.ParamCount ?? 0;
            switch (paramCount)
            {
                case 1:
                {
                    // The pattern match also rejects a key of another arity, which is logged and
                    // ends the call.
                    if (!(CommonTaskType.GetTaskEventKeyType(taskType) is NoParameterKey key))
                    {
                        D.I?.ErrorFormat("AddTriggerData: taskType={0}, key=null", taskType);
                        return;
                    }

                    AddTriggerData(key, value);
                    break;
                }
                case 2:
                {
                    // The as-cast succeeds only for a key whose parameter type is exactly int; a
                    // key on another parameter type, or a param1 of 0, is logged and ends the
                    // call.
                    var key = CommonTaskType.GetTaskEventKeyType(taskType) as OneParameterKey<int>;
                    if (key == null || param1 == 0)
                    {
                        D.I?.ErrorFormat("AddTriggerData: taskType={0}, key={1}, parameter1={2}", taskType, key, param1);
                        return;
                    }

                    AddTriggerData(key, param1, value);
                    break;
                }
                case 3:
                {
                    // Both parameters must be nonzero, so a ChangeTriggerData overload that passes
                    // 0 for param2 is logged and dropped here for three-count types.
                    var key = CommonTaskType.GetTaskEventKeyType(taskType) as TwoParameterKey<int, int>;
                    if (key == null ||
                        param1 == 0 || param2 == 0)
                    {
                        D.I?.ErrorFormat("AddTriggerData: taskType={0}, key={1}, parameter1={2}, parameter2={3}", taskType, key,
                            param1, param2);
                        return;
                    }

                    AddTriggerData(key, param1, param2, value);
                    break;
                }
                default:
                    D.I?.Warn(string.Format("AddTriggerData: taskType:{0} parameter1:{1} parameter2:{2} is invalid",
                        taskType, param1, param2), true);
                    break;
            }

            // Runs only when the switch ended with break. The early returns in cases 1 to 3 skip
            // it, but the default branch does not, so 450 still chains even with an unknown
            // ParamCount.
            if (taskType == 450)
            {
                // Recurses with both parameters 0, so the extra add to 451 lands only if 451 has
                // ParamCount 1; otherwise it is logged and dropped.
                AddTriggerData(451, 0,0, value);
            }
        }

        public void SetTriggerData(NoParameterKey noParameterKey, long value)
        {
            int taskType = noParameterKey.PrimaryKey;
            mData.SetValue(taskType, value);
            // Set fires with the flag true and value as the new stored value; unlike Add, no lower
            // parameter slots are touched.
            FireTriggerDataChangeEvent(noParameterKey, value, true);
        }

        public void SetTriggerData<T>(OneParameterKey<T> key, T param, long value) where T : IConvertible
        {
            int taskType = key.PrimaryKey;
            int parameter1 = param.ToInt32(CultureInfo.InvariantCulture);
            mData.SetValue(taskType, parameter1, value);
            FireTriggerDataChangeEvent(key, param, value, true);
        }

        public void SetTriggerData<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long value)
            where T1 : IConvertible
            where T2 : IConvertible
        {
            int taskType = key.PrimaryKey;
            int int_param1 = param1.ToInt32(CultureInfo.InvariantCulture);
            int int_param2 = param2.ToInt32(CultureInfo.InvariantCulture);
            mData.SetValue(taskType, int_param1, int_param2, value);
            FireTriggerDataChangeEvent(key, param1, param2, value, true);
        }

        /// <summary>
        /// Uses the same key selection as the int overload of AddTriggerData, but with no
        /// 450-to-451 chaining; an unknown ParamCount returns after the warning.
        /// </summary>
        public void SetTriggerData(int taskType, int param1, int param2, long value)
        {
            int paramCount = CTaskType.I(taskType)?.ParamCount ?? 0;
            switch (paramCount)
            {
                case 1:
                {
                    if (!(CommonTaskType.GetTaskEventKeyType(taskType) is NoParameterKey key))
                    {
                        D.I?.ErrorFormat("SetTriggerData: taskType={0}, key=null", taskType);
                        return;
                    }

                    SetTriggerData(key, value);
                    break;
                }
                case 2:
                {
                    var key = CommonTaskType.GetTaskEventKeyType(taskType) as OneParameterKey<int>;
                    if (key == null || param1 == 0)
                    {
                        D.I?.ErrorFormat("SetTriggerData: taskType={0}, key={1}, parameter1={2}", taskType, key, param1);
                        return;
                    }

                    SetTriggerData(key, param1, value);
                    break;
                }
                case 3:
                {
                    var key = CommonTaskType.GetTaskEventKeyType(taskType) as TwoParameterKey<int, int>;
                    if (key == null ||
                        param1 == 0 || param2 == 0)
                    {
                        D.I?.ErrorFormat("SetTriggerData: taskType={0}, key={1}, parameter1={2}, parameter2={3}", taskType, key,
                            param1, param2);
                        return;
                    }

                    SetTriggerData(key, param1, param2, value);
                    break;
                }
                default:
                    D.I?.Warn(string.Format("SetTriggerData: taskType:{0} parameter1:{1} parameter2:{2} is invalid",
                        taskType, param1, param2), true);
                    return;
            }
        }

        /// <summary>
        /// Entry point for a server progress notice: isSet picks Set, which overwrites, or Add,
        /// which increments by score.
        /// </summary>
        public void ChangeTriggerData(UpdateTaskProgressNtf ntf)
        {
            int parameter1 = ntf.parameter1;
            int parameter2 = ntf.parameter2;
            bool isSet = ntf.isSet;
            long score = ntf.score;
            int taskType = ntf.taskType;

            if (isSet)
            {
                SetTriggerData(taskType, parameter1, parameter2, score);
            }
            else
            {
                AddTriggerData(taskType, parameter1, parameter2, score);
            }
        }

        /// <summary>
        /// Fills the missing parameters with 0, which the int overloads reject for task types whose
        /// ParamCount needs them.
        /// </summary>
        public void ChangeTriggerData(int taskType, long value, bool isSet)
        {
            if (isSet)
            {
                SetTriggerData(taskType, 0, 0, value);
            }
            else
            {
                AddTriggerData(taskType, 0, 0, value);
            }
        }

        public void ChangeTriggerData(int taskType, int parameter1, long value, bool isSet)
        {
            if (isSet)
            {
                SetTriggerData(taskType, parameter1, 0, value);
            }
            else
            {
                AddTriggerData(taskType, parameter1, 0, value);
            }
        }

        public void ChangeTriggerData(int taskType, int parameter1, int parameter2, long value, bool isSet)
        {
            if (isSet)
            {
                SetTriggerData(taskType, parameter1, parameter2, value);
            }
            else
            {
                AddTriggerData(taskType, parameter1, parameter2, value);
            }
        }

        /// <summary>
        /// The callback is indexed only by PrimaryKey, so each listener on a task type hears
        /// changes for all parameter values and must filter on the parameters it receives.
        /// </summary>
        public void RegisterTriggerDataChangeEvent(NoParameterKey key, Action<long, bool> callback, object listener)
        {
            mTriggerDataEventContainer.AddEvent(key.PrimaryKey, callback, listener);
        }
        
        public void RegisterTriggerDataChangeEvent<T>(OneParameterKey<T> key, Action<T, long, bool> callback, object listener)
            where T : IConvertible
        {
            mTriggerDataEventContainer.AddEvent(key.PrimaryKey, callback, listener);
        }
        
        public void RegisterTriggerDataChangeEvent<T1, T2>(TwoParameterKey<T1, T2> key, Action<T1, T2, long, bool> callback, object listener)
            where T1 : IConvertible
            where T2 : IConvertible
        {
            mTriggerDataEventContainer.AddEvent(key.PrimaryKey, callback, listener);
        }
        
        public void UnregisterTriggerDataChangeEvent(KeyBase key, object listener)
        {
            mTriggerDataEventContainer.RemoveEvent(key.PrimaryKey, listener);
        }
        
        /// <summary>
        /// Removes the listener's callbacks under every task type at once.
        /// </summary>
        public void UnregisterTriggerDataChangeEvent(object listener)
        {
            mTriggerDataEventContainer.RemoveEvent(listener);
        }

        /// <summary>
        /// Each Fire overload brackets iteration with BeginQueryingEvent and EndQueryingEvent, and
        /// End is called even when no events are found. Each callback runs in its own try, so one
        /// throwing listener does not stop the rest.
        /// </summary>
        private void FireTriggerDataChangeEvent(NoParameterKey noParameterKey, long value, bool isSet = false)
        {
            int key = noParameterKey.PrimaryKey;
            var events = mTriggerDataEventContainer.BeginQueryingEvent(key);
            if (events != null)
            {
                foreach (var kv in events)
                {
                    // The cast assumes the callback was registered through the matching arity; a
                    // callback under the same task type with another signature throws
                    // InvalidCastException, which is caught and logged below.
                    try
                    {
                        ((Action<long, bool>)kv.Value)(value, isSet);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormatWithoutStackTrace("{0}\n{1}", e.Message, e.StackTrace);
                    }
                }
            }

            mTriggerDataEventContainer.EndQueryingEvent(key);
        }

        private void FireTriggerDataChangeEvent<T>(OneParameterKey<T> key, T param, long value, bool isSet = false)
            where T : IConvertible
        {
            int tKey = key.PrimaryKey;
            var events = mTriggerDataEventContainer.BeginQueryingEvent(tKey);
            if (events != null)
            {
                foreach (var kv in events)
                {
                    // Listeners receive param in its original type T, not the int used as the
                    // store index.
                    try
                    {
                        ((Action<T, long, bool>)kv.Value)(param, value, isSet);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormat("{0}\n{1}", e.Message, e.StackTrace);
                    }
                }
            }

            mTriggerDataEventContainer.EndQueryingEvent(tKey);
        }

        private void FireTriggerDataChangeEvent<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long value, bool isSet = false)
            where T1 : IConvertible
            where T2 : IConvertible
        {
            int tKey = key.PrimaryKey;
            var events = mTriggerDataEventContainer.BeginQueryingEvent(tKey);
            if (events != null)
            {
                foreach (var kv in events)
                {
                    // A delegate of another arity under this task type fails the cast and is
                    // logged and skipped, as in the overloads above.
                    try
                    {
                        ((Action<T1, T2, long, bool>)kv.Value)(param1, param2, value, isSet);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormat("{0}\n{1}", e.Message, e.StackTrace);
                    }
                }
            }

            // Called unconditionally, matching the BeginQueryingEvent call above.
            mTriggerDataEventContainer.EndQueryingEvent(tKey);
        }
    }


}
