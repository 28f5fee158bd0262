/*
 * Carries a list of MessageBoardItem entries under tag 10 (field 1, wire type 2), each encoded and
 * decoded by MessageBoardItem itself. Any other tag is skipped.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class MessageBoardInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
      public List<MessageBoardItem> messages { get; private set; } = new List<MessageBoardItem>();
    
      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        for (int i = 0; i < this.messages.Count; i++)
        {
          MessageBoardItem item = this.messages[i];
          writer.WriteTag(10);
          writer.WriteMessageStart();
          // A null item yields an empty nested entry, so after a round trip it comes back as a
          // MessageBoardItem with default values instead of null.
          if (item != null)
          {
            item.Encode(writer);
          }
          writer.WriteMessageEnd();
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.messages.Clear();
    
        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          if (num == 10)
          {
            MessageBoardItem item = null;
    
            // The item is added even if ReadMessageStart returns false, which keeps one list
            // element for each tag 10.
            item = new MessageBoardItem();
            if (reader.ReadMessageStart())
            {
              item.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            this.messages.Add(item);
          }
          else
          {
            reader.SkipLastField();
          }
        }
      }
    
      public void Reset()
      {
        this.messages.Clear();
      }
    }
}
