/*
 * Decodes one transport row of ten varint fields, numbered 1 to 10, into get-only properties.
 * EscortTime is held as a long and every other field as an int; all of them default to 0.
 */
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed class CActvTransportCfg : ICfgProtoBase
    {

        public CActvTransportCfg(CodedInputStream reader)
        {
            ID = 0;
            EscortFrequency = 0;
            EscortFree = 0;
            EscortTime = 0;
            ShipQualityRefreshFrequency = 0;
            ShipQualityRefreshCost = 0;
            PlunderFrequency = 0;
            RallyNeedItem = 0;
            ShipRefreshCost = 0;
            TransportShip = 0;
            uint tag;
            // Tags 8 through 80 are fields 1 to 10 with wire type 0, each 8 apart. Tag 32 (field
            // 4) is read with ReadInt64 because EscortTime is a long. Any other tag is skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        EscortFrequency = reader.ReadInt32();
                        break;
                    case 24:
                        EscortFree = reader.ReadInt32();
                        break;
                    case 32:
                        EscortTime = reader.ReadInt64();
                        break;
                    case 40:
                        ShipQualityRefreshFrequency = reader.ReadInt32();
                        break;
                    case 48:
                        ShipQualityRefreshCost = reader.ReadInt32();
                        break;
                    case 56:
                        PlunderFrequency = reader.ReadInt32();
                        break;
                    case 64:
                        RallyNeedItem = reader.ReadInt32();
                        break;
                    case 72:
                        ShipRefreshCost = reader.ReadInt32();
                        break;
                    case 80:
                        TransportShip = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }

        public int EscortFrequency { get; }

        public int EscortFree { get; }

        /// <summary>
        /// This is the only 64-bit property in the row, matching the ReadInt64 call for field 4.
        /// </summary>
        public long EscortTime { get; }

        public int ShipQualityRefreshFrequency { get; }

        public int ShipQualityRefreshCost { get; }

        public int PlunderFrequency { get; }

        public int RallyNeedItem { get; }

        public int ShipRefreshCost { get; }

        public int TransportShip { get; }
    }
}
