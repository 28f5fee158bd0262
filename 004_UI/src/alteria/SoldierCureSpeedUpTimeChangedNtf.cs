/*
 * Carries one 64-bit value, speedUpTime, as field 1 (tag 8). Encode omits it when it is 0. Decode
 * resets it to 0 before reading, so an empty message decodes to 0, and it skips unknown tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  public sealed class SoldierCureSpeedUpTimeChangedNtf : GARBEZO.Google.Protobuf.IMessage {
    public long speedUpTime { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (speedUpTime != 0L) {
        writer.WriteTag(8);
        writer.WriteInt64(speedUpTime);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      speedUpTime = 0L;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        if (key == 8U) {
          speedUpTime = reader.ReadInt64();
        } else {
          reader.SkipLastField();
        }
      }
    }

    public void Reset() {
      speedUpTime = 0L;
    }
  }
}
