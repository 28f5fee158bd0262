/*
 * Wraps a nested season basic-data message and two flags, and converts them to and from protobuf
 * wire format. Encode writes the nested message only when it is set and each flag only when true.
 * Decode resets all three members, then reads fields in any order. Reset performs the same
 * clearing.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
public sealed class ActivityKvkSeasonData : GARBEZO.Google.Protobuf.IMessage
{
    /// <summary>
    /// KVK赛季活动数据
    /// </summary>
    [BsonSerializationTargets(SerializationTargets.Database)]
    public KvkSeasonActivityBasicData basicData { get; set; } = null;

    /// <summary>
    /// 是否已进入或累计损兵超过目标（是=true）
    /// </summary>
    public bool alreadyCreateExpdTroop { get; set; }

    /// <summary>
    /// 是否已进入战场（是=true）
    /// </summary>
    public bool hasAccessed { get; set; }
    
    public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
    {
        // Tag 10 = (1 << 3) | 2. The nested message's own fields are written between the start and
        // end markers.
        if (basicData != null)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            if (basicData != null)
            {
                basicData.Encode(writer);
            }
            writer.WriteMessageEnd();
        }
        if (alreadyCreateExpdTroop != default)
        {
            writer.WriteTag(16);
            writer.WriteBool(alreadyCreateExpdTroop);
        }
        if (hasAccessed != default)
        {
            writer.WriteTag(24);
            writer.WriteBool(hasAccessed);
        }
    }
    
    public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
    {
        // Stays null unless tag 10 is present in the stream.
        basicData = null;
        alreadyCreateExpdTroop = default;
        hasAccessed = default;
        uint tag;
        while ((tag = reader.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    // A new object is made on every tag 10, so if the tag repeats only the last
                    // message is kept.
                    basicData = new KvkSeasonActivityBasicData();
                    if (reader.ReadMessageStart())
                    {
                        basicData.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 16:
                    alreadyCreateExpdTroop = reader.ReadBool();
                    break;
                case 24:
                    hasAccessed = reader.ReadBool();
                    break;
                default:
                    // Unrecognized tags are skipped so that decoding can continue.
                    reader.SkipLastField();
                    break;
            }
        }
    }
    
    public void Reset()
    {
        basicData = null;
        alreadyCreateExpdTroop = default;
        hasAccessed = default;
    }
}
} // namespace alteria 
