using GARBEZO.Google.Protobuf;

 namespace alteria {
    /// <summary>
    /// Notice holding a single identify count, sent as varint field 1 and omitted when zero.
    /// </summary>
    public sealed class UpdateIdentifyCountNtf : IMessage {
        public int identifyCount { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (identifyCount != 0) {
                writer.WriteTag(8u);
                writer.WriteInt32(identifyCount);
            }
        }
        public void Decode(CodedInputStream reader) {
            // Zeroing first means an empty message decodes to a count of 0.
            identifyCount = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 8:
                        identifyCount = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            identifyCount = 0;
            return;
        }
    }
}
