/*
 * Reply to giving a gift item to a hero: an error code, the hero and gift item IDs (both 64-bit),
 * and the hero's resulting favor level, favor experience and total favor level. Encode writes only
 * nonzero fields, using tags 8 through 40 in steps of 8 for fields 1 to 5, plus 8032 for the error
 * code, and Decode maps each tag back to its property.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class HeroGiftGiveItemAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public long heroID { get; set; }

    public long giftItemID { get; set; }

    public int favorLevel { get; set; }

    public int favorExp { get; set; }

    public int totalFavorLevel { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (heroID != 0) {
        writer.WriteTag(8);
        writer.WriteInt64(heroID);
      }
      if (giftItemID != 0) {
        writer.WriteTag(16);
        // giftItemID is 64-bit, so it goes through WriteInt64 like heroID.
        writer.WriteInt64(giftItemID);
      }
      if (favorLevel != 0) {
        writer.WriteTag(24);
        writer.WriteInt32(favorLevel);
      }
      if (favorExp != 0) {
        writer.WriteTag(32);
        writer.WriteInt32(favorExp);
      }
      if (totalFavorLevel != 0) {
        writer.WriteTag(40);
        writer.WriteInt32(totalFavorLevel);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // All six properties are zeroed first, because a favorExp of 0 is never sent and is restored
      // here instead.
      errCode = 0;
      heroID = 0;
      giftItemID = 0;
      favorLevel = 0;
      favorExp = 0;
      totalFavorLevel = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8032: {
            errCode = reader.ReadInt32();
            break;
          }
          case 8: {
            heroID = reader.ReadInt64();
            break;
          }
          case 16: {
            giftItemID = reader.ReadInt64();
            break;
          }
          case 24: {
            favorLevel = reader.ReadInt32();
            break;
          }
          case 32: {
            favorExp = reader.ReadInt32();
            break;
          }
          case 40: {
            totalFavorLevel = reader.ReadInt32();
            // Tag 40 = 5 << 3 | 0, which is field 5 as a varint.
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
      errCode = 0;
      heroID = 0;
      giftItemID = 0;
      favorLevel = 0;
      favorExp = 0;
      totalFavorLevel = 0;
    }
  }



}
#pragma warning restore 1591
