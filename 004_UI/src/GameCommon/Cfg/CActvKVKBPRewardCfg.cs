using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季BP奖励信息表
    /// </summary>
    public sealed class CActvKVKBPRewardCfg : ICfgProtoBase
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
        /// 等级
        /// </summary>
        public int Level { get; }
        /// <summary>
        /// 等级经验
        /// </summary>
        public int LvIntegral { get; }
        /// <summary>
        /// 免费奖励
        /// </summary>
        public int RewardFree { get; }
        /// <summary>
        /// 高级版奖励
        /// </summary>
        public int RewardPack { get; }
        /// <summary>
        /// 是否为特殊奖励
        /// </summary>
        [ClientOnly]
        public bool SpecialReward { get; }
        /// <summary>
        /// 升级消耗
        /// </summary>
        public int UpgradePrice { get; }
        /// <summary>
        /// 累积消耗点数
        /// </summary>
        public int UpgradeTotalCount { get; }
        /// <summary>
        /// 累计消耗货币
        /// </summary>
        public int UpgradeTotalPrice { get; }
        /// <summary>
        /// Reads one record from a length-limited protobuf message; the loop ends when ReadTag
        /// returns 0 at the end of that limit. A field missing from the data keeps its default of 0
        /// or false.
        /// </summary>
        public CActvKVKBPRewardCfg(CodedInputStream reader)
        {
            ID = default;
            Group = default;
            Level = default;
            LvIntegral = default;
            RewardFree = default;
            RewardPack = default;
            SpecialReward = default;
            UpgradePrice = default;
            UpgradeTotalCount = default;
            UpgradeTotalPrice = default;
            uint tag;
            // Each tag is field number times 8 plus the wire type, so 8 is field 1 as a varint, 16
            // is field 2, up to 80 for field 10.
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
                        Level = reader.ReadInt32();
                        break;
                    case 32:
                        LvIntegral = reader.ReadInt32();
                        break;
                    case 40:
                        RewardFree = reader.ReadInt32();
                        break;
                    case 48:
                        RewardPack = reader.ReadInt32();
                        break;
                    case 56:
                        // Field 7 is read as a bool, so any nonzero varint gives true.
                        SpecialReward = reader.ReadBool();
                        break;
                    case 64:
                        UpgradePrice = reader.ReadInt32();
                        break;
                    case 72:
                        UpgradeTotalCount = reader.ReadInt32();
                        break;
                    case 80:
                        UpgradeTotalPrice = reader.ReadInt32();
                        break;
                    // Unknown tags are skipped instead of rejected, so data with extra fields
                    // still loads with this reader.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
