/*
 * Response carrying an error code and an extra count, both encoded and decoded as protobuf
 * varints.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class BuyIdentifyCountAck : IResponse {
        public int errCode { get; set; }
        public int extraCount { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Tag 8032 is field 1004 with wire type 0 (1004 * 8 = 8032). It is written first and
            // omitted when zero.
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (extraCount != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(extraCount);
            }
        }
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            extraCount = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        extraCount = reader.ReadInt32();
                        break;
                    default:
                        // The error code is matched inside the default branch rather than in its
                        // own case. The result is the same: tag 8032 sets errCode and every other
                        // unknown tag is skipped.
                        if (val == 8032) {
                            errCode = reader.ReadInt32();
                        } else {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
            return;
        }
        public void Reset() {
            errCode = 0;
            extraCount = 0;
            return;
        }
    }
}
