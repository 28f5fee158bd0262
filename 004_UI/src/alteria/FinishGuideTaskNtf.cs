/*
 * Notification carrying one GuideTask as a nested message. Encode frames the task between
 * WriteMessageStart and WriteMessageEnd under tag 10 (field 1, length-delimited), and Decode hands
 * the framed content to GuideTask.Decode.
 */
#pragma warning disable 1591

namespace alteria {



  public sealed class FinishGuideTaskNtf : GARBEZO.Google.Protobuf.IMessage {
    public GuideTask task { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (task != null) {
        writer.WriteTag(10);
        writer.WriteMessageStart();
        if (task != null) {
          task.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      task = null;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 10: {
            // A fresh GuideTask is created even when ReadMessageStart returns false, so task is
            // then a new, undecoded GuideTask rather than null.
            task = new GuideTask();
            if (reader.ReadMessageStart()) {
              task.Decode(reader);
              reader.ReadMessageEnd(false);
            }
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
      task = null;
    }
  }



}
#pragma warning restore 1591
