/*
 * Request carrying an activity id, a sub id and a reward type, with
 * ReceiveActivityBattlePassScoreRewardAck named as its reply type. Fields 1 and 2 are plain
 * varints, and field 3 is the enum's integer value. Encode omits any field whose value is 0.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("ReceiveActivityBattlePassScoreRewardAck")]
  public sealed class ReceiveActivityBattlePassScoreRewardReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public int subId { get; set; }
    
    public ActivityBattlePassScoreRewardType rewardType { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      if (this.subId != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.subId);
      }
      
      // The check is on the integer value, so an enum member equal to 0 is not sent.
      if ((int)this.rewardType != 0)
      {
        writer.WriteTag(24);
        writer.WriteEnum((int)this.rewardType);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      this.subId = 0;
      this.rewardType = ActivityBattlePassScoreRewardType.None;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 16:
            this.subId = reader.ReadInt32();
            break;
          case 24:
            // ReadEnum returns an int that is cast without a range check, so unknown numbers are
            // kept rather than rejected.
            this.rewardType = (ActivityBattlePassScoreRewardType)reader.ReadEnum();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.activityId = 0L;
      this.subId = 0;
      this.rewardType = ActivityBattlePassScoreRewardType.None;
    }
  }
}
