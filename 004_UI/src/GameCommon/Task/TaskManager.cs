/*
 * Keeps one task updater per task type and starts or stops the updaters to match the set of task
 * config IDs passed to RefreshTasks. Each refresh groups the IDs by their config's TaskType and
 * stops started updaters whose type no longer appears. It then creates, starts and hands each
 * remaining group to its updater. Updaters are created once and reused after a stop, while
 * StartedUpdaterTypes tracks which are running, so Stop and Start each run once per transition.
 */
using System.Collections.Generic;
using GameCommon.Const;
using GARBEZO;
using GameCommon.Pool;

namespace GameCommon.Task
{
    public class TaskManager
    {
        private readonly ITaskDataProvider TaskDataProvider;
        private readonly IEventTriggerDataProvider EventTriggerDataProvider;
        private readonly Dictionary<int, ITaskUpdater> Updaters = new Dictionary<int, ITaskUpdater>();
        /// <summary>
        /// Always a subset of the keys of Updaters: a type is added here only after its updater is
        /// stored.
        /// </summary>
        private readonly HashSet<int> StartedUpdaterTypes = new HashSet<int>();
        private string mTableName;
        
        public TaskManager(ITaskDataProvider taskDataProvider, IEventTriggerDataProvider eventTriggerDataProvider, string tableName)
        {
            TaskDataProvider = taskDataProvider;
            EventTriggerDataProvider = eventTriggerDataProvider;
            mTableName = tableName;

        }

        public void RefreshTasks(IReadOnlyCollection<int> taskCfgIDs, TaskProgressInitType initType, long uniqueId = 0)
        {
            // The pooled dictionary is returned when the using block ends, but the lists put into
            // it are new on each call.
            using (DictionaryPool<int, List<int>>.Get(out Dictionary<int, List<int>> groupedTaskTypeDict))
            {
                // A null or empty collection leaves the dictionary empty, so the loop below stops
                // every started updater.
                if (taskCfgIDs != null && taskCfgIDs.Count > 0)
                {
                    foreach (var cfgID in taskCfgIDs)
                    {
                        var config = TaskDataProvider.GetTaskCfg(cfgID);
                        if (config == null)
                        {
                            continue;
                        }
                        
                        if (!groupedTaskTypeDict.TryGetValue(config.TaskType, out var cfgGroup))
                        {
                            cfgGroup = new List<int>();
                            groupedTaskTypeDict.Add(config.TaskType, cfgGroup);
                        }
                        cfgGroup.Add(cfgID);
                    }
                }

                foreach (var pair in Updaters)
                {
                    var taskType = pair.Key;
                    // Remove returns true only for a running updater, so Stop is called once per
                    // running type absent from this refresh; the updater stays in Updaters for
                    // later reuse.
                    if (!groupedTaskTypeDict.ContainsKey(taskType) && StartedUpdaterTypes.Remove(taskType))
                    {
                        pair.Value.Stop();
                    }
                }

                foreach (var pair in groupedTaskTypeDict)
                {
                    var taskType = pair.Key;
                    var taskGroup = pair.Value;
                    if (!Updaters.TryGetValue(taskType, out var updater))
                    {
                        updater = CreateTaskUpdater(taskType);
                        if (updater == null)
                        {
                            continue;
                        }

                        // uniqueId is used only here, at creation; an existing updater keeps the
                        // value it was first given.
                        updater.Init(TaskDataProvider, EventTriggerDataProvider, uniqueId);
                        Updaters.Add(taskType, updater);
                    }
                    else
                    {
                        // A reused updater gets its offset recomputed on every refresh, since the
                        // day check in GetStartInitProgressOffset can change between calls.
                        var initOffset = GetStartInitProgressOffset(taskType);
                        updater.SetInitProgressOffset(initOffset);
                    }


                    if (StartedUpdaterTypes.Add(taskType))
                    {
                        updater.Start();
                    }

                    // Called after Start on every refresh, even when the updater was already
                    // running.
                    updater.SetTaskCfgIDs(taskGroup, initType);
                }
            }
        }
        
        public void Destroy()
        {
            foreach (var taskType in StartedUpdaterTypes)
            {
                // The indexer cannot miss, since every started type has an updater.
                Updaters[taskType].Stop();
            }

            Updaters.Clear();
            StartedUpdaterTypes.Clear();
        }
        
        private ITaskUpdater CreateTaskUpdater(int taskType)
        {
            var eventKeyType = CommonTaskType.GetTaskEventKeyType(taskType);
            // A null key type makes RefreshTasks skip that type; nothing is cached, so the warning
            // repeats on each refresh that includes it.
            if (eventKeyType == null)
            {
                D.I?.WarnFormat("Unsupported Task Type: {0}", taskType);
                return null;
            }

            int initOffset = GetStartInitProgressOffset(taskType);
            return new CommonTaskUpdater(eventKeyType, taskType, initOffset);
        }

        private int GetStartInitProgressOffset(int taskType)
        {
            int result = 0;
            // Example: for type 320 with LastDayUpdateUtcTs in the current day per
            // GameTime.InSameDay, the offset is 1; on a later day it is 0, and every other task
            // type gets 0.
            if (taskType is 320 or 321)
            {
                var utcTs = EventTriggerDataProvider.LastDayUpdateUtcTs;
                var inSameDay = GameTime.InSameDay(utcTs);
                D.I?.DebugFormat("GetStartInitProgressOffset: {0}, {1}", utcTs, inSameDay);
                result = inSameDay ? 1 : 0;
            }

            return result;
        }
    }
}
