/*
 * Reads one lucky wheel reward row from a protobuf message: six integer fields, one boolean and
 * one interned string. The constructor resets them, then assigns each recognised tag until ReadTag
 * returns 0 and skips any other. Missing fields therefore keep 0, false or an empty string.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGLuckyWheelRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID				{get;}

        /// <summary>
        /// 同组ID
        /// </summary>
        public int Group				{get;}

        /// <summary>
        /// 道具ID
        /// </summary>
        public int ItemID				{get;}

        /// <summary>
        /// 道具数量
        /// </summary>
        public int ItemNum				{get;}

        /// <summary>
        /// 权重
        /// </summary>
        public int Weight				{get;}

        /// <summary>
        /// 是否是稀有奖励
        /// </summary>
        public bool SReward				{get;}

        /// <summary>
        /// 顺序
        /// </summary>
        public int Order				{get;}

        /// <summary>
        /// 权重映射
        /// </summary>
        public string WeighStr				{get;} = "";
        
        /// <summary>
        /// Expects a reader bounded to this row, since the loop stops only when ReadTag returns 0.
        /// </summary>
        public CGvGLuckyWheelRewardCfg(CodedInputStream reader)
        {
            // These defaults apply to any field the data leaves out.
            ID = 0;
            Group = 0;
            ItemID = 0;
            ItemNum = 0;
            Weight = 0;
            SReward = false;
            Order = 0;
            WeighStr = "";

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
                    /// 同组ID
                    /// </summary>
                    case 16:
                    {
                        this.Group = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 道具ID
                    /// </summary>
                    case 24:
                    {
                        this.ItemID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 道具数量
                    /// </summary>
                    case 32:
                    {
                        this.ItemNum = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 权重
                    /// </summary>
                    case 40:
                    {
                        this.Weight = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 是否是稀有奖励
                    /// </summary>
                    case 48:
                    {
                        // Tag 48 is field 6 as a varint. As in protobuf's ReadBool, any nonzero
                        // varint reads as true.
                        this.SReward = reader.ReadBool();
                        break;
                    }


                    /// <summary>
                    /// 顺序
                    /// </summary>
                    case 56:
                    {
                        // Tag 56 is field 7 as a varint (7 << 3 = 56).
                        this.Order = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 权重映射
                    /// </summary>
                    case 66:
                    {
                        // Tag 66 is field 8, length-delimited (8 << 3 | 2 = 66). The string is
                        // interned so equal values from different rows share one instance.
                        this.WeighStr = string.Intern(reader.ReadString());
                        break;
                    }


                    default:
                    {
                        // Unknown tags are skipped so the row still loads when the data has extra
                        // fields.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }
}
