/*
 * Reads one GvG rank stage row (ID, icon string and honor reward) from a protobuf message, and
 * resolves a cached stage name on demand from a text key built from ID.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGRankBaseCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID				{get;}

        /// <summary>
        /// 阶段图标
        /// </summary>
        [ClientOnly]
        public string DKRankIcon				{get;} = "";

        /// <summary>
        /// 阶段荣誉奖励
        /// </summary>
        public int HonorReward				{get;}
        
        public CGvGRankBaseCfg(CodedInputStream reader)
        {
            // These defaults stand for any field the data leaves out.
            ID = 0;
            DKRankIcon = "";
            HonorReward = 0;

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
                    /// 阶段图标
                    /// </summary>
                    case 18:
                    {
                        // Tag 18 is field 2, length-delimited. The string is interned so equal
                        // values from different rows share one instance.
                        this.DKRankIcon = string.Intern(reader.ReadString());
                        break;
                    }


                    /// <summary>
                    /// 阶段荣誉奖励
                    /// </summary>
                    case 32:
                    {
                        // Tag 32 is field 4 as a varint (4 << 3 = 32). There is no case for field
                        // 3, so such data falls to SkipLastField.
                        this.HonorReward = reader.ReadInt32();
                        break;
                    }


                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        #region Language
        private string mRankStageName;

        /// <summary>
        /// 阶段名字
        /// </summary>
        public string RankStageName
        {
            get
            {
                // Only null triggers the lookup, so a null result would be looked up again on the
                // next read.
                if (mRankStageName is null)
                {
                    // The key embeds the row ID, e.g. ID 2 gives TXT_GvGRankBase_RankStageName_2.
                    // The value returned by CfgHelper.CheckAndConvertCfgTxtToEmpty is cached for
                    // later reads.
                    mRankStageName = CfgHelper.CheckAndConvertCfgTxtToEmpty(
                        string.Intern($"TXT_GvGRankBase_RankStageName_{ID}"));
                }

                return mRankStageName;
            }
        }
        #endregion
    }
}
