/*
 * Reply holding only an error code, written as tag 8032 when it is non-zero. An empty message
 * decodes to errCode 0.
 */
using GARBEZO;
namespace alteria
{
  public sealed class AddBattlePassScoreLevelAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0)
      {
        writer.WriteTag(8032);
        writer.WriteInt32(this.errCode);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        // With only one known field, an if/else takes the place of a switch, and every other tag
        // is skipped.
        if (num == 8032)
        {
          this.errCode = reader.ReadInt32();
        }
        else
        {
          reader.SkipLastField();
        }
      }
    }
    
    public void Reset()
    {
      this.errCode = 0;
    }
  }
}
