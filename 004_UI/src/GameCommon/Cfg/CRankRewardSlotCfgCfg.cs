/*
 * Decodes one rank reward slot row from a protobuf stream. The constructor reads tags until the
 * reader returns 0 and fills the five integer properties. Any unknown field is skipped, so data
 * with extra fields still loads.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    //奖励槽子配置
    public sealed class CRankRewardSlotCfgCfg : ICfgProtoBase, IRankRewardBase
    {
        public int ID { get; }
        
        public int RankType { get; }
        
        public int RankSlotBegin { get; }
        
        public int RankSlotEnd { get; }
        
        public int RewardID { get; }
        

        /// <summary>
        /// Each tag is the field number shifted left three bits plus wire type 0 (varint), so 8,
        /// 16, 24, 32 and 40 are fields 1 to 5. A field that never appears stays 0.
        /// </summary>
        public CRankRewardSlotCfgCfg(CodedInputStream reader)
        {
            ID = 0;
            RankType = 0;
            RankSlotBegin = 0;
            RankSlotEnd = 0;
            RewardID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        RankType = reader.ReadInt32();
                        break;
                    case 24:
                        RankSlotBegin = reader.ReadInt32();
                        break;
                    case 32:
                        RankSlotEnd = reader.ReadInt32();
                        break;
                    case 40:
                        RewardID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
