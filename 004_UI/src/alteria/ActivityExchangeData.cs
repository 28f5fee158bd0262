/*
 * Holds a map of per-item exchange counts and converts it to and from protobuf wire format. Encode
 * writes each dictionary pair as a separate length-delimited entry under field 1. Decode clears
 * the dictionary and rebuilds it from those entries. Reset empties it so the instance can be
 * reused.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityExchangeData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// 物品兑换次数
    /// </summary>
    public Dictionary<int,int> exchangeNums { get; private set; } = new Dictionary<int,int>();
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // Each pair becomes its own field-1 entry, tag 10 = (1 << 3) | 2 for length-delimited, so
        // an empty dictionary writes nothing at all.
        foreach (var kv in exchangeNums)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // A zero key or value is left out of the entry, and Decode's defaults restore it. So
            // {0: 7} is sent as only tag 16 and 7 inside the entry, and it still decodes to key 0.
            if (kv.Key != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(kv.Key);
            }
            if (kv.Value != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(kv.Value);
            }
            writer.WriteMessageEnd();
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Cleared first so that entries from an earlier decode into the same instance do not
        // survive.
        exchangeNums.Clear();
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    if (reader.ReadMessageStart())
                    {
                        var key=default(int);
                        var val = default(int);
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0)
                        {
                            switch (tag2)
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
                        // Dictionary.Add throws if the same key arrives in two entries of one
                        // stream.
                        exchangeNums.Add(key,val);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                default:
                    // Unrecognized outer tags are skipped, so fields this class does not know are
                    // passed over instead of misread.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        exchangeNums.Clear();
    }
}
} // namespace alteria 
