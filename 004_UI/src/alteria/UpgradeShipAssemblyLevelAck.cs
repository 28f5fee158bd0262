/*
 * Reply to a level upgrade of one ship assembly part: error code, ship ID, part ID and level, all
 * int32. Encode writes only nonzero values, with the error code first. Decode zeroes all four
 * fields and then assigns them by tag.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class UpgradeShipAssemblyLevelAck : GARBEZO.Google.Protobuf.IResponse {
    
    public int errCode { get; set; }

    public int shipId { get; set; }

    public int partId { get; set; }

    public int level { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.partId != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(partId);
      }
      if (this.level != 0) {
        // level is field 3 (tag 24 = 3 × 8 + 0); a level of 0 is not written and decodes as 0.
        writer.WriteTag(24);
        writer.WriteInt32(level);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.errCode = 0;
      this.shipId = 0;
      this.partId = 0;
      this.level = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8032: {
            // The error code can come before or after the other fields, because the tag alone
            // decides where each value goes.
            errCode = reader.ReadInt32();
            break;
          }
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 16: {
            partId = reader.ReadInt32();
            break;
          }
          case 24: {
            level = reader.ReadInt32();
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      errCode = 0;
      shipId = 0;
      partId = 0;
      level = 0;
    }
  }

}

#endregion Designer generated code
