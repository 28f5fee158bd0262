/*
 * Request for a hero's favor-level reward, naming the hero config ID and the favor level; the
 * attribute names HeroFavorLevelRewardAck as its reply type. Both ints are varints under fields 1
 * and 2 and are left out when zero.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("HeroFavorLevelRewardAck")]
  public sealed class HeroFavorLevelRewardReq : GARBEZO.Google.Protobuf.IRequest {
    public int heroCfgID { get; set; }

    public int favorLevel { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (heroCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(heroCfgID);
      }
      if (favorLevel != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(favorLevel);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Both fields return to 0 before reading, so a zero level that the sender omitted decodes as
      // 0.
      heroCfgID = 0;
      favorLevel = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            heroCfgID = reader.ReadInt32();
            break;
          }
          case 16: {
            favorLevel = reader.ReadInt32();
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
      favorLevel = 0;
    }
  }



}
#pragma warning restore 1591
