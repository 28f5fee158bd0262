/*
 * Request for a random player bounty task, carrying an activity id and an index as varint fields 1
 * and 2. The attribute names ActivityBountyRandomPlayerTaskAck as its reply type. Zero values are
 * left off the wire and come back as zero after Decode.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("ActivityBountyRandomPlayerTaskAck")]
  public sealed class ActivityBountyRandomPlayerTaskReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public int index { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      // An index of 0 is not sent, so the receiver cannot tell it apart from an index that was
      // never set.
      if (this.index != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.index);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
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
            reader.SkipLastField();
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.activityId = 0L;
      this.index = 0;
    }
  }
}
