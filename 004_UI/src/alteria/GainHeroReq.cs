/*
 * Request for a hero by config ID, answered by GainHeroAck. The single field goes out as tag 8
 * (field 1, varint) only when nonzero, so a config ID of 0 sends an empty message; Decode skips
 * any other tag.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("GainHeroAck")]
  public sealed class GainHeroReq : GARBEZO.Google.Protobuf.IRequest {
    public int heroCfgID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (heroCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(heroCfgID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      heroCfgID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            heroCfgID = reader.ReadInt32();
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
      heroCfgID = 0;
    }
  }



}
#pragma warning restore 1591
