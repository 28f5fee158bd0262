/*
 * Decodes one ship-equipment sale row of six int32 fields, numbered 1 to 6, into get-only
 * properties. Any field that is absent keeps 0.
 */
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed class CActvShipEquipSellCfg : ICfgProtoBase
    {

        public CActvShipEquipSellCfg(CodedInputStream reader)
        {
            ID = 0;
            PackId = 0;
            MonsterGroup = 0;
            ItemGroup = 0;
            ItemIntegral = 0;
            ShipTerm = 0;
            uint tag;
            // Tags 8 through 48 step by 8 because each tag is the field number shifted left by
            // three with wire type 0. For example, 40 >> 3 gives field 5, ItemIntegral. Any other
            // tag is skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        PackId = reader.ReadInt32();
                        break;
                    case 24:
                        MonsterGroup = reader.ReadInt32();
                        break;
                    case 32:
                        ItemGroup = reader.ReadInt32();
                        break;
                    case 40:
                        ItemIntegral = reader.ReadInt32();
                        break;
                    case 48:
                        ShipTerm = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }

        public int PackId { get; }

        public int MonsterGroup { get; }

        public int ItemGroup { get; }

        public int ItemIntegral { get; }

        public int ShipTerm { get; }
    }
}
