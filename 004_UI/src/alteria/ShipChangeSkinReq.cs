/*
 * Request to apply a skin to a ship, sending the ship ID and skin ID as fields 1 and 2, with
 * ShipChangeSkinAck named as its reply type. Encode omits zero values and Decode restores them as
 * defaults.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("ShipChangeSkinAck")]
  public sealed class ShipChangeSkinReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public int skinId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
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
          default:
            // Any other tag, including 8032 if it were present, is skipped because this request
            // has no error field.
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      shipId = 0;
      skinId = 0;
    }
  }

}

#endregion Designer generated code
