/*
 * Notification mapping unlocked skin IDs to int64 values, sent as map entries. Each dictionary
 * pair becomes a nested field 1 message that holds the key as field 1 and the value as field 2.
 * Decode clears the dictionary and rebuilds it entry by entry from these nested messages.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipSkinUnlockNtf : GARBEZO.Google.Protobuf.IMessage {
    
    public scg::Dictionary<int, long> unlockSkinIds { get; private set; } = new scg::Dictionary<int, long>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      foreach (var item in this.unlockSkinIds) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        // Keys and values equal to zero are left out of the entry, and the reader's defaults
        // restore them as 0.
        if (item.Key != default(int)) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value != default(long)) {
          writer.WriteTag(16);
          writer.WriteInt64(item.Value);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.unlockSkinIds.Clear();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 10: {
            // Defaults are set before reading, so an entry missing its key or its value still adds
            // 0 for that part.
            int key0 = default(int);
            long value0 = default(long);
            if (reader.ReadMessageStart()) {
              uint tag2;
              while ((tag2 = reader.ReadTag()) != 0) {
                switch (tag2) {
                  case 8: {
                    key0 = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    value0 = reader.ReadInt64();
                    break;
                  }
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              // Dictionary.Add throws ArgumentException when the same key arrives twice, so a
              // duplicate skin ID in one message stops decoding.
              unlockSkinIds.Add(key0, value0);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      unlockSkinIds.Clear();
    }
  }

}

#endregion Designer generated code
