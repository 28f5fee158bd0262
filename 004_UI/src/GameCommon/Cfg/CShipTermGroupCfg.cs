/*
 * Parses one ship term group row of four int fields from a protobuf stream. Each field stays 0
 * when absent, and unknown fields are skipped.
 */
using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermGroupCfg : ICfgProtoBase
    {
        #region 成员变量

        public int ID
        {
            get;
        }
        
        public int TermGroupID
        {
            get;
        }
        
        public int ShipTermID
        {
            get;
        }
        
        public int TermBaseNumID
        {
            get;
        }
        
        #endregion
        
        /// <summary>
        /// Tags 8, 16, 32 and 40 are varint fields 1, 2, 4 and 5, and tag 24 (field 3) is skipped
        /// like any unknown tag. If a field appears twice, its last value wins, since each case
        /// overwrites the property.
        /// </summary>
        public CShipTermGroupCfg(CodedInputStream reader)
        {
            ID = default(int);
            TermGroupID = default(int);
            ShipTermID = default(int);
            TermBaseNumID = default(int);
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
                    case 16:
                    {
                        TermGroupID = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        ShipTermID = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        TermBaseNumID = reader.ReadInt32();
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
