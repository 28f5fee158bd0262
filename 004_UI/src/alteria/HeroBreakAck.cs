/*
 * Reply to a hero break request, reporting an error code, the 64-bit hero ID and the break level
 * before and after. Encode writes each nonzero field under its own tag, with the error code as
 * field 1004 and the rest as fields 1 to 3; Decode clears all four and switches on each tag it
 * reads.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class HeroBreakAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public long heroID { get; set; }

    public int fromBreakLevel { get; set; }

    public int toBreakLevel { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (heroID != 0) {
        writer.WriteTag(8);
        writer.WriteInt64(heroID);
      }
      if (fromBreakLevel != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(fromBreakLevel);
      }
      if (toBreakLevel != 0) {
        writer.WriteTag(24);
        writer.WriteInt32(toBreakLevel);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Resetting up front means a reply carrying only an error code leaves heroID and both levels
      // at 0.
      errCode = 0;
      heroID = 0;
      fromBreakLevel = 0;
      toBreakLevel = 0;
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
            fromBreakLevel = reader.ReadInt32();
            break;
          }
          case 24: {
            toBreakLevel = reader.ReadInt32();
            break;
          }
          default: {
            // Tags not listed above are skipped, not rejected.
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
      heroID = 0;
      fromBreakLevel = 0;
      toBreakLevel = 0;
    }
  }



}
#pragma warning restore 1591
