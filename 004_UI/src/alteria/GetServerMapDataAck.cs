/*
 * Carries the reply to a server map request: an error code and an optional ServerMapData, written
 * to and read from a tagged binary stream. Encode emits only non-default fields. Decode first
 * resets both fields to defaults and then fills them from whichever tags arrive, so a reused
 * instance never keeps old values.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class GetServerMapDataAck : GARBEZO.Google.Protobuf.IResponse {
    
    public int errCode { get; set; }

    public ServerMapData data { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.errCode != 0) {
        // 8032 is field 1004 with varint wire type (1004 × 8 + 0).
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (this.data != null) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (data != null) {
          data.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.errCode = 0;
      this.data = null;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 10: {
            // The nested object is created before ReadMessageStart is checked, so data ends up
            // non-null even when the start fails.
            data = new ServerMapData();
            if (reader.ReadMessageStart()) {
              data.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          case 8032: {
            errCode = reader.ReadInt32();
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      errCode = 0;
      data = null;
    }
  }

}

#endregion Designer generated code
