/*
 * Encodes and decodes a notification that carries one int-to-int dictionary, soldierInfo, in
 * protobuf wire form. Encode writes each pair as a separate nested entry under tag 10, which is
 * field 1 with wire type 2 ((1 << 3) | 2). Decode clears the dictionary and rebuilds it from those
 * entries, skipping any other tag.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class FinishCureSoldierNtf : GARBEZO.Google.Protobuf.IMessage {
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      // Inside each entry the key is field 1 (tag 8) and the value is field 2 (tag 16). A zero key
      // or value is left out, so the pair (0, 5) writes only the value.
      foreach (var item in soldierInfo) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (item.Key != 0) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value != 0) {
          writer.WriteTag(16);
          writer.WriteInt32(item.Value);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      soldierInfo.Clear();
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        if (key == 10) {
          // When ReadMessageStart returns false, no entry is added and ReadMessageEnd is not
          // called.
          if (reader.ReadMessageStart()) {
            int mapKey = 0;
            int mapValue = 0;
            uint k;
            while ((k = reader.ReadTag()) != 0) {
              switch (k) {
                case 8: {
                  mapKey = reader.ReadInt32();
                  break;
                }
                case 16: {
                  mapValue = reader.ReadInt32();
                  break;
                }
                default: {
                  reader.SkipLastField();
                  break;
                }
              }
            }
            // Parts missing from the entry stay 0, so an entry holding only value 5 adds key 0.
            // Add throws if a key was already added during this Decode call.
            soldierInfo.Add(mapKey, mapValue);
            reader.ReadMessageEnd(false);
          }
        } else {
          reader.SkipLastField();
        }
      }
    }

    public void Reset() {
      soldierInfo.Clear();
    }

    /// <summary>
    /// The setter is private, so Decode and Reset empty this same instance rather than replacing
    /// it.
    /// </summary>
    public Dictionary<int, int> soldierInfo { get; private set; } = new Dictionary<int, int>();
  }
}
