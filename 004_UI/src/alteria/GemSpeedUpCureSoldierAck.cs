/*
 * Carries one error code for a reply. Encode writes errCode under tag 8032 only when it is
 * nonzero; that tag is field 1004 as a varint (1004 << 3 = 8032). Decode sets errCode to 0 first,
 * so an absent field reads as 0, and it skips every other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class GemSpeedUpCureSoldierAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage {
    public int errCode { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032U);
        writer.WriteInt32(errCode);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        if (key == 8032U) {
          errCode = reader.ReadInt32();
        } else {
          reader.SkipLastField();
        }
      }
    }

    public void Reset() {
      errCode = 0;
    }
  }
}
