/*
 * Reply to a round-guide trigger: an error code and the round guide ID. Encode writes nonzero
 * values only, under tags 8032 and 8; Decode zeroes both, reads field 1 in its own case and picks
 * the error code out of the default branch.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class TriggerRoundGuideAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public int roundGuideID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (roundGuideID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(roundGuideID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      roundGuideID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            roundGuideID = reader.ReadInt32();
            break;
          }
          default: {
            if (tag == 8032) {
              errCode = reader.ReadInt32();
            } else {
              // Any tag other than 8 and 8032 is skipped.
              reader.SkipLastField();
            }
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
      roundGuideID = 0;
    }
  }



}
#pragma warning restore 1591
