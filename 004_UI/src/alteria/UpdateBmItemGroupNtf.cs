/*
 * Notice carrying a list of BmItemInfo records, each sent as a repeated nested message under field
 * 1. Decode and Reset both empty the list, and Decode then refills it from the stream.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

 namespace alteria {
    public sealed class UpdateBmItemGroupNtf : IMessage {
        public List<BmItemInfo> itemInfos { get; private set; } = new List<BmItemInfo>();
        public void Encode(CodedOutputStream writer) {
            // Each element becomes its own tag-10 submessage. An empty list encodes to zero bytes,
            // which Decode reads back as an empty list.
            for (int i = 0; i < itemInfos.Count; i++) {
                var item = itemInfos[i];
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                // A null element still produces an empty submessage, which decodes as a fresh
                // BmItemInfo.
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader) {
            itemInfos.Clear();
            uint val;
            while ((val = reader.ReadTag()) != 0) {
                switch (val) {
                    case 10:
                        BmItemInfo item = null;
                        item = new BmItemInfo();
                        // If ReadMessageStart returns false, the freshly constructed item is still
                        // appended.
                        if (reader.ReadMessageStart()) {
                            item.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        itemInfos.Add(item);
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            return;
        }
        public void Reset() {
            itemInfos.Clear();
            return;
        }
    }
}
