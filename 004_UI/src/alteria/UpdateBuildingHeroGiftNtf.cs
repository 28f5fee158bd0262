/*
 * Notice linking a building ID (int32 field 1) to a gift ID (int64 field 2), with zero values
 * omitted on write and restored as 0 on read.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class UpdateBuildingHeroGiftNtf : IMessage {
        public int buildingId { get; set; }
        public long giftId { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (buildingId != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(buildingId);
            }
            // giftId is 64-bit, so it uses WriteInt64, matching ReadInt64 under tag 16.
            if (giftId != 0) {
                writer.WriteTag(16u);
                writer.WriteInt64(giftId);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Both fields are reset so that an absent field cannot keep a value from an earlier
            // decode.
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
