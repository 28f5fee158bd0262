/*
 * Reply to a guide reward trigger: an error code, the reward ID, and a map from int keys to bool
 * flags. The map travels as repeated entries, each a nested message under tag 18 (field 2,
 * length-delimited) that holds the key as field 1 and the value as field 2. Encode and Decode
 * share this entry layout, so the map round-trips when keys are unique.
 */
#pragma warning disable 1591

namespace alteria {
  using System.Collections.Generic;
  using GARBEZO.Google.Protobuf;



  public sealed class TriggerGuideRewardAck : GARBEZO.Google.Protobuf.IResponse {
    public int errCode { get; set; }

    public int rewardID { get; set; }

    /// <summary>
    /// The map is created once and never replaced, since the setter is private; Decode and Reset
    /// clear it in place, so any reference a caller holds sees the new contents.
    /// </summary>
    public Dictionary<int, bool> guideRewards { get; private set; } = new Dictionary<int, bool>();

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (errCode != 0) {
        writer.WriteTag(8032);
        writer.WriteInt32(errCode);
      }
      if (rewardID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(rewardID);
      }
      foreach (var item in guideRewards) {
        writer.WriteTag(18);
        writer.WriteMessageStart();
        // A key of 0 or a value of false is left out of the entry, and the decoder's starting
        // values of 0 and false restore them.
        if (item.Key != 0) {
          writer.WriteTag(8);
          writer.WriteInt32(item.Key);
        }
        if (item.Value == true) {
          writer.WriteTag(16);
          writer.WriteBool(item.Value);
        }
        writer.WriteMessageEnd();
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      errCode = 0;
      rewardID = 0;
      guideRewards.Clear();
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            rewardID = reader.ReadInt32();
            break;
          }
          case 18: {
            if (reader.ReadMessageStart()) {
              int __key__ = 0;
              bool __value__ = false;
              while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                  case 8: {
                    __key__ = reader.ReadInt32();
                    break;
                  }
                  case 16: {
                    __value__ = reader.ReadBool();
                    break;
                  }
                  default: {
                    reader.SkipLastField();
                    break;
                  }
                }
              }
              // Dictionary.Add throws ArgumentException if the same key arrives twice in one
              // message.
              guideRewards.Add(__key__, __value__);
              reader.ReadMessageEnd(false);
            }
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
      rewardID = 0;
      guideRewards.Clear();
    }
  }



}
#pragma warning restore 1591
