/*
 * Reply carrying an error code and an activity id for a daily visit-pack reward. Encode writes
 * errCode (tag 8032) before activityId (tag 8), and Decode accepts them in either order.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ActivityVisitPackReceiveDailyRewardAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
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
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.activityId = 0L;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            // Here continue acts like break: the switch is the last statement in the loop, so
            // either way the next tag is read.
            continue;
          case 8032:
            this.errCode = reader.ReadInt32();
            continue;
          default:
            reader.SkipLastField();
            continue;
        }
      }
    }
    
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
    }
  }
}
