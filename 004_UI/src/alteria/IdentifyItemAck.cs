/*
 * Response holding an error code, an optional nested BmItemInfo and an identify count. Encode
 * writes the item as a length-delimited submessage only when it is set. Decode creates a new
 * BmItemInfo whenever tag 10 arrives.
 */
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class IdentifyItemAck : IResponse {
        public int errCode { get; set; }
        public BmItemInfo itemInfo { get; set; }
        public int identifyCount { get; set; }
        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            // A null itemInfo writes nothing, so after decoding, null means field 1 was absent.
            // Inside this block the ?. never meets null.
            if (itemInfo != null) {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                itemInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (identifyCount != 0) {
                writer.WriteTag(16u);
                writer.WriteInt32(identifyCount);
            }
        }
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            // itemInfo is set to null rather than reused, so a message without field 1 leaves it
            // null.
            itemInfo = null;
            identifyCount = 0;
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 10:
                        // A second tag 10 replaces the item with a fresh one instead of merging
                        // into it. If ReadMessageStart returns false, the new, unfilled BmItemInfo
                        // is still kept.
                        itemInfo = new BmItemInfo();
                        if (reader.ReadMessageStart()) {
                            itemInfo.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 16:
                        identifyCount = reader.ReadInt32();
                        break;
                    default:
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
            itemInfo = null;
            identifyCount = 0;
            return;
        }
    }
}
