/*
 * Reads one GvG rank reward row from a protobuf message. The row holds six integers in varint
 * fields 1 to 6 (tags 8 through 48): an ID, a group, the start and end of a rank range, a star
 * value and a reward ID. Unknown tags are skipped, and missing fields stay 0.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGRankRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID				{get;}

        /// <summary>
        /// 分组ID
        /// </summary>
        public int GroupID				{get;}

        /// <summary>
        /// 排名区间起始
        /// </summary>
        public int RankSlotBegin				{get;}

        /// <summary>
        /// 排名区间结束
        /// </summary>
        public int RankSlotEnd				{get;}

        /// <summary>
        /// 奖励对应星级
        /// </summary>
        public int RewardStar				{get;}

        /// <summary>
        /// 奖励ID
        /// </summary>
        public int RewardID				{get;}
        
        /// <summary>
        /// Expects a reader bounded to this row, since the loop ends only when ReadTag returns 0.
        /// </summary>
        public CGvGRankRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            GroupID = 0;
            RankSlotBegin = 0;
            RankSlotEnd = 0;
            RewardStar = 0;
            RewardID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    /// <summary>
                    /// ID
                    /// </summary>
                    case 8:
                    {
                        this.ID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 分组ID
                    /// </summary>
                    case 16:
                    {
                        this.GroupID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 排名区间起始
                    /// </summary>
                    case 24:
                    {
                        // The range bounds come from separate fields, tags 24 and 32, and are
                        // stored as read without being compared to each other.
                        this.RankSlotBegin = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 排名区间结束
                    /// </summary>
                    case 32:
                    {
                        this.RankSlotEnd = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 奖励对应星级
                    /// </summary>
                    case 40:
                    {
                        this.RewardStar = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 奖励ID
                    /// </summary>
                    case 48:
                    {
                        this.RewardID = reader.ReadInt32();
                        break;
                    }


                    default:
                    {
                        // Unknown tags are skipped so added fields do not stop the row from
                        // loading.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }
}
