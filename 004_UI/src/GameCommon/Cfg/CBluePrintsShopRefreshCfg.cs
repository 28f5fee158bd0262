/*
 * Reads one refresh row from a nested message: ID from field 1, Gold from field 2 and Gems from
 * field 3, all as varints. Gold is decoded as a 64-bit value, while ID and Gems are 32-bit. Fields
 * that are absent stay 0, and any other tag is skipped.
 */
namespace GameCommon.Cfg
{
    public sealed class CBluePrintsShopRefreshCfg : ICfgProtoBase
    {
        public int ID { get; }

        public long Gold { get; }

        public int Gems { get; }

        public CBluePrintsShopRefreshCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;

            Gold = 0;

            Gems = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        ID = reader.ReadInt32();
                        break;

                    case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        // ReadInt64 keeps values beyond the int32 range, which a 32-bit read would
                        // not hold.
                        Gold = reader.ReadInt64();
                        break;

                    case (3 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        Gems = reader.ReadInt32();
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
