/*
 * Parses one shop row from a protobuf stream: four int fields that stay 0 when absent, plus a shop
 * name text resolved lazily from ID.
 */
using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShopCfgCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for ShopName. ShopName formats a key from ID, so ID 7 gives
        /// "TXT_ShopCfg_ShopName_7", interns it and stores the result of
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty on first read.
        /// </summary>
        private string mShopName;

        #region 成员变量

        public int ID
        {
            get;
        }
        
        public int RefreshType
        {
            get;
        }

        /// <summary>
        /// 类型说明
        /// </summary>
        [ClientOnly]
        public int RuleTip
        {
            get;
        }

        /// <summary>
        /// 商店展示
        /// </summary>
        public int ShowType
        {
            get;
        }
        
        /// <summary>
        /// 商店名
        /// </summary>
        public string ShopName { get { return mShopName ?? (mShopName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_ShopCfg_ShopName_{0}", ID)))); } }
        
        #endregion
        
        /// <summary>
        /// Tags 8, 32, 40 and 48 are varint fields 1, 4, 5 and 6. Tags for fields 2 and 3 fall to
        /// SkipLastField. A field repeated in the stream keeps its last value.
        /// </summary>
        public CShopCfgCfg(CodedInputStream reader)
        {
            ID = default(int);
            RefreshType = default(int);
            RuleTip = default(int);
            ShowType = default(int);
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        RefreshType = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        RuleTip = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        ShowType = reader.ReadInt32();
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
    }
}
