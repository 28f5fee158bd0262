/*
 * Reply to a move skin change for a ship: error code, ship ID and skin ID as int32 fields. Encode
 * writes the error code first and skips any zero field. Decode zeroes all three and then matches
 * tags in any order, so field order on the wire does not matter.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipChangeMoveSkinAck : GARBEZO.Google.Protobuf.IResponse {
    
    public int errCode { get; set; }

    public int shipId { get; set; }

    public int skinId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.errCode != 0) {
        // 8032 = field 1004 × 8 + wire type 0 (varint); shipId and skinId use fields 1 and 2 (tags
        // 8 and 16).
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.skinId != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(skinId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.errCode = 0;
      this.shipId = 0;
      this.skinId = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 16: {
            skinId = reader.ReadInt32();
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
      skinId = 0;
    }
  }

}

#endregion Designer generated code
