/*
 * Request to give up a union bounty task, carrying activity, task, union and player ids plus an
 * index as protobuf fields 1 to 5. The attribute pairs it with a reply type named
 * ActivityBountyGiveUpUnionTaskAck. Encode, Decode and Reset all work on the same five fields, so
 * adding a field means changing all three methods.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("ActivityBountyGiveUpUnionTaskAck")]
  public sealed class ActivityBountyGiveUpUnionTaskReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public int taskId { get; set; }
    
    public long unionId { get; set; }
    
    public long playerId { get; set; }
    
    public int index { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      // Each tag is the field number shifted left three bits, with wire type 0 (varint). So 8, 16,
      // 24, 32 and 40 are fields 1 to 5.
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      if (this.taskId != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.taskId);
      }
      
      if (this.unionId != 0L)
      {
        writer.WriteTag(24);
        writer.WriteInt64(this.unionId);
      }
      
      if (this.playerId != 0L)
      {
        writer.WriteTag(32);
        writer.WriteInt64(this.playerId);
      }
      
      if (this.index != 0)
      {
        writer.WriteTag(40);
        writer.WriteInt32(this.index);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Every field is reset to zero before reading, because zero-valued fields never appear on
      // the wire.
      this.activityId = 0L;
      this.taskId = 0;
      this.unionId = 0L;
      this.playerId = 0L;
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
            this.taskId = reader.ReadInt32();
            break;
          case 24:
            this.unionId = reader.ReadInt64();
            break;
          case 32:
            this.playerId = reader.ReadInt64();
            break;
          case 40:
            this.index = reader.ReadInt32();
            break;
          // Unknown tags are skipped rather than misread, so extra fields from a sender with more
          // fields are ignored.
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.activityId = 0L;
      this.taskId = 0;
      this.unionId = 0L;
      this.playerId = 0L;
      this.index = 0;
    }
  }
}
