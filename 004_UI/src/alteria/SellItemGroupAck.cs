/*
 * Response whose only content is an error code, sent as field 1004.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class SellItemGroupAck : IResponse {
        public int errCode { get; set; }
        public void Encode(CodedOutputStream writer) {
            // Zero is omitted, so a successful response with errCode 0 encodes to an empty
            // message.
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
        }
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    default:
                        // Only tag 8032 is kept and every other tag is skipped, which is why the
                        // switch has nothing but a default branch.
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
            return;
        }
    }
}
