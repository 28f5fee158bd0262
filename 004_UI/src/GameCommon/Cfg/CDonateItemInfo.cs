/*
 * Reads four int32 varint fields, numbered 1 to 4, into the coin, award, beer and MP donation
 * values. Their tags are 8, 16, 24 and 32, which is the field number shifted left by 3 with wire
 * type 0. An absent field leaves its value at 0, a repeated field keeps the last value read, and
 * any other tag is skipped until ReadTag returns 0.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDonateItemInfo : ICfgProtoBase
    {
        public int GuildDonateCoin { get; }


        public int GuildDonateAward { get; }


        public int GuildDonateBeer { get; }


        public int GuildDonateMP { get; }


        public CDonateItemInfo(CodedInputStream reader)
        {
            GuildDonateCoin = 0;
            GuildDonateAward = 0;
            GuildDonateBeer = 0;
            GuildDonateMP = 0;
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    case 8:
                        GuildDonateCoin = reader.ReadInt32();
                        break;
                    case 16:
                        GuildDonateAward = reader.ReadInt32();
                        break;
                    case 24:
                        GuildDonateBeer = reader.ReadInt32();
                        break;
                    case 32:
                        GuildDonateMP = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
