/*
 * Reads one lucky wheel row from a protobuf message and adds a display name that is looked up
 * lazily and then cached. The constructor resets every field, then assigns each recognised tag:
 * varint tags carry the integer settings, and three length-delimited tags carry strings, which are
 * interned. WheelName is resolved on its first read from a text key that embeds ID, so it uses the
 * ID set by the constructor.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGLuckyWheelCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID				{get;}

        /// <summary>
        /// 消耗数量
        /// </summary>
        public int Consume				{get;}

        /// <summary>
        /// 单抽额外赠送数量
        /// </summary>
        public int ItemNum				{get;}

        /// <summary>
        /// 十连额外赠送道具
        /// </summary>
        public int ItemNum10				{get;}

        /// <summary>
        /// 转盘对应的奖励组
        /// </summary>
        public int RewardGroup				{get;}

        /// <summary>
        /// 稀有奖励数量
        /// </summary>
        public int SRewardNum				{get;}

        /// <summary>
        /// 定制转盘
        /// </summary>
        [ClientOnly]
        public string DKTurntable				{get;} = "";

        /// <summary>
        /// 指针
        /// </summary>
        [ClientOnly]
        public string DKTurntablePointer				{get;} = "";

        /// <summary>
        /// 定制背景
        /// </summary>
        [ClientOnly]
        public string DKBG				{get;} = "";

        /// <summary>
        /// 排行ID
        /// </summary>
        public int RankID				{get;}

        /// <summary>
        /// 之前的顺序
        /// </summary>
        public int Hero				{get;}
        
        /// <summary>
        /// Expects a reader bounded to this row, since the loop runs until ReadTag returns 0.
        /// </summary>
        public CGvGLuckyWheelCfg(CodedInputStream reader)
        {
            // These zeros and empty strings are what any field left out of the data reads as.
            ID = 0;
            Consume = 0;
            ItemNum = 0;
            ItemNum10 = 0;
            RewardGroup = 0;
            SRewardNum = 0;
            DKTurntable = "";
            DKTurntablePointer = "";
            DKBG = "";
            RankID = 0;
            this.Hero = 0;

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
                    /// 消耗数量
                    /// </summary>
                    case 16:
                    {
                        this.Consume = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 单抽额外赠送数量
                    /// </summary>
                    case 24:
                    {
                        this.ItemNum = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 十连额外赠送道具
                    /// </summary>
                    case 32:
                    {
                        this.ItemNum10 = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 转盘对应的奖励组
                    /// </summary>
                    case 40:
                    {
                        this.RewardGroup = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 稀有奖励数量
                    /// </summary>
                    case 48:
                    {
                        this.SRewardNum = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 定制转盘
                    /// </summary>
                    case 58:
                    {
                        // Tag 58 is field 7 with wire type 2 (7 << 3 | 2 = 58). string.Intern
                        // makes equal strings from different rows share one instance.
                        this.DKTurntable = string.Intern(reader.ReadString());
                        break;
                    }


                    /// <summary>
                    /// 指针
                    /// </summary>
                    case 66:
                    {
                        // Tag 66 is field 8, read and interned the same way.
                        this.DKTurntablePointer = string.Intern(reader.ReadString());
                        break;
                    }


                    /// <summary>
                    /// 定制背景
                    /// </summary>
                    case 74:
                    {
                        // Tag 74 is field 9, read and interned the same way.
                        this.DKBG = string.Intern(reader.ReadString());
                        break;
                    }


                    /// <summary>
                    /// 排行ID
                    /// </summary>
                    case 80:
                    {
                        // Tags 80 and 88 return to varint fields 10 and 11 (10 << 3 = 80, 11 << 3
                        // = 88).
                        this.RankID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 之前的顺序
                    /// </summary>
                    case 88:
                    {
                        this.Hero = reader.ReadInt32();
                        break;
                    }


                    default:
                    {
                        // Unknown tags are skipped so added fields in the data leave this row
                        // readable.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        #region Language
        /// <summary>
        /// Null until WheelName is first read, after which it holds the resolved text.
        /// </summary>
        private string mWheelName;

        /// <summary>
        /// 转盘名字
        /// </summary>
        public string WheelName
        {
            get
            {
                // Only null triggers the lookup. A returned empty string is cached, but a null
                // result would make the lookup run again on the next read.
                if (mWheelName is null)
                {
                    // The key embeds the row ID, e.g. ID 3 gives TXT_GvGLuckyWheel_WheelName_3.
                    // The interned key is passed to CfgHelper.CheckAndConvertCfgTxtToEmpty, and
                    // its result is stored.
                    mWheelName = CfgHelper.CheckAndConvertCfgTxtToEmpty(
                        string.Intern($"TXT_GvGLuckyWheel_WheelName_{ID}"));
                }

                // Later reads return the cached text without repeating the lookup, even if the
                // text behind the key changes afterwards.
                return mWheelName;
            }
        }
        #endregion
    }
}
