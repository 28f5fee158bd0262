using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季奖励
    /// </summary>
    public sealed class CActvKvKWonderSeasonAwardCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 排序组ID
        /// </summary>
        public int GroupID { get; }
        /// <summary>
        /// 匹配分数区间_开始
        /// </summary>
        public long ScoreSlotBegin { get; }
        /// <summary>
        /// 匹配分数区间_结束
        /// </summary>
        public long ScoreSlotEnd { get; }
        /// <summary>
        /// 奖励ID
        /// </summary>
        public int RewardID { get; }
        /// <summary>
        /// Absent fields stay 0. Tags 24 and 32 are read as int64 for the score bounds.
        /// </summary>
        public CActvKvKWonderSeasonAwardCfg(CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            ScoreSlotBegin = default;
            ScoreSlotEnd = default;
            RewardID = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        GroupID = reader.ReadInt32();
                        break;
                    case 24:
                        // Nothing here checks that the start is at most the end, or that ranges
                        // within a group do not overlap.
                        ScoreSlotBegin = reader.ReadInt64();
                        break;
                    case 32:
                        ScoreSlotEnd = reader.ReadInt64();
                        break;
                    case 40:
                        RewardID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
