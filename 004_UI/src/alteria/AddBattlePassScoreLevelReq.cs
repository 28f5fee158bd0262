/*
 * Request carrying an activity id and a level as varint fields 1 and 2. The attribute names
 * AddBattlePassScoreLevelAck as its reply type. Encode, Decode and Reset cover the same two
 * fields, and Decode zeroes both before reading.
 */
using GARBEZO;
namespace alteria
{
  [global::GARBEZO.Google.Protobuf.ResponseType("AddBattlePassScoreLevelAck")]
  public sealed class AddBattlePassScoreLevelReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public int level { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      // A level of 0 is omitted, so after Decode it cannot be told apart from a level that was
      // never set.
      if (this.level != 0)
      {
        writer.WriteTag(16);
        writer.WriteInt32(this.level);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      this.level = 0;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 16:
            this.level = reader.ReadInt32();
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
      this.level = 0;
    }
  }
}
