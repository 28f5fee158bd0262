/*
 * Request with no fields, tied to ReceiveGuideChapterRewardAck by its attribute; Encode and Reset
 * do nothing, and Decode reads past any field present without storing it.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("ReceiveGuideChapterRewardAck")]
  public sealed class ReceiveGuideChapterRewardReq : GARBEZO.Google.Protobuf.IRequest {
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
