/*
 * Reply to a speed-up on one ship part: error code, ship ID, part ID and a gem cost stored as an
 * int64. Encode puts the error code first and skips zero fields. Decode zeroes all four fields and
 * then fills them by tag, in any order.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipPartSpeedUpAck : GARBEZO.Google.Protobuf.IResponse {
    
    public int errCode { get; set; }

    public int shipId { get; set; }

    public int partId { get; set; }

    public long costGem { get; set; }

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
      if (this.costGem != 0L) {
        // Tag 24 is field 3 as a varint (3 × 8 + 0). costGem uses WriteInt64, so values beyond the
        // int32 range are carried intact.
        writer.WriteTag(24);
        writer.WriteInt64(costGem);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.errCode = 0;
      this.shipId = 0;
      this.partId = 0;
      this.costGem = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          // Here 8032 is checked first, unlike in the other acks, but the order of switch cases
          // has no effect on the result.
          case 8032: {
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
            costGem = reader.ReadInt64();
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
      costGem = 0L;
    }
  }

}

#endregion Designer generated code
