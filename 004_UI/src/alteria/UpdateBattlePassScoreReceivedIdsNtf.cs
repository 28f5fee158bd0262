/*
 * Message carrying an activity id, a map of received ids from int to int, and a purchased value.
 * The map is sent as repeated field 2 entries, each holding key field 1 and value field 2, and
 * purchased follows as varint field 3. Decode clears the map and rebuilds it, and Reset leaves it
 * empty without replacing the instance.
 */
using System.Collections.Generic;
using GARBEZO;
namespace alteria
{
  public sealed class UpdateBattlePassScoreReceivedIdsNtf : global::GARBEZO.Google.Protobuf.IMessage
  {
    public long activityId { get; set; }
    
    public Dictionary<int, int> receivedIds { get; private set; } = new Dictionary<int, int>();
    
    public int purchased { get; set; }
    
    public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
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
        
        // Zero keys and values are omitted inside an entry. Because key and val start at 0 in
        // Decode, {3: 0} is sent as tag 8 with 3 only and still reads back as 3 → 0.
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
      if (this.purchased != 0)
      {
        writer.WriteTag(24);
        writer.WriteInt32(this.purchased);
      }
    }
    
    public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
      this.activityId = 0L;
      this.receivedIds.Clear();
      this.purchased = 0;
      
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
            // If ReadMessageStart returns false, the case ends without adding an entry or calling
            // ReadMessageEnd.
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
            // A key seen twice in one message makes Add throw.
            this.receivedIds.Add(key, val);
            reader.ReadMessageEnd(false);
            break;
          }
          case 24:
            this.purchased = reader.ReadInt32();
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
      this.purchased = 0;
    }
  }
}
