/*
 * Carries one int, count, as field 1 (tag 8). Encode omits it when it is 0. Decode resets it to 0
 * and skips other tags, so an empty message decodes to 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class UpdateHospitalLeftCapacityNtf : GARBEZO.Google.Protobuf.IMessage {
    public int count { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (count != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(count);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      count = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        if (key == 8U) {
          count = reader.ReadInt32();
        } else {
          reader.SkipLastField();
        }
      }
    }

    public void Reset() {
      count = 0;
    }
  }
}
