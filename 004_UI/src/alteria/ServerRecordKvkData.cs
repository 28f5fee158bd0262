/*
 * Keeps the kvk record as a list of slot messages, read from and written to the protobuf wire
 * format. Each slot travels as a length-delimited field 1, tag 10, computed as 1 << 3 | 2. Decode
 * clears the list before reading, so the result holds only the slots on the wire, in their order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {
    /// <summary>
    /// The "kvk" record of ServerRecordCacheInfo: one ServerRecordKvkSlotData per round, each a
    /// nested message under tag 10 (field 1).
    /// </summary>
    public sealed class ServerRecordKvkData : global::GARBEZO.Google.Protobuf.IMessage
    {
      public List<ServerRecordKvkSlotData> slots { get; private set; } = new List<ServerRecordKvkSlotData>();

      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        foreach (var slot in slots)
        {
          writer.WriteTag(10);
          writer.WriteMessageStart();
          // A null entry still writes tag 10 and an empty message, which Decode turns into a
          // default slot.
          slot?.Encode(writer);
          writer.WriteMessageEnd();
        }
      }

      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.slots.Clear();

        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 10:
            {
              var slot = new ServerRecordKvkSlotData();
              if (reader.ReadMessageStart())
              {
                slot.Decode(reader);
                reader.ReadMessageEnd(false);
              }
              // The add happens even when ReadMessageStart fails, leaving a default slot in the
              // list.
              this.slots.Add(slot);
              break;
            }
            default:
              reader.SkipLastField();
              break;
          }
        }
      }

      public void Reset()
      {
        this.slots.Clear();
      }
    }
}
