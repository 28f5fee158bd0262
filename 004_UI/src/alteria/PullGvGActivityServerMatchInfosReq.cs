/*
 * Request for an activity's GvG server match infos for a set of union ids; the attribute names
 * PullGvGActivityServerMatchInfosAck as its reply type. The ids are sent packed: one tag 18
 * followed by a nested block of bare int64 values, which Decode reads back until the block's limit
 * is reached.
 */
using System.Collections.Generic;
//csharp
namespace alteria
{
    [GARBEZO.Google.Protobuf.ResponseType("PullGvGActivityServerMatchInfosAck")]
    public sealed class PullGvGActivityServerMatchInfosReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public HashSet<long> unionIDs { get; private set; } = new HashSet<long>();
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            // Tag and block are written even when unionIDs is empty; order follows HashSet
            // enumeration, e.g. {5, 7} gives tag 18 and one block holding both values.
            writer.WriteTag(18u);
            writer.WriteMessageStart();
            foreach (var v in unionIDs)
            {
                writer.WriteInt64(v);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityID = 0L;
            unionIDs.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 18:
                    if(reader.ReadMessageStart())
                    {
                        while(!reader.ReachedLimit)
                        {
                            long val = 0L;
                            val = reader.ReadInt64();
                            // HashSet.Add ignores a repeated id, so duplicates in the input
                            // collapse to one.
                            unionIDs.Add(val);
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
            activityID = 0L;
            unionIDs.Clear();
        }
    }
}
