/*
 * Message carrying an activity id and a list of received ids. The list is sent as one field 2
 * block of consecutive int32 values with no tag per item, in the packed style. Decode reads ints
 * until it reaches the block's limit.
 */
using System.Collections.Generic;
using GARBEZO;
namespace alteria
{
  public sealed class UpdateBattlePassReceivedIdsNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public List<int> receivedIds { get; private set; } = new List<int>();
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
      if (this.activityId != 0L)
      {
        writer.WriteTag(8);
        writer.WriteInt64(this.activityId);
      }
      
      // The block is written even when the list is empty, so field 2 follows activityId in every
      // encoded message.
      writer.WriteTag(18);
      writer.WriteMessageStart();
      foreach (var v in this.receivedIds)
      {
        writer.WriteInt32(v);
      }
      writer.WriteMessageEnd();
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      this.receivedIds.Clear();
      
      uint num;
      while ((num = reader.ReadTag()) != 0)
      {
        switch (num)
        {
          case 8:
            this.activityId = reader.ReadInt64();
            break;
          case 18:
            if (reader.ReadMessageStart())
            {
              while (!reader.ReachedLimit)
              {
                int item = reader.ReadInt32();
                // Items are appended in wire order onto the cleared list, and duplicates are kept.
                this.receivedIds.Add(item);
              }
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
      this.activityId = 0L;
      this.receivedIds.Clear();
    }
  }
}
