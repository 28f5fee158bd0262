/*
 * Request naming an activity id and an index for giving up a player bounty task, sent as varint
 * fields 1 and 2. The attribute names ActivityBountyGiveUpPlayerTaskAck as its reply type. Encode
 * leaves zero values off the wire, and Decode reads them back as zero.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("ActivityBountyGiveUpPlayerTaskAck")]
  public sealed class ActivityBountyGiveUpPlayerTaskReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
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
      
      if (this.index != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.index);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      // Zeroing first means a field that Encode skipped because it was 0 decodes as 0, even when
      // the instance is reused.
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
