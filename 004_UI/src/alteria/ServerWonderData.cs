/*
 * Holds three long values, a winner player ID and two times, and moves them to and from the wire
 * as varint fields 1 to 3 (tags 8, 16, 24). Zero values are not written, and Decode resets all
 * three before reading, so absent tags read back as zero.
 */
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class ServerWonderData : global::GARBEZO.Google.Protobuf.IMessage
    {
      public long winnerPlayerId {
        get;
        set;
      }
    
      public long endTime {
        get;
        set;
      }
    
      public long winTime {
        get;
        set;
      }
    
      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        if (this.winnerPlayerId != 0L)
        {
          writer.WriteTag(8);
          writer.WriteInt64(this.winnerPlayerId);
        }

        if (this.endTime != 0L)
        {
          writer.WriteTag(16);
          writer.WriteInt64(this.endTime);
        }

        if (this.winTime != 0L)
        {
          writer.WriteTag(24);
          writer.WriteInt64(this.winTime);
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.winnerPlayerId = 0L;
        this.endTime = 0L;
        this.winTime = 0L;
        uint num;
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              this.winnerPlayerId = reader.ReadInt64();
              continue;
            case 16:
              this.endTime = reader.ReadInt64();
              continue;
            case 24:
              this.winTime = reader.ReadInt64();
              continue;
            // Other tags are skipped through SkipLastField, so extra fields in the stream leave
            // these three values untouched.
            default:
              reader.SkipLastField();
              break;
          }
        }
      }
    
      public void Reset()
      {
        this.winnerPlayerId = 0L;
        this.endTime = 0L;
        this.winTime = 0L;
      }
    }
}
