/*
 * Decodes one recommended pack row: ID comes from field 1 (tag 8) and FreeRewardID from field 9
 * (tag 72 = 9<<3, varint). Every other field in the row, including fields 2 to 8, is skipped.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    //大礼包推荐表
    public sealed class CRecommendPackCfg : ICfgProtoBase
    {
        public int ID { get; }
        
        public int FreeRewardID { get; }
        

        public CRecommendPackCfg(CodedInputStream reader)
        {
            ID = 0;
            FreeRewardID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 72:
                        FreeRewardID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
