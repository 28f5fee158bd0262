using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季奖励
    /// </summary>
    public sealed class CActvKvKWonderCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 赛季奖励分组ID
        /// </summary>
        public int SeasonAward { get; }
        /// <summary>
        /// 关联任务分组ID
        /// </summary>
        public int ActvTask { get; }
        /// <summary>
        /// Three varint fields, tags 8, 16 and 24. Absent ones stay 0.
        /// </summary>
        public CActvKvKWonderCfg(CodedInputStream reader)
        {
            ID = default;
            SeasonAward = default;
            ActvTask = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        SeasonAward = reader.ReadInt32();
                        break;
                    case 24:
                        ActvTask = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
