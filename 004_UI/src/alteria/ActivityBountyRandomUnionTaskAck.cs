/*
 * Reply to a random union bounty task request, holding an error code, an activity id, an index and
 * a nested UnionActivityItemInfo. The scalar fields are omitted when they are zero. unionData
 * travels as length-delimited field 3, and the nested type encodes and decodes its own body.
 */
using GARBEZO;
namespace alteria
{
  public sealed class ActivityBountyRandomUnionTaskAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    public int index { get; set; }
    
    public UnionActivityItemInfo unionData { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.errCode != 0)
      {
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
      
      // A null unionData writes nothing, so Decode leaves it null.
      if (this.unionData != null)
      {
        writer.WriteTag(26);
        writer.WriteMessageStart();
        if (this.unionData != null)
        {
          this.unionData.Encode(writer);
        }
        writer.WriteMessageEnd();
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.index = 0;
      this.unionData = null;
      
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
          case 26:
            // The instance is created before ReadMessageStart is checked. A field present on the
            // wire therefore yields a non-null unionData even when its body is not decoded.
            this.unionData = new UnionActivityItemInfo();
            if (reader.ReadMessageStart())
            {
              this.unionData.Decode(reader);
              // ReadMessageEnd is called only after a successful ReadMessageStart, which keeps the
              // start and end calls paired.
              reader.ReadMessageEnd(false);
            }
            break;
          default:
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
      this.unionData = null;
    }
  }
}
