/*
 * Request carrying a ship ID and a skin ID, with ShipChangeMoveSkinAck named as its reply type by
 * the attribute. Both int32 fields are omitted when zero. Decode resets both to 0 first, so after
 * decoding a zero ID cannot be told apart from an absent one.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("ShipChangeMoveSkinAck")]
  public sealed class ShipChangeMoveSkinReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public int skinId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        // Tags 8 and 16 match the shipId and skinId tags of ShipChangeMoveSkinAck.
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
