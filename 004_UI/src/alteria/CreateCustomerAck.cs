/*
 * Holds the server's reply to a customer-creation request, an error code plus a guide ID, and
 * moves it to and from the protobuf wire format. Encode skips zero fields, and Decode resets both
 * to zero before reading, so an omitted field reads back as 0.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class CreateCustomerAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public int guideID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        // Tag 8032 is field 1004 with varint wire type: 1004 << 3 | 0 = 8032.
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (guideID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(guideID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      guideID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            guideID = reader.ReadInt32();
            break;
          }
          default: {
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
      guideID = 0;
    }
  }



}
#pragma warning restore 1591
