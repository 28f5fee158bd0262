/*
 * Notification that a ship's hero slot count changed, carrying the ship ID and the slot count as
 * int32 fields 1 and 2. Encode omits zeros and Decode resets both to 0 first, so a slot count of 0
 * and a missing count decode the same way.
 */
#pragma warning disable 1591, 612, 618, 414, 108
#region Designer generated code
using scg = global::System.Collections.Generic;
namespace alteria {

  public sealed class ShipHeroSlotUnlockNtf : GARBEZO.Google.Protobuf.IMessage {
    
    public int shipId { get; set; }

    public int heroSlots { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (this.shipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(shipId);
      }
      if (this.heroSlots != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(heroSlots);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      this.shipId = 0;
      this.heroSlots = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            shipId = reader.ReadInt32();
            break;
          }
          case 16: {
            // heroSlots takes the raw value as sent; no range check is made here.
            heroSlots = reader.ReadInt32();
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
      heroSlots = 0;
    }
  }

}

#endregion Designer generated code
