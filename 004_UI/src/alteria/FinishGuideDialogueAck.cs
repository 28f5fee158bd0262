/*
 * Reply to finishing a guide dialogue: an error code, the dialogue and chosen option echoed back,
 * and the next dialogue's ID. Each int is written as a varint only when nonzero, with the error
 * code under field 1004 and the rest under fields 1 to 3.
 */
#pragma warning disable 1591

namespace alteria {
  using GARBEZO.Google.Protobuf;



  public sealed class FinishGuideDialogueAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public int dialogueCfgID { get; set; }

    public int choiceOption { get; set; }

    public int nextDialogueCfgID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (dialogueCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(dialogueCfgID);
      }
      if (choiceOption != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(choiceOption);
      }
      if (nextDialogueCfgID != 0) {
        writer.WriteTag(24);
        writer.WriteInt32(nextDialogueCfgID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      // Clearing every field before the loop makes the object reusable, because values from an
      // earlier message cannot leak into one that omits them.
      errCode = 0;
      dialogueCfgID = 0;
      choiceOption = 0;
      nextDialogueCfgID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8032: {
            errCode = reader.ReadInt32();
            break;
          }
          case 8: {
            dialogueCfgID = reader.ReadInt32();
            break;
          }
          case 16: {
            choiceOption = reader.ReadInt32();
            break;
          }
          case 24: {
            nextDialogueCfgID = reader.ReadInt32();
            break;
          }
          default: {
            // Unknown fields are skipped by wire type, so a message with extra fields still
            // decodes.
            reader.SkipLastField();
            break;
          }
        }
      }
    }

    public void Reset() {
      errCode = 0;
      dialogueCfgID = 0;
      choiceOption = 0;
      nextDialogueCfgID = 0;
    }
  }



}
#pragma warning restore 1591
