/*
 * Reply to a request for a random player bounty task, holding an error code, an activity id, an
 * index and the chosen task id. Encode writes each field only when it is non-zero. Decode clears
 * all four fields before matching tags in a switch. Reset clears them without reading anything.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ActivityBountyRandomPlayerTaskAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    public int index { get; set; }
    
    public int taskId { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0)
      {
        // 8032 works out as field 1004 with varint wire type (1004 × 8 + 0). Every ack in this
        // namespace uses the same tag for its error code.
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
      
      if (this.taskId != 0)
      {
        writer.WriteTag(24);
        writer.WriteInt32(this.taskId);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.index = 0;
      this.taskId = 0;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8032:
            this.errCode = reader.ReadInt32();
            break;
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 16:
            this.index = reader.ReadInt32();
            break;
          case 24:
            this.taskId = reader.ReadInt32();
            break;
          default:
            // Skipping unknown tags keeps the stream aligned, so later known fields still decode
            // correctly.
            reader.SkipLastField();
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.index = 0;
      this.taskId = 0;
    }
  }
}
