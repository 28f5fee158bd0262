/*
 * Parses one random row of four int fields (ID, GroupID, Min, Max) from a protobuf stream, each
 * defaulting to 0 when absent.
 */
using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermRandomCfg : ICfgProtoBase
    {
        #region 成员变量

        public int ID
        {
            get;
        }
        
        public int GroupID
        {
            get;
        }
        
        public int Min
        {
            get;
        }
        
        public int Max
        {
            get;
        }
        
        #endregion
        
        /// <summary>
        /// Tags 8, 16, 24 and 32 are varint fields 1 to 4. Min and Max are read as independent
        /// ints, and nothing here orders them or checks one against the other.
        /// </summary>
        public CShipTermRandomCfg(CodedInputStream reader)
        {
            ID = default(int);
            GroupID = default(int);
            Min = default(int);
            Max = default(int);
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
                        GroupID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        Min = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        Max = reader.ReadInt32();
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
