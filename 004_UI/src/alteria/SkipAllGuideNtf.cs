/*
 * Notification with no fields: Encode writes nothing, Reset is empty, and Decode consumes and
 * discards any field in the stream.
 */
#pragma warning disable 1591

namespace alteria {



  public sealed class SkipAllGuideNtf : GARBEZO.Google.Protobuf.IMessage {
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
    }
  }



}
#pragma warning restore 1591
