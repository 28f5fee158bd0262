/*
 * Request to speed up a ship part, sending the ship ID, part ID and a gem cost, with
 * ShipPartSpeedUpAck named as its reply type. Field numbers match the ack, so shipId, partId and
 * costGem use tags 8, 16 and 24 in both.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("ShipPartSpeedUpAck")]
  public sealed class ShipPartSpeedUpReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public int partId { get; set; }

    public long costGem { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.partId != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(partId);
      }
      if (this.costGem != 0L) {
        // A costGem of 0 is not written at all; the reader then sees the default 0L, so zero and
        // absent are the same.
        writer.WriteTag(24);
        writer.WriteInt64(costGem);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.shipId = 0;
      this.partId = 0;
      this.costGem = 0L;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 16: {
            partId = reader.ReadInt32();
            break;
          }
          case 24: {
            // ReadInt64 fills the long field, keeping the same width the ack uses for costGem.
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
      shipId = 0;
      partId = 0;
      costGem = 0L;
    }
  }

}

#endregion Designer generated code
