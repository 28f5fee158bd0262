/*
 * ITaskUpdater takes its data providers and a unique id in Init, a list of task ids with a
 * progress-init mode, and an offset. It also has Start, Stop and OnReload hooks.
 * TaskProgressInitType chooses between no check, compare-then-update and update-all.
 */
using GameEvent;
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon.Task
{
    public interface ITaskUpdater
    {
        void Init(ITaskDataProvider taskDataProvider, IEventTriggerDataProvider eventTriggerDataProvider, long uniqueId);

        void SetTaskCfgIDs(IList<int> taskCfgIDs, TaskProgressInitType initType);

        void SetInitProgressOffset(int offset);

        void Start();

        void Stop();

        void OnReload();
    }

    public enum TaskProgressInitType
    {
        //不做进度检测
        None = 0,

        //对比是否需要更新 -- 一般针对玩家自己的任务
        ComparedNew = 1,

        //全部更新
        New = 2
    }
}
