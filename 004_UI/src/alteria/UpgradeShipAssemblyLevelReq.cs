/*
 * Request to raise the level of a ship assembly part, naming the ship and part by ID and declaring
 * UpgradeShipAssemblyLevelAck as its reply type. Both IDs use tags 8 and 16, matching the ack.
 * Zero IDs are not written, and on decode they cannot be told apart from missing ones.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  [global::GARBEZO.Google.Protobuf.ResponseType("UpgradeShipAssemblyLevelAck")]
  public sealed class UpgradeShipAssemblyLevelReq : GARBEZO.Google.Protobuf.IRequest {
    
    public int shipId { get; set; }

    public int partId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.partId != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(partId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.shipId = 0;
      this.partId = 0;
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
          default:
            // Other tags are skipped, so this request ignores fields it does not define.
            reader.SkipLastField();
            break;
        }
      }
    }

    public void Reset() {
      shipId = 0;
      partId = 0;
    }
  }

}

#endregion Designer generated code
