/*
 * Request sent to create a customer, naming an item ID and a guide ID; the attribute pairs it with
 * CreateCustomerAck as the expected reply type. Encode writes only nonzero fields, as tags 8 and
 * 16 (fields 1 and 2, varint), and Decode reverses this, skipping any tag it does not know.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("CreateCustomerAck")]
  public sealed class CreateCustomerReq : GARBEZO.Google.Protobuf.IRequest {
    public int itemID { get; set; }

    public int guideID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (itemID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(itemID);
      }
      if (guideID != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(guideID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      itemID = 0;
      guideID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            itemID = reader.ReadInt32();
            break;
          }
          case 16: {
            guideID = reader.ReadInt32();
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
      itemID = 0;
      guideID = 0;
    }
  }



}
#pragma warning restore 1591
