/*
 * Reply listing GvG match info for an activity as a map from a long key to GvGUnionMatchInfo, with
 * a GvGStates status, a round number and an error code. The map travels as repeated entry messages
 * under tag 18 (field 2), each holding the key in field 1 and the value as a nested message in
 * field 2, so tags 8 and 18 appear at both the outer and the entry level. Decode resets every
 * field, then rebuilds the map from those entries while reading scalars by tag.
 */
using System.Collections.Generic;
//csharp
namespace alteria
{
    public sealed class PullGvGActivityServerMatchInfosAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long activityID { get; set; }
        public Dictionary<long, GvGUnionMatchInfo> matchInfos { get; private set; } = new Dictionary<long, GvGUnionMatchInfo>();
        public GvGStates status { get; set; }
        public int round { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            foreach(var kv in matchInfos)
            {
				writer.WriteTag(18u);
                writer.WriteMessageStart();
				// A key of 0 is omitted; the decoder's default for k is 0, so it is restored.
				if(kv.Key != 0)
				{ 
                    writer.WriteTag(8u);
                    writer.WriteInt64(kv.Key);
				}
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
            // The enum is compared with literal 0 and written through its int value as field 3; a
            // status whose value is 0 is not sent.
            if(status != 0)
            {
                writer.WriteTag(24u);
                writer.WriteEnum((int)status);
            }
            if(round != 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt32(round);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityID = 0L;
            matchInfos.Clear();
            status = GvGStates.None;
            round = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    errCode = reader.ReadInt32();
                    break;
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 18:
                    {
						if(reader.ReadMessageStart())
						{
							long k = 0L;
							GvGUnionMatchInfo v = null;
							uint tag_kv;
							while((tag_kv = reader.ReadTag()) != 0)
							{
							    switch(tag_kv)
                                {
							        case 8:
							        k = reader.ReadInt64();
							        break;
							        // Inside the entry, tag 18 means the value, not another outer
							        // map entry, because this inner loop reads only the entry's
							        // own tags.
							        case 18:
							        v = new GvGUnionMatchInfo();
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
							// Add throws on a repeated key, and an entry without field 2 stores a
							// null GvGUnionMatchInfo.
							matchInfos.Add(k,v);
							reader.ReadMessageEnd(false);
						}
                    }
                    break;
                    case 24:
                    // The raw number is cast without a range check, so a value not declared in
                    // GvGStates is kept as is.
                    status = (GvGStates)reader.ReadEnum();
                    break;
                    case 32:
                    round = reader.ReadInt32();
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
            activityID = 0L;
            matchInfos.Clear();
            status = GvGStates.None;
            round = 0;
        }
    }
}
