/*
 * Encodes a request to use an item: a target kind, a target id, an item id, a count and an
 * optional nested UseItemExtraInfo, as fields 1 to 5. The ResponseType attribute names UseItemAck
 * as the reply. Decode resets every field before reading, so omitted fields take their defaults,
 * and it skips unknown tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
  [GARBEZO.Google.Protobuf.ResponseType("UseItemAck")]
  public sealed class UseItemReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage {
    public UseItemTargetType useTarget { get; set; }

    public long targetID { get; set; }

    public long itemID { get; set; }

    public int num { get; set; }

    public UseItemExtraInfo extraInfo { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      // The enum is written only when its numeric value is nonzero.
      if (useTarget != 0) {
        writer.WriteTag(8);
        writer.WriteEnum((int) useTarget);
      }
      if (targetID != 0L) {
        writer.WriteTag(16);
        writer.WriteInt64(targetID);
      }
      if (itemID != 0L) {
        writer.WriteTag(24);
        writer.WriteInt64(itemID);
      }
      if (num != 0) {
        writer.WriteTag(32);
        writer.WriteInt32(num);
      }
      if (extraInfo != null) {
        // Tag 42 is field 5, length-delimited ((5 << 3) | 2). A null extraInfo is omitted and
        // decodes back as null.
        writer.WriteTag(42);
        writer.WriteMessageStart();
        if (extraInfo != null) {
          extraInfo.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Decode starts from UseItemTargetType.All, which useTarget keeps when tag 8 is absent.
      useTarget = UseItemTargetType.All;
      targetID = 0L;
      itemID = 0L;
      num = 0;
      extraInfo = null;
      uint key;
      while ((key = reader.ReadTag()) != 0) {
        switch (key) {
          case 8U: {
            useTarget = (UseItemTargetType) reader.ReadEnum();
            break;
          }
          case 16U: {
            targetID = reader.ReadInt64();
            break;
          }
          case 24U: {
            itemID = reader.ReadInt64();
            break;
          }
          case 32U: {
            num = reader.ReadInt32();
            break;
          }
          case 42U: {
            // The object is created before ReadMessageStart. If the start read returns false,
            // extraInfo is still non-null but undecoded.
            extraInfo = new alteria.UseItemExtraInfo();
            if (reader.ReadMessageStart()) {
              extraInfo.Decode(reader);
              reader.ReadMessageEnd(false);
            }
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      useTarget = UseItemTargetType.All;
      targetID = 0L;
      itemID = 0L;
      num = 0;
      extraInfo = null;
    }
  }
}
