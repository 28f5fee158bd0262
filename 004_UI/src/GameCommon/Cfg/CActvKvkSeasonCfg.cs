using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季活动全局配置
    /// </summary>
    public sealed class CActvKvkSeasonCfg : ICfgProtoBase
    {
        /// <summary>
        /// index
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 赛季id
        /// </summary>
        public int GroupID { get; }
        /// <summary>
        /// 配置的赛季活动实例id
        /// </summary>
        public int ActvID { get; }
        /// <summary>
        /// 开始时间
        /// 格林时间(秒)
        /// </summary>
        public long StartTime { get; }
        /// <summary>
        /// 持续时间 类型
        /// </summary>
        public int DurationType { get; }
        /// <summary>
        /// 持续时间
        /// 格林时间(秒)
        /// 0无限延长
        /// </summary>
        public long DurationTime { get; }
        /// <summary>
        /// 展示至主界面日程表
        /// </summary>
        [ClientOnly]
        public bool MainSchedule { get; }
        /// <summary>
        /// The tags skip 16, so field 2 is not read by this class and would be skipped as unknown.
        /// Tag 24 is field 3.
        /// </summary>
        public CActvKvkSeasonCfg(CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            ActvID = default;
            StartTime = default;
            DurationType = default;
            DurationTime = default;
            MainSchedule = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        GroupID = reader.ReadInt32();
                        break;
                    case 32:
                        ActvID = reader.ReadInt32();
                        break;
                    case 40:
                        // Tags 40 and 56 are read as int64 because the times are seconds.
                        StartTime = reader.ReadInt64();
                        break;
                    case 48:
                        DurationType = reader.ReadInt32();
                        break;
                    case 56:
                        // Per the field's comment, a value of 0 means the duration has no end.
                        // This reader stores the 0 without treating it specially.
                        DurationTime = reader.ReadInt64();
                        break;
                    case 64:
                        // Any nonzero varint reads as true.
                        MainSchedule = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
