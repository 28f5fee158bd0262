/*
 * Defines a request to upgrade a soldier equip by id and the reply that returns an error code, the
 * equip id and its level. The request's ResponseType attribute names UpgradeSoldierEquipAck as its
 * reply. Both carry soldierEquipId as field 1 (tag 8). The reply adds soldierEquipLevel as field 2
 * (tag 16) and errCode under tag 8032 (field 1004).
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  [GARBEZO.Google.Protobuf.ResponseType("UpgradeSoldierEquipAck")]
  public sealed class UpgradeSoldierEquipReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage {
    public int soldierEquipId { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      // An id of 0 is not written, and the receiver reads 0 from the absent field.
      if (soldierEquipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(soldierEquipId);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      soldierEquipId = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        if (key == 8U) {
          soldierEquipId = reader.ReadInt32();
        } else {
          reader.SkipLastField();
        }
      }
    }

    public void Reset() {
      soldierEquipId = 0;
    }
  }

  public sealed class UpgradeSoldierEquipAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage {
    public int errCode { get; set; }

    public int soldierEquipId { get; set; }

    public int soldierEquipLevel { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032U);
        writer.WriteInt32(errCode);
      }
      if (soldierEquipId != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(soldierEquipId);
      }
      if (soldierEquipLevel != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(soldierEquipLevel);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // All three fields are reset before reading, so a reply carrying only errCode leaves the id
      // and level at 0.
      errCode = 0;
      soldierEquipId = 0;
      soldierEquipLevel = 0;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            soldierEquipId = reader.ReadInt32();
            break;
          }
          case 16U: {
            soldierEquipLevel = reader.ReadInt32();
            break;
          }
          default: {
            // errCode is matched in the default branch. Every other unknown tag is skipped.
            if (key == 8032U) {
              errCode = reader.ReadInt32();
            } else {
              reader.SkipLastField();
            }
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
      soldierEquipId = 0;
      soldierEquipLevel = 0;
    }
  }
}
