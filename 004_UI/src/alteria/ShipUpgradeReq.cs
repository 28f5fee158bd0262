/*
 * Request to upgrade one ship, carrying only its ID as field 1, with ShipUpgradeAck named as its
 * reply type. A shipId of 0 is not written, so the encoded body is then empty and Decode yields 0.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("ShipUpgradeAck")]
  public sealed class ShipUpgradeReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.shipId = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          default:
            // Every tag other than 8 is skipped.
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      shipId = 0;
    }
  }

}

#endregion Designer generated code
