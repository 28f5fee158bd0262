/*
 * Notification of guide task progress: a flag named isClearThenSet and a map from int keys to
 * 64-bit progress values. The flag is a bool under field 1, sent only when true. Each map entry is
 * a nested message under tag 18 with the key as field 1 and the value as field 2, and Decode reads
 * the entries back into taskProgress.
 */
#pragma warning disable 1591

namespace alteria {
  using System.Collections.Generic;
  using GARBEZO.Google.Protobuf;



  public sealed class UpdateGuideTaskProgressNtf : GARBEZO.Google.Protobuf.IMessage {
    public bool isClearThenSet { get; set; }

    /// <summary>
    /// The setter is private and the map is only cleared, never replaced, so it is never null.
    /// </summary>
    public Dictionary<int, long> taskProgress { get; private set; } = new Dictionary<int, long>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (isClearThenSet == true) {
        writer.WriteTag(8);
        writer.WriteBool(isClearThenSet);
      }
      foreach (var item in taskProgress) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        if (item.Key != 0) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        // A progress of 0 or a key of 0 is not written; the entry decoder starts both at 0, so
        // such pairs still round-trip.
        if (item.Value != 0) {
          writer.WriteTag(16);
          writer.WriteInt64(item.Value);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      isClearThenSet = false;
      taskProgress.Clear();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            isClearThenSet = reader.ReadBool();
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int __key__ = 0;
              long __value__ = 0;
              while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                  case 8: {
                    __key__ = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    __value__ = reader.ReadInt64();
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // Add throws ArgumentException on a key that already appeared in this message.
              taskProgress.Add(__key__, __value__);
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
      isClearThenSet = false;
      taskProgress.Clear();
    }
  }



}
#pragma warning restore 1591
