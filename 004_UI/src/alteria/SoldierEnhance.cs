/*
 * Defines the request, reply and notification for a soldier enhance step. The request has no
 * fields, and its ResponseType attribute names SoldierEnhanceAck as its reply type. The reply and
 * the notification both carry level as field 1 (tag 8) and exp as field 2 (tag 16). The reply also
 * carries errCode under tag 8032 (field 1004). Each Decode resets its fields to 0 first, so absent
 * fields read as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  [GARBEZO.Google.Protobuf.ResponseType("SoldierEnhanceAck")]
  public sealed class SoldierEnhanceReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage {
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
    }

    /// <summary>
    /// The request defines no fields, so Decode reads until ReadTag returns 0 and discards each
    /// field it finds.
    /// </summary>
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      while (reader.ReadTag() != 0) {
        reader.SkipLastField();
      }
    }

    public void Reset() {
    }
  }

  public sealed class SoldierEnhanceAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage {
    public int errCode { get; set; }

    public int level { get; set; }

    public int exp { get; set; }

    /// <summary>
    /// Each field is written only when it is nonzero, in the order errCode, level, exp. Decode's
    /// switch does not depend on that order.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032U);
        writer.WriteInt32(errCode);
      }
      if (level != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(level);
      }
      if (exp != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(exp);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      level = 0;
      exp = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            level = reader.ReadInt32();
            break;
          }
          case 16U: {
            exp = reader.ReadInt32();
            break;
          }
          default: {
            // errCode is matched in the default branch rather than in its own case. Tag 8032 is
            // read as an int, and any other unknown tag is skipped.
            if (key == 8032U) {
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
      level = 0;
      exp = 0;
    }
  }

  public sealed class SoldierEnhanceNtf : GARBEZO.Google.Protobuf.IMessage {
    public int level { get; set; }

    public int exp { get; set; }

    /// <summary>
    /// Uses the same tags as the reply's level and exp (8 and 16), without an errCode.
    /// </summary>
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (level != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(level);
      }
      if (exp != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(exp);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      level = 0;
      exp = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            level = reader.ReadInt32();
            break;
          }
          case 16U: {
            exp = reader.ReadInt32();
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
      level = 0;
      exp = 0;
    }
  }
}
