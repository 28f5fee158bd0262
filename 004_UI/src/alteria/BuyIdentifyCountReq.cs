/*
 * Request holding a single count, paired by name with BuyIdentifyCountAck through the attribute.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    [ResponseTypeAttribute("BuyIdentifyCountAck")]
    public sealed class BuyIdentifyCountReq : IRequest {
        public int count { get; set; }
        public void Encode(CodedOutputStream writer) {
            // A count of zero writes an empty message, and an empty message decodes back to zero,
            // so a zero count and an absent count look the same.
            if (count != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(count);
            }
        }
        public void Decode(CodedInputStream reader) {
            count = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        count = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            count = 0;
            return;
        }
    }
}
