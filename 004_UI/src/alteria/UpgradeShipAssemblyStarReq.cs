/*
 * Request to raise the star of a ship assembly part, sending the ship ID, part ID and a
 * useProtected flag, with UpgradeShipAssemblyStarAck named as its reply type. Encode omits zero
 * IDs and a false flag. Decode resets all three fields, so a request without tag 24 reads as
 * useProtected false.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("UpgradeShipAssemblyStarAck")]
  public sealed class UpgradeShipAssemblyStarReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public int partId { get; set; }

    public bool useProtected { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.partId != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(partId);
      }
      if (this.useProtected != false) {
        // Tag 24 is field 3 as a varint (3 × 8 + 0), and the bool is written with WriteBool.
        writer.WriteTag(24);
        writer.WriteBool(useProtected);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.shipId = 0;
      this.partId = 0;
      this.useProtected = false;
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
            useProtected = reader.ReadBool();
            break;
          }
          default:
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      // Reset restores the same defaults that Decode sets before reading.
      shipId = 0;
      partId = 0;
      useProtected = false;
    }
  }

}

#endregion Designer generated code
