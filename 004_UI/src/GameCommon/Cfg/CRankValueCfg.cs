/*
 * Decodes one row with an int ID from field 1 (tag 8, varint) and a float Expect from field 2. Tag
 * 21 is 2<<3 | 5, the fixed32 wire type a float uses, and other fields are skipped.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    //发行概率曲线差数表
    public sealed class CRankValueCfg : ICfgProtoBase
    {
        public int ID { get; }
        
        public float Expect { get; }
        

        public CRankValueCfg(CodedInputStream reader)
        {
            ID = 0;
            Expect = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 21:
                        Expect = reader.ReadFloat();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
