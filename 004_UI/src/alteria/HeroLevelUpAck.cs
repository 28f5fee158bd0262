/*
 * Reply to a hero level-up request: an error code, the 64-bit hero ID, and the level before and
 * after. The layout matches HeroBreakAck, with fields 1 to 3 plus 1004 for the error code, each
 * written only when nonzero.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class HeroLevelUpAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public long heroID { get; set; }

    public int fromLevel { get; set; }

    public int toLevel { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (heroID != 0) {
        writer.WriteTag(8);
        writer.WriteInt64(heroID);
      }
      if (fromLevel != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(fromLevel);
      }
      if (toLevel != 0) {
        writer.WriteTag(24);
        writer.WriteInt32(toLevel);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Clearing first keeps levels from an earlier decode out of a reply that omits them; a level
      // of 0 never appears on the wire.
      errCode = 0;
      heroID = 0;
      fromLevel = 0;
      toLevel = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          // The error code has its own case here, unlike the replies that test for 8032 in the
          // default branch; decoding comes out the same.
          case 8032: {
            errCode = reader.ReadInt32();
            break;
          }
          case 8: {
            heroID = reader.ReadInt64();
            break;
          }
          case 16: {
            fromLevel = reader.ReadInt32();
            break;
          }
          case 24: {
            toLevel = reader.ReadInt32();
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
      fromLevel = 0;
      toLevel = 0;
    }
  }



}
#pragma warning restore 1591
