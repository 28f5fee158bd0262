/*
 * Request carrying an activity id and a sub id as varint fields 1 and 2, with
 * ReceiveActivityBattlePassRewardAck named as its reply type. The same two fields appear in that
 * reply type alongside its error code.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("ReceiveActivityBattlePassRewardAck")]
  public sealed class ReceiveActivityBattlePassRewardReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public int subId { get; set; }
    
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
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Both fields are zeroed first, because a zero value never appears on the wire.
      this.activityId = 0L;
      this.subId = 0;
      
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
    }
  }
}
