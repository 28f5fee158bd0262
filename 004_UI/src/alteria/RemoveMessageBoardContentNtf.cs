/*
 * Notification naming a message board entry by author ID and timestamp, encoded as two int64
 * fields. Encode leaves out zero values, and Decode resets both to zero before reading, so a
 * missing field reads back as 0.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class RemoveMessageBoardContentNtf : GARBEZO.Google.Protobuf.IMessage {
    
    public long authorID { get; set; }

    public long timestamp { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.authorID != 0L) {
        // Tag 8 is field 1 as a varint; tag 16 below is field 2.
        writer.WriteTag(8);
        writer.WriteInt64(authorID);
      }
      if (this.timestamp != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(timestamp);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.authorID = 0L;
      this.timestamp = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            authorID = reader.ReadInt64();
            break;
          }
          case 16: {
            timestamp = reader.ReadInt64();
            break;
          }
          default:
            // Tags other than 8 and 16 are skipped rather than rejected.
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      authorID = 0L;
      timestamp = 0L;
    }
  }

}

#endregion Designer generated code
