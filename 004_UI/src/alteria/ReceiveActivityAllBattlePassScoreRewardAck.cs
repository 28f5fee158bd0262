/*
 * Reply carrying an error code, an activity id and a map of received ids from int to int. The map
 * is sent as repeated field 2, with one nested entry per pair: the key goes in field 1 and the
 * value in field 2. Decode clears the map and rebuilds it entry by entry.
 */
using System.Collections.Generic;
using GARBEZO;
namespace alteria
{
  public sealed class ReceiveActivityAllBattlePassScoreRewardAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
  {
    public int errCode { get; set; }
    
    public long activityId { get; set; }
    
    /// <summary>
    /// The setter is private and the dictionary is created once, so callers and Decode change its
    /// contents rather than replacing the instance.
    /// </summary>
    public Dictionary<int, int> receivedIds { get; private set; } = new Dictionary<int, int>();
    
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
      
      foreach (var kv in this.receivedIds)
      {
        var key = kv.Key;
        var value = kv.Value;

        writer.WriteTag(18);
        writer.WriteMessageStart();
        
        // A zero key or value is left out of the entry. Decode's locals start at 0, so the pair
        // still round-trips. For example, {0: 5} is sent with only tag 16 and read back as key 0,
        // value 5.
        if (key != 0)
        {
          writer.WriteTag(8);
          writer.WriteInt32(key);
        }
        
        if (value != 0)
        {
          writer.WriteTag(16);
          writer.WriteInt32(value);
        }
        writer.WriteMessageEnd();
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.errCode = 0;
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
          {
            // When ReadMessageStart returns false, the case ends without adding an entry or
            // calling ReadMessageEnd.
            if (!reader.ReadMessageStart()) break;
            int key = 0;
            int val = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
              switch (tag)
              {
                case 8:
                  key = reader.ReadInt32();
                  break;
                case 16:
                  val = reader.ReadInt32();
                  break;
                default:
                  reader.SkipLastField();
                  break;
              }
            }
            // Add throws if the same key arrives twice in one message.
            this.receivedIds.Add(key, val);
            reader.ReadMessageEnd(false);
            break;
          }
          default:
            if (num == 8032)
            {
              this.errCode = reader.ReadInt32();
            }
            else
            {
              reader.SkipLastField();
            }
            break;
        }
      }
    }
    
    public void Reset()
    {
      this.errCode = 0;
      this.activityId = 0L;
      this.receivedIds.Clear();
    }
  }
}
