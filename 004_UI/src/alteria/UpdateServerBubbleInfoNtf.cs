/*
 * Notification carrying one ServerBubbleServerInfo as nested field 1 (tag 10). Encode writes it
 * only when it is non-null. Decode sets serverInfo to null first, so a message without tag 10
 * leaves it null.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class UpdateServerBubbleInfoNtf : GARBEZO.Google.Protobuf.IMessage {
    
    public ServerBubbleServerInfo serverInfo { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.serverInfo != null) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (serverInfo != null) {
          serverInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.serverInfo = null;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 10: {
            // A new object is built for every tag 10, so if the field repeats, only the last one
            // is kept.
            serverInfo = new ServerBubbleServerInfo();
            if (reader.ReadMessageStart()) {
              serverInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      serverInfo = null;
    }
  }

}

#endregion Designer generated code
