/*
 * Request to trigger a round guide by its guide ID, answered by TriggerRoundGuideAck. The ID is
 * sent as tag 8 (field 1, varint) only when nonzero; Decode resets it and skips other tags.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("TriggerRoundGuideAck")]
  public sealed class TriggerRoundGuideReq : GARBEZO.Google.Protobuf.IRequest {
    public int guideID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (guideID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(guideID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      guideID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            guideID = reader.ReadInt32();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      guideID = 0;
    }
  }



}
#pragma warning restore 1591
