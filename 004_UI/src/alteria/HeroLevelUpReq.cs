/*
 * Request to level up the hero with the given 64-bit ID, answered by HeroLevelUpAck. Encode writes
 * tag 8 and the ID through WriteInt64 only when nonzero; Decode zeroes the ID, then reads field 1
 * and skips the rest.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("HeroLevelUpAck")]
  public sealed class HeroLevelUpReq : GARBEZO.Google.Protobuf.IRequest {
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
