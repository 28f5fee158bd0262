/*
 * Holds a player's black-market state: weekly flags and counters, rank group and settlement
 * timing, a task list keyed by taskCfgID, and one BmItemInfo per item type. GetBmItemInfo creates
 * and stores an entry on first access, so it never returns null. SetBmItemInfo stores an info
 * under its own bmItemType. Tasks are found by a linear scan of the list.
 */
using System.Collections.Generic;
using Bson;
using alteria;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [BsonModel]
    public sealed class BlackMarketData
    {
        public bool isBlackMarketOpen;                           // 黑市是否主动打开
        public bool weekRewardClaimed;                           // 周奖励否已领取
        public BmItemInfo pendingBmItemInfo;                     // 黑市敲诈物品信息(记录未使用的)
        public int identifyCount;                                // 识别次数
        public int extraCount;                                   // 额外购买次数(键鉴定所用)
        public long firstRegisterTaskWeekEndTime;                // 玩家首次注册任务完成时间
        public int groupCfgId;                                   // 排名组信息
        public long groupEndTime;                                // 排名组结束时间

        public int rankCfgId;                                    // 排名结算
        public long rankEndTime;                                 // 排名结算时间
        [BsonSerializationTargets(SerializationTargets.Server)]
        public int lastRankCfgId;                                // 上一次排名的结果
        
        public List<BmTaskData> taskDatas = new();               // 任务数据
        public Dictionary<int, BmItemInfo> bmItemInfos = new();  // 黑市道具数据
        
        public BmItemInfo GetBmItemInfo(int itemType)
        {
            if (bmItemInfos.TryGetValue(itemType, out var info))
            {
                return info;
            }
            
            info = new BmItemInfo { bmItemType = itemType };
            bmItemInfos[itemType] = info;
            return info;
        }

        public void SetBmItemInfo(BmItemInfo info)
        {
            bmItemInfos[info.bmItemType] = info;
        }

        /// <summary>
        /// Resets only the weekly reward flag and the tasks; counters, item infos and rank fields
        /// are kept.
        /// </summary>
        public void Clear()
        {
            weekRewardClaimed = false;
            taskDatas.Clear();
        }

        public BmTaskData GetTaskData(int taskCfgID)
        {
            foreach (var taskData in taskDatas)
            {
                if (taskData.taskCfgID == taskCfgID)
                {
                    return taskData;
                }
            }
            return null;
        }
        
        /// <summary>
        /// No duplicate check is made: calling this for a taskCfgID that is already present adds a
        /// second entry, and GetTaskData returns the first one found.
        /// </summary>
        public BmTaskData AddTaskData(int taskCfgID)
        {
            var taskData = new BmTaskData
            {
                taskCfgID = taskCfgID,
                progress = 0,
                state = BmTaskState.InProgress
            };
            taskDatas.Add(taskData);
            return taskData;
        }
        
        /// <summary>
        /// An existing entry keeps its identity, so references held elsewhere see the new progress
        /// and state; other fields of the incoming object are not copied.
        /// </summary>
        public void AddOrReplaceTaskData(BmTaskData taskData)
        {
            var existing = GetTaskData(taskData.taskCfgID);
            if (existing != null)
            {
                existing.progress = taskData.progress;
                existing.state = taskData.state;
            }
            else
            {
                taskDatas.Add(taskData);
            }
        }
    }
}
