/*
 * Reply carrying an error code, an activity id and a sub id. The fields are written only when
 * non-zero and read back with zero as the default. Reset clears all three fields.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ReceiveActivityBattlePassRewardAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    public int subId { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0)
      {
        // 8032 is field 1004 with varint wire type. It is written first here, but Decode takes it
        // in any order.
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
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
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
            // Tag 8032 is tested in the default branch rather than given its own case. The result
            // is the same, and any other tag is skipped.
            if (num == 8032)
            {
              this.errCode = reader.ReadInt32();
            }
            else
            {
              reader.SkipLastField();
            }
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.subId = 0;
    }
  }
}
