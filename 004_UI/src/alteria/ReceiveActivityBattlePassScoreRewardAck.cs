/*
 * Reply carrying an error code, an activity id, a sub id and an ActivityBattlePassScoreRewardType
 * value. The enum travels as its integer value in varint field 3 and is cast back on Decode.
 * Decode and Reset both restore ActivityBattlePassScoreRewardType.None.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ReceiveActivityBattlePassScoreRewardAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    public int subId { get; set; }
    
    public ActivityBattlePassScoreRewardType rewardType { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0)
      {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      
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
      
      // The enum is compared as an int, so any member whose value is 0 is left off the wire.
      if ((int)this.rewardType != 0)
      {
        writer.WriteTag(24);
        writer.WriteEnum((int)this.rewardType);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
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
            // The cast does not validate, so a number the enum does not define is still stored as
            // it is.
            this.rewardType = (ActivityBattlePassScoreRewardType)reader.ReadEnum();
            break;
          // The error code is matched in the switch wherever it appears in the input.
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.subId = 0;
      this.rewardType = ActivityBattlePassScoreRewardType.None;
    }
  }
}
