/*
 * Round-trips a ranking table as protobuf: a map from long keys to nested rank slot records under
 * field 1 (tag 10), and a flag under field 2 (tag 16) that is written only when true. Each map
 * pair gets its own frame, with the key as field 1 and the nested record, framed again, as field
 * 2. Decode clears the map and the flag first, then reads tags until ReadTag returns 0 and skips
 * any it does not know.
 */
using Bson;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [BsonModel]
    public sealed class ServerGvGRankData : IMessage
    {
        public Dictionary<long, GvGUnionRankSlotItem> ranks { get; private set; } = new Dictionary<long, GvGUnionRankSlotItem>();

        public bool sendReward { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // An empty map writes no tag 10 at all, which decodes back to an empty map.
            foreach (var item in ranks) 
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }

                // A null slot is written as its key only and decodes back as null.
                if (item.Value != null) 
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (item.Value != null) 
                    {
                        item.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }

            // Tag 16 here is field 2 with varint wire type. Inside the map entries, tags 8 and 18
            // belong to the entry frame, not to this message.
            if (sendReward) 
            {
                writer.WriteTag(16);
                writer.WriteBool(sendReward);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            ranks.Clear();
            sendReward = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 10: 
                        if (reader.ReadMessageStart()) 
                        {
                            long key = 0;
                            GvGUnionRankSlotItem value = null;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0) 
                            {
                                switch (tag2) 
                                {
                                    case 8: 
                                        key = reader.ReadInt64();
                                        break;
                                    case 18: 
                                        // A fresh record is created for each tag 18, before its
                                        // frame is opened; a second tag 18 in one entry replaces
                                        // the first.
                                        value = new GvGUnionRankSlotItem();
                                        if (reader.ReadMessageStart()) 
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws if a key repeats across entries, and a missing
                            // key field files the value under 0.
                            ranks.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16: 
                        sendReward = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            ranks.Clear();
            sendReward = false;
        }
    }
}
