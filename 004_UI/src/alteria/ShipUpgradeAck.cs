/*
 * Reply to a ship upgrade with error code, ship ID and lv, each an int32. Encode writes 8032 first
 * and drops zero values. Decode resets all three to 0, so a failed reply carrying only an error
 * code reads as ship 0 at lv 0.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipUpgradeAck : GARBEZO.Google.Protobuf.IResponse {
    
    public int errCode { get; set; }

    public int shipId { get; set; }

    public int lv { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.lv != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(lv);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.errCode = 0;
      this.shipId = 0;
      this.lv = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 16: {
            // lv is field 2 (tag 16), the same slot the skin acks use for skinId.
            lv = reader.ReadInt32();
            break;
          }
          case 8032: {
            errCode = reader.ReadInt32();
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
      lv = 0;
    }
  }

}

#endregion Designer generated code
