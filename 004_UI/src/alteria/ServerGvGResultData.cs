/*
 * Round-trips an ordered list of nested schedule battle results as repeated protobuf field 1. Each
 * element gets tag 10 and its own length-delimited frame, filled by the element's Encode. Decode
 * clears the list and appends one new element per tag 10, in stream order, skipping all other
 * tags.
 */
using Bson;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [BsonModel]
    public sealed class ServerGvGResultData : IMessage
    {
        public List<GvGScheduleBattleResultInfo> scheduleBattleInfos { get; private set; } = new List<GvGScheduleBattleResultInfo>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var item in scheduleBattleInfos) 
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null element still writes tag 10 with an empty frame, so it decodes as a
                // default record and not as null.
                if (item != null) 
                {
                    item.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            scheduleBattleInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                if (tag == 10) 
                {
                    GvGScheduleBattleResultInfo gvGScheduleBattleResultInfo = null;
                    gvGScheduleBattleResultInfo = new GvGScheduleBattleResultInfo();
                    if (reader.ReadMessageStart()) 
                    {
                        gvGScheduleBattleResultInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }

                    scheduleBattleInfos.Add(gvGScheduleBattleResultInfo);
                }
                else 
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            scheduleBattleInfos.Clear();
        }
    }
}
