/*
 * Carries the reply to a request to give up a player bounty task: an error code, an activity id
 * and an index. Encode writes only the fields that are non-zero. Decode zeroes all three fields
 * and then fills them from whatever tags arrive. Reset restores the zeroed state so an instance
 * can be reused.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ActivityBountyGiveUpPlayerTaskAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    public int index { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0)
      {
        // Tag 8032 is field 1004 with varint wire type. Encode writes it first, but Decode accepts
        // the fields in any order.
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
      
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      if (this.index != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.index);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.index = 0;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 16:
            this.index = reader.ReadInt32();
            break;
          default:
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
      this.index = 0;
    }
  }
}
