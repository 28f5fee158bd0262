/*
 * Implements only IMessage, not the request or response interfaces. It carries an activity id and
 * a daily-received flag as protobuf fields 1 and 2, which Decode resets and then fills from the
 * input.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ActivityVisitPackReceiveDailyNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public bool dailyReceived { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      // False is never written, so Decode's default of false covers both an explicit false and a
      // missing flag.
      if (this.dailyReceived)
      {
        writer.WriteTag(16);
        writer.WriteBool(this.dailyReceived);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      this.dailyReceived = false;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 16:
            this.dailyReceived = reader.ReadBool();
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
      this.dailyReceived = false;
    }
  }
}
