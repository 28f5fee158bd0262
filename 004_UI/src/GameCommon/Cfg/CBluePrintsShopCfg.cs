/*
 * Reads one blueprint shop row from the nested message that CBluePrintsShop has opened. Fields 1
 * to 7 map in order to the seven int properties, and each is read as a varint int32. The loop
 * stops when ReadTag yields 0, after which the caller closes the message with ReadMessageEnd.
 */
namespace GameCommon.Cfg
{
    public sealed class CBluePrintsShopCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int Sort { get; }

        public int ShowLevel { get; }

        public int BluePrintsID { get; }

        public int Weight { get; }

        public int Price { get; }

        public int ConsumeItem { get; }

        public CBluePrintsShopCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every property starts at 0, so a field missing from the encoded row, as protobuf
            // leaves out default values, reads as 0.
            ID = 0;

            Sort = 0;

            ShowLevel = 0;

            BluePrintsID = 0;

            Weight = 0;

            Price = 0;

            ConsumeItem = 0;

            uint tag;
            // Each case matches both the field number and the wire type. For example, Price is
            // field 6 varint: (6 << 3) | 0 = 48. The same field sent with another wire type yields
            // a different tag, falls to the default branch and is skipped, so the property stays
            // 0.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        ID = reader.ReadInt32();
                        break;

                    case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        Sort = reader.ReadInt32();
                        break;

                    case (3 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        ShowLevel = reader.ReadInt32();
                        break;

                    case (4 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        BluePrintsID = reader.ReadInt32();
                        break;

                    case (5 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        Weight = reader.ReadInt32();
                        break;

                    case (6 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        Price = reader.ReadInt32();
                        break;

                    case (7 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        ConsumeItem = reader.ReadInt32();
                        break;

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
