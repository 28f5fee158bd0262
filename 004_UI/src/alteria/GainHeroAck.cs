/*
 * Reply to a hero-gain request: an error code, the hero's config ID and the new hero's 64-bit ID.
 * Encode writes nonzero values only, with heroID written through WriteInt64, and Decode zeroes all
 * three and then fills them from tags 8032, 8 and 16.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class GainHeroAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public int heroCfgID { get; set; }

    public long heroID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (heroCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(heroCfgID);
      }
      if (heroID != 0) {
        writer.WriteTag(16);
        writer.WriteInt64(heroID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      heroCfgID = 0;
      heroID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            heroCfgID = reader.ReadInt32();
            break;
          }
          case 16: {
            // The value is read as 64 bits to match WriteInt64 on the encode side, so both ends
            // must agree on the width.
            heroID = reader.ReadInt64();
            break;
          }
          default: {
            // Tag 8032 is tested in the default branch instead of getting its own case; the result
            // is the same.
            if (tag == 8032) {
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
      heroCfgID = 0;
      heroID = 0;
    }
  }



}
#pragma warning restore 1591
