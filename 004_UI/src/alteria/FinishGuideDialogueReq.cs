/*
 * Request to finish a guide dialogue with a chosen option, answered by FinishGuideDialogueAck per
 * its attribute. Both values travel as varints under fields 1 and 2 and are omitted when zero, so
 * an option of 0 is sent as no field at all.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("FinishGuideDialogueAck")]
  public sealed class FinishGuideDialogueReq : GARBEZO.Google.Protobuf.IRequest {
    public int dialogueCfgID { get; set; }

    public int choiceOption { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (dialogueCfgID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(dialogueCfgID);
      }
      if (choiceOption != 0) {
        writer.WriteTag(16);
        writer.WriteInt32(choiceOption);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      dialogueCfgID = 0;
      choiceOption = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            dialogueCfgID = reader.ReadInt32();
            break;
          }
          case 16: {
            // If field 2 appears more than once, the last value read wins.
            choiceOption = reader.ReadInt32();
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
      dialogueCfgID = 0;
      choiceOption = 0;
    }
  }



}
#pragma warning restore 1591
