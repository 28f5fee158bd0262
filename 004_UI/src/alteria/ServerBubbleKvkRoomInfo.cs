/*
 * Holds a room record with a long ID, a list of int server IDs, a start time, a winner ID, a
 * config ID and an hour value, and converts it to and from the wire. Encode writes fields in tag
 * order and skips zero scalars. Decode resets everything, clearing the list in place, before
 * reading.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class ServerBubbleKvkRoomInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
      public long kvkID {
        get;
        set;
      }
    
      public List<int> serverIDs { get; private set; } = new List<int>();
    
      public long startTime {
        get;
        set;
      }
    
      public long winnerID {
        get;
        set;
      }
    
      public int kvkCfgID {
        get;
        set;
      }
    
      public int voteOpenHour {
        get;
        set;
      }
    
      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        if (this.kvkID != 0L)
        {
          writer.WriteTag(8);
          writer.WriteInt64(this.kvkID);
        }

        // Tag 18 (field 2, wire type 2) is written unconditionally, so an empty list still
        // produces an empty block. The IDs inside have no individual tags and keep list order; for
        // example, [3, 7] writes 3 then 7.
        writer.WriteTag(18);
        writer.WriteMessageStart();
        foreach (int item in serverIDs)
        {
          writer.WriteInt32(item);
        }
        writer.WriteMessageEnd();

        if (this.startTime != 0L)
        {
          writer.WriteTag(24);
          writer.WriteInt64(this.startTime);
        }

        if (this.winnerID != 0L)
        {
          writer.WriteTag(32);
          writer.WriteInt64(this.winnerID);
        }

        if (this.kvkCfgID != 0)
        {
          writer.WriteTag(40);
          writer.WriteInt32(this.kvkCfgID);
        }

        if (this.voteOpenHour != 0)
        {
          writer.WriteTag(48);
          writer.WriteInt32(this.voteOpenHour);
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.kvkID = 0L;
        this.serverIDs.Clear();
        this.startTime = 0L;
        this.winnerID = 0L;
        this.kvkCfgID = 0;
        this.voteOpenHour = 0;

        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              this.kvkID = reader.ReadInt64();
              continue;
          
            case 18:
              // Values are read until ReachedLimit and appended in stream order, and duplicates
              // are kept because this is a List. If ReadMessageStart returns false, the break
              // exits the switch and the outer loop reads the next tag.
              if (reader.ReadMessageStart())
              {
                while (!reader.ReachedLimit)
                {
                  int value = reader.ReadInt32();
                  this.serverIDs.Add(value);
                }
                reader.ReadMessageEnd(false);
                continue;
              }
              break;
          
            case 24:
              this.startTime = reader.ReadInt64();
              continue;
            case 32:
              this.winnerID = reader.ReadInt64();
              continue;
            case 40:
              this.kvkCfgID = reader.ReadInt32();
              continue;
            case 48:
              this.voteOpenHour = reader.ReadInt32();
              continue;
            // Any tag other than 8, 18, 24, 32, 40 or 48 is skipped, and decoding continues.
            default:
              reader.SkipLastField();
              break;
          }
        }
      }
    
      public void Reset()
      {
        this.kvkID = 0L;
        this.serverIDs.Clear();
        this.startTime = 0L;
        this.winnerID = 0L;
        this.kvkCfgID = 0;
        this.voteOpenHour = 0;
      }
    }
}
