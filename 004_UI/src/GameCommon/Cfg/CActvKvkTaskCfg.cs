using GameCommon.Task;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK日常任务
    /// </summary>
    public sealed class CActvKvkTaskCfg : ICfgProtoBase, ITaskCfg
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 分组ID
        /// </summary>
        public int Group { get; }
        /// <summary>
        /// 排序ID 只在任务列表里面使用
        /// </summary>
        public int SortId { get; }
        /// <summary>
        /// 任务类型
        /// </summary>
        public int TaskType { get; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Count { get; }
        /// <summary>
        /// 参数1
        /// </summary>
        public int Parameter1 { get; }
        /// <summary>
        /// 参数2
        /// </summary>
        public int Parameter2 { get; }
        /// <summary>
        /// 前置追踪
        /// </summary>
        public int PreTrace { get; }
        /// <summary>
        /// 奖励ID
        /// </summary>
        public int Reward { get; }
        /// <summary>
        /// Absent fields stay 0. Tag 72 is field 9, the reward ID here, where the pass task table
        /// has the points value instead.
        /// </summary>
        public CActvKvkTaskCfg(CodedInputStream reader)
        {
            ID = default;
            Group = default;
            SortId = default;
            TaskType = default;
            Count = default;
            Parameter1 = default;
            Parameter2 = default;
            PreTrace = default;
            Reward = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        SortId = reader.ReadInt32();
                        break;
                    case 32:
                        TaskType = reader.ReadInt32();
                        break;
                    case 40:
                        Count = reader.ReadInt32();
                        break;
                    case 48:
                        Parameter1 = reader.ReadInt32();
                        break;
                    case 56:
                        Parameter2 = reader.ReadInt32();
                        break;
                    case 64:
                        PreTrace = reader.ReadInt32();
                        break;
                    case 72:
                        Reward = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
