/*
 * Holds one expedition log record, made of ten scalar fields and a map of long to long, and
 * converts it to and from the protobuf wire format through the GARBEZO stream types. Encode writes
 * each scalar only when it is non-zero, then writes one nested entry for each map pair. Decode
 * first resets every field and clears the map, then fills them from whatever tags arrive, so a
 * field missing from the stream reads back as zero.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    [global::Bson.BsonModelAttribute]
    public sealed class MapSceneExpdLogInfo : global::GARBEZO.Google.Protobuf.IMessage
    {
      public int logIndex {
        get;
        set;
      }
    
      public int logID {
        get;
        set;
      }
    
      public long logTime {
        get;
        set;
      }
    
      public long unionID {
        get;
        set;
      }
    
      /// <summary>
      /// Wire field 11 (tag 90) is written after all ten scalar fields, even though it is declared
      /// here. The private setter keeps this one instance for the object's lifetime, and Decode and
      /// Reset only clear it.
      /// </summary>
      public Dictionary<long, long> unionTerritoryChangeValue { get; private set; } = new Dictionary<long, long>();
    
      public long unionID1 {
        get;
        set;
      }
    
      public int tileID {
        get;
        set;
      }
    
      public long tileOpenTime {
        get;
        set;
      }
    
      public long playerID {
        get;
        set;
      }
    
      public int investID {
        get;
        set;
      }
    
      public int investNum {
        get;
        set;
      }
    
      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        // Each tag is the field number times eight plus the wire type. Here 8 is field 1 with wire
        // type 0 (varint), and the pattern continues through 80 for field 10. Zero values are
        // skipped, which matches Decode's reset to zero.
        if (this.logIndex != 0)
        {
          writer.WriteTag(8);
          writer.WriteInt32(this.logIndex);
        }

        if (this.logID != 0)
        {
          writer.WriteTag(16);
          writer.WriteInt32(this.logID);
        }

        if (this.logTime != 0L)
        {
          writer.WriteTag(24);
          writer.WriteInt64(this.logTime);
        }

        if (this.unionID != 0L)
        {
          writer.WriteTag(32);
          writer.WriteInt64(this.unionID);
        }

        if (this.unionID1 != 0L)
        {
          writer.WriteTag(40);
          writer.WriteInt64(this.unionID1);
        }

        if (this.tileID != 0)
        {
          writer.WriteTag(48);
          writer.WriteInt32(this.tileID);
        }

        if (this.tileOpenTime != 0L)
        {
          writer.WriteTag(56);
          writer.WriteInt64(this.tileOpenTime);
        }

        if (this.playerID != 0L)
        {
          writer.WriteTag(64);
          writer.WriteInt64(this.playerID);
        }

        if (this.investID != 0)
        {
          writer.WriteTag(72);
          writer.WriteInt32(this.investID);
        }

        if (this.investNum != 0)
        {
          writer.WriteTag(80);
          writer.WriteInt32(this.investNum);
        }

        // Each pair becomes its own nested entry under tag 90 (field 11, wire type 2), in the
        // dictionary's enumeration order. Inside an entry the key is field 1 and the value is
        // field 2, and each is omitted when zero. For example, the pair {0: 7} writes only tag 16
        // and 7, which Decode reads back as key 0 with value 7.
        foreach (var kv in unionTerritoryChangeValue)
        {
          writer.WriteTag(90);
          writer.WriteMessageStart();
          
          if (kv.Key != 0)
          {
            writer.WriteTag(8);
            writer.WriteInt64(kv.Key);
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
        // Clearing first makes absent fields decode as zero and keeps values from an earlier
        // Decode out of this one.
        this.logIndex = 0;
        this.logID = 0;
        this.logTime = 0L;
        this.unionID = 0L;
        this.unionID1 = 0L;
        this.tileID = 0;
        this.tileOpenTime = 0L;
        this.playerID = 0L;
        this.investID = 0;
        this.investNum = 0;
        this.unionTerritoryChangeValue.Clear();

        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              this.logIndex = reader.ReadInt32();
              continue;
            case 16:
              this.logID = reader.ReadInt32();
              continue;
            case 24:
              this.logTime = reader.ReadInt64();
              continue;
            case 32:
              this.unionID = reader.ReadInt64();
              continue;
            case 40:
              this.unionID1 = reader.ReadInt64();
              continue;
            case 48:
              this.tileID = reader.ReadInt32();
              continue;
            case 56:
              this.tileOpenTime = reader.ReadInt64();
              continue;
            case 64:
              this.playerID = reader.ReadInt64();
              continue;
            case 72:
              this.investID = reader.ReadInt32();
              continue;
            case 80:
              this.investNum = reader.ReadInt32();
              continue;
              // KV_MAP attr
              case 90:
            {
              // When ReadMessageStart returns false, the break below leaves the switch without
              // adding a pair, and the outer loop reads the next tag. Otherwise key and value
              // start at zero, so an entry that omits either one still yields a pair.
              if (reader.ReadMessageStart())
              {
                long key = 0;
                long value = 0;
                uint num2;
                while ((num2 = reader.ReadTag()) != 0)
                {
                  switch (num2)
                  {
                    case 8:
                    {
                      key = (long)reader.ReadInt64();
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
                // Dictionary.Add throws ArgumentException if the same key arrives in two entries.
                // The exception then propagates out of Decode and leaves the fields read so far in
                // place.
                this.unionTerritoryChangeValue.Add(key, value);
                reader.ReadMessageEnd(false);
                continue;
              }
              break;
            }
            // Tags other than 8 through 80 and 90 are skipped through SkipLastField, and the loop
            // continues with the next tag.
            default:
              reader.SkipLastField();
              break;
          }
        }
      }
    
      /// <summary>
      /// Leaves the object in the same state that decoding an empty stream would produce.
      /// </summary>
      public void Reset()
      {
        this.logIndex = 0;
        this.logID = 0;
        this.logTime = 0L;
        this.unionID = 0L;
        this.unionID1 = 0L;
        this.tileID = 0;
        this.tileOpenTime = 0L;
        this.playerID = 0L;
        this.investID = 0;
        this.investNum = 0;
        this.unionTerritoryChangeValue.Clear();
      }
    }
}
