/*
 * Serializes one message-board item: an author ID, text, a timestamp, and a set of long values
 * written as a single length-delimited block. Decode resets every field before reading, and Reset
 * does the same without input.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class MessageBoardItem : global::GARBEZO.Google.Protobuf.IMessage
    {
      public long authorID {
        get;
        set;
      }

      public string content { get; set; } = "";


      public long timestamp {
        get;
        set;
      }

      public HashSet<long> upvotes { get; private set; } = new HashSet<long>();

      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        if (this.authorID != 0L)
        {
          writer.WriteTag(8);
          writer.WriteInt64(this.authorID);
        }
        // Null and empty content are both omitted, and Decode resets content to an empty string,
        // so a null value comes back as "".
        if (!string.IsNullOrEmpty(content))
        {
          writer.WriteTag(18);
          writer.WriteString(content);
        }
        if (this.timestamp != 0L)
        {
          writer.WriteTag(24);
          writer.WriteInt64(this.timestamp);
        }
        // Tag 34 (field 4, wire type 2) is written even for an empty set. The values inside carry
        // no per-element tags, and the set's enumeration order decides their order.
        writer.WriteTag(34);
        writer.WriteMessageStart();
        foreach (long item in upvotes)
        {
          writer.WriteInt64(item); 
        }
        writer.WriteMessageEnd();
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.authorID = 0L;
        this.content  = "";
        this.timestamp = 0L;
        this.upvotes.Clear();

        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              {
                this.authorID = reader.ReadInt64();
                continue;
              }
            case 18:
              {
                this.content = reader.ReadString();
                continue;
              }
            case 24:
              {
                this.timestamp = reader.ReadInt64();
                continue;
              }
            case 34:
              {
                if (reader.ReadMessageStart())
                {
                  // Values are read until the reader reaches the entry's limit. Adding to a
                  // HashSet drops repeats, so the stream 5, 5, 9 leaves two elements.
                  while (!reader.ReachedLimit)
                  {
                    long value = reader.ReadInt64();
                    this.upvotes.Add(value);
                  }
                  reader.ReadMessageEnd(false);
                  continue;
                }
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
        this.authorID = 0L;
        this.content  = "";
        this.timestamp = 0L;
        this.upvotes.Clear();
      }
    }
}
