/*
 * Notification of an upvote change on a message board entry. The entry is identified by author ID
 * and timestamp, and the message also carries the operator ID and an isCancel flag. Encode skips
 * zero longs and a false flag. Decode resets all four fields, so a notification without tag 32
 * reads as isCancel false.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class UpdateMessageBoardUpvoteNtf : GARBEZO.Google.Protobuf.IMessage {
    
    public long authorID { get; set; }

    public long timestamp { get; set; }

    public long operatorID { get; set; }

    public bool isCancel { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.authorID != 0L) {
        // authorID and timestamp use the same fields 1 and 2 (tags 8 and 16) as
        // RemoveMessageBoardContentNtf, so both notifications identify an entry the same way.
        writer.WriteTag(8);
        writer.WriteInt64(authorID);
      }
      if (this.timestamp != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(timestamp);
      }
      if (this.operatorID != 0L) {
        writer.WriteTag(24);
        writer.WriteInt64(operatorID);
      }
      if (this.isCancel != false) {
        // Tag 32 is field 4 as a varint (4 × 8 + 0).
        writer.WriteTag(32);
        writer.WriteBool(isCancel);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.authorID = 0L;
      this.timestamp = 0L;
      this.operatorID = 0L;
      this.isCancel = false;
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
          case 24: {
            operatorID = reader.ReadInt64();
            break;
          }
          case 32: {
            isCancel = reader.ReadBool();
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      authorID = 0L;
      timestamp = 0L;
      operatorID = 0L;
      isCancel = false;
    }
  }

}

#endregion Designer generated code
