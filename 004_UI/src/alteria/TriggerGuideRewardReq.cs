/*
 * Request to trigger the guide reward with the given ID, answered by TriggerGuideRewardAck.
 * rewardID goes out as tag 8 (field 1, varint) when nonzero, and Decode resets it before reading,
 * so a missing field gives 0.
 */
#pragma warning disable 1591

namespace alteria {



  [GARBEZO.Google.Protobuf.ResponseTypeAttribute("TriggerGuideRewardAck")]
  public sealed class TriggerGuideRewardReq : GARBEZO.Google.Protobuf.IRequest {
    public int rewardID { get; set; }

    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
      if (rewardID != 0) {
        writer.WriteTag(8);
        writer.WriteInt32(rewardID);
      }
    }

    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
      rewardID = 0;
      uint tag;
      while ((tag = reader.ReadTag()) != 0) {
        switch (tag) {
          case 8: {
            rewardID = reader.ReadInt32();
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
      rewardID = 0;
    }
  }



}
#pragma warning restore 1591
