using GameCommon.Task;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季BP任务信息表
    /// </summary>
    public sealed class CActvKVKBPTaskCfg : ICfgProtoBase, ITaskCfg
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
        /// 组内任务ID
        /// </summary>
        public int GroupTask { get; }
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
        /// 积分
        /// </summary>
        public int Integral { get; }
        /// <summary>
        /// Reads one task record; absent fields stay 0. Tags 8 through 72 are fields 1 through 9,
        /// all varint int32.
        /// </summary>
        public CActvKVKBPTaskCfg(CodedInputStream reader)
        {
            ID = default;
            Group = default;
            GroupTask = default;
            TaskType = default;
            Count = default;
            Parameter1 = default;
            Parameter2 = default;
            PreTrace = default;
            Integral = default;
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
                        GroupTask = reader.ReadInt32();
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
                        Integral = reader.ReadInt32();
                        break;
                    // Unknown fields are skipped, so data with extra fields still loads.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
