/*
 * Request with no fields, answered by OpenRefreshCustomerAck. Encode writes nothing, Reset has
 * nothing to clear, and Decode skips every field it meets until ReadTag returns 0.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("OpenRefreshCustomerAck")]
  public sealed class OpenRefreshCustomerReq : GARBEZO.Google.Protobuf.IRequest {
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
