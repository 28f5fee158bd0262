/*
 * Notification of the current guide-task chapter and of whether all chapters are completed. The
 * chapter ID is a varint under field 1, written when nonzero, and the flag is a bool under field
 * 2.
 */
#pragma warning disable 1591

namespace alteria {



  public sealed class UpdateGuideTaskCurChapterNtf : GARBEZO.Google.Protobuf.IMessage {
    public int curChapterCfgID { get; set; }

    public bool completedAll { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (curChapterCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(curChapterCfgID);
      }
      // Only true is written; a false flag is left out, and Decode's reset to false stands in for
      // it.
      if (completedAll == true) {
        writer.WriteTag(16);
        writer.WriteBool(completedAll);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      curChapterCfgID = 0;
      completedAll = false;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            curChapterCfgID = reader.ReadInt32();
            break;
          }
          case 16: {
            completedAll = reader.ReadBool();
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
      curChapterCfgID = 0;
      completedAll = false;
    }
  }



}
#pragma warning restore 1591
