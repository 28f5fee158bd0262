/*
 * Reply carrying an error code, an activity id, a task id and a destroy time, all sent as varints.
 * Unlike taskId in the bounty messages, taskId here is a 64-bit value, written with WriteInt64 and
 * read with ReadInt64. Encode skips zeros, and Decode clears every field before filling in what it
 * finds.
 */
using GARBEZO;
namespace alteria
{
  public sealed class CreateActivityHeroVerifyMonsterAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    public long taskId { get; set; }
    
    public long destroyTime { get; set; }
    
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
      
      if (this.taskId != 0L)
      {
        writer.WriteTag(16);
        writer.WriteInt64(this.taskId);
      }
      
      // A destroyTime of 0 is not sent and reads back as 0.
      if (this.destroyTime != 0L)
      {
        writer.WriteTag(24);
        writer.WriteInt64(this.destroyTime);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.taskId = 0L;
      this.destroyTime = 0L;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 16:
            this.taskId = reader.ReadInt64();
            break;
          case 24:
            this.destroyTime = reader.ReadInt64();
            break;
          // The error-code case sits last in the switch, but the order of tags in the input does
          // not matter.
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
      this.taskId = 0L;
      this.destroyTime = 0L;
    }
  }
}
