/*
 * Request to give a gift item to a hero, answered by HeroGiftGiveItemAck. Both IDs are 64-bit and
 * are written with WriteInt64 under fields 1 and 2 (tags 8 and 16), skipped when zero; Decode
 * reverses this and ignores unknown tags.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("HeroGiftGiveItemAck")]
  public sealed class HeroGiftGiveItemReq : GARBEZO.Google.Protobuf.IRequest {
    public long heroID { get; set; }

    public long giftItemID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (heroID != 0) {
        writer.WriteTag(8);
        writer.WriteInt64(heroID);
      }
      if (giftItemID != 0) {
        writer.WriteTag(16);
        writer.WriteInt64(giftItemID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      heroID = 0;
      giftItemID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            heroID = reader.ReadInt64();
            break;
          }
          case 16: {
            giftItemID = reader.ReadInt64();
            break;
          }
          default: {
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Reset returns both IDs to 0, the state in which Encode writes nothing.
    /// </summary>
    public void Reset() {
      heroID = 0;
      giftItemID = 0;
    }
  }



}
#pragma warning restore 1591
