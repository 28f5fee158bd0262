/*
 * Reply to an open-refresh-customer request whose only content is an error code under field 1004
 * (tag 8032), written only when nonzero.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class OpenRefreshCustomerAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          default: {
            // The switch has only a default branch, so the error code is picked out by this test
            // and every other tag is skipped.
            if (tag == 8032) {
              errCode = reader.ReadInt32();
            } else {
              reader.SkipLastField();
            }
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
    }
  }



}
#pragma warning restore 1591
