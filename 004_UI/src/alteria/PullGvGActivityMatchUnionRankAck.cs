/*
 * Reply carrying the rank slots of one GvG match as a map from a long key to GvGUnionRankSlotItem,
 * plus error code, activity id and match id. The map goes on the wire as repeated entry messages
 * under tag 10, each with its key in field 1 and its value as a nested message in field 2. Encode
 * writes the map before activityID and matchID, which decoding tolerates since it dispatches on
 * tags. Decode clears everything first and rebuilds the map entry by entry.
 */
using System.Collections.Generic;
//csharp
namespace alteria
{
    public sealed class PullGvGActivityMatchUnionRankAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long activityID { get; set; }
        public long matchID { get; set; }
        public Dictionary<long, GvGUnionRankSlotItem> ranks { get; private set; } = new Dictionary<long, GvGUnionRankSlotItem>();
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            foreach(var kv in ranks)
            {
				writer.WriteTag(10u);
                writer.WriteMessageStart();
				// A key of 0 is not written; the decoder starts k at 0, so that key still
				// round-trips.
				if(kv.Key != 0)
				{ 
                    writer.WriteTag(8u);
                    writer.WriteInt64(kv.Key);
				}
				// A null value writes an entry with no field 2, which decodes back to a null
				// value.
				if(kv.Value != null)
				{ 
                    writer.WriteTag(18u);
                    writer.WriteMessageStart();
					if(kv.Value != null)
					{ 
					    kv.Value.Encode(writer);
					}
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
            }
            if(activityID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(activityID);
            }
            if(matchID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(matchID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            ranks.Clear();
            activityID = 0L;
            matchID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    errCode = reader.ReadInt32();
                    break;
                    case 10:
                    {
						// An entry whose ReadMessageStart returns false is not added to ranks.
						if(reader.ReadMessageStart())
						{
							long k = 0L;
							GvGUnionRankSlotItem v = null;
							uint tag_kv;
							// Reads the entry's own fields until ReadTag returns 0; a repeated key
							// or value field inside one entry overwrites the earlier one.
							while((tag_kv = reader.ReadTag()) != 0)
							{
							    switch(tag_kv)
                                {
							        case 8:
							        k = reader.ReadInt64();
							        break;
							        case 18:
							        v = new GvGUnionRankSlotItem();
                                    if (reader.ReadMessageStart())
							        {
                                        v.Decode(reader);
                                        reader.ReadMessageEnd(false);
							        }
							        break;
							        default:
							        reader.SkipLastField();
							        break;
							    }
							}
							// Dictionary.Add throws ArgumentException if two entries carry the
							// same key.
							ranks.Add(k,v);
							reader.ReadMessageEnd(false);
						}
                    }
                    break;
                    case 16:
                    activityID = reader.ReadInt64();
                    break;
                    case 24:
                    matchID = reader.ReadInt64();
                    break;
                    default:
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            ranks.Clear();
            activityID = 0L;
            matchID = 0L;
        }
    }
}
