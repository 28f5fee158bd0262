/*
 * Decodes one sale-item row into four int32 properties: ID, Group, ItemId and Integral, from
 * fields 1 to 4. Each defaults to 0 when absent.
 */
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed class CActvShipEquipSellItemCfg : ICfgProtoBase
    {

        public CActvShipEquipSellItemCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            ItemId = 0;
            Integral = 0;
            uint tag;
            // Tags 8, 16, 24 and 32 are fields 1 to 4 as varints. Any other tag is skipped, so
            // extra columns in newer data do not stop the read.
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
                        ItemId = reader.ReadInt32();
                        break;
                    case 32:
                        Integral = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }

        public int Group { get; }

        public int ItemId { get; }

        public int Integral { get; }
    }
}
