/*
 * Request to rename a ship, pairing a ship ID with the new name and naming ShipChangeNameAck as
 * its reply. A null or empty name is not written, so the receiver sees the same result as for an
 * empty string. Decode restores the "" default first.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("ShipChangeNameAck")]
  public sealed class ShipChangeNameReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public string name { get; set; } = System.String.Empty;

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        // Field numbers match ShipChangeNameAck: tag 8 for shipId and tag 18 for name.
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (!string.IsNullOrEmpty(name)) {
        writer.WriteTag(18);
        writer.WriteString(name);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.shipId = 0;
      this.name = "";
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 18: {
            name = reader.ReadString();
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
      name = "";
    }
  }

}

#endregion Designer generated code
