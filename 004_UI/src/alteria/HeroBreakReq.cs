/*
 * Request to break a hero, identified by its 64-bit ID and answered by HeroBreakAck. The ID is
 * written as tag 8 (field 1, varint) through WriteInt64 and is omitted when 0; Decode resets it
 * and skips any other field.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("HeroBreakAck")]
  public sealed class HeroBreakReq : GARBEZO.Google.Protobuf.IRequest {
    public long heroID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (heroID != 0) {
        writer.WriteTag(8);
        writer.WriteInt64(heroID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      heroID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            heroID = reader.ReadInt64();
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
      heroID = 0;
    }
  }



}
#pragma warning restore 1591
