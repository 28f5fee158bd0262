/*
 * Encodes and decodes an item update: an operation enum plus a dictionary from 64-bit keys to
 * ItemData objects. Each pair is written as an entry under field 2 (tag 18). The entry holds the
 * key as field 1 and the ItemData as a nested message under its own field 2. ItemData's own Encode
 * and Decode write and read that nested message.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class UpdateItemsNtf : GARBEZO.Google.Protobuf.IMessage {
    public UpdateItemOpType op { get; set; }

    public Dictionary<long, ItemData> items { get; private set; } = new Dictionary<long, ItemData>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      // The enum is cast to int and written only when its numeric value is nonzero.
      if (op != 0) {
        writer.WriteTag(8);
        writer.WriteEnum((int) op);
      }
      foreach (var item in items) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (item.Key != 0L) {
          writer.WriteTag(8);
          writer.WriteInt64(item.Key);
        }
        // A null value writes an entry holding only the key. Decoding such an entry adds the key
        // with a null value.
        if (item.Value != null) {
          writer.WriteTag(18);
          writer.WriteMessageStart();
          item.Value.Encode(writer);
          writer.WriteMessageEnd();
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Decode starts from UpdateItemOpType.Add, which op keeps when tag 8 is absent.
      op = UpdateItemOpType.Add;
      items.Clear();
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            op = (UpdateItemOpType) reader.ReadEnum();
            break;
          }
          case 18U: {
            if (reader.ReadMessageStart()) {
              long mapKey = 0L;
              alteria.ItemData mapValue = null;
              uint k;
              while ((k = reader.ReadTag()) != 0) {
                switch (k) {
                  case 8: {
                    mapKey = reader.ReadInt64();
                    break;
                  }
                  case 18: {
                    // A new ItemData is built before ReadMessageStart. If the start read returns
                    // false, the entry stores an undecoded ItemData rather than null.
                    mapValue = new alteria.ItemData();
                    if (reader.ReadMessageStart()) {
                      mapValue.Decode(reader);
                      reader.ReadMessageEnd(false);
                    }
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // Add throws if the same key was already added during this Decode call.
              items.Add(mapKey, mapValue);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      op = UpdateItemOpType.Add;
      items.Clear();
    }
  }
}
