/*
 * Packs a per-server record of four int, two long and three string fields, spread across tags 8 to
 * 74, into wire format and back. Encode omits zero numbers and null or empty strings. Decode and
 * Reset restore zero and the empty string, so after decoding an omitted field cannot be told apart
 * from one that held its default.
 */
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace alteria {
    public sealed class ServerRecordBasicData : global::GARBEZO.Google.Protobuf.IMessage
    {
      public int serverId {
        get;
        set;
      }
    
      public long score {
        get;
        set;
      }
    
      public int level {
        get;
        set;
      }
    
      public int invadeWinnerCount {
        get;
        set;
      }
    
      public int kvkWinnerCount {
        get;
        set;
      }
    
      /// <summary>
      /// Starts as an empty string rather than null, and Decode and Reset set it back to "". The
      /// same holds for both winner name strings.
      /// </summary>
      public string serverMapName { get; set; } = "";

      public long winnerUnionId {
        get;
        set;
      }
    
      public string winnerUnionName { get; set; } = "";

      public string winnerUnionNickName { get; set; } = "";

      public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
      {
        // Varint fields use tag field times eight; for instance, serverId is field 1 (tag 8) and
        // winnerUnionId is field 7 (tag 56).
        if (this.serverId != 0)
        {
          writer.WriteTag(8);
          writer.WriteInt32(this.serverId);
        }

        if (this.score != 0L)
        {
          writer.WriteTag(16);
          writer.WriteInt64(this.score);
        }

        if (this.level != 0)
        {
          writer.WriteTag(24);
          writer.WriteInt32(this.level);
        }

        if (this.invadeWinnerCount != 0)
        {
          writer.WriteTag(32);
          writer.WriteInt32(this.invadeWinnerCount);
        }

        if (this.kvkWinnerCount != 0)
        {
          writer.WriteTag(40);
          writer.WriteInt32(this.kvkWinnerCount);
        }

        // String fields use wire type 2, so serverMapName is field 6 with tag 6*8+2 = 50, and the
        // two name strings take 66 and 74. A null string is treated like an empty one and skipped.
        if (!string.IsNullOrEmpty(this.serverMapName))
        {
          writer.WriteTag(50);
          writer.WriteString(this.serverMapName);
        }

        if (this.winnerUnionId != 0L)
        {
          writer.WriteTag(56);
          writer.WriteInt64(this.winnerUnionId);
        }

        if (!string.IsNullOrEmpty(this.winnerUnionName))
        {
          writer.WriteTag(66);
          writer.WriteString(this.winnerUnionName);
        }

        if (!string.IsNullOrEmpty(this.winnerUnionNickName))
        {
          writer.WriteTag(74);
          writer.WriteString(this.winnerUnionNickName);
        }
      }
    
      public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
      {
        this.serverId = 0;
        this.score = 0L;
        this.level = 0;
        this.invadeWinnerCount = 0;
        this.kvkWinnerCount = 0;
        this.serverMapName = "";
        this.winnerUnionId = 0L;
        this.winnerUnionName = "";
        this.winnerUnionNickName = "";

        uint num;
        // A ReadTag result of 0 ends the loop. A field that appears twice keeps the last value
        // read, because each case simply overwrites.
        while ((num = reader.ReadTag()) != 0U)
        {
          switch (num)
          {
            case 8:
              this.serverId = reader.ReadInt32();
              continue;
            case 16:
              this.score = reader.ReadInt64();
              continue;
            case 24:
              this.level = reader.ReadInt32();
              continue;
            case 32:
              this.invadeWinnerCount = reader.ReadInt32();
              continue;
            case 40:
              this.kvkWinnerCount = reader.ReadInt32();
              continue;
            case 50:
              this.serverMapName = reader.ReadString();
              continue;
            case 56:
              this.winnerUnionId = reader.ReadInt64();
              continue;
            case 66:
              this.winnerUnionName = reader.ReadString();
              continue;
            case 74:
              this.winnerUnionNickName = reader.ReadString();
              continue;
            // Unlisted tags are skipped with SkipLastField. The break then leaves only the switch,
            // so reading continues.
            default:
              reader.SkipLastField();
              break;
          }
        }
      }
    
      public void Reset()
      {
        this.serverId = 0;
        this.score = 0L;
        this.level = 0;
        this.invadeWinnerCount = 0;
        this.kvkWinnerCount = 0;
        this.serverMapName = "";
        this.winnerUnionId = 0L;
        this.winnerUnionName = "";
        this.winnerUnionNickName = "";
      }
    }
}
