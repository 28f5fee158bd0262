/*
 * Request carrying only an activity id as varint field 1, with CreateActivityHeroVerifyMonsterAck
 * named as its reply type. An id of 0 produces an empty message, which Decode reads back as 0.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("CreateActivityHeroVerifyMonsterAck")]
  public sealed class CreateActivityHeroVerifyMonsterReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          // Any other tag is skipped, so the single field is found wherever it appears.
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.activityId = 0L;
    }
  }
}
