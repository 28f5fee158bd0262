/*
 * Holds an ID, an end time and a map from int keys to long scores, and converts them to and from
 * the wire, sending the map as one nested entry per pair under tag 26. Decode and Reset clear the
 * map in place rather than replacing it.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class ServerRecordInvadeSlotData : global::GARBEZO.Google.Protobuf.IMessage
    {
      public long id {
        get;
        set;
      }
    
      public long endTime {
        get;
        set;
      }

      public Dictionary<int, long> serverScores { get; private set; } = new Dictionary<int, long>();

      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        if (this.id != 0L)
        {
          writer.WriteTag(8);
          writer.WriteInt64(this.id);
        }

        if (this.endTime != 0L)
        {
          writer.WriteTag(16);
          writer.WriteInt64(this.endTime);
        }

        // Tag 26 is field 3 with wire type 2. Inside each entry the key is field 1 and the score
        // is field 2, and each is skipped when zero. The pair {12: 0} therefore writes only tag 8
        // and 12, and Decode rebuilds it as key 12 with score 0.
        foreach (var kv in serverScores)
        {
          writer.WriteTag(26);
          writer.WriteMessageStart();
          
          if (kv.Key != 0)
          {
            writer.WriteTag(8);
            writer.WriteInt32(kv.Key);
          }
          
          if (kv.Value != 0)
          {
            writer.WriteTag(16);
            writer.WriteInt64(kv.Value);
          }

          writer.WriteMessageEnd();
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.id = 0L;
        this.endTime = 0L;
        this.serverScores.Clear();
        
        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              this.id = reader.ReadInt64();
              continue;
            case 16:
              this.endTime = reader.ReadInt64();
              continue;
            // KV_MAP attr
            case 26:
            {
              if (reader.ReadMessageStart())
              {
                // Key and value start at zero, so an entry missing either one still yields a pair.
                // If ReadMessageStart returns false, no pair is added and the outer loop moves on.
                int key   = 0;
                long value = 0;
                uint num2;
                while ((num2 = reader.ReadTag()) != 0)
                {
                  switch (num2)
                  {
                    case 8:
                    {
                      key = (int)reader.ReadInt32();
                      continue;
                    }
                    case 16:
                    {
                      value         = (long)reader.ReadInt64();
                      continue;
                    }
                    default:
                    {
                      reader.SkipLastField();
                      continue;
                    }
                  }
                }
                // A key seen in two entries makes Dictionary.Add throw ArgumentException, which
                // leaves the fields already read in place.
                this.serverScores.Add(key, value);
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
        this.id = 0L;
        this.endTime = 0L;
        this.serverScores.Clear();
      }
    }
}
