/*
 * Reply to a guide chapter reward claim: an error code and the chapter config ID. Encode writes
 * each only when nonzero, with the error code under tag 8032 and the chapter ID under tag 8 (field
 * 1, varint).
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class ReceiveGuideChapterRewardAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public int chapterCfgID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (chapterCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(chapterCfgID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Both reset to 0, so a reply carrying only an error code leaves chapterCfgID at 0.
      errCode = 0;
      chapterCfgID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            chapterCfgID = reader.ReadInt32();
            break;
          }
          default: {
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
      chapterCfgID = 0;
    }
  }



}
#pragma warning restore 1591
