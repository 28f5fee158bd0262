/*
 * Notice linking a building ID (int32 field 1) to a gift ID (int64 field 2). It has the same wire
 * layout as UpdateBuildingHeroGiftNtf, and zero values are omitted.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class UpdateBuildingPackGiftNtf : IMessage {
        public int buildingId { get; set; }
        public long giftId { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (buildingId != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingId);
            }
            // giftId is written with WriteInt64 under tag 16, matching ReadInt64 in Decode.
            if (giftId != 0) {
                writer.WriteTag(16u);
                writer.WriteInt64(giftId);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Resetting before the loop makes any missing field decode as 0.
            buildingId = 0;
            giftId = 0L;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        buildingId = reader.ReadInt32();
                        break;
                    case 16:
                        giftId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            buildingId = 0;
            giftId = 0L;
            return;
        }
    }
}
