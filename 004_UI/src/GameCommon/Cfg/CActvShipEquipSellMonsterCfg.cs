/*
 * Decodes one sale-monster row of five int32 fields, numbered 1 to 5, into get-only properties
 * that default to 0.
 */
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed class CActvShipEquipSellMonsterCfg : ICfgProtoBase
    {

        public CActvShipEquipSellMonsterCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            MonsterId = 0;
            GiveNum = 0;
            Guaranteed = 0;
            uint tag;
            // For example, tag 40 is 5 << 3 with wire type 0, so it fills Guaranteed. Any tag
            // outside 8 through 40 is skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        MonsterId = reader.ReadInt32();
                        break;
                    case 32:
                        GiveNum = reader.ReadInt32();
                        break;
                    case 40:
                        Guaranteed = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }

        public int Group { get; }

        public int MonsterId { get; }

        public int GiveNum { get; }

        public int Guaranteed { get; }
    }
}
