/*
 * Drives progress for a set of tasks that all share one event key. It registers a callback with an
 * IEventTriggerDataProvider, and pushes each reported change into the ITaskDataProvider for the
 * tasks whose parameters match, capped at each task's Count. Init must run before SetTaskCfgIDs,
 * Start and Stop, since all of them call through the providers it stores. TaskCfgIDs is the shared
 * state: SetTaskCfgIDs replaces it and seeds starting progress, the change handlers and
 * RefreshCompleteStatus walk it, and Stop empties it. The key's runtime type decides both which
 * callback is registered and how current trigger data is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCommon.Pool;
using System.Linq;

namespace GameCommon.Task
{
    /// <summary>
    /// 通用的TaskUpdater
    /// <para>一个service的所有task的taskType都必须相同，即EventTriggerDataKey(EventTriggerDataRegistrar)都必须相同</para>
    /// </summary>
    public class CommonTaskUpdater : ITaskUpdater
    {
        /// <summary>
        /// 活动服务的key，对应eventType
        /// </summary>
        private readonly GameCommon.Const.KeyBase EventTriggerDataKey;
        /// <summary>
        /// Deduplicated task ids in first-seen order. SetTaskCfgIDs replaces the whole list and
        /// Stop clears it.
        /// </summary>
        private readonly List<int> TaskCfgIDs = new List<int>();
        private int mStartInitProgressOffset;//一开始初始进度数值的偏移，只对Pretrace为1的任务有效果
        private ITaskDataProvider mTaskDataProvider;
        private IEventTriggerDataProvider mEventTriggerDataProvider;
        private bool mNeedRefreshInitProgress;//是否需要刷新初始进度
        /// <summary>
        /// Passed unchanged to every ITaskDataProvider progress call.
        /// </summary>
        private long mUniqueId;

        public CommonTaskUpdater(GameCommon.Const.KeyBase eventTriggerDataKey, int taskType, int startInitProgressOffset)
        {
            EventTriggerDataKey = eventTriggerDataKey;
            // Decided once here: only PreTrace 1 tasks of types listed in
            // NeedRefreshInitProgressTypes get the provider's extra refresh offset.
            mNeedRefreshInitProgress = GameCommon.Cfg.CTaskType.Instance.NeedRefreshInitProgressTypes.Contains(taskType);
            mStartInitProgressOffset = startInitProgressOffset;
        }

        public void Init(ITaskDataProvider taskDataProvider, IEventTriggerDataProvider eventTriggerDataProvider, long uniqueId)
        {
            mTaskDataProvider = taskDataProvider;
            mEventTriggerDataProvider = eventTriggerDataProvider;
            mUniqueId = uniqueId;
        }

        /// <summary>
        /// 设置初始化进度偏移，只在开始监控之前设置有效
        /// 一般是优化项目才使用
        /// </summary>
        /// <param name="offset"></param>
        public void SetInitProgressOffset(int offset)
        {
            mStartInitProgressOffset = offset;
        }

        /// <summary>
        /// 设置任务cfgID的列表，每次只调用一次，需要覆盖，不能递增
        /// 一般情况，任务ids都是写在service的cfg上的，所以可以在service的OnStart里面调用
        /// 这个一般也是在监控之前调用
        /// </summary>
        /// <param name="taskCfgIDs"></param>
        /// <param name="initType">指定初始化方式</param>
        public void SetTaskCfgIDs(IList<int> taskCfgIDs, TaskProgressInitType initType)
        {
            // Seeding candidates are checked against the old TaskCfgIDs before it is cleared
            // below. With None or ComparedNew, an id that is already tracked is therefore never
            // reseeded.
            using (GameCommon.Pool.ListPool<int>.Get(out var needUpdateTaskCfgIDs))
            {
                switch (initType)
                {
                    // 基本上都是一开始的完成度
                    case TaskProgressInitType.None:
                        // None seeds only when an offset is set, and then only ids with progress 0
                        // that are not yet tracked. With an offset of 0 nothing is seeded.
                        if (mStartInitProgressOffset > 0 && taskCfgIDs != null)
                        {
                            foreach (int taskCfgID in taskCfgIDs)
                            {
                                if (mTaskDataProvider.GetTaskProgress(taskCfgID, mUniqueId) == 0 && !TaskCfgIDs.Contains(taskCfgID))
                                    needUpdateTaskCfgIDs.Add(taskCfgID);
                            }
                        }
                        break;
                    // 根据具体情况，可能是新加的，也可能是变化发生的
                    case TaskProgressInitType.ComparedNew:
                        {
                            // ComparedNew seeds any id with progress 0 that is not yet tracked,
                            // whatever the offset.
                            if (taskCfgIDs != null && taskCfgIDs.Count > 0)
                            {
                                foreach (int taskCfgID in taskCfgIDs)
                                {
                                    if (mTaskDataProvider.GetTaskProgress(taskCfgID, mUniqueId) == 0 && !TaskCfgIDs.Contains(taskCfgID))
                                        needUpdateTaskCfgIDs.Add(taskCfgID);
                                }
                            }
                            break;
                        }
                    case TaskProgressInitType.New:
                        {
                            if (taskCfgIDs != null && taskCfgIDs.Count > 0)
                            {
                                // New seeds every given id regardless of stored progress,
                                // duplicates included.
                                needUpdateTaskCfgIDs.AddRange(taskCfgIDs);
                            }
                            break;
                        }
                }

                TaskCfgIDs.Clear();
                if (taskCfgIDs != null && taskCfgIDs.Count > 0)
                {
                    using (GameCommon.Pool.HashSetPool<int>.Get(out var existCfgs))
                    {
                        foreach (int id in taskCfgIDs)
                        {
                            // HashSet.Add returns false on a repeat, so a duplicate id is logged
                            // and kept only once.
                            if (existCfgs.Add(id))
                            {
                                TaskCfgIDs.Add(id);
                            }
                            else
                            {
                                GARBEZO.D.I?.ErrorFormat("CommonTaskUpdater.SetTaskCfgIDs: duplicate taskCfgID {0}", id);
                                continue;
                            }
                        }
                    }
                }

                //需要在设置TaskCfgIDs之后更新init进度
                if (needUpdateTaskCfgIDs.Count > 0)
                    InitProgress(needUpdateTaskCfgIDs);
                //检查是否有任务进度超出的未完成项，重新校正一次
                if (TaskCfgIDs.Count > 0)
                {
                    switch (initType)
                    {
                        case TaskProgressInitType.None:
                        case TaskProgressInitType.ComparedNew:
                            RefreshCompleteStatus();
                            break;
                        case TaskProgressInitType.New:
                            break;//新开启的进度为0不需要处理
                    }
                }
            }
        }

        /// <summary>
        /// 配置表数据重新加载后的响应方法
        /// </summary>
        public void OnReload()
        {
            // A config reload can leave stored progress at or above a task's new Count, and such
            // tasks are marked complete here.
            RefreshCompleteStatus();
        }

        public void Start()
        {
            // An unrecognised key type is logged and nothing is registered, so no progress will
            // ever change for these tasks.
            switch (EventTriggerDataKey)
            {
                case GameCommon.Const.NoParameterKey noParamKey:
                    mEventTriggerDataProvider.RegisterTriggerDataChangeEvent(noParamKey, OnNoParameterDataChanged, this);
                    break;
                case GameCommon.Const.OneParameterKey<int> oneParamKey:
                    mEventTriggerDataProvider.RegisterTriggerDataChangeEvent(oneParamKey, OnOneParameterDataChanged, this);
                    break;
                case GameCommon.Const.TwoParameterKey<int, int> twoParamKey:
                    mEventTriggerDataProvider.RegisterTriggerDataChangeEvent(twoParamKey, OnTwoParameterDataChanged, this);
                    break;
                default:
                    GARBEZO.D.I?.ErrorFormat("CommonTaskUpdater.Start: invalid mEventTriggerDataKey type {0}", EventTriggerDataKey.GetType().Name);
                    break;
            }
        }

        /// <summary>
        /// 停止监听，退出Task时TaskManager.Clear()中调用
        /// </summary>
        public void Stop()
        {
            // Unregisters by owner, the same instance that Start passed when registering.
            mEventTriggerDataProvider.UnregisterTriggerDataChangeEvent(this);
            TaskCfgIDs.Clear();
        }

        /// <summary>
        /// PreTrace 0 starts a task from the current trigger data for its parameters. PreTrace 1
        /// starts it from the offset, plus the provider's refresh offset when the task type needs
        /// it. Any other PreTrace value leaves the task untouched. For example, an offset of 3 and
        /// a refresh offset of 2 start a PreTrace 1 task at 5. Values are set rather than added and
        /// are flagged as init.
        /// </summary>
        private void InitProgress(IEnumerable<int> taskCfgIDs)
        {
            foreach (int taskCfgID in taskCfgIDs)
            {
                ITaskCfg taskCfg = mTaskDataProvider.GetTaskCfg(taskCfgID);
                if (taskCfg == null)
                    continue;

                if (taskCfg.PreTrace == 0)
                {
                    int initProgress = (int)GetTriggerData(taskCfg);
                    ModifyTaskProgress(taskCfg.ID, initProgress, true, true);
                }
                else if (taskCfg.PreTrace == 1)
                {
                    int initProgress = mStartInitProgressOffset;//起始点增加的完成值偏移

                    if (mNeedRefreshInitProgress)
                    {
                        initProgress += mEventTriggerDataProvider.GetRefreshTaskInitProgressOffset(taskCfg.TaskType, taskCfg.Parameter1, taskCfg.Parameter2);
                    }

                    ModifyTaskProgress(taskCfg.ID, initProgress, true, true);
                }
            }
        }

        /// <summary>
        /// 检查所有进度不为0且超出目标值的任务，未完成则设成完成状态
        /// </summary>
        private void RefreshCompleteStatus()
        {
            // Zero progress is skipped before any config lookup. A task at or over Count that is
            // not yet complete is written back as exactly Count, marked complete, with isInit
            // false.
            foreach (int taskCfgID in TaskCfgIDs)
            {
                long curProgress = mTaskDataProvider.GetTaskProgress(taskCfgID, mUniqueId);
                if (curProgress == 0)
                    continue;

                ITaskCfg taskCfg = mTaskDataProvider.GetTaskCfg(taskCfgID);
                if (taskCfg == null)
                    continue;

                // Progress at or above the target is marked complete if it is not already.
                if (curProgress >= taskCfg.Count && !mTaskDataProvider.IsCompleted(taskCfgID, mUniqueId))
                {
                    mTaskDataProvider.SetTaskProgress(taskCfgID, taskCfg.Count, true, false, mUniqueId);
                }
            }
        }

        /// <summary>
        /// Reads the current value in the key's parameter shape. An unknown shape is logged and
        /// returns 0, which seeds progress 0.
        /// </summary>
        private long GetTriggerData(ITaskCfg taskCfg)
        {
            switch (EventTriggerDataKey)
            {
                case GameCommon.Const.NoParameterKey noParamKey:
                    return mEventTriggerDataProvider.GetTriggerData(noParamKey);
                case GameCommon.Const.OneParameterKey<int> oneParamKey:
                    return mEventTriggerDataProvider.GetTriggerData(oneParamKey, taskCfg.Parameter1);
                case GameCommon.Const.TwoParameterKey<int, int> twoParamKey:
                    return mEventTriggerDataProvider.GetTriggerData(twoParamKey, taskCfg.Parameter1, taskCfg.Parameter2);
            }
            GARBEZO.D.I?.ErrorFormat("CommonTaskUpdater.GetTriggerValue: invalid mEventTriggerDataKey type {0}", EventTriggerDataKey.GetType().Name);
            return 0;
        }

        /// <summary>
        /// 修改任务进度
        /// </summary>
        /// <param name="taskCfgID"></param>
        /// <param name="value"></param>
        /// <param name="isSet">是设置值还是增加值</param>
        /// <param name="isInit">是否是初始化值，如果是，则UI逻辑可能会忽略</param>
        private void ModifyTaskProgress(int taskCfgID, int value, bool isSet, bool isInit)
        {
            // A task whose progress has already reached Count is never changed again. For example,
            // with Count 10, current progress 7 and an added 5, the total of 12 is clamped to 10
            // and marked complete. When isSet is true, the value replaces the current progress
            // instead of adding to it.
            ITaskCfg taskCfg = mTaskDataProvider.GetTaskCfg(taskCfgID);
            if (taskCfg == null)
                return;

            long curProgress = mTaskDataProvider.GetTaskProgress(taskCfgID, mUniqueId);
            if (curProgress >= taskCfg.Count) //已经满足，忽略
                return;

            long progress = isSet ? value : curProgress + value;
            bool isCompleted = false;
            if (progress >= taskCfg.Count)//因为进度值不是完全准确，所以可能会超过
            {
                progress = taskCfg.Count;
                isCompleted = true;
            }

            mTaskDataProvider.SetTaskProgress(taskCfgID, progress, isCompleted, isInit, mUniqueId);
        }

        /// <summary>
        /// Each handler walks a pooled copy so TaskCfgIDs can change during a SetTaskProgress call
        /// without breaking the loop; the Contains check then skips ids removed in the meantime.
        /// With no parameters, every tracked task gets the value.
        /// </summary>
        private void OnNoParameterDataChanged(long num, bool isSet)
        {
            using (GameCommon.Pool.ListPool<int>.Get(out var temp))
            {
                temp.AddRange(TaskCfgIDs);
                foreach(int taskCfgID in temp)
                {
                    if(TaskCfgIDs.Contains(taskCfgID))
                        ModifyTaskProgress(taskCfgID, (int)num, isSet, false);
                }
            }
        }

        private void OnOneParameterDataChanged(int param, long num, bool isSet)
        {
            using (GameCommon.Pool.ListPool<int>.Get(out var temp))
            {
                temp.AddRange(TaskCfgIDs);
                foreach (int taskCfgID in temp)
                {
                    if (!TaskCfgIDs.Contains(taskCfgID))
                        continue;

                    // Only tasks whose Parameter1 equals the event's parameter are updated.
                    ITaskCfg taskCfg = mTaskDataProvider.GetTaskCfg(taskCfgID);
                    if (taskCfg != null && taskCfg.Parameter1 == param)
                        ModifyTaskProgress(taskCfgID, (int)num, isSet, false);
                }
            }
        }

        private void OnTwoParameterDataChanged(int param1, int param2, long num, bool isSet)
        {
            using (GameCommon.Pool.ListPool<int>.Get(out var temp))
            {
                temp.AddRange(TaskCfgIDs);
                foreach (int taskCfgID in temp)
                {
                    if (!TaskCfgIDs.Contains(taskCfgID))
                        continue;

                    ITaskCfg taskCfg = mTaskDataProvider.GetTaskCfg(taskCfgID);
                    // Both Parameter1 and Parameter2 must match the event's values for the task to
                    // be updated.
                    if (taskCfg != null && taskCfg.Parameter1 == param1 && taskCfg.Parameter2 == param2)
                        ModifyTaskProgress(taskCfgID, (int)num, isSet, false);
                }
            }
        }
    }
}
