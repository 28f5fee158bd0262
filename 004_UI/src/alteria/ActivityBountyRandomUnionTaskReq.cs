/*
 * Request for a random union bounty task, carrying an activity id, an index and a union id as
 * varint fields 1, 2 and 3. The attribute names ActivityBountyRandomUnionTaskAck as its reply
 * type. Each method handles the three fields in the same order. Decode zeroes them first so that
 * omitted zeros read back correctly.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("ActivityBountyRandomUnionTaskAck")]
  public sealed class ActivityBountyRandomUnionTaskReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public int index { get; set; }
    
    public long unionId { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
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
      
      if (this.unionId != 0L)
      {
        // Tag 24 is field 3 shifted left three bits with wire type 0, and unionId is written only
        // when it is non-zero.
        writer.WriteTag(24);
        writer.WriteInt64(this.unionId);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      this.index = 0;
      this.unionId = 0L;
      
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
          case 24:
            this.unionId = reader.ReadInt64();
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
      this.index = 0;
      this.unionId = 0L;
    }
  }
}
